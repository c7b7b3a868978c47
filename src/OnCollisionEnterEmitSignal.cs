/*
 * Forwards 3D collision and trigger entries from tagged objects as signals. Contacts pass the
 * Collision and triggers pass the other Collider, and each kind has its own enable flag.
 */
using UnityEngine;
using Bombe;

[RequireComponent(typeof(Collider))]
public class OnCollisionEnterEmitSignal : MonoBehaviour
{
	public string[] m_validTags;
	public Signal<Collision> OnCollisionSignal = new Signal<Collision>();
	public Signal<Collider> OnTriggerSignal = new Signal<Collider>();
	public bool m_testCollisions = true;
	public bool m_testTriggers = true;
	void OnCollisionEnter(Collision collision)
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
	
	void OnTriggerEnter(Collider other) {
		if(!m_testTriggers)
		{
			return;
		}
		if(IsTagValid(other.gameObject.tag))
		{
			OnTriggerSignal.Emit(other);
		}
	}
	
	private bool IsTagValid(string otherTag)
	{
		// Null allows every tag, but an empty array blocks all of them.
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
