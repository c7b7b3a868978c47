/*
 * Invokes an inspector-assigned UnityEvent when a 3D collision or trigger entry comes from an
 * object with an allowed tag, each kind switchable by its own flag. It has no once-only option, so
 * every valid entry fires again.
 */
using UnityEngine;
using Bombe;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class OnCollisionEnterCallFunction : MonoBehaviour
{
	public UnityEvent m_targetFunctions;
	public string[] m_validTags;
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
			m_targetFunctions.Invoke();
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(!m_testTriggers)
		{
			return;
		}
		if(IsTagValid(other.gameObject.tag))
		{
			m_targetFunctions.Invoke();
		}
	}
	
	private bool IsTagValid(string otherTag)
	{
		// Null accepts any tag, while an empty array accepts none.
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
