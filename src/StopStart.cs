/*
 * An Animator state behaviour that clears the Start bool when its state exits, so a later
 * Fading.StartGame call can trigger the transition again.
 */
using UnityEngine;

public class StopStart : StateMachineBehaviour
{
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("Start", false);
	}
}
