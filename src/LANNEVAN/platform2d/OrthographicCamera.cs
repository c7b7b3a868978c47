/*
 * Publishes the world-space rectangle this orthographic camera sees as m_bounds. It refreshes the
 * rectangle through Camera.onPreRender before every render of this camera, and the parallax
 * scripts read it for the camera's centre and edges.
 */
using UnityEngine;

namespace lannevan.platform2d
{
	public class OrthographicCamera:MonoBehaviour
	{
		private float 	_screenAspect;
		private Camera 	_camera;

		public  Bounds m_bounds { get; private set;}
	
		void Start()
		{
			// Aspect is read once in Start, so a later change in screen size doesn't change the
			// width.
			_screenAspect = (float)Screen.width/(float)Screen.height;
			_camera = GetComponent<Camera>();
			CameraPreRender(_camera);
		}
		
		void OnEnable()
		{
			Camera.onPreRender += CameraPreRender; 
		}
		
		void OnDisable()
		{ 
			Camera.onPreRender -= CameraPreRender; 
		}
		
		void CameraPreRender(Camera cam)
		{
			if (cam == _camera)
			{
				m_bounds = OrthographicBounds(cam);
			}
		}
		
		public Bounds OrthographicBounds(Camera camera) 
		{
			// With orthographicSize 5 and a 16:9 screen, the bounds are about 17.8 by 10 units,
			// centred on the camera.
			var height = camera.orthographicSize * 2.0f;
			Bounds bounds = new Bounds(camera.transform.position, new Vector3(height * _screenAspect, height, 0.0f));
			return bounds;
		}
	}
}
