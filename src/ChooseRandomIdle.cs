/*
 * Resets the animator's IdleTimer float when the state is entered and adds the frame time on each
 * update, so the parameter holds the seconds spent in the state.
 */
using UnityEngine;

public class ChooseRandomIdle : StateMachineBehaviour 
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetFloat("IdleTimer", 0);
	}
	
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		float time = animator.GetFloat("IdleTimer");
		// Adds Time.deltaTime rather than reading stateInfo time, so the count keeps going in real
		// seconds however the state loops.
		animator.SetFloat("IdleTimer", time + Time.deltaTime);
	}
}
