/*
 * Animator state behaviour that plays the bubble-collect sound when its state is entered and
 * deactivates the animator's GameObject when the state is left.
 */
using UnityEngine;

public class OnBubblePop : StateMachineBehaviour
{	
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
    Fabric.EventManager.Instance.PostEvent("SFX/Collectibles/BubbleCollect");
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.gameObject.SetActive(false);
	}
}
