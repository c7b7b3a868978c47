/*
 * Pushes Dory with a fixed force vector on contact, instead of the base push directed away from
 * the enemy.
 */
using UnityEngine;

public class DirectedForceEnemy : Enemy
{
	public Vector2 m_directedKnockbackForce = new Vector2( 100,0 );
	public bool m_determineXDirectionAutomatically = true;

	override public void ApplyKnockbackForce()
	{		
		Vector2 newForce = m_directedKnockbackForce;
		
		// When this is enabled, the X sign follows Dory's side: if Dory is right of the enemy, +x
		// is kept, otherwise it is flipped, so (100,0) becomes (-100,0).
		if ( m_determineXDirectionAutomatically )
			newForce = new Vector2( DoryController.Instance.transform.position.x > transform.position.x 
			                       ? m_directedKnockbackForce.x : -m_directedKnockbackForce.x,
			                       m_directedKnockbackForce.y );
		
		_doryRigidBody.AddForce( newForce );
	}
}
