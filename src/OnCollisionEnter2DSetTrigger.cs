/*
 * Fires a list of animator triggers when a 2D collision or trigger entry comes from an allowed
 * tag, optionally only once. It repeats the base class's filtering on its own. Start falls back to
 * the first Animator in its own hierarchy when none is assigned.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class OnCollisionEnter2DSetTrigger : MonoBehaviour
{
	public Animator m_animator;
	public string[] m_triggerNames;
	public string[] m_validTags;
	public bool m_onlyOnce;
	public bool m_testCollisions = true;
	public bool m_testTriggers = true;
	void Start()
	{
		if(m_animator == null)
		{
			// Searches this object first and then its children.
			m_animator = this.GetComponentInChildren<Animator>();
		}
	}
	void OnCollisionEnter2D(Collision2D collision)
	{
		if(!m_testCollisions)
		{
			return;
		}
		if(IsTagValid(collision.gameObject.tag))
		{
			for(int i = 0; i < m_triggerNames.Length; i++)
			{
				m_animator.SetTrigger(m_triggerNames[i]);
			}

			if(m_onlyOnce)
			{
				// Removing this component, not the object, stops all later contacts.
				Destroy(this);
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		// This logs every trigger entry, including ones that the flag or tag check then rejects.
		Debug.Log("OnCollisionEnter2DSetTrigger::OnTriggerEnter2D() ");
		if(!m_testTriggers)
		{
			return;
		}
		if(IsTagValid(other.gameObject.tag))
		{
			for(int i = 0; i < m_triggerNames.Length; i++)
			{
				m_animator.SetTrigger(m_triggerNames[i]);
			}
			if(m_onlyOnce)
			{
				Destroy(this);
			}
		}
	}
	
	private bool IsTagValid(string otherTag)
	{
		// A null or an empty list accepts every tag.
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
}
