	/*
	 * Extends spawn groups to the right. It sorts groups by right edge ascending and snaps each
	 * new group's left marker to the previous group's right marker. It destroys groups far enough
	 * left of the view, and reports when the view's right edge comes within buffer of the furthest
	 * group's right edge.
	 */
	using UnityEngine;

namespace lannevan.platform2d
{
	public class SpawnDirectionRight:ISpawnDirectionLogic
	{
		public void SortClosestToFurthest(SpawnGroup[] groups)
		{
			System.Array.Sort(groups, SortSpawnGroupsX);	
		}
		
		private int SortSpawnGroupsX(SpawnGroup a, SpawnGroup b)
		{
			float ap = a.trans.position.x + a.right.x;
			float bp = b.trans.position.x + b.right.x;
			
			//closest to greatest
			if(ap < bp)
			{
				return -1;
			}
			else if(ap > bp)
			{
				return 1;
			}
			
			return 0;
		}
		
		public void SnapGroups(SpawnGroup previous, SpawnGroup next)
		{
			next.trans.parent = previous.trans.parent;
			// With the previous group at x 0 and right 5, a next group with left -2 lands at x 7,
			// which puts its left point at world x 5.
			next.trans.position = previous.trans.position + previous.right - next.left;
		}
		
		
		public void CheckForCleanup(Bounds cameraBounds, System.Collections.Generic.List<SpawnGroup> groups, float buffer)
		{
			var gidx				= groups.Count;
			while (gidx-- > 0)
			{
				var g				= groups[gidx];
				var p				= g.trans.position.x + g.right.x;
				
				// With buffer 2, a group whose right edge is at 10 is destroyed once the camera's
				// left edge reaches 12.
				if (cameraBounds.min.x >= (p + buffer))
				{
					groups.Remove(g);
					MonoBehaviour.Destroy(g.gameObject);
				}
			}
		}
		
		public bool HasRunOutOfSegment(Bounds cameraBounds, SpawnGroup furthest, float buffer)
		{
			// With a furthest right edge of 20 and buffer 3, this becomes true once the camera's
			// right edge reaches 17.
			return cameraBounds.max.x >= furthest.trans.position.x + furthest.right.x - buffer;
		}
	}
}
