	/*
	 * Places spawn groups leftward. It orders groups by right edge from the greatest x down and
	 * snaps each new group so its right marker meets the previous group's left marker. It destroys
	 * groups whose left edge minus buffer is at or right of the camera's right edge, and compares
	 * the furthest group's right edge with the camera's left edge.
	 */
	using UnityEngine;

namespace lannevan.platform2d
{
	public class SpawnDirectionLeft:ISpawnDirectionLogic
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
			if(ap > bp)
			{
				return -1;
			}
			else if(ap < bp)
			{
				return 1;
			}
			
			return 0;
		}
		
		public void SnapGroups(SpawnGroup previous, SpawnGroup next)
		{
			next.trans.parent = previous.trans.parent;
			// left and right are local offsets of the edge points, so at x 10 with left -3, a next
			// group with right 4 is placed at x 3.
			next.trans.position = previous.trans.position + previous.left - next.right;
		}

		public void CheckForCleanup(Bounds cameraBounds, System.Collections.Generic.List<SpawnGroup> groups, float buffer)
		{
			var gidx				= groups.Count;
			// Iterating backwards keeps the remaining indices valid as entries are removed.
			while (gidx-- > 0)
			{
				var g				= groups[gidx];
				var p				= g.trans.position.x + g.left.x;
				
				if (cameraBounds.max.x <= (p - buffer))
				{
					groups.Remove(g);
					MonoBehaviour.Destroy(g.gameObject);
				}
			}
		}

		public bool HasRunOutOfSegment(Bounds cameraBounds, SpawnGroup furthest, float buffer)
		{
			// This is true while the camera's left edge is at or left of the furthest right edge
			// minus buffer.
			return cameraBounds.min.x <= furthest.trans.position.x + furthest.right.x - buffer;
		}
	}
}
