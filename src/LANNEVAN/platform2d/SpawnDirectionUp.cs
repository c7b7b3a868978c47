	/*
	 * Stacks spawn groups upward. It orders groups by top edge ascending and snaps each new
	 * group's bottom marker to the previous group's top marker. It destroys groups whose top plus
	 * buffer is at or below the view's bottom edge, and flags when the view's top edge comes within
	 * buffer of the furthest group's top.
	 */
	using UnityEngine;

namespace lannevan.platform2d
{
	public class SpawnDirectionUp:ISpawnDirectionLogic
	{
		public void SortClosestToFurthest(SpawnGroup[] groups)
		{
			System.Array.Sort(groups, SortSpawnGroupsY);	
		}
		
		/// <summary>
		/// Array.Sort isn't stable, so groups with equal tops can end up in either order.
		/// </summary>
		private static int SortSpawnGroupsY(SpawnGroup a, SpawnGroup b)
		{
			float ap = a.trans.position.y + a.top.y;
			float bp = b.trans.position.y + b.top.y;
			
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
			// With the previous group at y 0 and top 4, a next group with bottom -1 is placed at y
			// 5.
			next.trans.position = previous.trans.position + previous.top - next.bottom;
		}
		
		
		public void CheckForCleanup(Bounds cameraBounds, System.Collections.Generic.List<SpawnGroup> groups, float buffer)
		{
			var gidx				= groups.Count;
			// Iterating backwards keeps the remaining indices valid while groups are removed.
			while (gidx-- > 0)
			{
				var g				= groups[gidx];
				var p				= g.trans.position.y + g.top.y;
				
				if (cameraBounds.min.y >= (p + buffer))
				{
					groups.Remove(g);
					MonoBehaviour.Destroy(g.gameObject);
				}
			}
		}
		
		public bool HasRunOutOfSegment(Bounds cameraBounds, SpawnGroup furthest, float buffer)
		{
			// For example, with the furthest top at 30 and buffer 3, this becomes true once the
			// camera's top edge reaches 27.
			return cameraBounds.max.y >= furthest.trans.position.y + furthest.top.y - buffer;
		}
	}
}
