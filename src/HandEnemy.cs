/*
 * Knocks Dory horizontally away from the hand, using a side flag set from outside instead of
 * comparing positions.
 */
using UnityEngine;

public class HandEnemy : Enemy
{
	public Vector2 m_directedKnockbackForce = new Vector2( 100,0 );
	protected bool _doryOnLeft = true;
	
	public bool doryIsOnLeft
	{
		set { _doryOnLeft = value; }
		get { return _doryOnLeft; }
	}
	
	override public void ApplyKnockbackForce()
	{
		Debug.Log("HandEnemy::MyFunction() _doryOnLeft:" + _doryOnLeft);
		// When Dory is on the left, the x part is negated, so (100,0) becomes (-100,0). The y part
		// is unchanged.
		Vector2 newForce = new Vector2( _doryOnLeft ? -m_directedKnockbackForce.x : m_directedKnockbackForce.x,
		                               m_directedKnockbackForce.y );
		
		_doryRigidBody.AddForce( newForce );
	}
}
