/*
 * Handles Dory running into an obstacle. A collision with the Player-tagged object locks input,
 * shakes the camera, takes bubbles, plays both animations, knocks Dory back, and posts dialog and
 * sound. Subclasses replace the virtual steps (animations, knockback, voice line) to change one
 * part of the reaction. Update counts the input lock down and then calls DoryController's
 * hit-recovery handler, which reverses Dory's velocity and re-enables control.
 */
using UnityEngine;
using Spine;
using Fabric;

public class Enemy : MonoBehaviour
{
	#region Public Vars	
	public int m_bubbleLostOnContact = 3;
	public float m_bounceBackForce = 100.0f;
	public bool m_causesDeathOnContact = false;
	public float m_disableUserInputDuration = 0.4f;
	public string m_collisionAnimationName = string.Empty;
	public string m_doryCollisionAnimationName = "BumpIntoObstacle";
	public string m_collisionSFX = "SFX/NPC/DoryImpact";
	public bool m_playHitDialog = true;
	#endregion
	
	#region Fields
	/// <summary>
	/// This holds the seconds left before input returns, and a value of zero or less means no
	/// restore is pending.
	/// </summary>
	private float _restoreUserControlTimer = 0;

	protected Rigidbody2D _doryRigidBody;

	protected string[] _collideDialogEvents = new string[]
	{
		"DX/Gameplay/CollideReact4_00",
		"DX/Gameplay/CollideReact4_01",
		"DX/Gameplay/CollideReact4_02",
		"DX/Gameplay/CollideReact4_03",
		"DX/Gameplay/CollideReact4_04",
		"DX/Gameplay/CollideReact4_07",
		"DX/Gameplay/CollideReact4_08",
		"DX/Gameplay/CollideReact4_09",
		"DX/Gameplay/CollideReact4_10",
		"DX/Gameplay/Collide1",
		"DX/Gameplay/Collide2"
	};

	#endregion

	#region Internal Methods

	virtual protected void Start()
	{
		_doryRigidBody = DoryController.Instance.GetComponent< Rigidbody2D >();
	}

	void Update()
	{
		if ( _restoreUserControlTimer > 0 )
		{
			_restoreUserControlTimer -= Time.deltaTime;
			if ( _restoreUserControlTimer <= 0 )
			{
				RestoreUserControl();
			}
		}
	}

	void OnCollisionEnter2D( Collision2D c )
	{
		if(c.gameObject.tag == "Player")
		{

			// A duration of zero or less leaves input enabled and arms no timer.
			if ( m_disableUserInputDuration > 0 )
			{
				DoryController.Instance.SetIsUserControlled( false );
				_restoreUserControlTimer = m_disableUserInputDuration;
			}

			// Rumble according to how much the player is affected
			if ( m_bubbleLostOnContact > 0 )
			{
				// Hits that cost bubbles shake the camera at medium strength, and harmless ones
				// shake it lightly.
				DoryCameraController.Instance.ShakeCamera( DoryCameraController.CameraShakeSeverity.Medium );
				DoryController.Instance.LoseBubbles( m_bubbleLostOnContact );
			}
			else
			{
				DoryCameraController.Instance.ShakeCamera( DoryCameraController.CameraShakeSeverity.Light );
			}

			// Enemy Animation
			PlayEnemyAnimations();

			// Dory Animation
			PlayDoryAnimations();

			// Both branches knock Dory back. A lethal hit calls DoryDied first instead of emitting
			// the hit signal.
			if ( m_causesDeathOnContact  )
			{
				DoryController.Instance.DoryDied();
				ApplyKnockbackForce();
			}
			else
			{
				DoryController.Instance.m_sigDoryHit.Emit();
				ApplyKnockbackForce();
			}

			PlayCollisionVO();
			PlayCollisionSFX();
		}
	}

	virtual protected void PlayEnemyAnimations()
	{
		if ( m_collisionAnimationName != string.Empty )
		{
			SkeletonAnimation ani = GetComponentInChildren<SkeletonAnimation>();
			ani.Reset();
			ani.AnimationName = m_collisionAnimationName;
			// This returns the skeleton to Idle once the hit animation completes.
			ani.state.Complete += delegate(Spine.AnimationState state, int trackIndex, int loopCount)
			{
				ani.AnimationName = "Idle";
			};
		}
	}
	
	virtual protected void PlayDoryAnimations()
	{
		if ( m_doryCollisionAnimationName != string.Empty )
		{
			DoryController.Instance.animator.Play( m_doryCollisionAnimationName );
		}
	}

	virtual public void ApplyKnockbackForce()
	{
		// The force points from the enemy toward Dory and is scaled to m_bounceBackForce, so an
		// offset of (3,4) with force 100 gives (60,80).
		Vector2 force = DoryController.Instance.transform.position - transform.position;
		force = force.normalized * m_bounceBackForce;
		
		_doryRigidBody.AddForce( force );
	}
	
	virtual protected void PlayCollisionVO()
	{
		// play a vo line only if one is not playing, otherwise they can overlap:(
		bool allowPlay = m_playHitDialog;
		// A collide line that is already active blocks a new one, which keeps lines from
		// overlapping. A false m_playHitDialog also blocks it.
		for ( int i = 0; i < _collideDialogEvents.Length; ++i )
		{
			if ( EventManager.Instance.IsEventActive( _collideDialogEvents[i], null))
			{
				allowPlay = false;
			}
		}
		
		if ( allowPlay )
        {
			DoryLipSyncController.Instance.PlayLipSyncRandom( _collideDialogEvents );
		}
	}
	
	virtual protected void PlayCollisionSFX()
	{
		EventManager.Instance.PostEvent( m_collisionSFX );
	}
	
	private void RestoreUserControl()
	{
		// Reuses Dory's hit-recovery handler, which flips her velocity as well as re-enabling
		// input.
		DoryController.Instance.DoryHitAniCompleteHandler();
	}

	#endregion

}
