/*
 * Builds the title screen and main menu in code: a canvas with the button-sound manager, music and
 * controller vibrator, then a title branch whose Animator later swaps the key prompt for the
 * hidden main menu, then the menu's buttons, panels and language buttons. The helpers return the
 * components that later buttons wire their clicks to, so each panel or controller is built before
 * the button that uses it. The static sounds field is assigned before the first call to Button,
 * because Button and ConfirmPanel read it for their click sounds.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Scene 1: the title (any key opens the main menu, idle time raises the attract event) and the main menu
// with its panels (load replay, how to play, options, quit confirmation) and the loading canvas.
// A button's own Text is its label, translated by the button's name.
public static class MainMenuScene
{
	/// <summary>
	/// Holds the sound manager from the latest Build; Button falls back to its confirm sound, so it
	/// must be set before any menu button is made.
	/// </summary>
	static ButtonSoundManager sounds;

	public static void Build()
	{
		Transform canvas = Kit.Obj("Canvas").AddComponent<Canvas>().transform;
		GameObject music = Kit.Obj("AudioManager");
		AudioSource menuMusic = Kit.Source(music, Kit.Clip("MenuMusic", 90));
		menuMusic.playOnAwake = true;
		menuMusic.loop = true;
		// The AudioManager gets a fresh, empty mixer object here.
		Kit.Add<AudioManager>(music, a => a.masterMixer = new UnityEngine.Audio.AudioMixer());
		Kit.Obj("ControllerVibrator").AddComponent<ControllerVibrator>();
		sounds = Kit.Add<ButtonSoundManager>(Kit.Obj("ButtonSounds", canvas), s =>
		{
			s.ConfirmAudio = Kit.Source(Kit.Obj("ConfirmSound", s.transform));
			s.CancelAudio = Kit.Source(Kit.Obj("CancelSound", s.transform));
			s.HoverAudio = Kit.Source(Kit.Obj("HoverSound", s.transform));
		});

		Transform title = Kit.Obj("Title", canvas).transform;
		GameObject prompt = Kit.Text("PressAnyKey", title, true).gameObject;
		// Both internationalized arrays hold two entries, one for each language index (0 and 1)
		// that the language buttons below can set.
		Kit.Add<InternationalizedSprite>(Kit.Image("TitleLogo", title).gameObject, s => s.SpritesIndexedByLanguage = new[] { new Sprite(), new Sprite() });
		GameObject subtitle = Kit.Obj("Subtitle3D", title);
		subtitle.AddComponent<MeshRenderer>();
		subtitle.AddComponent<TextMesh>();
		Kit.Add<InternationalizedMaterial>(subtitle, m => m.MaterialsIndexedByLanguage = new[] { new Material(), new Material() });
		Kit.Add<InternationalizedTextMesh>(subtitle, m => m.Key = "Subtitle");

		// The menu sits under the title and starts inactive; MainMenuAppearAnimation turns it on
		// when the Animator enters its Menu state.
		GameObject mainMenu = Kit.Obj("MainMenu", title);
		mainMenu.SetActive(false);
		TitleAnimator(title.gameObject, prompt, mainMenu);
		Transform menu = mainMenu.transform;
		// Built before the Start and Dojo buttons because their clicks are bound to this
		// controller's methods.
		LoadingCanvasController loading = LoadingCanvas(mainMenu);
		Button("StartButton", menu, loading.StartLoading);
		Button("DojoButton", menu, loading.StartLoadingDojo);
		// Built before the Replay button, whose click opens this panel and then calls Refresh so
		// the list is current when it shows.
		LoadReplayDialog replay = ReplayPanel(menu, loading);
		Button("ReplayButton", menu, () =>
		{
			replay.LoadReplayPanel.SetActive(true);
			replay.Refresh();
		});
		// The credits handler lives on the main menu object itself, and its method is the click.
		Button("CreditsButton", menu, mainMenu.AddComponent<CreditsEventHandler>().OnClickCredit);
		GameObject howToPlay = HowToPlayPanel(menu);
		Button("HowToPlayButton", menu, () => howToPlay.SetActive(true));
		GameObject options = OptionsPanel(menu);
		Button("OptionsButton", menu, () => options.SetActive(true));
		// ConfirmPanel also adds the Quit button to the menu, so it comes last in the menu's
		// button list.
		ConfirmPanel(menu);

		TextInternationalizer internationalizer = Kit.Internationalizer(canvas);
		string[] languages = { "EnglishButton", "FrenchButton" };
		for (int i = 0; i < languages.Length; ++i)
		{
			// Copies the loop counter, since the lambda captures the variable; capturing i would
			// give every button the value 2 after the loop.
			int index = i;
			// Uses Kit.Button directly, so these buttons play no click sound and are not in
			// Kit.Translated; each label comes from IndependentTextInternationalizer fixed to its
			// own language, so it always names that language.
			Button button = Kit.Button(languages[i], menu, () => internationalizer.SetLanguageIndex(index));
			button.gameObject.AddComponent<Text>();
			Kit.Add<IndependentTextInternationalizer>(button.gameObject, t =>
			{
				t.LanguageID = index;
				t.Key = "LanguageName";
			});
		}
	}

	// A menu button whose own Text is its translated label; a click also plays a sound (confirm by default).
	static Button Button(string name, Transform parent, UnityAction onClick, UnityAction sound = null)
	{
		// Kit.Button adds the action first, so the action runs before the sound on each click.
		Button button = Kit.Button(name, parent, onClick);
		// A null sound picks the confirm sound; ConfirmPanel passes the cancel sound for its No
		// button.
		button.onClick.AddListener(sound ?? sounds.PlayConfirmSound);
		// Registering the new Text in Kit.Translated is what gives the button its translated
		// label.
		Kit.Translated.Add(button.gameObject.AddComponent<Text>());
		return button;
	}

	// Title, then a short transition, then the menu; the pause menu's "main menu" goes straight to the menu.
	static void TitleAnimator(GameObject title, GameObject prompt, GameObject mainMenu)
	{
		// The title object carries the Animator, so its states drive both the title behavior and
		// the menu reveal.
		var animator = title.AddComponent<Animator>();
		var titleScreen = ScriptableObject.CreateInstance<TitleScreenAnimationBehavior>();
		// The idle delay after which the title behavior raises the attract event.
		titleScreen.TimeBeforeAttract = 20;
		var appear = ScriptableObject.CreateInstance<MainMenuAppearAnimation>();
		appear.Prompt = prompt;
		appear.MainMenu = mainMenu;
		animator.AddState("Title", 1, titleScreen);
		animator.AddState("Transition", 0.5f);
		animator.AddState("Menu", 1, appear);
		// Title can reach Menu two ways: EnterTransition goes through the short Transition state,
		// while EnterMainMenu skips it.
		animator.AddTransition("Title", "Transition", "EnterTransition", false);
		animator.AddTransition("Title", "Menu", "EnterMainMenu", false);
		// This transition has no trigger name, unlike the two from Title.
		animator.AddTransition("Transition", "Menu", null, true);
	}

	// Kept across the load of the game: it slides its background in, shows a hint and slides out.
	static LoadingCanvasController LoadingCanvas(GameObject mainMenu)
	{
		// Created at the top level rather than under the menu canvas.
		GameObject root = Kit.Obj("LoadingCanvas");
		root.AddComponent<Canvas>();
		Image background = Kit.Image("LoadingBackground", root.transform);
		return Kit.Add<LoadingCanvasController>(root, l =>
		{
			l.MainMenu = mainMenu;
			l.LoadingBackground = background.rectTransform;
			l.LoadingIndicator = Kit.Image("LoadingIndicator", background.transform).rectTransform;
			l.HintText = Kit.Text("HintText", background.transform);
			// The first hint key is kept apart from the list of other hint keys.
			l.HintTextKey_First = "HintFirst";
			l.HintTextKeys = new[] { "Hint1", "Hint2" };
		});
	}

	static LoadReplayDialog ReplayPanel(Transform menu, LoadingCanvasController loading)
	{
		GameObject panel = Kit.Panel("LoadReplayPanel", menu);
		var dialog = panel.AddComponent<LoadReplayDialog>();
		dialog.LoadReplayPanel = panel;
		dialog.LoadingCanvasController = loading;
		dialog.FilenameField = Kit.Field("ReplayName", panel.transform);
		// Setting the field's text raises onValueChanged, so typing a replay name, including the
		// host's type command, reaches OnFilenameChange.
		dialog.FilenameField.onValueChanged.AddListener(dialog.OnFilenameChange);
		dialog.AvailableReplaysText = Kit.Text("ReplayList", panel.transform);
		dialog.ErrorText = Kit.Text("ReplayError", panel.transform);
		// The play button is kept on the dialog and also plays the confirm sound.
		dialog.PlayButton = Button("PlayReplay", panel.transform, dialog.Play);
		return dialog;
	}

	// Three pages; the first shows the keyboard's or the pad's controls.
	static GameObject HowToPlayPanel(Transform menu)
	{
		GameObject panel = Kit.Panel("HowToPlayPanel", menu);
		var pages = new GameObject[3];
		for (int i = 0; i < pages.Length; ++i)
		{
			// Pages are named Page1 to Page3.
			pages[i] = Kit.Obj("Page" + (i + 1), panel.transform);
		}
		// Only the first page switches between keyboard and pad controls.
		Kit.Add<InstructionSwitcher>(pages[0], s =>
		{
			s.InstructionForKeyboard = Kit.Text("KeyboardControls", pages[0].transform, true).gameObject;
			s.InstructionForController = Kit.Text("PadControls", pages[0].transform, true).gameObject;
		});
		var controller = Kit.Add<HowToPlayPanelController>(panel, c =>
		{
			c.Pages = pages;
			c.PageText = Kit.Text("PageDots", panel.transform);
		});
		// Page arrows use Kit.Button, so they play no click sound; they pass -1 or +1 to
		// ChangePage.
		Kit.Button("PreviousPage", panel.transform, () => controller.ChangePage(-1));
		Kit.Button("NextPage", panel.transform, () => controller.ChangePage(1));
		return panel;
	}

	// Game options (a toggle shows its explanation; left/right on the practice toggle or its selector
	// change the level) and sound, screen and pad options; Back saves them.
	static GameObject OptionsPanel(Transform menu)
	{
		GameObject panel = Kit.Panel("OptionsPanel", menu);
		Transform parent = panel.transform;
		var game = panel.AddComponent<GameOptionsHandler>();
		game.PracticeToggleTextKey = "PracticeFormat";
		// This order must match the toggles array below: toggle index 0 (Rewind) shows RewindHelp,
		// 1 (Hardcore) shows HardcoreHelp, 2 (Practice) shows PracticeHelp.
		game.ExplanationTexts = new[] { Kit.Text("RewindHelp", parent, true), Kit.Text("HardcoreHelp", parent, true), Kit.Text("PracticeHelp", parent, true) };
		game.RewindToggle = Kit.Toggle("RewindToggle", parent, game.ToggleRewind);
		game.HardcoreToggle = Kit.Toggle("HardcoreToggle", parent, game.ToggleHardcore);
		game.PracticeToggle = Kit.Toggle("PracticeToggle", parent, game.TogglePractice);
		Toggle[] toggles = { game.RewindToggle, game.HardcoreToggle, game.PracticeToggle };
		for (int i = 0; i < toggles.Length; ++i)
		{
			// A per-iteration copy, so each listener keeps its own index.
			int index = i;
			// The new value is ignored, so switching a toggle either on or off shows its
			// explanation.
			toggles[i].onValueChanged.AddListener(on => game.ShowExplanation(index));
		}
		// A Move event on the practice toggle goes straight to ChoosePracticeLevel with the event
		// data.
		OnMove(game.PracticeToggle.gameObject, game.ChoosePracticeLevel);
		var selector = Kit.Add<LeftRightSelectorController>(Kit.Obj("PracticeLevelSelector", parent), s =>
		{
			s.LeftArrow = Kit.Image("LeftArrow", s.transform);
			s.RightArrow = Kit.Image("RightArrow", s.transform);
			// The arrow images get Buttons that scroll by -1 or +1, and OnScroll forwards the
			// scroll to the practice level choice.
			s.LeftArrow.gameObject.AddComponent<Button>().onClick.AddListener(() => s.InvokeOnScroll(-1));
			s.RightArrow.gameObject.AddComponent<Button>().onClick.AddListener(() => s.InvokeOnScroll(1));
			s.OnScroll.AddListener(game.ChoosePracticeLevel);
		});
		OnMove(selector.gameObject, selector.OnMove);

		var options = panel.AddComponent<OptionsHandler>();
		options.MusicSlider = Kit.Slider("MusicSlider", parent, options.AdjustMusicVal);
		options.SfxSlider = Kit.Slider("SfxSlider", parent, options.AdjustSFXVal);
		options.FullscreenToggle = Kit.Toggle("FullscreenToggle", parent, options.OnFullscreenToggle);
		options.VibrationToggle = Kit.Toggle("VibrationToggle", parent, options.OnVibrationToggle);
		// Back saves the game options before the sound, screen and pad options, and then hides the
		// panel.
		Button("OptionsBack", parent, () =>
		{
			game.Save();
			options.Save();
			panel.SetActive(false);
		});
		return panel;
	}

	/// <summary>
	/// Each call adds a new EventTrigger with a single Move entry; the host's move command finds
	/// this trigger by the object's name and calls OnMove with a left or right direction.
	/// </summary>
	static void OnMove(GameObject target, UnityAction<BaseEventData> call)
	{
		var entry = new EventTrigger.Entry { eventID = EventTriggerType.Move };
		entry.callback.AddListener(call);
		target.AddComponent<EventTrigger>().triggers.Add(entry);
	}

	// Quit asks first; the panel can also go to the credits instead.
	static void ConfirmPanel(Transform menu)
	{
		GameObject panel = Kit.Panel("ConfirmPanel", menu);
		var confirm = panel.AddComponent<ConfirmButtonBehavior>();
		Kit.Text("QuitQuestion", panel.transform, true);
		// Yes runs ConfirmEvent with whichever flag was set last: quit from the Quit button, or
		// credits from the Credits button.
		Button("ConfirmYes", panel.transform, confirm.ConfirmEvent);
		// No only hides the panel, playing the cancel sound in place of confirm.
		Button("ConfirmNo", panel.transform, () => panel.SetActive(false), sounds.PlayCancelSound);
		Button("ConfirmCredits", panel.transform, () =>
		{
			confirm.SetFlagToCredits();
			confirm.ConfirmEvent();
		});
		// The Quit button sets the quit flag before opening the panel, so a later Yes quits.
		Button("QuitButton", menu, () =>
		{
			confirm.SetFlagToQuit();
			panel.SetActive(true);
		});
	}
}

// The host's animation data: when the title animation reaches its menu state, the prompt hides and the
// main menu shows (Unity's animation curves would do this).
public class MainMenuAppearAnimation : StateMachineBehaviour
{
	/// <summary>
	/// Both references must be set before the state is entered, or OnStateEnter throws.
	/// </summary>
	public GameObject Prompt;
	public GameObject MainMenu;

	/// <summary>
	/// Runs on each entry into the state it is attached to, so hiding the prompt and showing the
	/// menu is repeated each time.
	/// </summary>
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Prompt.SetActive(false);
		MainMenu.SetActive(true);
	}
}
