/*
 * Sets an Animator integer parameter to a random value each time the state machine is entered.
 */
using UnityEngine;

public class SetRandomMecanimIndex : StateMachineBehaviour
{
	public string m_parameterName = "index";
	public int m_rangeLowerBound;
	public int m_rangeUpperBound = 10;
	
	public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
	{
		// The +1 makes the integer range inclusive, so the defaults give 0 to 10.
		int randomIndex = Random.Range( m_rangeLowerBound, m_rangeUpperBound + 1 );
		animator.SetInteger(m_parameterName, randomIndex);
	}
}
