/*
 * Caches the object's Animator on Awake; the begin, stop and completion methods have empty bodies.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {
	Animator _animator;

	void Awake () {
		_animator = GetComponent<Animator>();
	}

	public void BeginTutorial(){
	}

	
	public void StopTutorial() {
	}

	void TutorialCompleteHandler() {
	}
}
