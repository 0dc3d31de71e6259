/*
 * Gives each test a fresh game: its own temporary home folder set as HOME, no cached save, reset
 * static settings and flags, console output captured in Output, and the first gamepad disconnected
 * and still. Tests call Start with a scene number, then Run input lines, and check Errors, which
 * collects Unity's logged errors and exceptions. Dispose resets the engine, unhooks the log
 * handler, restores the console and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does, in a fresh home folder, and feeds it input lines.
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Output = new StringWriter();
	protected readonly Runner Runner;
	protected readonly List<string> Errors = new List<string>();
	protected readonly string Home;
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		// A unique folder per test, so a save file written by one test never reaches another.
		Home = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(Home, "Documents"));
		Environment.SetEnvironmentVariable("HOME", Home);
		ForgetSave();
		StaticGameSettings.AttractMode = false;
		StaticGameSettings.SkipTitleScreen = false;
		StaticGameSettings.IsReplaying = false;
		StaticGameSettings.ClearState = StaticGameSettings.ClearStateEnum.DidNotClear;
		StaticGameSettings.PlayerScore = 0;
		ScriptHub.GameIsPaused = false;
		ScriptHub.GameIsRewinding = false;
		ScriptHub.EnemyBulletCount = 0;
		// Console output is redirected before the Runner is built with the same writer, so tests
		// can search it for lines like "[Scene] 1".
		Console.SetOut(Output);
		XInputDotNetPure.GamePad.SetConnected(XInputDotNetPure.PlayerIndex.One, false);
		XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0, 0);
		Application.logMessageReceived += OnLog;
		Runner = new Runner(Output);
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Error || type == LogType.Exception)
		{
			Errors.Add(condition);
		}
	}

	protected void Start(int scene)
	{
		Runner.Start(scene);
	}

	protected void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Runner.Execute(line);
		}
	}

	// A new process would load the save file afresh.
	static void ForgetSave()
	{
		// Nulls the private static field by reflection, so the next SaveData.Instance access
		// builds it anew.
		typeof(SaveData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	// What the next run finds in the save file.
	protected SaveData ReloadedSave()
	{
		ForgetSave();
		return SaveData.Instance;
	}

	protected string SaveFile
	{
		get { return Path.Combine(Home, "Documents", "MireRel", "Shooter", StaticGameSettings.SaveDataFilename); }
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Application.logMessageReceived -= OnLog;
		Console.SetOut(console);
		// Deletes recursively, taking any save file under Documents with it.
		Directory.Delete(Home, true);
	}
}
