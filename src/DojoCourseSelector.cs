/*
 * Browses a wrapping list of dojo courses. For each it shows a localised title and description,
 * plus a cleared, not-cleared or locked state read from save data. The chosen course starts
 * through the dojo master by its name. A successful course end refreshes the view, so a newly
 * cleared or unlocked state appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class DojoCourseSelector : MonoBehaviour {
	[System.Serializable]
	public struct Course {
		public string TitleKey;
		
		public string DescriptionKey;

		public string Name;

		[Tooltip("Index to the array SaveData.DojoCoursesCleared.")]
		public int CourseID;

		/// <summary>
		/// When true, the course is locked until the save entry at CourseID - 1 is cleared. This
		/// checks adjacent IDs, not the order of the Courses array.
		/// </summary>
		public bool RequiresPreviousCourseCleared;
	}
	public Course[] Courses;

	private int currentCourse;

	public Text TitleText;

	public GameObject ClearedText;

	public GameObject NotClearedText;

	public GameObject LockedText;

	public Text DescriptionText;

	public GameObject LockedExplanation;

	public Button StartButton;

	public DojoMasterController DojoMaster;

	void Awake() {
		DojoMasterController.DojoCourseEnd += OnDojoCourseEnd;
	}

	void OnDestroy() {
		DojoMasterController.DojoCourseEnd -= OnDojoCourseEnd;
	}

	// Use this for initialization
	void Start() {
		currentCourse = 0;
		Refresh();
	}
	
	// Update is called once per frame
	void Update() {
		// Nothing
	}

	/// <summary>
	/// The step is added here and wrapped in Refresh. With 3 courses, moving -1 from 0 lands on 2.
	/// </summary>
	public void OnMove(int direction) {
		currentCourse += direction;
		Refresh();
	}

	void Refresh() {
		// Out-of-range values jump to the opposite end rather than wrapping by modulo. For
		// example, +4 from index 1 with 3 courses gives 0.
		if (currentCourse < 0) {
			currentCourse = Courses.Length - 1;
		}
		if (currentCourse >= Courses.Length) {
			currentCourse = 0;
		}

		TitleText.text = XMLReader.GetXMLStringInCurrentLanguage(Courses[currentCourse].TitleKey);

		DescriptionText.text = XMLReader.GetXMLStringInCurrentLanguage(Courses[currentCourse].DescriptionKey);

		// Every indicator is reset first, so only the branch below decides what shows.
		ClearedText.SetActive(false);
		NotClearedText.SetActive(false);
		LockedText.SetActive(false);
		LockedExplanation.SetActive(false);
		DescriptionText.gameObject.SetActive(true);
		StartButton.interactable = true;

		int index = Courses[currentCourse].CourseID;
		if (SaveData.Instance.DojoCoursesCleared[index]) {
			ClearedText.SetActive(true);
		}
		else {
			bool locked = false;
			// A course with ID 0 can never be locked, since it has no previous entry.
			if (Courses[currentCourse].RequiresPreviousCourseCleared &&
				index > 0 &&
				!SaveData.Instance.DojoCoursesCleared[index - 1]) {
				locked = true;
			}

			if (!locked) {
				NotClearedText.SetActive(true);
			}
			else {
				StartButton.interactable = false;
				LockedText.SetActive(true);
				LockedExplanation.SetActive(true);
				DescriptionText.gameObject.SetActive(false);
			}
		}
	}

	public void OnStart() {
		DojoMaster.StartCourse(Courses[currentCourse].Name);
	}

	/// <summary>
	/// A failed course leaves the display unchanged.
	/// </summary>
	public void OnDojoCourseEnd(bool success) {
		if (success) {
			Refresh();
		}
	}
}
