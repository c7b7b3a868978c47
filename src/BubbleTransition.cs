/*
 * Runs a timed full-screen bubble effect each time it is enabled. It plays a sound, drives the
 * material alpha from an animation curve, emits a halfway signal at 50% progress, and at 100%
 * disables itself and emits a completion signal. The first run uses introFade and later runs use
 * crossFade.
 */
using UnityEngine;

using Fabric;
using Bombe;

public class BubbleTransition : MonoBehaviour {
	
	// EVENTS
	public Signal transitionHalfwaySignal = new Signal();
	/// <summary>
	/// Emitted after the object is deactivated, so listeners already see it inactive.
	/// </summary>
	public Signal transitionCompleteSignal = new Signal();
	
	// SETTINGS
	
	public Renderer rend;
	/// <summary>
	/// Duration in seconds, because progress advances deltaTime / m_speed each frame. The default
	/// of 3.5 gives about 3.5 seconds.
	/// </summary>
	public float m_speed = 3.5f;
	public AnimationCurve introFade;
	public AnimationCurve crossFade;
	/// <summary>
	/// Cleared when a transition completes, so every later transition uses crossFade.
	/// </summary>
	public bool m_isIntro = true;
	
	
	bool _halfwayHandled = false;
	float _percentComplete = 0;
	Color _color;
	
	void Awake(){
		// sharedMaterial is the material asset itself, so the alpha changes here affect every
		// renderer that uses it.
		_color = rend.sharedMaterial.GetColor("_Color");
	}

	void OnEnable(){
		// Re-arms the halfway signal for each run.
		_halfwayHandled = false;

		Fabric.EventManager.Instance.PostEvent("SFX/ScreenTransition/BubbleTransition");
	}
	
	void OnDisable(){//reset
		_color.a = 0;
		// Disabling always sets the material alpha back to 0.
		rend.sharedMaterial.SetColor("_Color", _color);
	}
	
	
	// Update is called once per frame
	void Update () {
		
		_percentComplete += Time.deltaTime/m_speed;
		
		// Dispatch events
		if (_percentComplete >= 1){
			TransitionComplete();
			return;
		}
		// The flag makes the halfway signal fire once per run even though progress stays above 0.5
		// on later frames.
		if (_percentComplete >= .5 && !_halfwayHandled){
			_halfwayHandled = true;
			transitionHalfwaySignal.Emit();
		}
		
		// update vfx alpha
		if (m_isIntro == true){
			// The curves are evaluated on progress from 0 to 1.
			_color.a = introFade.Evaluate(_percentComplete);
		}else{
			_color.a = crossFade.Evaluate(_percentComplete);
		}
		rend.sharedMaterial.SetColor("_Color", _color);

	}
	
	
	//called when the transition is finished
	void TransitionComplete(){
		_color.a = 1;
		m_isIntro = false;
		// Progress is reset here and not in OnEnable, so the next enable starts from 0 only after
		// a completed run.
		_percentComplete = 0;
		
		// SetActive(false) runs OnDisable immediately, so the material alpha is 0 when the
		// completion signal fires.
		this.gameObject.SetActive(false);
		transitionCompleteSignal.Emit();
	}	
}
