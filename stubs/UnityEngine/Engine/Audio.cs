// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener, UnityEngine.Audio.AudioMixer):
// kept state, no sound. A played non-looping clip counts as playing until its length has passed in unscaled time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples, frequency = 44100;
        public float length => frequency > 0 ? samples / (float)frequency : 0f;
        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; samples = (int)System.Math.Round(length * frequency); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, playOnAwake = true, ignoreListenerPause, ignoreListenerVolume;
        bool playing, paused;
        float startedAt, pausedAt;

        static float Now => Time.unscaledTime;
        float Length => clip == null ? 0f : clip.length / System.Math.Max(0.01f, System.Math.Abs(pitch));
        float Elapsed => paused ? pausedAt - startedAt : Now - startedAt;

        public bool isPlaying
        {
            get
            {
                if (!playing || paused || clip == null || !isActiveAndEnabled) return false;
                if (!loop && Elapsed >= Length) { playing = false; return false; }
                return true;
            }
        }

        public void Play() { if (clip == null) return; playing = true; paused = false; startedAt = Now; }
        public void Play(ulong delaySamples) => PlayDelayed(delaySamples / 44100f);
        public void PlayDelayed(float delay) { if (clip == null) return; playing = true; paused = false; startedAt = Now + delay; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Now; } }
        public void UnPause() { if (paused) { paused = false; startedAt += Now - pausedAt; } }

        void OnEnable() { if (playOnAwake && clip != null && !playing) Play(); }
        void OnDisable() { Stop(); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        static AudioListener() { Host.Resetting += () => { volume = 1f; }; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is accepted here and SetFloat always returns true, while GetFloat is false
        /// until that name has been set; in Unity both return false when the mixer has no exposed
        /// parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
