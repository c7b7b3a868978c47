/*
 * Keeps this object at a fixed x and y offset from a target while holding its own starting z. It
 * either snaps to the target each physics step or eases toward it with Lerp. Start captures the
 * offset and z, then positions the object once right away so the first frame is already placed.
 */
using UnityEngine;

namespace lannevan.platform2d
{
	public class Follower2D:MonoBehaviour
	{
		[Tooltip("The target game object to follow.")]
		public GameObject m_target;

		[Tooltip("Disables lerp functionality if set to true.")]
		public bool m_noLerp = false;

		public Vector3 m_positionOffset;

		private Transform _transform;
		private Transform _targetTransform;

		[Tooltip("The amount of lerp")]
		public float m_lerp = 4.4f;

		public float m_zIndex = -10f;

		[Tooltip("Auto-set the offset amount.")]
		public bool m_autoSetOffset = true;

		void Start()
		{
			_targetTransform = m_target.GetComponent<Transform>();
			_transform = GetComponent<Transform>();
			// This overwrites any inspector value of m_zIndex with the current z.
			m_zIndex = _transform.position.z;
			if (m_autoSetOffset)
			{
				m_positionOffset = _transform.position - _targetTransform.position;
			}
			FixedUpdate();
		}

		void FixedUpdate () 
		{
			if (m_noLerp)
			{
				_transform.position = new Vector3(_targetTransform.position.x + m_positionOffset.x, _targetTransform.position.y + m_positionOffset.y, m_zIndex);
			}
			else
			{
				// The Lerp factor is m_lerp times deltaTime, so at 4.4 and a 0.02 step each step
				// closes about 9 percent of the gap; Lerp clamps factors above 1.
				_transform.position = Vector3.Lerp(_transform.position, new Vector3(_targetTransform.position.x + m_positionOffset.x, _targetTransform.position.y + m_positionOffset.y, m_zIndex), m_lerp * Time.deltaTime);
			}
		}
	}
}
