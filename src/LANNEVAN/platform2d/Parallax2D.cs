/*
 * Builds a horizontally repeating strip from this object's first child and shifts the strip
 * against camera movement to create parallax. Start reads the segment width from m_startPt and
 * m_endPt, then clones the child to cover the camera's width plus one segment, placing the
 * copies end to end. Each physics step moves this object by the camera's x change times
 * -m_xScaleFactor, so at the default -0.8 it follows the camera at 80 percent of its speed. It
 * also jumps the strip one segment forward when the strip's far end would come inside the view.
 * The camera's m_bounds must already be set when Start runs.
 */
using UnityEngine;

namespace lannevan.platform2d
{
	public class Parallax2D:MonoBehaviour
	{
		public Vector2	m_startPt;
		public Vector2	m_endPt;
		public float 	m_xScaleFactor = -0.8f;
		public float 	m_yScaleFactor;

		private Vector3 m_prevCamPos;

		private float 	_screenAspect;
		private Transform[] _transforms;
		private Transform _trans;
		private float 	_segWidth;
		private float	_segHeight;
		private OrthographicCamera _cameraArea;

		void Start()
		{
			_cameraArea = Camera.main.GetComponent<OrthographicCamera>();
			m_prevCamPos = _cameraArea.m_bounds.center;

			var orig 			= this.transform.GetChild(0);
			var viewSize		= _cameraArea.m_bounds.size.x;
			_segWidth 			= m_endPt.x - m_startPt.x;

			Debug.Log("w:"+_segWidth);

			// A view width of 17.8 and a segment width of 4 give ceil(4.45) = 5, plus one, so
			// six segments including the original.
			var count			= Mathf.RoundToInt(Mathf.Ceil(viewSize/_segWidth))+1;

			_transforms			= new Transform[count];
			_transforms[0]		= orig;

			var pv				= orig;

			for(int i = 1; i < count; i++)
			{
				var obj			= Instantiate(orig.gameObject);
				var trans		= obj.GetComponent<Transform>();
				// The copies join the original's parent, which is this object, so translating this
				// object moves the whole strip.
				trans.SetParent(orig.parent);
				trans.position	= new Vector3(pv.position.x + _segWidth, pv.position.y, pv.position.z);
				
				_transforms[i]	= trans;
				pv 				= trans;
			}
		}

		void FixedUpdate () 
		{
			if(_transforms == null || _transforms.Length < 1)
			{
				return;
			}

			var diff			= _cameraArea.m_bounds.center.x - m_prevCamPos.x;
			var trans			= _transforms[0];
			var to				= trans.position.x + diff * m_xScaleFactor;

			float extraDiff		= 0;
			var total			= to + (_segWidth*_transforms.Length);

			// The test point is the strip's right end minus half a segment: the first segment's x
			// plus diff times m_xScaleFactor, plus width times count, minus width/2. If that point
			// is left of the view's right edge, the strip moves one extra segment right. m_bounds is
			// one rendered frame behind the camera; the test point lies 2 x diff x -m_xScaleFactor
			// short of the moved strip's, so the jump comes early enough to keep the view covered.
			total-=(_segWidth * 0.5f);

			if(total < _cameraArea.m_bounds.max.x)
			{
				to 				+= _segWidth;
				extraDiff		= _segWidth;
			}

			transform.Translate(-diff * m_xScaleFactor + extraDiff, 0,0);
			m_prevCamPos = _cameraArea.m_bounds.center;
		}

		/// <summary>
		/// Draws the two segment end markers in the editor, converting them from local to world
		/// space so they follow this object's transform.
		/// </summary>
		public void OnDrawGizmos()
		{
			Transform myTransform = GetComponent<Transform>();
			Gizmos.color = Color.black;

			Vector2 posInLocalSpace = m_startPt;
			Vector3 pointInLocalSpace = new Vector3(posInLocalSpace.x, posInLocalSpace.y, 0);
			Vector3 start = myTransform.TransformPoint(pointInLocalSpace);
			Gizmos.DrawSphere(start, 0.1f);	

			posInLocalSpace = m_endPt;
			pointInLocalSpace = new Vector3(posInLocalSpace.x, posInLocalSpace.y, 0);
			Vector3 end = myTransform.TransformPoint(pointInLocalSpace);
			Gizmos.DrawSphere(end, 0.1f);
		}
	}
}
