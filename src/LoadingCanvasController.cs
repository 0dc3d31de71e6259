using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Survives scene loads to cover the transition, then removes itself once the slide-out finishes or
/// the active scene is not 1, 3 or 5.
/// </summary>
public class LoadingCanvasController : MonoBehaviour {

	public GameObject MainMenu;
	public RectTransform LoadingIndicator;
	public RectTransform LoadingBackground;

	public string HintTextKey_First;
	public string[] HintTextKeys;
	public UnityEngine.UI.Text HintText;

	private int targetScene;

	void Awake () {
		TitleScreenAnimationBehavior.AttractTimeElapsedEvent += StartLoadingAttract;
	}

	void OnDestroy () {
		TitleScreenAnimationBehavior.AttractTimeElapsedEvent -= StartLoadingAttract;
	}

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this.gameObject);
		LoadingBackground.anchorMin = new Vector2 (0f, 1f);
		LoadingBackground.anchorMax = new Vector2 (1f, 1f);
	}
	
	// Update is called once per frame
	void Update () {
		LoadingIndicator.localRotation *= Quaternion.Euler (0f, 0f, 10f);

		// The main menu, game and dojo scenes are the only ones this canvas stays alive in; in any
		// other scene it is destroyed.
		if ((SceneManager.GetActiveScene().buildIndex != StaticGameSettings.SceneNumber_MainMenu) &&
		    (SceneManager.GetActiveScene().buildIndex != StaticGameSettings.SceneNumber_Game) &&
		    (SceneManager.GetActiveScene().buildIndex != StaticGameSettings.SceneNumber_Dojo)){
			Destroy(this.gameObject);
		}
	}

	public void StartLoading(){
		StaticGameSettings.IsReplaying = false;
		StaticGameSettings.AttractMode = false;
		targetScene = StaticGameSettings.SceneNumber_Game;
		LoadGame ();
	}

	public void StartLoadingAttract(){
		StaticGameSettings.AttractMode = true;
		SaveData.Instance.RewindEnabled = false;
		SaveData.Instance.PracticeMode = false;
		targetScene = StaticGameSettings.SceneNumber_Game;
		LoadGame ();
	}
	
	public void StartLoadingReplay(string filename){
		StaticGameSettings.IsReplaying = true;
		StaticGameSettings.AttractMode = false;
		SaveData.Instance.RewindEnabled = false;
		SaveData.Instance.PracticeMode = false;
		StaticGameSettings.ReplayToLoad = filename;
		targetScene = StaticGameSettings.SceneNumber_Game;
		LoadGame ();
	}

	public void StartLoadingDojo(){
		StaticGameSettings.IsReplaying = false;
		StaticGameSettings.AttractMode = false;
		targetScene = StaticGameSettings.SceneNumber_Dojo;
		LoadGame ();
	}

	private void LoadGame(){
		MainMenu.GetComponentInParent<Animator> ().enabled = false;
		MainMenu.SetActive (false);

		//when loading the game, first reset global RNG, so that the pieces drop in the same order across games
		ScriptHub.ResetGlobalRNG ();


		//display the next hint
		int hint = SaveData.Instance.NextHintToShow;
		// -1 shows the first-time hint; otherwise the value indexes HintTextKeys and must be below
		// its length.
		if (hint == -1) {
			HintText.text = XMLReader.GetXMLStringInCurrentLanguage (HintTextKey_First);
		} else {
			HintText.text = XMLReader.GetXMLStringInCurrentLanguage (HintTextKeys[hint]);
		}
		// Advances and wraps, e.g. with 4 keys: -1 leads to 0, and 3 leads back to 0, so the first
		// hint is never repeated.
		hint += 1;
		if (hint >= HintTextKeys.Length) {
			hint = 0;
		}
		SaveData.Instance.NextHintToShow = hint;
		// Saved right away so the next load shows the following hint even if the game is closed.
		SaveData.SaveToFile ();

		StartCoroutine (SlideInLoadingBackground ());
	}

	//slide the loading background in from the top
	private IEnumerator SlideInLoadingBackground(){

		float anchorY = 1f;
		while (anchorY > 0f) {
			// Shrinks by 20% per frame; below 0.001 it snaps to 0, which takes about 31 frames.
			anchorY *= 0.8f;
			if (anchorY < 0.001f) {
				anchorY = 0f;
			}
			LoadingBackground.anchorMin = new Vector2 (0f, anchorY);

			yield return null;
		}
		
		// The scene load begins only once the background fully covers the screen.
		AsyncOperation op = SceneManager.LoadSceneAsync (targetScene);
		op.allowSceneActivation = true;

		// Subscribed after the load is started; the handler removes itself so it fires only once.
		SceneManager.sceneLoaded += SceneManager_sceneLoaded;
	}

	// Once the scene is loaded, start sliding the loading background off the screen.
	private void SceneManager_sceneLoaded (Scene scene, LoadSceneMode mode)
	{
		SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
		StartCoroutine (SlideOutLoadingBackground ());
	}

	//slide the loading background out the top
	private IEnumerator SlideOutLoadingBackground(){
		
		// Starts at the snap threshold used on slide-in, since 0 divided by 0.8 would never grow.
		float anchorY = 0.001f;
		while (anchorY < 1f) {
			// Grows by 1/0.8 each frame, about 31 frames from 0.001 to 1.
			anchorY /= 0.8f;
			if (anchorY >= 1f) {
				anchorY = 1f;
			}
			LoadingBackground.anchorMin = new Vector2 (0f, anchorY);
			
			yield return null;
		}

		//remove the loading canvas after loading the game
		Destroy (this.gameObject);
	}

}
