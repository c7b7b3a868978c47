/*
 * Spawns a prefab at a random point inside this object's unit cube, either on demand or every
 * m_rateOfSpawn seconds, and emits a signal with each new object.
 */
using Bombe;
using UnityEngine;

public class SpawnPrefabWithinCube : MonoBehaviour
{
	public GameObject m_prefabToSpawn;
	public float m_rateOfSpawn = 0.5f;
	public Transform m_parentContainer;
	public bool m_spawnAutomatically = false;

    private float _nextSpawnTime = 0.0f;

    public Signal<GameObject> objectSpawnedSignal = new Signal<GameObject>();
	
	private void Update()
	{
		if( m_spawnAutomatically == false )
		{
			return;
		}
		
		if( Time.time > _nextSpawnTime )
		{
			_nextSpawnTime = Time.time + m_rateOfSpawn;
			SpawnObject();
		}
	}

	public void OnDestroy()
	{
		objectSpawnedSignal = null;
		m_prefabToSpawn = null;
	}

	public GameObject SpawnObject()
	{
		Vector3 localPoint = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
		// Scaling -1..1 by 0.5 gives a unit cube in local space, so this object's scale, rotation
		// and position set the spawn volume.
		Vector3 worldPoint = transform.TransformPoint(localPoint * 0.5f);
		
		GameObject spawned = Instantiate(m_prefabToSpawn, worldPoint, transform.rotation);
		
		if( m_parentContainer != null )
		{
			spawned.transform.parent = m_parentContainer;
		}

	    objectSpawnedSignal.Emit(spawned);

	    return spawned;
	}
}
