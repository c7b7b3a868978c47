/*
 * When the player enters, moves the selected prop at propIndex to this spot and gives it a
 * Rigidbody2D so physics takes over. It then destroys this spawn point so this happens once.
 */
using UnityEngine;

public class PropSpawn : MonoBehaviour {
	
	public int propIndex;
	
	// Use this for initialization
	void Start () {
	
	}
		
	void OnTriggerEnter2D (Collider2D coll)
	{
		if (coll.tag == "Player") {
			Singleton<GameManager>.Instance.selectedProps[propIndex].transform.position = transform.position;
			Singleton<GameManager>.Instance.selectedProps[propIndex].AddComponent<Rigidbody2D>();
			
			Destroy(gameObject);
		}
	}	
}
