/*
 * Makes this collider solid again once the player leaves its trigger area.
 */
using UnityEngine;

public class CurrentBounceBack : MonoBehaviour {
	void OnTriggerExit2D(Collider2D other) {
		if(other.tag == "Player") {
			gameObject.GetComponent<Collider2D>().isTrigger = false;
		}
	}
}
