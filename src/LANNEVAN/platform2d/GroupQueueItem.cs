/*
 * Describes one queue entry that spawns prefabs of one tag a set number of times, choosing a
 * random prefab from that tag's array. A static map shared by all instances remembers the last
 * index used for each tag. Consecutive spawns of a tag therefore avoid repeating the same prefab
 * whenever more than one exists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace lannevan.platform2d
{
	[System.Serializable]
	public class GroupQueueItem
	{
		public static Dictionary<string, int> 	previous;

		public int m_repeat;
		public string m_tag;

		private int _count;
		
		public GroupQueueItem(int repeat, string tag="Untagged")
		{
			_count = 0;
			m_repeat = repeat;
			m_tag = tag;
		}

		static GroupQueueItem()
		{
			previous = new Dictionary<string, int>();
		}

		public GameObject Create(Dictionary<string, GameObject[]> sortedPrefabs)
		{
			// A null tag falls back to Untagged; a tag missing from sortedPrefabs logs a warning
			// and returns null without counting a spawn.
			var tag = m_tag == null ? "Untagged" : m_tag;
			var prevValue = (previous.ContainsKey(tag)) ? previous[tag] : -1;

			if (!sortedPrefabs.ContainsKey(tag))
			{
				Debug.LogWarning("No prefabs with tag: " + tag  + " exist.");
				return null;
			}

			var prefabs = sortedPrefabs[tag];

			var idx = -1;
			do
			{
				idx = Random.Range(0, prefabs.Length);
			}while(idx == prevValue && prefabs.Length > 1);

			_count++;
			prevValue = idx;

			if (previous.ContainsKey(tag))
			{
				previous[tag] = idx;
			}
			else 
			{
				previous.Add(tag, idx);
			}

			return MonoBehaviour.Instantiate(prefabs[idx]);
		}

		public bool IsComplete()
		{
			// A negative m_repeat never completes; with repeat 3, the entry completes after the
			// third successful Create.
			if(m_repeat < 0)
			{
				return false;
			}

			return _count >= m_repeat;
		}

		/// <summary>
		/// The clone starts with a count of zero.
		/// </summary>
		public GroupQueueItem Clone()
		{
			return new GroupQueueItem(m_repeat, m_tag);
		}

		public int count
		{
			get
			{
				return _count;
			}
		}
	}
}
