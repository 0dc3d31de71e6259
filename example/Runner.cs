/*
 * Drives the engine from a text script. Start resets the host, applies the settings, rebinds the
 * boss HP handler and loads a scene. Run then reads lines until end of input or a quit request,
 * passing each to Execute. Input commands set keys or axes, step frames and release them. UI
 * commands post an action to the named object and step one frame. A state line is printed on
 * demand and once at the end.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XInputDotNetPure;

// Runs frames and feeds them input, one command a line (see the README for the syntax).
public class Runner
{
	readonly TextWriter output;
	/// <summary>
	/// Static because the boss event handler is static; -1 means no boss HP seen yet and prints as
	/// a dash.
	/// </summary>
	static int bossHP = -1;

	public Runner(TextWriter output)
	{
		this.output = output;
	}

	public void Start(int scene)
	{
		EngineHost.Reset();
		Settings.Apply();
		// Removing first keeps one subscription when Start runs again; removing an absent handler
		// does nothing.
		CommonBossBehavior.BossHPChangedEvent -= OnBossHPChanged;
		CommonBossBehavior.BossHPChangedEvent += OnBossHPChanged;
		bossHP = -1;
		EngineHost.LoadScene(scene);
	}

	static void OnBossHPChanged(int hp)
	{
		bossHP = hp;
	}

	public void Run(TextReader input)
	{
		string line;
		// A quit request is checked before each line is read, so no further commands run.
		while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
		{
			if (!Execute(line))
			{
				break;
			}
		}
		// Printed however the loop ended.
		output.WriteLine(StateLine());
	}

	// Runs one command; false once the run should end.
	public bool Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		// Words from the third onward, joined by single spaces: "type ReplayName my run" gives "my
		// run", and runs of spaces collapse.
		string rest = words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : "";
		switch (words[0])
		{
			case "hold":
				// hold takes its last word as the frame count: "hold Fire Horizontal=-1 30" holds
				// both inputs for 30 frames.
				Hold(words, 1, words.Length - 1, int.Parse(words[words.Length - 1]));
				break;
			case "press":
				// press holds every named input for a single frame.
				Hold(words, 1, words.Length, 1);
				break;
			case "wait":
				Frames(int.Parse(words[1]));
				break;
			case "click":
				Click(words[1]);
				break;
			case "type":
				Type(words[1], rest);
				break;
			case "toggle":
				Find<Toggle>(words[1], t => t.isOn = words[2] == "on");
				break;
			case "slide":
				Find<Slider>(words[1], s => s.value = float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "move":
				Find<EventTrigger>(words[1], t => t.OnMove(new AxisEventData { moveDir = words[2] == "left" ? MoveDirection.Left : MoveDirection.Right }));
				break;
			case "pad":
				GamePad.SetConnected(PlayerIndex.One, words[1] == "on");
				break;
			case "focus":
				EngineHost.SendApplicationFocus(words[1] == "on");
				break;
			case "state":
				output.WriteLine(StateLine());
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("[Host] unknown command: " + line);
				break;
		}
		return !EngineHost.QuitRequested;
	}

	// Holds inputs (axis and button names, or KeyCode names; Name=value for an axis) for some frames.
	void Hold(string[] words, int from, int to, int frames)
	{
		for (int i = from; i < to; ++i)
		{
			Set(words[i], true);
		}
		Frames(frames);
		for (int i = from; i < to; ++i)
		{
			Set(words[i], false);
		}
	}

	static void Set(string input, bool down)
	{
		string[] parts = input.Split('=');
		KeyCode key;
		// A name that parses as a KeyCode is treated as a key, not an axis.
		if (Enum.TryParse(parts[0], out key))
		{
			Input.SetKey(key, down);
		}
		else
		{
			// When held, "Horizontal=-0.5" sets -0.5 and a bare name sets 1; releasing always sets
			// 0.
			Input.SetAxis(parts[0], down ? (parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1f) : 0f);
		}
	}

	public void Frames(int count)
	{
		// Stops early once a quit is requested.
		for (int i = 0; i < count && !EngineHost.QuitRequested; ++i)
		{
			EngineHost.Step();
		}
	}

	void Click(string name)
	{
		Find<Button>(name, button =>
		{
			// A disabled button gets only a message, not a click.
			if (button.interactable)
			{
				button.onClick.Invoke();
			}
			else
			{
				output.WriteLine("[Host] " + name + " is not interactable");
			}
		});
	}

	void Type(string name, string text)
	{
		Find<InputField>(name, field =>
		{
			field.text = text;
			field.onEndEdit.Invoke(text);
		});
	}

	// A UI event on the named object, handled in the next frame as the event system would.
	void Find<T>(string name, Action<T> act)
	{
		// GameObject.Find only returns active objects, so hidden panels are reported as missing.
		GameObject go = GameObject.Find(name);
		T component = go == null ? default(T) : go.GetComponent<T>();
		if (component == null)
		{
			output.WriteLine("[Host] no active " + typeof(T).Name + " named " + name);
			return;
		}
		// The action runs inside the stepped frame, not immediately.
		EngineHost.Post(() => act(component));
		Frames(1);
	}

	public string StateLine()
	{
		// The level is shown one-based, and medals print as a string of 1s and 0s.
		GameObject ship = ScriptHub.PlayerShip;
		bool[] medals = PlayerDataManager.PlayerMedal;
		string medalText = "-";
		if (medals != null)
		{
			medalText = "";
			foreach (bool medal in medals)
			{
				medalText += medal ? "1" : "0";
			}
		}
		return string.Format(CultureInfo.InvariantCulture,
			"[State] scene={0} frame={1} level={2} levelFrame={3} score={4} lives={5} bombs={6} power={7} fever={8:0.00} medals={9} paused={10} rewinding={11} bossHP={12} enemyBullets={13}",
			UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex, Time.frameCount,
			ScriptHub.LevelManagerObject == null ? "-" : (ScriptHub.LevelManager.LevelNumber + 1).ToString(),
			ship == null ? "-" : ship.GetComponent<ScriptHub>().FrameNumber.ToString(),
			PlayerDataManager.PlayerScore, PlayerDataManager.PlayerLives, PlayerDataManager.PlayerBombs, PlayerDataManager.PlayerPowerLevel,
			PlayerDataManager.FeverValue, medalText, ScriptHub.GameIsPaused, ScriptHub.GameIsRewinding,
			bossHP < 0 ? "-" : bossHP.ToString(), ScriptHub.EnemyBulletCount);
	}
}
