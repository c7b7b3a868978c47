/*
 * Moves a background object by a small fraction of the main camera's movement on both axes to
 * create parallax. Start wraps this object in a new parent at its position. It then offsets that
 * parent once by the distance from the camera centre to the sprites' combined bounds centre, times
 * m_speed, so the object starts where it would be had the camera begun at its centre. Each physics
 * step applies the camera's x and y change times m_speed to the parent.
 */
using UnityEngine;

namespace lannevan.platform2d
{
	public class Parallax2DBehindPath:MonoBehaviour
	{
		private Vector3 m_prevCamPos;
		public Vector2 m_speed = new Vector2(-0.025f, -0.025f);

		private OrthographicCamera _cameraArea;
		private GameObject _parallaxingParent;

		void Start()
		{
			_parallaxingParent = new GameObject();
			_parallaxingParent.GetComponent<Transform>().position = this.GetComponent<Transform>().position;
			_parallaxingParent.GetComponent<Transform>().SetParent(this.GetComponent<Transform>().parent);
			
			// Putting the parallax on the wrapper leaves this object's own localPosition at zero
			// and free for other movement.
			this.GetComponent<Transform>().SetParent(_parallaxingParent.GetComponent<Transform>());
			this.GetComponent<Transform>().localPosition = Vector3.zero;

			_cameraArea = Camera.main.GetComponent<OrthographicCamera>();
			m_prevCamPos = _cameraArea.m_bounds.center;

			Transform trans = GetComponent<Transform>();
			SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
			// The empty Bounds is first moved to the first renderer's centre, so encapsulating the
			// renderers doesn't also take in the origin.
			Bounds bounds = new Bounds();
			if (renderers.Length > 0)
			{
				bounds.center = renderers[0].bounds.center;
				int i = renderers.Length;
				while (i-- > 0)
				{
					SpriteRenderer renderer = renderers[i];
					bounds.Encapsulate(renderer.bounds);
				}
			}
			else
			{
				bounds.center = trans.position;
			}
			
			var diffA			= new Vector3(_cameraArea.m_bounds.center.x - bounds.center.x, 
												_cameraArea.m_bounds.center.y - bounds.center.y);
			
			// With the default -0.025, a camera centre 40 units to the right of the sprites shifts
			// the parent 1 unit left.
			_parallaxingParent.GetComponent<Transform>().Translate(diffA.x * m_speed.x, diffA.y * m_speed.y, 0);
		}
		
		void FixedUpdate () 
		{
			var diff			= _cameraArea.m_bounds.center.x - m_prevCamPos.x;
			var diffy			= _cameraArea.m_bounds.center.y - m_prevCamPos.y;
			
			_parallaxingParent.GetComponent<Transform>().Translate(diff * m_speed.x,diffy * m_speed.y,0);
			
			m_prevCamPos = _cameraArea.m_bounds.center;
		}
	}
}
