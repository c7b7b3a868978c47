/*
 * Gives four assignable animators that can be driven by index. Each TriggerChild_N sets that
 * animator's state integer, child 1 can also play a state by name, and a missing animator only
 * logs a warning.
 */
using UnityEngine;

public class AnimatorTrigger : MonoBehaviour {

	public Animator child1;
	public Animator child2;
	public Animator child3;
	public Animator child4;
	
	public int childSelection1;
	public int childSelection2;
	public int childSelection3;
	public int childSelection4;

	
	public void TriggerChild_1(int i)
	{
		if (child1 != null)
		{
			// Sets the state integer parameter, which the animator controller reads.
			child1.SetInteger("state", i);
		}
		else
		{
			Debug.LogWarning("AnimatorTrigger :: Child 1 is not set");
		}
	}

	public void TriggerChild_1_Anim(string animName)
	{
		if (child1 != null)
		{
			// Animator.Play switches straight to the named state instead of going through a
			// parameter.
			child1.Play(animName);
		}
		else
		{
			Debug.LogWarning("AnimatorTrigger :: Child 1 is not set");
		}
	}
	
	public void TriggerChild_2(int i)
	{
		if (child2 != null)
		{
			// Same as child 1, for the second animator.
			child2.SetInteger("state", i);
		}
		else
		{
			Debug.LogWarning("AnimatorTrigger :: Child 2 is not set");
		}
	}

	public void TriggerChild_3(int i)
	{
		if (child3 != null)
		{
			// Same again, for the third animator.
			child3.SetInteger("state", i);
		}
		else
		{
			Debug.LogWarning("AnimatorTrigger :: Child 3 is not set");
		}
	}

	public void TriggerChild_4(int i)
	{
		if (child4 != null)
		{
			// Same again, for the fourth animator.
			child4.SetInteger("state", i);
		}
		else
		{
			Debug.LogWarning("AnimatorTrigger :: Child 4 is not set");
		}
	}
}
