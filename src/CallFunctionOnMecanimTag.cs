/*
 * Invokes a UnityEvent once each time the animator enters a state carrying the given tag on the
 * chosen layer. _readyToTrigger works as an edge detector: a tagged state fires the event and
 * disarms it, and it rearms only after a frame in an untagged state.
 */
using UnityEngine;
using Bombe;
using UnityEngine.Events;

/// <summary>
/// Used to execute animation events if async animation events are to be used.
/// </summary>
public class CallFunctionOnMecanimTag : MonoBehaviour
{
	public string m_tagName = "ExecuteFunction";
	public int m_layerIndex;
	public UnityEvent m_targetFunctions;
	private Animator _animator;
	private bool _readyToTrigger = false;

	void Start () {
		_animator = GetComponentInChildren<Animator>();
		_readyToTrigger = true;
	}
	
	void Update () {
		if(_readyToTrigger)
		{
			if(_animator.GetCurrentAnimatorStateInfo(m_layerIndex).IsTag(m_tagName))
			{
				m_targetFunctions.Invoke();
				_readyToTrigger = false;
			}
		}
		else
		{
			if(!_animator.GetCurrentAnimatorStateInfo(m_layerIndex).IsTag(m_tagName))
			{
				_readyToTrigger = true;
			}
		}
	}
}
