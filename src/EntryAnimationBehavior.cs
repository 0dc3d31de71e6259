/*
 * Reports the end of an entry animation through a static event that says whether it was the
 * wormhole variant. Entering the state sets ExitTrigger; exiting disables the whole Animator and
 * raises the event.
 */
using UnityEngine;

public class EntryAnimationBehavior : StateMachineBehaviour
{
	public delegate void EntryAnimationEndDelegate(bool isWormholeEntryAnimation);
	public static event EntryAnimationEndDelegate EntryAnimationEndEvent;

	// Should set this to true only for the wormhole entry animation.
	public bool IsWormholeEntryAnimation;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetTrigger("ExitTrigger");
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (IsWormholeEntryAnimation && Input.GetButtonDown("Pause"))
		{
			// Pause skips only the wormhole animation by running the exit logic directly, which
			// also disables the Animator.
			OnStateExit(animator, stateInfo, layerIndex);
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.enabled = false;
		if (EntryAnimationEndEvent != null)
		{
			EntryAnimationEndEvent(isWormholeEntryAnimation: IsWormholeEntryAnimation);
		}
	}
}
