/*
 * Relays player trigger entries and exits on one current segment to the nearest parent
 * CurrentsController, which counts the segments holding the player.
 */
using UnityEngine;

public class CurrentBehaviour : MonoBehaviour {
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "Player") {
			gameObject.GetComponentInParent<CurrentsController>().OnPlayerEnter(this.gameObject);

		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if(other.tag == "Player") {
			gameObject.GetComponentInParent<CurrentsController>().OnPlayerExit();
		}
	}
}
