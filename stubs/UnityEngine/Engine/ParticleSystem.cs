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
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = constant = max; curveMultiplier = 1; curve = null; }
            public float Evaluate(float t) => mode == ParticleSystemCurveMode.Curve && curve != null ? curve.Evaluate(t) * curveMultiplier : constant;
            public static implicit operator MinMaxCurve(float v) => new MinMaxCurve(v);
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.emissionRate; set => ps.emissionRate = value; }
            public MinMaxCurve rate { get => ps.emissionRate; set => ps.emissionRate = value; }
            public float rateOverTimeMultiplier { get => ps.emissionRate.constant; set => ps.emissionRate = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.shapeEnabled; set => ps.shapeEnabled = value; }
            public float radius { get => ps.shapeRadius; set => ps.shapeRadius = value; }
            public float angle { get => ps.shapeAngle; set => ps.shapeAngle = value; }
        }

        internal bool emissionEnabled = true, shapeEnabled = true;
        internal MinMaxCurve emissionRate = new MinMaxCurve(10f);
        internal float shapeRadius = 1f, shapeAngle = 25f;
        public float duration = 5f, startLifetime = 5f, startSpeed = 5f, startSize = 1f, playbackSpeed = 1f, time;
        public bool loop = true, playOnAwake = true;
        public Color startColor = Color.white;
        public int maxParticles = 1000;
        int _state = -1, _count; // -1 untouched (plays on awake), 0 stopped, 1 playing, 2 paused

        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public bool enableEmission { get => emissionEnabled; set => emissionEnabled = value; }
        public float emissionRateValue { get => emissionRate.constant; set => emissionRate = value; }

        public bool isPlaying => _state == 1 || (_state == -1 && playOnAwake && gameObject != null && gameObject.activeInHierarchy);
        public bool isPaused => _state == 2;
        public bool isStopped => !isPlaying && !isPaused;
        public bool isEmitting => isPlaying && emissionEnabled;
        public int particleCount => _count;

        void Each(bool withChildren, Action<ParticleSystem> a) { if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) a(p); else a(this); }
        public void Play() => Play(true);
        public void Play(bool withChildren) => Each(withChildren, p => { if (p._state != 2) p.time = 0; p._state = 1; });
        public void Stop() => Stop(true);
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior = ParticleSystemStopBehavior.StopEmitting) => Each(withChildren, p => { p._state = 0; if (behavior == ParticleSystemStopBehavior.StopEmittingAndClear) p._count = 0; });
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) => Each(withChildren, p => p._state = 2);
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) => Each(withChildren, p => p._count = 0);
        public void Emit(int count) { _count = Math.Min(maxParticles, _count + count); }
    }
}
