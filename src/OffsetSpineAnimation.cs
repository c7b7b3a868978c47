/*
 * Advances the Spine skeleton once at Start by a set number of seconds, or by a random 0 to 100,
 * so instances start out of step.
 */
using UnityEngine;

public class OffsetSpineAnimation : MonoBehaviour
{
	public bool m_bRandom;
	public string m_animName = string.Empty;
	public float m_startTimeInSecs;

	void Start()
	{
		float fOffset = m_startTimeInSecs;
		if( m_bRandom )
		{
			fOffset = Random.Range( 0f, 100f );
		}

		SkeletonAnimation anim = gameObject.GetComponent<SkeletonAnimation>();
		anim.Update( fOffset );
	}
}
