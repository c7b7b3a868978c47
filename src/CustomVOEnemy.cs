/*
 * Replaces the shared random hit dialog with one configurable audio event, posted only when that
 * event is not already active.
 */
using UnityEngine;
using Fabric;

public class CustomVOEnemy : Enemy
{
	public string m_collideVOEvent = "DX/ReefFish/H-Hello";

	override protected void PlayCollisionVO()
	{
		Debug.Log ("CustomVOEnemy::PlayCollisionVO() ");

		if (!EventManager.Instance.IsEventActive ( m_collideVOEvent, null ))
		{
			EventManager.Instance.PostEvent ( m_collideVOEvent );
		}
	}
    }
