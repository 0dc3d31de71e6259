/*
 * Runs training courses as a three-state cycle of Idle, InProgress and Ended, stepped once per
 * frame in Update, with frameInState counting the frames since the last state change. StartCourse
 * enables only the named course's script, resets the hub and its local RNG, hides the menu and
 * raises DojoCourseStart. A course ends when its frame count runs out, on the LeftShift+N
 * shortcut, or when the player misses. EndCourse records a successful clear in SaveData and raises
 * DojoCourseEnd. The Ended state then eases the object back to StandbyPosition before reopening
 * the menu.
 */
using UnityEngine;

public class DojoMasterController : MonoBehaviour
{
	[System.Serializable]
	public struct Course
	{
		public string Name;
		public MonoBehaviour Script;
		public int LengthInFrames;
		[Tooltip("Index to the array SaveData.DojoCoursesCleared.")]
		public int CourseID;
	}

	public delegate void DojoCourseStartDelegate();
	public static event DojoCourseStartDelegate DojoCourseStart;
	
	public delegate void DojoCourseEndDelegate(bool success);
	public static event DojoCourseEndDelegate DojoCourseEnd;

	public Course[] Courses;
	private int currentCourse;

	public int WaitTimeAfterCourseEnds;
	private enum DojoState
	{
		Idle,
		InProgress,
		Ended,
	}
	public Vector3 StandbyPosition;
	private DojoState state;
	private int frameInState;

	public GameObject DojoMenu;

	public UnityEngine.UI.Image ProgressRing;

	private ScriptHub hub;

	private void Awake()
	{
		PlayerController.PlayerMissEvent += OnPlayerMiss;
		Cursor.visible = true;
	}

	private void OnDestroy()
	{
		PlayerController.PlayerMissEvent -= OnPlayerMiss;
	}

	private void Start()
	{
		hub = GetComponent<ScriptHub>();

		foreach (Course c in Courses)
		{
			c.Script.enabled = false;
		}

		currentCourse = -1;
		state = DojoState.Idle;
		frameInState = 0;
	}

	private void Update()
	{
		switch (state)
		{
			case DojoState.Idle:
				{
					ProgressRing.fillAmount = 0;
					break;
				}

			case DojoState.InProgress:
				{
					int courseLength = Courses[currentCourse].LengthInFrames;
					// The ring counts down from full to empty: with LengthInFrames 600, at frame
					// 150 the fill is 450/600 = 0.75.
					ProgressRing.fillAmount = (float)(courseLength - frameInState) / courseLength;
					// Equality is tested, so the course ends on exactly the frame the count
					// reaches its length.
					if (frameInState == courseLength || (Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.N)))
					{
						EndCourse(true);
					}
					break;
				}
			case DojoState.Ended:
				{
					ProgressRing.fillAmount = 0;
					transform.position = Vector3.Lerp(transform.position, StandbyPosition, 0.01f);
					if (frameInState == WaitTimeAfterCourseEnds)
					{
						transform.position = StandbyPosition;
						state = DojoState.Idle;
						// Set to -1 because the increment at the end of Update brings it to 0
						// before the next frame.
						frameInState = -1;
						DojoMenu.SetActive(true);
						currentCourse = -1;
						Cursor.visible = true;
					}
					break;
				}
		}
		++frameInState;
	}

	public void StartCourse(string courseName)
	{
		hub.Reset();
		hub.ResetLocalRNG();
		bool found = false;
		for (int i = 0; i < Courses.Length; ++i)
		{
			if (Courses[i].Name == courseName)
			{
				Courses[i].Script.enabled = true;
				currentCourse = i;
				found = true;
				break;
			}
			else
			{
				Courses[i].Script.enabled = false;
			}
		}
		if (!found)
		{
			Debug.LogError("Course not found: " + courseName);
			return;
		}
		DojoMenu.SetActive(false);
		if (DojoCourseStart != null)
		{
			DojoCourseStart();
		}
		state = DojoState.InProgress;
		frameInState = 0;
		Cursor.visible = false;
	}

	private void EndCourse(bool success)
	{
		if (success)
		{
			// CourseID, not the position in Courses, picks the SaveData slot.
			SaveData.Instance.DojoCoursesCleared[Courses[currentCourse].CourseID] = true;
			SaveData.SaveToFile();
		}
		hub.ClearScreen();
		Courses[currentCourse].Script.enabled = false;
		if (DojoCourseEnd != null)
		{
			DojoCourseEnd(success);
		}
		state = DojoState.Ended;
		frameInState = 0;
	}

	private void OnPlayerMiss()
	{
		// Misses outside a running course are ignored, and because EndCourse leaves InProgress, a
		// course cannot end twice.
		if (state == DojoState.InProgress)
		{
			EndCourse(false);
		}
	}
}
