/*
 * Base for sensor components: it requires a BoxCollider2D, defaults m_guiColor to half-transparent
 * red, and leaves DrawIcon virtual so subclasses can draw their own scene-view marker.
 */
using UnityEngine;
using Bombe;

namespace lannevan.platform2d
{
	[RequireComponent(typeof(BoxCollider2D))]
	public class SensorTemplate2D:Bombe.Disposer
	{
		protected Transform _transform;
		public Color m_guiColor;

		public SensorTemplate2D()
		{
			m_guiColor = new Color(1.0f, 0f, 0f, 0.5f);
		}
		
		void OnDrawGizmos()
		{
		}
		
		//override this for whatever GUI you want to show in scene view
		protected virtual void DrawIcon()
		{
		}
		
	}
}
