/*
 * Manages sound effects through named channels, clips registered by id, and random groups that
 * pick one of several clips. Playing goes from SndMan to a Sound to its SoundChannel, which takes
 * an AudioSource from a shared pool and wraps it in a NormalPlayback. Each frame SndMan.Update
 * ticks the channels, which tick their playbacks; when one completes, a watcher set up by the
 * channel stops the source and returns it to the pool. A single-playback channel can use
 * priorities to decide whether a new sound replaces the current one or is dropped as a
 * DummyPlayback.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using Bombe;
using UnityEngine;
using System.Linq;

namespace com.bravavel.util {
	public class SndMan : MonoBehaviour {
		internal Pool<AudioSource> sourcePool;
		List<SoundChannel> _channels;
		public Dictionary<string, Sound> _sounds;
		public Dictionary<string, RandomGroup> _randomGroups;


		public string m_defaultChannel;

		void Awake() {
			// Pooled sources are extra AudioSource components on this object, destroyed when the
			// pool deallocates them.
			sourcePool = new Pool<AudioSource>(()=>gameObject.AddComponent<AudioSource>());
			sourcePool.deallocator = (AudioSource source) => {
				Destroy(source);
			};

			_channels = new List<SoundChannel>();
			_randomGroups = new Dictionary<string, RandomGroup>();
			_sounds = new Dictionary<string, Sound>();
		}

		/// <summary>
		/// Channels are disposed first so their active sources are handed back before the pool
		/// itself is disposed last.
		/// </summary>
		void OnDestroy() {
			int i = _channels.Count;
			while (i-- > 0) {
				_channels[i].Dispose();
			}

			foreach (Sound sound in _sounds.Values) {
				sound.Dispose();
			}

			foreach (RandomGroup group in _randomGroups.Values) {
				group.Dispose();
			}

			_randomGroups.Clear();
			_sounds.Clear();
			_channels.Clear();

			sourcePool.Dispose();
		}

		public SndMan SetDefaultChannel(string name) {
			m_defaultChannel = name;
			return this;
		}

		public SndMan SetDefaultChannel(SoundChannel channel) {
			SetDefaultChannel(channel.m_name);
			return this;
		}

		/// <summary>
		/// The id defaults to the resource path; a duplicate id makes AddClip throw from
		/// Dictionary.Add.
		/// </summary>
		public Sound LoadSound(string path, string id = null, string channelName = null) {
			AudioClip clip = Resources.Load<AudioClip>(path);
			string soundId = id != null ? id : path;
			return AddClip(clip, soundId, channelName);
		}

		public Sound LoadLocalized(string path, string id = null, string channelName = null) {
			// E.g. path "voice/intro" loads from "Localization/US/voice/intro" but is registered
			// as "voice/intro", so callers use one id whatever the region.
			string dir = GlobalSettings.localizationPath + "/" + GlobalSettings.regionPrefix + "/" + path;

			if (id == null) {
				return LoadSound(dir, path, channelName);
			}
			return LoadSound(dir, id, channelName);
		}

		public Sound AddClip(AudioClip clip, string id, string channelName = null) {
			// The channel is looked up now and kept by the Sound, so channels must be created
			// before sounds are loaded into them; an unknown name yields a null channel.
			SoundChannel channel = channelName != null ? GetChannel(channelName) : GetChannel(m_defaultChannel);
			// The clip must not be null, because the Sound constructor reads its length.
			Sound sound = new Sound(clip, channel);
			_sounds.Add(id, sound);
			return sound;
		}

		public SndMan LoadRandomGroup(string path, string id, int priority, string channelName = null) {
			AudioClip[] clips = Resources.LoadAll<AudioClip>(path);
			RandomGroup randomGroup = new RandomGroup();
			for (int i = 0; i < clips.Length; i++) {
				// Each clip is also registered as its own sound, e.g. "sfx/hit/item0" and
				// "sfx/hit/item1", so loading the same path twice throws on the repeated ids.
				randomGroup.Add(AddClip(clips[i], path + "/item" + i, channelName).SetPriority(priority));
			}
			_randomGroups.Add(id, randomGroup);

			return this;
		}

		public SndMan LoadRandomGroupLocalized(string path, string id, int priority, string channelName = null) {
			string dir = GlobalSettings.localizationPath + "/" + GlobalSettings.regionPrefix + "/" + path;
			LoadRandomGroup(dir, id, priority, channelName);

			return this;
		}

		/// <summary>
		/// Unknown ids log a warning and return an already-complete DummyPlayback, so callers can
		/// still chain calls on the result.
		/// </summary>
		public Playback PlayRandom(string id, float volume = 1f) {
			if (_randomGroups.ContainsKey(id)) {
				return _randomGroups[id].PlayRandom(volume);
			}
			Debug.LogWarning("Attempting to get sound ID not registered: " + id);
			return new DummyPlayback(null, volume);
		}

		public Sound GetRandomFromGroup(string id) {
			if (_randomGroups.ContainsKey(id)) {
				return _randomGroups[id].GetRandom();
			}
			Debug.LogWarning("Attempting to get sound ID not registered: " + id);
			return null;
		}

		public Playback Play(string id, float volume = 1f) {
			if (_sounds.ContainsKey(id)) {
				return GetSound(id).Play(volume);
			}
			Debug.LogWarning("Missing SndMan sound id: " + id);
			return new DummyPlayback(null, volume);
		}

		public bool HasSound(string id) {
			return _sounds.ContainsKey(id);
		}

		public SoundChannel GetChannel(string name) {
			int i = ChannelIndex(name);
			if (i > -1) return _channels[i];
			else return null;
		}

		public Sound GetSound(string name) {
			return _sounds[name];
		}

		/// <summary>
		/// Searches from the end, so if two channels share a name the later one is found.
		/// </summary>
		int ChannelIndex(string name) {
			int i = _channels.Count;
			while (i-- > 0) {
				if (_channels[i].m_name == name) return i;
			}
			return -1;
		}
		public SoundChannel CreateChannel(string name, int maxPlaybacks = 1, bool usePriority = true, bool setAsDefault = false) {
			SoundChannel channel = new SoundChannel(name, sourcePool);
			channel.maxPlaybacks = maxPlaybacks;
			channel.m_usePriority = usePriority;
			_channels.Add(channel);

			if (setAsDefault) m_defaultChannel = name;
			return channel;
		}

		void Update() {
			int i = _channels.Count;
			while (i-- > 0) {
				_channels[i].Update(Time.deltaTime);
			}
		}
	}

	public class Sound {

		internal AudioClip clip;
		public int priority;

		internal Sound(AudioClip clip, SoundChannel channel) {
			this.clip = clip;
			this._channel = channel;
			duration = clip.length;
		}

		public float duration { get; private set; }
		protected SoundChannel _channel { get; private set; }

		public Playback Play(float volume = 1f) {
			return _channel.Play(this, volume, false);
		}

		public Playback Loop(float volume = 1f) {
			return _channel.Play(this, volume, true);
		}

		public Sound SetPriority(int priority) {
			this.priority = priority;
			return this;
		}

		/// <summary>
		/// Only drops references; a Sound in a group is disposed both here and through RandomGroup,
		/// and the second call just nulls them again.
		/// </summary>
		internal void Dispose() {
			_channel = null;
			clip = null;
		}
	}

	/// <summary>
	/// Stands in for a sound that was not played: complete is true from the start and no source or
	/// channel is involved.
	/// </summary>
	public class DummyPlayback : Disposable, Playback {
		public DummyPlayback(Sound sound, float volume) {
			this.sound = sound;
			this.volume = new AnimatedFloat(volume);
			paused = new Value<bool>(false);
			complete = new Value<bool>(true);
		}

		public Sound sound { get; private set; }
		public AnimatedFloat volume { get; private set; }
		public Value<bool> paused { get; private set; }
		public Value<bool> complete { get; private set; }

		public void Dispose() {
		}

		public Playback DontPauseOnGamePause() {
			return this;
		}
	}

	public class NormalPlayback : Disposable, Playback {

		protected bool _disposed = false;
		protected bool _looping;
		internal AudioSource source;

		bool _wasPaused;
		SignalConnection _pauseMonitor;
		/// <summary>
		/// Configures the pooled source and starts it at once; the playback follows the global
		/// pause flag until DontPauseOnGamePause disconnects it.
		/// </summary>
		public NormalPlayback(AudioSource source, Sound sound, float volume, bool looping) {
			this._looping = looping;
			this.source = source;
			
			this.source.clip = sound.clip;
			this.source.loop = looping;
			this.source.volume = volume;
			
			this.source.enabled = true;
			this.sound = sound;
			this.volume = new AnimatedFloat(volume, OnVolumeChange);
			paused = new Value<bool>(false, OnPauseChange);
			complete = new Value<bool>(false);

			_pauseMonitor = GlobalSettings.isPaused.changed.Connect(OnGamePaused);

			source.Play();
		}

		public Sound sound { get; private set; }
		public AnimatedFloat volume { get; private set; }
		public Value<bool> paused { get; private set; }
		public Value<bool> complete { get; private set; }
		/// <summary>
		/// Remembers whether the caller had paused this playback before the game paused and
		/// restores that state on resume, so a manually paused sound stays paused.
		/// </summary>
		protected void OnGamePaused(bool isGamePaused, bool wasGamePaused) {
			if (isGamePaused) {
				_wasPaused = paused._;
				paused._ = true;
				return;
			}
			paused._ = _wasPaused;
		}

		public Playback DontPauseOnGamePause() {
			if (_pauseMonitor != null) {
				_pauseMonitor.Dispose();
			}
			return this;
		}

		protected void OnPauseChange(bool pause, bool from) {
			// After completion the channel clears source, so this guard keeps later pause or
			// volume changes away from it.
			if (!_disposed) {
				if (pause) {
					source.Pause();
				} else {
					source.UnPause();
				}
			}
		}

		protected void OnVolumeChange(float to, float from) {
			if (!_disposed) {
				source.volume = to;
			}
		}

		internal void Update(float dt) {
			if (!complete._) {
				volume.Update(dt);

				// A non-looping playback whose source stopped by itself, rather than through
				// pause, is treated as finished.
				if (!_looping && !paused._ && !source.isPlaying) {
					Dispose();
				}
			}
		}

		public void Dispose() {
			if (_pauseMonitor != null) {
				_pauseMonitor.Dispose();
			}
			// Setting complete triggers the channel's watcher, which stops the source and returns
			// it to the pool; the flag keeps that from happening twice.
			if (!_disposed) {
				_disposed = true;
				if (!complete._) {
					complete._ = true;
				}
				
			}
		}
	}

	public class RandomGroup : Disposable {

		private System.Collections.Generic.List<Sound> _sounds;
		private int _lastPlayID = -1;

		internal RandomGroup() {
			_sounds = new List<Sound>();
		}

		public void Add(Sound sound) {
			_sounds.Add(sound);
		}

		public Sound GetRandom() {
			// A single sound is returned directly; with none, a warning is logged and null
			// returned, which PlayRandom turns into a DummyPlayback.
			if (_sounds.Count == 1) return _sounds[0];
			else if (_sounds.Count == 0) {
				Debug.LogWarning("No sounds in group !!!");
				return null;
			}

			int id = -1;
			// Rerolls until the index differs from the previous pick; e.g. with three sounds and
			// last index 1, a roll of 1 is retried, so a group of two or more never picks the same
			// index twice in a row.
			do {
				id = UnityEngine.Random.Range(0, _sounds.Count);
			} while (id == _lastPlayID && _sounds.Count > 1);
			_lastPlayID = id;
			return _sounds[id];
		}

		public Playback PlayRandom(float volume = 1f) {
			Sound sound = GetRandom();
			return sound != null ? sound.Play(volume) : new DummyPlayback(null, volume);
		}

		public void Dispose() {
			int i = _sounds.Count;
			while (i-- > 0) {
				_sounds[i].Dispose();
			}
			_sounds.Clear();
		}
	}

	public class SoundChannel : Disposable {

		protected int _maxPlaybacks = 1;

		protected List<NormalPlayback> _activePlaybacks;
		protected List<int> _priorities;
		protected List<Disposable> _disposables;

		public Pool<AudioSource> m_pool;

		public string m_name { get; private set; }
		public bool m_usePriority = true;
		public bool m_overwriteSamePriority = true;

		public AnimatedFloat m_volume {get; private set; }

		public SoundChannel(string name, Pool<AudioSource> pool) {
			this.m_pool = pool;

			_disposables = new List<Disposable>();
			_priorities = new List<int>();
			_activePlaybacks = new List<NormalPlayback>();
			this.m_name = name;

			m_volume = new AnimatedFloat(1.0f);
			_disposables.Add(m_volume.changed.Connect(OnVolumeChange));
		}

		public void OnVolumeChange(float to, float from) {
		}

		/// <summary>
		/// Runs from the completion watcher: detaches the source from the playback and resets it
		/// before it goes back to the pool for reuse.
		/// </summary>
		public void OnPlaybackCompleted(NormalPlayback playback) {
			_activePlaybacks.Remove(playback);

			playback.source.Stop();
			playback.source.enabled = false;
			playback.source.clip = null;
			m_pool.Put(playback.source);
			playback.source = null;
		}

		public Playback Play(Sound sound, float volume, bool loop) {

			// Priority rules apply only to single-playback channels using priority; otherwise a
			// new playback is always assigned.
			if (_maxPlaybacks == 1 && m_usePriority) {
				int priority = GetHighestPriority();
				// With nothing active the baseline is 0, so e.g. a priority -1 sound never plays
				// here; against an active priority 2, a new 2 replaces it only when
				// m_overwriteSamePriority is set, and a 3 always does.
				bool canPlay = m_overwriteSamePriority ? sound.priority >= priority : sound.priority > priority;

				if (canPlay) {
					StopAll();
					return AssignPlayback(sound, volume, loop);
				} else {
					return new DummyPlayback(sound, volume);
				}

			} else {
				return AssignPlayback(sound, volume, loop);
			}
		}

		private Playback AssignPlayback(Sound sound, float volume, bool looping) {

			NormalPlayback playback = new NormalPlayback(m_pool.Take(), sound, volume, looping);
			_activePlaybacks.Add(playback);

			SignalConnection watcher = null;
			// The handler recycles the playback and then unsubscribes itself, so each completion
			// is handled once; watcher is captured by reference and assigned below before complete
			// can change.
			System.Action<bool, bool> onCompleted = (bool to, bool from) => {
				OnPlaybackCompleted(playback);
				watcher.Dispose();
				_disposables.Remove(watcher);
			};

			watcher = playback.complete.changed.Connect(onCompleted);
			_disposables.Add(watcher);

			return playback;
		}

		public void StopAll() {
			// Iterates backwards because each Dispose can, through the completion watcher, remove
			// that playback from the list; Clear then empties anything left.
			int i = _activePlaybacks.Count;
			while (i-- > 0) {
				_activePlaybacks[i].Dispose();
			}
			_activePlaybacks.Clear();
		}

		public int GetHighestPriority() {
			int highestPriority = 0;
			int i = _activePlaybacks.Count;
			while (i-- > 0) {
				Playback playback = _activePlaybacks[i];
				if (playback.sound.priority > highestPriority) {
					highestPriority = playback.sound.priority;
				}
			}
			return highestPriority;
		}

		public int maxPlaybacks {
			get { return _maxPlaybacks; }
			set {
				if (value != _maxPlaybacks) {
					_maxPlaybacks = value;
				}
			}
		}

		public void Update(float dt) {
			m_volume.Update(dt);

			int i = _activePlaybacks.Count;
			// Backwards for the same reason as StopAll: a finishing playback removes itself from
			// the list.
			while (i-- > 0) {
				_activePlaybacks[i].Update(dt);
			}
		}

		/// <summary>
		/// Stops playbacks first so their sources return to the pool, then disposes the remaining
		/// connections, including the volume watcher.
		/// </summary>
		public void Dispose() {
			StopAll();

			int i = _disposables.Count;
			while (i-- > 0) {
				_disposables[i].Dispose();
			}
		}
	}
}
