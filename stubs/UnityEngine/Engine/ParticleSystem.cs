// Stand-in for Unity's UnityEngine.ParticleSystem: play state and module values only, no particles are simulated.
using System;

namespace UnityEngine
{

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve rate { get => ps.emissionRate; set => ps.emissionRate = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public float radius { get => ps.shapeRadius; set => ps.shapeRadius = value; }
        }

        internal bool emissionEnabled = true;
        internal MinMaxCurve emissionRate = new MinMaxCurve(10f);
        internal float shapeRadius = 1f;
        public bool playOnAwake = true;
        int _state = -1; // -1 untouched (plays on awake), 0 stopped, 1 playing

        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public bool enableEmission { get => emissionEnabled; set => emissionEnabled = value; }

        /// <summary>
        /// Once played, it reports playing until Stop. No time is simulated, so unlike Unity a
        /// non-looping system never finishes by itself.
        /// </summary>
        public bool isPlaying => _state == 1 || (_state == -1 && playOnAwake && gameObject != null && gameObject.activeInHierarchy);

        void Each(bool withChildren, Action<ParticleSystem> a) { if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) a(p); else a(this); }
        public void Play() => Play(true);
        public void Play(bool withChildren) => Each(withChildren, p => p._state = 1);
        public void Stop(bool withChildren) => Each(withChildren, p => p._state = 0);
    }
}
