/*
 * Loads assets shipped under Resources by path; null when there is none.
 */
using UnityEngine;

public static class ResourceLoader
{
	public static AudioClip GetAudioClip(string path)
	{
		return Resources.Load<AudioClip>(path);
	}
}
