/*
 * Plays one clip holding two looped sections and measures playback in bars derived from BPM and
 * BeatPerBar. While Looping, playback jumps back to the current track's loopStart once it reaches
 * loopEnd. Course start and end events call SwitchTrack, which waits for a bar whose index mod 4
 * is 3 and then jumps to a fixed outro bar. Reaching the bar after an outro sets currentTrack to
 * nextTrack and resumes looping.
 */
using UnityEngine;

public class DynamicMusicPlayer : MonoBehaviour
{
	private enum PlayerState
	{
		Looping,
		TransitioningBeforePlayingOutro,
		Outro
	}

	public AudioClip Clip;
	public float BPM;
	public int BeatPerBar = 4;
	/// <summary>
	/// Paired by track: track 0 loops bars 4 to 11, and track 1 loops bars 24 to 55, since reaching
	/// loopEnd triggers the jump.
	/// </summary>
	private readonly int[] loopStart = new int[] { 4, 24 };
	private readonly int[] loopEnd = new int[] { 12, 56 };

	private AudioSource source;
	private int currentTrack; // 0 = opening, 1 = combat
	private int nextTrack; // stores the next track right before performing the outro
	private int lastTransition; // track the last attempted transition
	private PlayerState state;

	private struct Position
	{
		public int bar;
		public float timeInBar;
	}

	private void Awake()
	{
		DojoMasterController.DojoCourseStart += OnCourseStart;
		DojoMasterController.DojoCourseEnd += OnCourseEnd;
	}

	private void OnDestroy()
	{
		DojoMasterController.DojoCourseStart -= OnCourseStart;
		DojoMasterController.DojoCourseEnd -= OnCourseEnd;
	}

	private void Start()
	{
		source = GetComponent<AudioSource>();
		source.clip = Clip;
		source.time = 0;
		source.Play();

		currentTrack = 0;
		nextTrack = 0;
		lastTransition = -1;
		state = PlayerState.Looping;
	}

	private void Update()
	{
		Position pos = GetPosition();
		switch (state)
		{
			case PlayerState.Looping:
				{
					if (pos.bar >= loopEnd[currentTrack])
					{
						pos.bar = loopStart[currentTrack];
						SetPosition(pos);
					}
					break;
				}

			case PlayerState.TransitioningBeforePlayingOutro:
				{
					// Skipping the bar in which SwitchTrack was called means a request made during
					// a qualifying bar waits four bars for the next one.
					if (pos.bar % 4 == 3 && pos.bar != lastTransition)
					{
						lastTransition = -1;
						state = PlayerState.Outro;
						if (currentTrack == 0)
						{
							pos.bar = 15;
						}
						else
						{
							// The combat outro depends on where the loop is: bars 32 to 47 jump to
							// bar 63, and any other bar jumps to 59.
							if (pos.bar >= 32 && pos.bar < 48)
							{
								pos.bar = 63;
							}
							else
							{
								pos.bar = 59;
							}
						}
						SetPosition(pos);
					}
					else
					{
						if (pos.bar >= loopEnd[currentTrack])
						{
							pos.bar = loopStart[currentTrack];
							SetPosition(pos);
						}
					}
					break;
				}

			case PlayerState.Outro:
				{
					// Bar 16 follows the opening outro at bar 15, so playback runs on without a
					// seek.
					if (pos.bar == 16)
					{
						currentTrack = nextTrack;
						state = PlayerState.Looping;
					}
					if (pos.bar == 61 || pos.bar == 65)
					{
						pos.bar = 1;
						SetPosition(pos);
						currentTrack = nextTrack;
						state = PlayerState.Looping;
					}
					break;
				}
		}
	}

	private void SwitchTrack(int nextTrack)
	{
		// While a transition or outro is already under way, only the destination changes and the
		// state is left alone.
		this.nextTrack = nextTrack;
		lastTransition = GetPosition().bar;
		if (state == PlayerState.Looping)
		{
			state = PlayerState.TransitioningBeforePlayingOutro;
		}
	}

	private void OnCourseStart()
	{
		SwitchTrack(1);
	}

	private void OnCourseEnd(bool success)
	{
		SwitchTrack(0);
	}

	private Position GetPosition()
	{
		Position pos;
		pos.bar = TimeToBar(source.time);
		pos.timeInBar = source.time - BarToTime(pos.bar);
		return pos;
	}

	private void SetPosition(Position p)
	{
		// Keeping timeInBar carries the offset within the bar across a jump, so beats stay
		// aligned.
		source.time = p.timeInBar + BarToTime(p.bar);
	}

	private float BarToTime(int bar)
	{
		// At 120 BPM and 4 beats per bar, a beat is 0.5 s, so bar 4 starts at 8 s.
		float timePerBeat = 60.0f / BPM;
		int beatNumber = BeatPerBar * bar;
		return timePerBeat * beatNumber;
	}

	private int TimeToBar(float time)
	{
		float timePerBeat = 60.0f / BPM;
		float beatNumber = time / timePerBeat;
		// Truncation gives the bar containing the time: 9 s at 120 BPM is beat 18, which is bar 4.
		return (int)(beatNumber / BeatPerBar);
	}
}
