/*
 * On each accepted contact, destroys every listed object, which may be game objects or single
 * components.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class OnCollisionEnter2DDestroy : OnCollisionEnter2DBase
{
	public Object[] m_objectsToDestroy;

	protected override void ValidContactOccurredHandler(GameObject other)
	{
		for(int i = 0; i < m_objectsToDestroy.Length; i++)
		{
			Destroy(m_objectsToDestroy[i]);
		}
	}
}
