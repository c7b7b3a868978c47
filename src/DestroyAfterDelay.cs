/*
 * Start runs as a coroutine that waits m_delay seconds of scaled time and then destroys the whole
 * game object.
 */
using UnityEngine;
using System.Collections;

public class DestroyAfterDelay : MonoBehaviour {

	public float m_delay = 1f;
	
	IEnumerator Start () {
		yield return new WaitForSeconds(m_delay);
		Destroy(gameObject);
	}
}
