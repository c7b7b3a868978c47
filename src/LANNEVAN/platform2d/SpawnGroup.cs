/*
 * Marks a spawned level segment and measures it from its SpawnPoint children. CalculateBounds
 * finds the leftmost, rightmost, highest and lowest points in local coordinates and stores them,
 * along with width and height, in serialized fields. The direction strategies read left, right,
 * top and bottom as offsets from trans.position, both to snap neighbouring groups and to decide
 * cleanup.
 */
using UnityEngine;

namespace lannevan.platform2d
{
	public class SpawnGroup:MonoBehaviour
	{
		[SerializeField]
		protected Vector3 _left;
		[SerializeField]
		protected Vector3 _right;
		[SerializeField]
		protected Vector3 _top;
		[SerializeField]
		protected Vector3 _bottom;
		
		[SerializeField]
		protected float _width;
		[SerializeField]
		protected float _height;

		private Bounds _bounds;

		private Transform _transform;

		private SpawnManager _manager;

		
		void OnDestroy()
		{
			_transform = null;
		}

		void OnDrawGizmos()
		{
			// This runs whenever the editor draws gizmos, so the stored edges follow SpawnPoints
			// as they are moved in the scene view.
			CalculateBounds();
		}
		
		public string Dump()
		{
			string str = string.Empty;
			
			str += "\n\tLeft: " + left;
			str += "\n\tRight: " + right;
			str += "\n\tTop: " + top;
			str += "\n\tBottom: " + bottom;
			
			return str;
		}
		
		public bool CalculateBounds()
		{
			//based off transform relation pos, not actual pos - this is on because these are just helpers
			var pts = GetComponentsInChildren<SpawnPoint>();
			// With fewer than two points, the stored edges keep their previous values and true is
			// returned; false means they were recalculated.
			if (pts.Length < 2)
			{
				return true;
			}
			
			// Local positions are relative to each point's own parent, so they match offsets from
			// trans.position only for direct children when this object has no rotation or scale.
			Vector3 mn = pts[0].gameObject.GetComponent<Transform>().localPosition;
			Vector3 mx = mn;
			Vector3 mxy = mn;
			Vector3 mny = mn;
			
			for (int i = 1; i < pts.Length; i++)
			{
				var c = pts[i].GetComponent<Transform>().localPosition;
				
				//min
				if (c.x < mn.x)
				{
					// Whole points are kept, so each edge also carries the other axis: points
					// (0,0), (-2,1) and (3,-1) give left (-2,1), right (3,-1), top (-2,1), bottom
					// (3,-1), width 5 and height 2.
					mn = c;
				}
				
				if (c.x > mx.x)
				{
					mx = c;
				}
				
				if (c.y > mxy.y)
				{
					mxy = c;
				}
				
				if (c.y < mny.y)
				{
					mny = c;
				}
			}
			
			_width 		= mx.x - mn.x;
			_height 	= mxy.y - mny.y;
			
			_left = mn;
			_right = mx;
			_top = mxy;
			_bottom = mny;
			
			return false;
		}
		
		public Vector3 left
		{
			get
			{
				return _left;
			}
		}
		
		public Vector3 right
		{
			get
			{
				return _right;
			}
		}
		
		public Vector3 top
		{
			get
			{
				return _top;
			}
		}
		
		public Vector3 bottom
		{
			get
			{
				return _bottom;
			}
		}
		
		public float width
		{
			get
			{
				return _width;
			}
		}
		
		public float height
		{
			get
			{
				return _height;
			}
		}
		
		public Transform trans
		{
			get
			{
				// The transform is looked up on first access and cached; OnDestroy clears it so a
				// destroyed group holds no reference.
				if(_transform == null)
				{
					_transform = GetComponent<Transform>();
				}
				
				return _transform;
			}
		}
	}
}
