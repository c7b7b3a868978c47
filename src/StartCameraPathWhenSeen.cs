/*
 * Plays a CameraPathAnimator each time this object becomes visible; by default it uses the nearest
 * one on this object or a parent.
 */
using UnityEngine;

public class StartCameraPathWhenSeen : MonoBehaviour
{
	public CameraPathAnimator m_cameraPath;
	
	private void Awake()
	{
		if( null == m_cameraPath )
		{
			m_cameraPath = gameObject.GetComponentInParent< CameraPathAnimator >();
		}
	}
	
	private void OnBecameVisible()
	{
		if( m_cameraPath != null )
		{
			m_cameraPath.Play();
		}
	}
}
