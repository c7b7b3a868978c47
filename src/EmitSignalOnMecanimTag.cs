/*
 * Watches one Animator layer each frame and emits MecanimSignal the first time the current state
 * carries the tag, then disables itself so it fires once.
 */
using UnityEngine;
using Bombe;

public class EmitSignalOnMecanimTag : MonoBehaviour
{
	public int m_layerIndex;
	public string m_tagName = "EmitSignal";
	public Signal MecanimSignal = new Signal();
	private Animator _animator;

	void Start()
	{
		_animator = GetComponentInChildren<Animator>();
	}
	
	void Update()
	{
		if (_animator.GetCurrentAnimatorStateInfo(m_layerIndex).IsTag(m_tagName))
		{
			MecanimSignal.Emit();
			this.enabled = false;
		}
	}
}
