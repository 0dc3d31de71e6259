/*
 * Tracks a mission of circling the centre three times. Awake subscribes to the mission-start event
 * and OnDestroy unsubscribes. OnMissionStart creates and zeroes the eight trigger counters, and
 * Update counts the player's passes through the trigger directions, which the progress methods
 * read.
 */
using UnityEngine;

public class Level5Mission : MissionScript
{
	public string ProgressTextKey;

	private const int		targetCircles = 3;
	private ScriptHub		hub;
	private SpriteRenderer	arrowCircle;
	private string			progressTextFormat;
	private bool			missionStarted;
	private int[]			triggers;
	private int				lastTrigger;
	private int				circles;

	void Awake()
	{
		MissionPanelController.MissionStartEvent += OnMissionStart;
	}

	void Start()
	{
		progressTextFormat = XMLReader.GetXMLStringInCurrentLanguage(ProgressTextKey);
		missionStarted = false;
		hub = GetComponent<ScriptHub>();
		arrowCircle = GetComponentInChildren<SpriteRenderer>();
	}

	void Update()
	{
		if (hub.FrameNumber < 400)
		{
			// The arrow blinks 50 frames on and 50 off. Frame 399 falls in an off slot, so the
			// arrow stays hidden afterwards.
			if (hub.FrameNumber / 50 % 2 == 0)
			{
				arrowCircle.enabled = true;
			}
			else
			{
				arrowCircle.enabled= false;
			}
		}

		if (!missionStarted)
		{
			return;
		}

		// each of the 8 directions (every 45 degrees) around the centre is a trigger
		// passing a trigger increments its count; the number of completed circles
		// is the lowest count among all triggers

		Vector3 direction = ScriptHub.PlayerShip.transform.position.normalized;
		float angleDeg = Mathf.Repeat(Mathf.Atan2(direction.z, direction.x) * Mathf.Rad2Deg, 360.0f);
		
		// find if player is near one of the 8 trigger angles
		int trigger = -1;
		// A trigger fires within 0.1 of a multiple, about ±4.5 degrees. For example, 357° gives
		// index 7.93, nearest 8, which wraps to trigger 0.
		float index = angleDeg / 45.0f;
		int nearest = Mathf.RoundToInt(index);
		float diff = Mathf.Abs(index - nearest);
		if (diff < 0.1f)
		{
			trigger = nearest % 8;
		}

		// Only a change of trigger counts, so lingering in one window adds a single pass.
		if (trigger != -1 && trigger != lastTrigger)
		{
			triggers[trigger]++;
			circles = triggers[0];
			for (int i = 1; i < 8; i++)
			{
				if (triggers[i] < circles)
				{
					circles = triggers[i];
				}
			}
			lastTrigger = trigger;
		}
	}

	void OnDestroy()
	{
		MissionPanelController.MissionStartEvent -= OnMissionStart;
	}

	private void OnMissionStart()
	{
		missionStarted = true;
		triggers = new int[8];
		lastTrigger = -1;
		circles = 0;
	}

	public override string GetProgressText()
	{
		return string.Format(progressTextFormat, circles, targetCircles);
	}

	public override float GetProgressValue()
	{
		int partialCircle = 0;
		foreach (int val in triggers)
		{
			if (val > circles)
			{
				partialCircle++;
			}
		}
		// For example, circles 1 with three triggers at 2 gives (1 + 3/8) / 3 ≈ 0.46.
		return (circles + partialCircle / 8.0f) / targetCircles;
	}

	public override bool HasSucceeded()
	{
		return circles >= targetCircles;
	}
}
