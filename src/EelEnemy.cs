/*
 * Adds an electric-shock particle burst on Dory to the normal knockback and plays no collision
 * animation of its own.
 */
using UnityEngine;

public class EelEnemy : Enemy
{
	public Animator m_eelAnim;
	
	private ParticleSystem _shockParticles;

	override protected void Start()
	{
		base.Start();
		// Dory must have a child named ShockParticles with a ParticleSystem, or this lookup fails
		// at startup.
		_shockParticles = DoryController.Instance.transform.FindChild( "ShockParticles" ).GetComponent< ParticleSystem >();
	}

	override public void ApplyKnockbackForce()
	{
		base.ApplyKnockbackForce();
		_shockParticles.gameObject.SetActive( true );
	}

	/// <summary>
	/// Left empty, so the base Spine hit animation never runs for this enemy.
	/// </summary>
	override protected void PlayEnemyAnimations()
	{
	}
	
	public void Attack()
	{
		m_eelAnim.SetTrigger("Attack");
	}
}
