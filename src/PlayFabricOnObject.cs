/*
 * Posts one configured Fabric event on this GameObject once, when the component starts.
 */
using UnityEngine;
using Fabric;
 
public class PlayFabricOnObject : MonoBehaviour 
{
	public string m_fabricEvent = string.Empty;

	void Start()
	{
		EventManager.Instance.PostEvent(m_fabricEvent, gameObject);
	}
}
