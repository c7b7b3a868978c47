/*
 * This animator state behaviour runs when a state is entered. It fetches a DoryController two
 * parents above the animator and compares shouldFaceRight with the animator's IsFacingRight flag.
 */
using UnityEngine;
using Fabric;

public class TestTurnSideToSide : StateMachineBehaviour {

    public bool shouldFaceRight = true;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // This needs the animator to sit exactly two levels below the controller's object, because
        // a shallower hierarchy throws here.
        DoryController doryController = animator.gameObject.transform.parent.parent.gameObject.GetComponent<DoryController>();
        if(shouldFaceRight && !animator.GetBool("IsFacingRight")){

        }
        if(!shouldFaceRight && animator.GetBool("IsFacingRight")){

        }
    }
}
