/*
 * Pairs an audio clip with a playback volume, logging a warning when built without a clip.
 */
using UnityEngine;


public class LoadedSound { 

	public AudioClip m_clip;
	public float m_volume;

	public LoadedSound(AudioClip aClip, float aVolume = 1.0f){
		m_clip = aClip;
		m_volume = aVolume;

		if(m_clip == null){
			Debug.Log("WARNING! LoadedSound was created with no AudioClip");
		}
	}
}
