/*
 * Base class for components that react when a 2D collision or trigger entry comes from an object
 * with an allowed tag. Each entry callback checks its own enable flag and the tag list, then calls
 * the overridable handler. With m_onlyOnce set, the component removes itself after the first valid
 * contact.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class OnCollisionEnter2DBase : MonoBehaviour
{
	public string[] m_validTags;
	public bool m_onlyOnce;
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
			ValidContactOccurredHandler(collision.gameObject);
			if(m_onlyOnce)
			{
				// Only this component is destroyed, not its game object.
				Destroy(this);
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(!m_testTriggers)
		{
			return;
		}
		if(IsTagValid(other.gameObject.tag))
		{
			ValidContactOccurredHandler(other.gameObject);
			if(m_onlyOnce)
			{
				Destroy(this);
			}
		}
	}
	
	private bool IsTagValid(string otherTag)
	{
		// A null or an empty tag list accepts every tag.
		if(m_validTags == null) {
			return true;
		}
		if(m_validTags.Length == 0) {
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
	
	protected virtual void ValidContactOccurredHandler(GameObject other)
	{
		Debug.Log("OnCollisionEnter2DBase::ValidContactOccurredHandler() other:" + other.name);
	}
}
