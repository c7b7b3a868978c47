/*
 * Disables the Animator on this object or a parent from Awake and enables it only while this
 * object is visible.
 */
using UnityEngine;

public class StopAnimatorOffscreen : MonoBehaviour
{
	private Animator _animator;
	
	private void Awake()
	{
		_animator = GetComponentInParent< Animator >();
		_animator.enabled = false;
	}
	
	private void OnBecameVisible()
	{
		_animator.enabled = true;
	}
	
	private void OnBecameInvisible()
	{
		_animator.enabled = false;
	}
}
