/*
 * Disables whichever of SkeletonAnimation and SkeletonAnimator sits on this object from Awake, and
 * enables them only while a renderer here is visible.
 */
using UnityEngine;

public class StopSpineOffscreen : MonoBehaviour
{
	private SkeletonAnimation _anim;
	private SkeletonAnimator _animator;
	
	private void Awake()
	{
		_anim = GetComponent<SkeletonAnimation>();
		_animator = GetComponent<SkeletonAnimator>();
		
		// Either component may be absent, so each one is checked before every toggle.
		if( _anim != null )
		{
			_anim.enabled = false;
		}
		
		if( _animator != null )
		{
			_animator.enabled = false;
		}
	}
	
	private void OnBecameVisible()
	{
		if( _anim != null )
		{
			_anim.enabled = true;
		}
	
		if( _animator != null )
		{
			_animator.enabled = true;
		}
	}
	
	private void OnBecameInvisible()
	{
		if( _anim != null )
		{
			_anim.enabled = false;
		}
	
		if( _animator != null )
		{
			_animator.enabled = false;
		}
	}
}
