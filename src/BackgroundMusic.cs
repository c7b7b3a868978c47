/*
 * Plays background music on one AudioSource and pauses or resumes it when the global pause flag
 * changes, rather than following the listener's pause.
 */
using UnityEngine;
using Bombe;

public class BackgroundMusic : MonoBehaviour {
	public AudioSource m_backgroundMusicSource;
	public bool m_ignoreGlobalVolume = false;
	
	Disposer _disposer;

	// Use this for initialization
	protected void Start() {
		// With ignoreListenerPause set, pausing the AudioListener leaves this source playing, so
		// pausing is driven by GlobalSettings.isPaused.
		m_backgroundMusicSource.ignoreListenerPause = true;
		m_backgroundMusicSource.ignoreListenerVolume = m_ignoreGlobalVolume;


		_disposer = gameObject.GetComponent<Disposer>();
		// Reuses a Disposer already on the object, adding one only when none is found.
		_disposer = _disposer == null ? gameObject.AddComponent<Disposer>() : _disposer;
		_disposer.Add(GlobalSettings.isPaused.Watch(OnPauseChanged));
	}

	public void SetBackgroundMusicClip(AudioClip aAudioClip, bool bLoop = true) {
		m_backgroundMusicSource.Stop();
		m_backgroundMusicSource.loop = bLoop;
		m_backgroundMusicSource.clip = aAudioClip;
		
		m_backgroundMusicSource.Play();
	}

	void SetVolume(float nNewVal, float nOldVal) {
		m_backgroundMusicSource.volume = nNewVal;
	}

	void OnPauseChanged(bool bNewVal, bool bOldVal) {
		if (bNewVal){
			Pause();
		}else{
			Resume();
		}
	}



	public void Pause() {
		m_backgroundMusicSource.Pause();
	}

	public void Resume() {
		m_backgroundMusicSource.Play();
	}

	public void OnDestroy() {
		_disposer = null;
	}
}
