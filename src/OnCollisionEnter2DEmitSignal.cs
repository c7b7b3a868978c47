/*
 * Re-broadcasts 2D collision and trigger entries from tagged objects as signals, with separate
 * flags to ignore either kind. Collisions emit the Collision2D itself. Triggers emit this
 * component's own game object, not the other object.
 */
using UnityEngine;
using Bombe;

[RequireComponent(typeof(Collider2D))]
public class OnCollisionEnter2DEmitSignal : MonoBehaviour
{
	public string[] m_validTags;
	public Signal<Collision2D> OnCollisionSignal = new Signal<Collision2D>();
	public Signal<GameObject> OnTriggerSignal = new Signal<GameObject>();
	public bool m_testCollisions = true;
	public bool m_testTriggers = true;
	void OnCollisionEnter2D(Collision2D collision)
	{
		if(!m_testCollisions)
		{
			return;
		}
		if(IsTagValid(collision.gameObject.tag))
		{
			OnCollisionSignal.Emit(collision);
		}
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(!m_testTriggers)
		{
			return;
		}
		if(IsTagValid(other.gameObject.tag))
		{
			OnTriggerSignal.Emit(this.gameObject);
		}
	}
	
	private bool IsTagValid(string otherTag)
	{
		// Only null accepts every tag here, and an empty array matches nothing.
		if(m_validTags == null) {
			return true;
		}
		
		for(int i = 0; i < m_validTags.Length; i++)
		{
			if(m_validTags[i] == otherTag)
			{
				return true;
			}
		}
		
		return false;
	}
}
