using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the level scripts. SetUp schedules the level's actions by frame number, counted from the
/// level start on the hub of this object; each action runs in the frame it was scheduled for, while
/// time goes forward.
/// </summary>
public abstract class LevelScript : MonoBehaviour
{
	public delegate void Lambda();

	public delegate void LevelScriptCompleteDelegate();
	public static event LevelScriptCompleteDelegate LevelScriptCompleteEvent;

	protected ScriptHub hub;

	// Actions by the frame they run in
	private Dictionary<int, List<Lambda>> actions = new Dictionary<int, List<Lambda>>();

	protected abstract void SetUp();

	// The level manager enables only the script of the current level, so this runs as its level starts.
	void Start()
	{
		hub = GetComponent<ScriptHub>();
		SetUp();
	}

	void Update()
	{
		// A rewind takes the frame number back, so the actions after the rewind point run again.
		if (ScriptHub.GameIsPaused || ScriptHub.GameIsRewinding)
		{
			return;
		}
		List<Lambda> now;
		if (actions.TryGetValue(hub.FrameNumber, out now))
		{
			foreach (Lambda action in now.ToArray())
			{
				action();
			}
		}
	}

	protected void AddLambda(Lambda action, int atTime)
	{
		List<Lambda> list;
		if (!actions.TryGetValue(atTime, out list))
		{
			list = new List<Lambda>();
			actions.Add(atTime, list);
		}
		list.Add(action);
	}

	protected void RaiseLevelCompleteEvent()
	{
		if (LevelScriptCompleteEvent != null)
		{
			LevelScriptCompleteEvent();
		}
	}
}
