/*
 * Keeps a zone closed until every listed collectible is picked up. Start finds the blocked and
 * open setups and connects ObjectCollected to each collectible's trigger signal. When the count
 * reaches the list length, the blocked setup is destroyed, the open one is activated and a bubble
 * trail spawns.
 */
using UnityEngine;

public class ZoneUnlockSystem : MonoBehaviour 
{
	public GameObject[] m_collectiblesWithinZone;
	public SpawnBubbleTrail[] m_bubbleSpawnTrails;
	
	GameObject _zoneBlockedSetup, _zoneOpenSetup;
	int _objectsCollectedSoFar = 0;
	
	void Start () 
	{
		_zoneBlockedSetup = transform.FindChild("ZoneBlockedSetup").gameObject;
		_zoneOpenSetup = transform.FindChild("ZoneOpenSetup").gameObject;
		
		for( int i = 0; i < m_collectiblesWithinZone.Length; i++ )
			m_collectiblesWithinZone[i].GetComponent<OnCollisionEnter2DEmitSignal>().OnTriggerSignal.Connect( ObjectCollected ).Once();
				
	}

	public void ObjectCollected( GameObject objectCollected )
	{
		_objectsCollectedSoFar++;
		
		if( _objectsCollectedSoFar == m_collectiblesWithinZone.Length )
		{
			UnblockZone();
			// The trail chosen shares the index of the last collected object: if element 1
			// completes the set, trail 1 spawns.
			m_bubbleSpawnTrails[ System.Array.IndexOf( m_collectiblesWithinZone , objectCollected ) ].Spawn();
		}
		
		Debug.Log( "ZoneUnlockSystem::ObjectCollected() " + _objectsCollectedSoFar + "/" + m_collectiblesWithinZone.Length );
	}
		
	public void UnblockZone()
	{
		Debug.Log( "ZoneUnlockSystem::UnblockZone() " );
		Destroy( _zoneBlockedSetup );
		_zoneOpenSetup.SetActive( true );
	}
}
