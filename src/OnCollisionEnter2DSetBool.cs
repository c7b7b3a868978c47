/*
 * On each accepted contact, sets animator bools from two parallel arrays, pairing each name with
 * the value at the same index.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class OnCollisionEnter2DSetBool : OnCollisionEnter2DBase
{
	public Animator m_animator;
	public string[] m_boolNames;
	public bool[] m_boolValues;

	protected override void ValidContactOccurredHandler(GameObject other)
	{
		// m_boolValues must be at least as long as m_boolNames, or this throws.
		for(int i = 0; i < m_boolNames.Length; i++)
		{
			m_animator.SetBool(m_boolNames[i], m_boolValues[i]);
		}
	}
}
