/*
 * Holds a reference to a scene animator and has empty Awake and TriggerComplete methods.
 */
using UnityEngine;

public class CutsceneDory : MonoBehaviour {

	public Animator sceneAnimator;

	// Use this for initialization
	void Awake () {

	}

	public void TriggerComplete()
	{
	}
}
