/*
 * Applies the same wrapper-parent parallax as the background version but with a larger default
 * factor, so nearer layers move further for the same camera motion. Start wraps the object, picks
 * its speed and applies a one-time offset from the camera centre to the sprites' bounds centre.
 * Each physics step then adds only the camera's change since the last step.
 */
using UnityEngine;

namespace lannevan.platform2d
{
	public class Parallax2DForeground:MonoBehaviour
	{
		private Vector3 m_prevCamPos;
		public Vector2 m_speed = new Vector2(-0.05f, -0.05f);
		private OrthographicCamera _cameraArea;
		private GameObject _parallaxingParent;
	
		void Start()
		{
			_parallaxingParent = new GameObject();
			_parallaxingParent.GetComponent<Transform>().position = this.GetComponent<Transform>().position;
			_parallaxingParent.GetComponent<Transform>().SetParent(this.GetComponent<Transform>().parent);

			this.GetComponent<Transform>().SetParent(_parallaxingParent.GetComponent<Transform>());
			this.GetComponent<Transform>().localPosition = Vector3.zero;

			_cameraArea = Camera.main.GetComponent<OrthographicCamera>();
			m_prevCamPos = _cameraArea.m_bounds.center;

			Transform trans = GetComponent<Transform>();

			// Any object whose name contains "tree", in any letter case, moves at -0.1; because
			// this runs in Start, it overrides the inspector value.
			if(this.name.ToLower().Contains("tree"))
			{
				m_speed = new Vector2(-0.1f, -0.1f);
			}

			SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
			Bounds bounds = new Bounds();
			if (renderers.Length > 0)
			{
				// Seeding the centre from the first renderer keeps the origin out of the combined
				// bounds.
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

			// With speed -0.1 and the sprites 10 units below the camera centre, the parent starts
			// 1 unit lower.
			var diffA			= new Vector3(_cameraArea.m_bounds.center.x - bounds.center.x, 
												_cameraArea.m_bounds.center.y - bounds.center.y);

			_parallaxingParent.GetComponent<Transform>().Translate(diffA.x * m_speed.x, diffA.y * m_speed.y, 0);
		}
		
		void FixedUpdate () 
		{
			var diff			= _cameraArea.m_bounds.center.x - m_prevCamPos.x;
			var diffy			= _cameraArea.m_bounds.center.y - m_prevCamPos.y;
			
			// Only the camera's change since the last step is applied, so the startup offset stays
			// in place.
			_parallaxingParent.GetComponent<Transform>().Translate(diff * m_speed.x,diffy * m_speed.y,0);
		
			m_prevCamPos = _cameraArea.m_bounds.center;
		}
	}
}
