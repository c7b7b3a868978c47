/*
 * Switches a water current on and off on a timer. After m_onDuration seconds the power animates
 * from 1 to 0 over m_animateOffTime, stays off for m_offDuration, then animates back to 1 over
 * m_animateOnTime. Update steps the AnimatedFloat every frame. Its change callback passes each new
 * value to the sibling CurrentsController's force and mesh alpha, and to the emission rate of
 * every child particle system.
 */
using UnityEngine;
using Bombe;

[RequireComponent (typeof(CurrentsController))]
public class AnimateCurrentOnOff : MonoBehaviour {

	private CurrentsController _currentsController;
	private AnimatedFloat _currPower;
	private float _maxPowerLevel;
	private ParticleSystem[] _allParticles;
	private float _currDelay;

	public float m_onDuration = 3f;
	public float m_animateOffTime = 1f;
	public float m_offDuration = 3f;
	public float m_animateOnTime = 1f;

	private bool _currentsOn = true;

	// Use this for initialization
	void Start () {
		_currentsController = gameObject.GetComponent<CurrentsController>();
		_maxPowerLevel = _currentsController.m_forceMagnitude;
		_currPower = new AnimatedFloat(1f, OnPowerChanged);
		_allParticles = gameObject.GetComponentsInChildren<ParticleSystem>();
		_currDelay = m_onDuration;
	}
	
	// Update is called once per frame
	void Update () {
		_currDelay -= Time.deltaTime;
		if(_currDelay <= 0) {
			// The target and duration are chosen before the flag flips, so a current that is on
			// fades to 0 over m_animateOffTime.
			_currPower.AnimateTo((_currentsOn) ? 0 : 1, (_currentsOn) ? m_animateOffTime : m_animateOnTime, null);
			_currentsOn = !_currentsOn;
			_currDelay = (_currentsOn) ? m_onDuration : m_offDuration;
		}
		_currPower.Update(Time.deltaTime);
	}

	void OnPowerChanged(float newVal, float oldVal) {
		// Below half power the force is zeroed. If the player was counted inside, the count is
		// reset and DoryController is told the player has left.
		if(newVal < 0.5f) {//effectively off
			_currentsController.m_forceMagnitude = 0;
			if(_currentsController.numInside > 0) {
				_currentsController.numInside = 0;
				Singleton<DoryController>.Instance.OnCurrentEnterExit(false, true);
			}
		} else {
			_currentsController.m_forceMagnitude = (_maxPowerLevel * newVal);
		}
		_currentsController.UpdateMesh(_currPower._);

		_allParticles = gameObject.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < _allParticles.Length; i++) {
			var emission = _allParticles[i].emission;
			// Emission scales linearly with power; for example, 0.6 gives a rate of 3.
			emission.rate = new ParticleSystem.MinMaxCurve(5f * newVal);	
		}
	}
}
