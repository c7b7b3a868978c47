/*
 * Hands the scrolling camera to another path when the player enters this trigger. The manager's
 * current path stops, m_destinationPath plays and is assigned back through the manager's property,
 * and the trigger deactivates itself until ResetPathSwitcherTriggers turns it on again.
 */
using UnityEngine;
using Bombe;

[RequireComponent(typeof(Collider2D))]
public class ScrollingPathSwitcherTrigger : MonoBehaviour {
	public CameraPathAnimator m_destinationPath;
	private ScrollingCameraManager _cameraManager;

	/// <summary>
	/// Private and always true, so every switch deactivates this trigger.
	/// </summary>
	private bool m_allowTriggerOnlyOnce = true;

	// Use this for initialization
	void Start () {
		_cameraManager = GameObject.Find ("Root").GetComponent<ScrollingCameraManager>();
	}

	
	void OnTriggerEnter2D(Collider2D other) {
		var otherObject = other.gameObject;
		if (otherObject.tag != "Player") {
			return;
		}
		
		SwitchPaths();

	}
	
	public void SwitchPaths() {
		_cameraManager.m_currentlyPlayingPath.Stop();
		
		m_destinationPath.Play();
				
		_cameraManager.m_currentlyPlayingPath = m_destinationPath;
		
		if(m_allowTriggerOnlyOnce) {
			gameObject.SetActive(false);
		}
	}
}
