/*
 * A puffer obstacle whose Animator inflates when PlayerIsClose is called and fires a Collision
 * trigger when Dory hits it.
 */
using UnityEngine;
using Fabric;

public class PufferFishEnemy : Enemy
{
	protected Animator _pufferAnim;
	
	override protected void Start()
	{
		base.Start();
		_pufferAnim = GetComponent< Animator >();
	}
	
	public void PlayerIsClose()
	{
		_pufferAnim.SetBool( "Puff", true );
		EventManager.Instance.PostEvent( "SFX/Obstacles/PufferInflate" );
	}
	
	override protected void PlayEnemyAnimations()
	{
		_pufferAnim.SetTrigger( "Collision" );
	}
}
