/*
 * Sets a float Animator parameter once at Start, either to a fixed value or to a random one
 * between 0 and 1.
 */
using UnityEngine;

public class OffsetAnimator : MonoBehaviour
{
	public bool m_bRandom;
	public string m_paramName = "AnimOffset";
	public float m_paramValue;
	
	void Start()
	{
		float fOffset = m_paramValue;
		if( m_bRandom )
		{
			fOffset = Random.Range( 0f, 1f );
		}
		gameObject.GetComponent<Animator>().SetFloat( m_paramName, fOffset );
	}
}
