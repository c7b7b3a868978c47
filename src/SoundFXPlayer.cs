/*
 * Plays clips registered by name through one main AudioSource, which queues clips in order, and a
 * pool of one-shot sources that play independently. LoadAudioClip fills the name-to-clip
 * dictionary that the name-based play methods read. Start creates the sources, so it must run
 * before any playback. Update watches the main source and, when it stops, emits a clip-complete
 * signal, then starts the next queued clip or emits queue-complete. Pause and Resume hold that
 * advance through the _paused flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Bombe;

public class SoundFXPlayer : MonoBehaviour
{	
	public AudioSource			m_audioSource;
	public AudioSource[]		m_oneShotAudioSources;

	private bool _wasPlaying = false;
	private List<AudioClipVolume> _clipQueue;

	protected List <string>						_clipsToLoad = null;
	protected Dictionary <string, LoadedSound> 	_clips;

	public Signal AudioQueueCompleteSignal = new Signal();
	public Signal AudioClipCompleteSignal = new Signal();
	public Signal AudioQueueOverridenSignal = new Signal();

	protected bool				_playingWhenPaused = false;
	protected bool				_paused = false;

	/// <summary>
	/// Collections are built in the constructor, so clips can be loaded before Start runs.
	/// </summary>
	public SoundFXPlayer()
	{
		_clips = new Dictionary<string, LoadedSound>();
		_clipQueue = new List<AudioClipVolume>();
	}

	// Use this for initialization
	public void Start ()
	{
		m_audioSource = gameObject.GetComponent<AudioSource>();
		m_audioSource = m_audioSource == null ? gameObject.AddComponent<AudioSource>() : m_audioSource;
		// The main source keeps playing while the AudioListener is paused.
		m_audioSource.ignoreListenerPause = true;
		
		//create single oneshot containers
		m_oneShotAudioSources = new AudioSource[10];

		// A child object holds the one-shot pool, so those sources stay separate from the main
		// source.
		GameObject oneShotSFXContainer = new GameObject("OneShotSFXContainer");
		oneShotSFXContainer.transform.parent = gameObject.transform;
		oneShotSFXContainer.transform.localPosition = new Vector3(0,0,0);
		
		for(int i = 0; i <m_oneShotAudioSources.Length; i++)
		{
			m_oneShotAudioSources[i] = oneShotSFXContainer.AddComponent<AudioSource>();
		}
	}

	public void LoadAudioClipLocalizable(string aClipName, string aClipPath, float nClipVolume = 1)
	{
		// Prefixes the path with the region folder: prefix "en" and path "vo/hi" load "en/vo/hi".
		LoadAudioClip(aClipName, GlobalSettings.regionPrefix + "/" + aClipPath, nClipVolume);
	}

	public void LoadAudioClip(string aClipName, string aClipPath, float nClipVolume = 1)
	{
		LoadedSound loadedSound = new LoadedSound(ResourceLoader.GetAudioClip(aClipPath), nClipVolume);

		// A failed load is logged and dropped, so later plays by this name warn that the clip is
		// missing.
		if(loadedSound.m_clip == null)
		{
			Debug.Log("WARNING! AudioClip " +  aClipName + " at  location " + aClipPath + " failed to load");
			return;
		}

		//If we already have this sound, ignore it
		if(_clips.ContainsKey(aClipName))
		{
			Debug.LogWarning("WARNING! AudioClip Name: " + aClipName + " has already been added to SoundFXPlayer. Not adding this sound at location: " + aClipPath);
			return;
		}
		
		_clips.Add(aClipName, loadedSound);
		
	}

	public void PlaySoundFX(string sClipName, bool addToQueue, float volume = 1, bool overrideQueue = false)
	{
		//If we do not have this sound clip loaded, show a warning and get out
		if(!_clips.ContainsKey(sClipName))
		{
			Debug.LogWarning("Clip Name: " + sClipName + " was not found in SoundFXPlayer. Make sure it is loaded before trying to play it.");
			return;
		}

		PlaySoundFX(_clips[sClipName].m_clip, addToQueue, volume, overrideQueue);
	}

	public void PlayRandomFX(string[] aClips, bool addToQueue, float volume = 1, bool overrideQueue = false)
	{
		int nRandom = Random.Range(0, aClips.Length);

		// With int bounds Random.Range excludes the maximum, so any index from 0 to Length-1 can
		// be picked.
		PlaySoundFX(_clips[aClips[nRandom]].m_clip, addToQueue, volume, overrideQueue);
	}
	
	private void PlaySoundFX(AudioClip audioClip, bool addToQueue, float volume =1, bool overrideQueue = false)
	{
		// While the main source is busy, the clip is queued, or with overrideQueue the queue is
		// cleared and the new clip cuts in. With neither flag the clip is dropped.
		if(m_audioSource.isPlaying)
		{
			if(addToQueue && !overrideQueue)
			{
				_clipQueue.Add(new AudioClipVolume(){Clip = audioClip, Volume = volume});
			}
			else if(overrideQueue)
			{
				AudioQueueOverridenSignal.Emit();
				_clipQueue.Clear();
				m_audioSource.Stop();
				
				m_audioSource.clip = audioClip;
				m_audioSource.volume = volume;
				
				m_audioSource.Play();
			}
		}
		else
		{
			m_audioSource.clip = audioClip;
			m_audioSource.volume = volume;
			
			m_audioSource.Play();
			// Tells Update to react when this clip ends.
			_wasPlaying = true;
		}
		
	}

	public AudioSource PlaySoundFXOneShot(AudioClip aClip, float nVolume = 1)
	{

		// Takes the first idle pooled source. If every source is busy, nothing plays and null is
		// returned.
		for(int i =0; i < m_oneShotAudioSources.Length; i++)
		{
			if( m_oneShotAudioSources[i].isPlaying == false)
			{
				m_oneShotAudioSources[i].clip = aClip;
				m_oneShotAudioSources[i].loop = false;
				m_oneShotAudioSources[i].volume = nVolume;
				m_oneShotAudioSources[i].Play();
				return m_oneShotAudioSources[i];
			}
		}

		return null;
	}

	public AudioSource PlaySoundFXOneShot(string aClipName, float nVolume = 1)
	{
		AudioClip aClip = _clips[aClipName].m_clip;
		
		return PlaySoundFXOneShot (aClip, nVolume);
	}
	
	public AudioSource PlayRandomFXOneShot(string[] aClips, float nVolume = 1)
	{
		int nRandom = Random.Range(0, aClips.Length);
		AudioClip aClip = _clips[aClips[nRandom]].m_clip;
		
		return PlaySoundFXOneShot (aClip, nVolume);
	}

	public void StopMainSound()
	{
		m_audioSource.Stop();
	}

	public void StopAll()
	{
		StopMainSound();
		
		for(int i = 0; i <m_oneShotAudioSources.Length; i++)
		{
			m_oneShotAudioSources[i].Stop();
		}		
	}

	// Update is called once per frame
	public void Update ()
	{	
	   		
		// A paused AudioSource also reports not playing, so the _paused check keeps the queue from
		// advancing during a pause.
		if(!m_audioSource.isPlaying && !_paused)
		{
			if(_wasPlaying)
			{
				AudioClipCompleteSignal.Emit();
				if(_clipQueue.Count > 0)
				{
					// The oldest queued clip plays next.
					var playClipData = _clipQueue[0];
					_clipQueue.RemoveAt(0);
					
					m_audioSource.clip = playClipData.Clip;
					m_audioSource.volume = playClipData.Volume;
					m_audioSource.Play();
					_wasPlaying = true;
				}
				else
				{
					_wasPlaying = false;
					AudioQueueCompleteSignal.Emit();
				}
			}
		}

	}

	public void Pause()
	{
		// Records whether the main source was active, so Resume restarts it only if it was.
		_playingWhenPaused = m_audioSource.isPlaying;
		m_audioSource.Pause();
		_paused = true;
	}

	public void Resume()
	{
		if(_playingWhenPaused)
		{
			m_audioSource.Play();
		}
		_paused = false;
	}

	private struct AudioClipVolume
	{
		public AudioClip Clip;
		public float Volume;
	}

	/// <summary>
	/// Gets the audio clip given a path to an asset.
	/// </summary>
	/// <returns>The audio clip, or null if it is not currently loaded into the player.</returns>
	/// <param name="assetPath">The relative path to the asset, starting from Resources.</param>
	public AudioClip GetClip(string assetPath)
	{
		AudioClip audioClip = null;
		// The key is the name given to LoadAudioClip, not the asset path passed there.
		if(_clips.ContainsKey(assetPath))
		{
			audioClip = _clips[assetPath].m_clip;
		}
		return audioClip;
	}
}
