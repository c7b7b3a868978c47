/*
 * In the editor, draws the main camera's frustum at sampled points along this object's CameraPath
 * to preview what the camera sees along it.
 */
using Bombe;
using UnityEngine;

public class ShowCameraViewGizmo : MonoBehaviour
{
	
	[Range( 0.01f, 1.0f )]
	public float m_drawStepDist = 0.01f;
	public Color m_color = Color.magenta;
	
	void OnDrawGizmos()
	{
		CameraPath path = GetComponent<CameraPath>();
		Camera gameCamera = Camera.main;
		
		Gizmos.color = m_color;
		// Samples from 0 up to but not including 1, so the default step of 0.01 draws 100
		// frustums.
		for( float i = 0.0f; i < 1.0f; i += m_drawStepDist )
		{
			Vector3 camPosition = path.GetPathPosition( i );
			camPosition.z += gameCamera.transform.position.z;
			
			Matrix4x4 frustumSpace = gameCamera.transform.localToWorldMatrix;
			frustumSpace.SetTRS( camPosition, Quaternion.identity, Vector3.one );
			Gizmos.matrix = frustumSpace;
			
			float z = -gameCamera.transform.position.z;
			Gizmos.DrawFrustum(
				Vector3.zero, 
				gameCamera.fieldOfView, z, z, 
	            gameCamera.aspect);
		}
	}
	
}
