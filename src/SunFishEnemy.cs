/*
 * Plays one fixed dialog event on collision instead of the shared hit lines, skipping it while
 * that event is still active.
 */
using UnityEngine;
using Fabric;

public class SunFishEnemy : Enemy
{
	protected string _collideDialogEvent = "DX/ReefFish/WatchGoing";

	override protected void PlayCollisionVO()
	{
		Debug.Log ("StanFishEnemy::PlayCollisionVO() ");

		if (!EventManager.Instance.IsEventActive ( _collideDialogEvent, null ))
		{
			EventManager.Instance.PostEvent ( _collideDialogEvent );
		}
	}
}
