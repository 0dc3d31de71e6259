/*
 * Drives a left/right selector whose two arrow images fade in and out with pointer and selection
 * events, and reports each scroll through OnScroll as -1 for left or 1 for right. The arrows rest
 * at a faint alpha while the selector is hovered or selected, rise to a higher alpha while
 * pressed, and fade to 0 on exit or deselect. Keyboard or gamepad moves briefly flash the arrow on
 * the side moved to before firing the event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class LeftRightSelectorController : MonoBehaviour {

	/// <summary>
	/// Alpha targets for Graphic.CrossFadeAlpha; durations are in seconds of scaled time, since
	/// ignoreTimeScale is passed as false.
	/// </summary>
	const float alphaOnSelect = 0.1f;
	const float durationOnSelect = 0.1f;
	const float alphaOnClick = 0.2f;
	const float durationOnClick = 0.1f;

	[System.Serializable]
	public class IntEvent : UnityEvent<int>{ }

	[Tooltip("Fired when player clicks either arrow, or presses left or right when object is selected."+
	         "Passes -1 on left, 1 on right.")]
	public IntEvent OnScroll;

	public Image LeftArrow;

	public Image RightArrow;

	// Use this for initialization
	void OnEnable () {
		// A duration of 0 sets the faint alpha at once, so both arrows show on enable until an
		// exit or deselect fades them to 0.
		LeftArrow.CrossFadeAlpha(alphaOnSelect, 0, false);
		RightArrow.CrossFadeAlpha(alphaOnSelect, 0, false);
	}
	
	public void InvokeOnScroll(int direction){
		OnScroll.Invoke (direction);
	}

	/// <summary>
	/// Data that is not AxisEventData is ignored, as are up and down moves. A left or right move
	/// snaps that arrow to the click alpha and at once starts the 0.1 s fade back to the select
	/// alpha, which gives a short flash, then fires OnScroll.
	/// </summary>
	public void OnMove(BaseEventData data){
		AxisEventData args = data as AxisEventData;
		if (args == null) {
			return;
		}
		if (args.moveDir == MoveDirection.Left){
			LeftArrow.CrossFadeAlpha(alphaOnClick, 0, false);
			OnPointerUpOnLeftArrow();
			OnScroll.Invoke (-1);
		} else if (args.moveDir == MoveDirection.Right){
			RightArrow.CrossFadeAlpha(alphaOnClick, 0, false);
			OnPointerUpOnRightArrow();
			OnScroll.Invoke (1);
		}
	}

	public void OnPointerDownOnLeftArrow(){
		LeftArrow.CrossFadeAlpha(alphaOnClick, durationOnClick, false);
	}

	public void OnPointerUpOnLeftArrow(){
		LeftArrow.CrossFadeAlpha(alphaOnSelect, durationOnClick, false);
	}

	public void OnPointerDownOnRightArrow(){
		RightArrow.CrossFadeAlpha(alphaOnClick, durationOnClick, false);
	}

	public void OnPointerUpOnRightArrow(){
		RightArrow.CrossFadeAlpha(alphaOnSelect, durationOnClick, false);
	}

	public void OnPointerEnterOrSelect(){
		LeftArrow.CrossFadeAlpha (alphaOnSelect, durationOnSelect, false);
		RightArrow.CrossFadeAlpha (alphaOnSelect, durationOnSelect, false);
	}

	public void OnPointerExitOrDeselect(){
		LeftArrow.CrossFadeAlpha (0, durationOnSelect, false);
		RightArrow.CrossFadeAlpha (0, durationOnSelect, false);
	}

	public void Test(int argument){
		Debug.Log("Test called with argument = "+argument);
	}

}
