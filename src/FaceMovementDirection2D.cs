/*
 * Each frame compares the position with the previous frame's. It flips the object by negating its
 * local scale once horizontal movement passes a small dead zone, and it can also rotate the object
 * toward its movement. _prevLocation is updated last, so each check sees one frame's displacement.
 */
using UnityEngine;

public class FaceMovementDirection2D : MonoBehaviour {
	/// <summary>
	/// Per-frame moves within ±0.01 units keep the current scale, which avoids flicker when nearly
	/// still.
	/// </summary>
	private float _distPadding = .01f;

	public bool m_facingLeftDefault = true;
	public bool m_flipX = true;
	public bool m_flipY;

	public bool m_updateRotation;
	
	private Vector3 _prevLocation;

	void Start() {
		_prevLocation = transform.position;
	}

	void Update() {
		UpdateFacingDirection();

		if(m_updateRotation) UpdateRotation();

		_prevLocation = transform.position;
	}

	void UpdateFacingDirection() {
		if(m_flipX) CheckXFlip();
		if(m_flipY) CheckYFlip();
	}

	void CheckXFlip() {
		float x = transform.position.x - _prevLocation.x;
		if(m_facingLeftDefault) {
			// With m_facingLeftDefault, moving left keeps a positive scale and moving right
			// negates it.
			if(x < -_distPadding) transform.SetLocalScaleX(Mathf.Abs(transform.localScale.x));
			else if(x > _distPadding) transform.SetLocalScaleX(-Mathf.Abs(transform.localScale.x));
		}
		else {
			if(x < -_distPadding) transform.SetLocalScaleX(-Mathf.Abs(transform.localScale.x));
			else if(x >  _distPadding) transform.SetLocalScaleX(Mathf.Abs(transform.localScale.x));
		}
	}

	void CheckYFlip() {
		// The Y flip is also decided by horizontal displacement, using the same rules as X.
		float x = transform.position.x - _prevLocation.x;
		if(m_facingLeftDefault) {
			if(x < -_distPadding) transform.SetLocalScaleY(Mathf.Abs(transform.localScale.y));
			else if(x > _distPadding) transform.SetLocalScaleY(-Mathf.Abs(transform.localScale.y));
		}
		else {
			if(x < -_distPadding) transform.SetLocalScaleY(-Mathf.Abs(transform.localScale.y));
			else if(x >  _distPadding) transform.SetLocalScaleY(Mathf.Abs(transform.localScale.y));
		}
	}

	void UpdateRotation() {
		// movePos points from the current position back to the previous one, so moving along +x
		// gives 180 degrees. With no movement, Atan2(0,0) gives 0.
		var movePos = _prevLocation - transform.position;
		float angle = Mathf.Atan2(movePos.y, movePos.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
	}
}
