/*
 * Animator state behaviour that plays the named Dory dialog on state entry, using the delayed
 * overload only when delay is non-zero.
 */
using UnityEngine;

public class PlayDialogFX : StateMachineBehaviour
{	
	public string dialog;
	public float delay;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(delay == 0)
		{
			Singleton<AudioManager>.Instance.PlayDoryDialog(dialog);
		}
		else
		{
			Singleton<AudioManager>.Instance.PlayDoryDialog(dialog, delay);	
		}
	}
}
