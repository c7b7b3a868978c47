// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener, UnityEngine.Audio.AudioMixer/Group/Snapshot):
// kept state, no sound. A played non-looping clip counts as playing until its length has passed in unscaled time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples, channels = 1, frequency = 44100;
        public bool loadInBackground;
        public float length => frequency > 0 ? samples / (float)frequency : 0f;
        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; samples = (int)System.Math.Round(length * frequency); }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend, panStereo, minDistance = 1f, maxDistance = 500f, dopplerLevel = 1f;
        public bool loop, mute, playOnAwake = true, ignoreListenerPause, ignoreListenerVolume, bypassEffects;
        public int priority = 128;
        public AudioMixerGroup outputAudioMixerGroup;
        bool playing, paused;
        float startedAt, pausedAt, oneShotEnds = -1f;

        static float Now => Time.unscaledTime;
        float Length => clip == null ? 0f : clip.length / System.Math.Max(0.01f, System.Math.Abs(pitch));
        float Elapsed => paused ? pausedAt - startedAt : Now - startedAt;

        public bool isPlaying
        {
            get
            {
                if (oneShotEnds >= 0 && Now < oneShotEnds) return true;
                if (!playing || paused || clip == null || !isActiveAndEnabled) return false;
                if (!loop && Elapsed >= Length) { playing = false; return false; }
                return true;
            }
        }
        public float time
        {
            get { if (!playing || clip == null) return 0f; float e = Elapsed * System.Math.Abs(pitch); return loop && clip.length > 0 ? e % clip.length : System.Math.Min(e, clip.length); }
            set { startedAt = (paused ? pausedAt : Now) - value / System.Math.Max(0.01f, System.Math.Abs(pitch)); }
        }
        public int timeSamples { get => clip == null ? 0 : (int)(time * clip.frequency); set => time = clip == null ? 0 : value / (float)clip.frequency; }

        public void Play() { if (clip == null) return; playing = true; paused = false; startedAt = Now; }
        public void Play(ulong delaySamples) => PlayDelayed(delaySamples / 44100f);
        public void PlayDelayed(float delay) { if (clip == null) return; playing = true; paused = false; startedAt = Now + delay; }
        public void Stop() { playing = false; paused = false; oneShotEnds = -1f; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Now; } }
        public void UnPause() { if (paused) { paused = false; startedAt += Now - pausedAt; } }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) oneShotEnds = System.Math.Max(oneShotEnds, Now + c.length); }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1f) { }

        void OnEnable() { if (playOnAwake && clip != null && !playing) Play(); }
        void OnDisable() { Stop(); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
        static AudioListener() { Host.Resetting += () => { volume = 1f; pause = false; }; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        readonly List<AudioMixerSnapshot> snapshots = new List<AudioMixerSnapshot>();
        public AudioMixerGroup outputAudioMixerGroup;
        public AudioMixerSnapshot currentSnapshot { get; internal set; }
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
        public bool ClearFloat(string name) => values.Remove(name);
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => groups.Where(g => string.IsNullOrEmpty(subPath) || g.name.Contains(subPath)).ToArray();
        public AudioMixerSnapshot FindSnapshot(string name) => snapshots.FirstOrDefault(s => s.name == name);
        public void TransitionToSnapshots(AudioMixerSnapshot[] s, float[] weights, float timeToReach)
        {
            int best = 0; for (int i = 1; i < s.Length; i++) if (weights[i] > weights[best]) best = i;
            if (s.Length > 0) currentSnapshot = s[best];
        }
        // Host-side: the mixer asset's groups and snapshots.
        public AudioMixerGroup AddGroup(string name) { var g = new AudioMixerGroup { name = name, audioMixer = this }; groups.Add(g); return g; }
        public AudioMixerSnapshot AddSnapshot(string name) { var s = new AudioMixerSnapshot { name = name, audioMixer = this }; snapshots.Add(s); return s; }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }
        public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.currentSnapshot = this; }
    }
}
