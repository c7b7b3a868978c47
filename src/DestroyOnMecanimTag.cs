/*
 * Destroys the assigned object as soon as the animator's current state on the given layer has the
 * given tag, or destroys this game object when none is assigned.
 */
using UnityEngine;

public class DestroyOnMecanimTag : MonoBehaviour
{
	public string m_tagName = "Destroy";
	public int m_layerIndex;
	public GameObject m_objectToDestroy;
	private Animator animator;

	void Awake()
	{
		animator = GetComponentInChildren<Animator>();
	}
	
	void Update ()
	{
		if (animator.GetCurrentAnimatorStateInfo(m_layerIndex).IsTag(m_tagName))
		{
			if(m_objectToDestroy != null)
			{
				Destroy(m_objectToDestroy);
				enabled = false;
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}
