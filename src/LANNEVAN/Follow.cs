/*
 * Moves an actor onto the main camera's screen-space projection of a tracked object, either as a
 * world position or, with useLocal, as a local offset from the screen centre. Each Update call
 * repositions the actor first and then reports the tracking state through its return value.
 * Tracking ends after a set time or when a stop callback returns false.
 */
using UnityEngine;
using Bombe;

namespace lannevan
{
	public class Follow:IAction
	{
		public delegate bool 	StopSignal();
		public bool 			m_tracking {get; private set;}
		private float 			_time = -1;
		private StopSignal 		_stopSignal;
		private GameObject      m_objectToTrack;
		private bool            _useLocal = false;
		
		public Follow(GameObject objectToTrack, float time, bool useLocal=false)
		{
			m_tracking = true;
			_time = time;
			_stopSignal = null;
			m_objectToTrack = objectToTrack;
			_useLocal = useLocal;
		}
		
		public Follow(GameObject objectToTrack, StopSignal stopSignal, bool useLocal=false)
		{
			m_tracking = true;
			_time = 1;
			_stopSignal = stopSignal;
			m_objectToTrack = objectToTrack;
			_useLocal = useLocal;
		}
		
		public float Update(float dt, GameObject actor)
		{
			Vector3 targetScreenPos = Camera.main.WorldToScreenPoint(m_objectToTrack.transform.position);

			if (_useLocal)
			{
				// Subtracting half the pixel size makes the screen centre 0,0; on a 1024x768 view,
				// pixel 612,384 becomes 100,0.
				targetScreenPos.x = targetScreenPos.x - Camera.main.pixelWidth/2;
				targetScreenPos.y = targetScreenPos.y - Camera.main.pixelHeight/2;
				targetScreenPos.z = actor.gameObject.transform.localPosition.z;
				actor.gameObject.transform.localPosition = targetScreenPos;
			}
			else
			{
				targetScreenPos.z = actor.gameObject.transform.position.z;
				actor.gameObject.transform.position = targetScreenPos;
			}
			
			// The actor is still repositioned after tracking ends, so a stopped Follow keeps
			// snapping for as long as it is updated.
			if (!m_tracking)
			{
				return -1;
			}
			
			// In callback mode _time is unused: Update returns -1 while the callback returns true,
			// and returns dt and stops tracking once it returns false.
			if (_stopSignal != null)
			{
				if (!_stopSignal())
				{
					m_tracking = false;
					return dt;
				}
				
				return -1;
			}
			
			
			//running off a time - normal case
			_time-= dt;
			// With time 0.5 and dt 0.2, the third call takes _time to -0.1, clears m_tracking and
			// returns 1; the earlier calls return -1.
			if (_time < 0)
			{
				m_tracking = false;
				return 1;
			}
			
			
			
			return -1;
		}
		
		public void StopTracking()
		{
			m_tracking = false;
		}
		
	}
}
