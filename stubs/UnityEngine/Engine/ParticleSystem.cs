// Stand-in for Unity's UnityEngine.ParticleSystem: play state and module values only, no particles are simulated.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constant, constantMin, constantMax, curveMultiplier;
            public AnimationCurve curve;
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; this.constant = constantMax = constant; constantMin = 0; curveMultiplier = 1; curve = null; }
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
        public float time;
        public bool playOnAwake = true;
        int _state = -1, _count; // -1 untouched (plays on awake), 0 stopped, 1 playing, 2 paused

        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public bool enableEmission { get => emissionEnabled; set => emissionEnabled = value; }

        public bool isPlaying => _state == 1 || (_state == -1 && playOnAwake && gameObject != null && gameObject.activeInHierarchy);

        void Each(bool withChildren, Action<ParticleSystem> a) { if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) a(p); else a(this); }
        public void Play() => Play(true);
        public void Play(bool withChildren) => Each(withChildren, p => { if (p._state != 2) p.time = 0; p._state = 1; });
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior = ParticleSystemStopBehavior.StopEmitting) => Each(withChildren, p => { p._state = 0; if (behavior == ParticleSystemStopBehavior.StopEmittingAndClear) p._count = 0; });
    }
}
