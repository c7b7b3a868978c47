/*
 * On each contact the base class accepts, this invokes the inspector-assigned UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider2D))]
public class OnCollisionEnter2DCallFunction : OnCollisionEnter2DBase
{
	public UnityEvent m_targetFunctions;
	protected override void ValidContactOccurredHandler(GameObject other)
	{
		m_targetFunctions.Invoke();
	}
}
