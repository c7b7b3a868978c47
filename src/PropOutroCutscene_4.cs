/*
 * Outro variant that silences the crab's sounds on Start, spawns only the primary prop, and adds
 * second-pick copies to the secondary containers on demand.
 */
using Fabric;
using UnityEngine;

public class PropOutroCutscene_4 : PropOutroCutscene
{
	public GameObject m_propCrab;
	
	public override void Start ()
	{
		base.Start();
		
		// The crab's sound component is removed, and both shush events are stopped on the crab.
		Destroy(m_propCrab.GetComponent<PlayFabricOnObject>());
		EventManager.Instance.PostEvent("DX/04-ShipLanes/Crab1Shush", EventAction.StopSound, m_propCrab);
		EventManager.Instance.PostEvent("DX/04-ShipLanes/Crab2Shush", EventAction.StopSound, m_propCrab);
	}
	
	protected virtual void SpawnProp()
	{
		AddPropToContainer( m_propContainer.gameObject );
	}
	
	public void AttachInGamePropShell()
	{
		_selectedPropPrefab = GameManager.Instance.selectedProps[ 1 ];
		
		// Unlike the base class, this has no null check and needs m_secondaryPropContainers to be
		// set.
		for( int i = 0; i < m_secondaryPropContainers.Length; ++i ) 
		{
			AddPropToContainer( m_secondaryPropContainers[i] );
		}
	}
	
	public void UpdatedHUD()
	{
		CollectionManager.Instance.SilentLastItemWasFound();	
	}
}
