/*
 * On each accepted contact, plays every listed particle system.
 */
using UnityEngine;

public class OnCollisionEnter2DPlayParticle : OnCollisionEnter2DBase
{
	public ParticleSystem[] m_particleSystems;
	protected override void ValidContactOccurredHandler(GameObject other)
	{
		for(int i = 0; i < m_particleSystems.Length; i++)
		{
			m_particleSystems[i].Play();
		}
	}
}
