/*
 * Gives six method entry points, each setting a looping animation by name on track 0 of its own
 * SkeletonAnimation. When the slot is unassigned, the method logs a warning.
 */
using UnityEngine;

public class SpineTrigger : MonoBehaviour
{
	//--------------------------------------
	// PACKAGE VARIABLES
	//--------------------------------------
	
	public SkeletonAnimation child1;
	public SkeletonAnimation child2;
	public SkeletonAnimation child3;
	public SkeletonAnimation child4;
	public SkeletonAnimation child5;
	public SkeletonAnimation child6;
	
	public int childSelection1;
	public int childSelection2;
	public int childSelection3;
	public int childSelection4;
	public int childSelection5;
	public int childSelection6;

	/// <summary>
	/// The six methods are identical apart from the child they use.
	/// </summary>
	public void TriggerSpine_1(string state)
	{
		if(child1 != null)
		{
			// Replaces the animation on track 0 with the named one and loops it.
			child1.state.SetAnimation( 0, state, true );
		}
		else{
			Debug.LogWarning("SpineTrigger :: Child 1 is not set");
		}
	}

	public void TriggerSpine_2(string state)
	{
		if(child2 != null)
		{
			child2.state.SetAnimation( 0, state, true );
		}
		else{
			Debug.LogWarning("SpineTrigger :: Child 2 is not set");
		}
	}

	public void TriggerSpine_3(string state)
	{
		if(child3 != null)
		{
			child3.state.SetAnimation( 0, state, true );
		}
		else{
			Debug.LogWarning("SpineTrigger :: Child 3 is not set");
		}
	}

	public void TriggerSpine_4(string state)
	{
		if(child4 != null)
		{
			child4.state.SetAnimation( 0, state, true );
		}
		else{
			Debug.LogWarning("SpineTrigger :: Child 4 is not set");
		}
	}

	public void TriggerSpine_5(string state)
	{
		if(child5 != null)
		{
			child5.state.SetAnimation( 0, state, true );
		}
		else{
			Debug.LogWarning("SpineTrigger :: Child 5 is not set");
		}
	}

	public void TriggerSpine_6(string state)
	{
		if(child6 != null)
		{
			child6.state.SetAnimation( 0, state, true );
		}
		else{
			Debug.LogWarning("SpineTrigger :: Child 6 is not set");
		}
	}
}
