/*
 * At Start, instantiates a prefab under a parent at the parent's local origin; a single one of its
 * spawn flags decides whether it spawns.
 */
using UnityEngine;

public class SpawnPrefab : MonoBehaviour
{
    void Start()
	{
		if( null == m_prefab )
		{
			Debug.LogWarning( "A prefab wasn't set on the SpawnPrefab component on GameObject named: " + gameObject.name );
			return;
		}
		
		bool shouldSpawn = m_spawnGoogle;
		
		if( shouldSpawn )
		{
			GameObject newObject = Instantiate( m_prefab );
			newObject.transform.parent = m_parent;
			newObject.transform.localPosition = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Reset runs when the component is added in the editor and makes this object the default
	/// parent.
	/// </summary>
	private void Reset()
	{
		m_parent = transform;
	}
	
	public GameObject m_prefab;
	public Transform m_parent;
	
	public bool m_spawnIOS = true;
	public bool m_spawnTVOS = true;
	public bool m_spawnGoogle = true;
	public bool m_spawnAmazon = true;
}
