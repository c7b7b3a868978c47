/*
 * Stops this particle system and its children from Awake and plays them only while the object is
 * visible.
 */
using UnityEngine;

public class StopParticlesOffscreen : MonoBehaviour
{
	private ParticleSystem _particles;
	
	private void Awake()
	{
		_particles = GetComponent< ParticleSystem >();
		_particles.Stop( true );
	}
	
	private void OnBecameVisible()
	{
		_particles.Play( true );
	}
	
	private void OnBecameInvisible()
	{
		_particles.Stop( true );
	}
}
