/*
 * What SpawnManager asks of a spawn direction: order groups from the closest to the furthest,
 * place a group after the previous one, drop groups left behind the camera, and tell when the
 * camera is near the end of the furthest group.
 */
using System.Collections.Generic;
using UnityEngine;

namespace lannevan.platform2d
{
	public interface ISpawnDirectionLogic
	{
		void SortClosestToFurthest(SpawnGroup[] groups);
		void SnapGroups(SpawnGroup previous, SpawnGroup next);
		void CheckForCleanup(Bounds cameraBounds, List<SpawnGroup> groups, float buffer);
		bool HasRunOutOfSegment(Bounds cameraBounds, SpawnGroup furthest, float buffer);
	}
}
