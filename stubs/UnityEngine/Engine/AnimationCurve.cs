// Stand-in for Unity's UnityEngine.AnimationCurve and Keyframe: Hermite curve evaluation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
    }

    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> m_Keys = new List<Keyframe>();
        public WrapMode preWrapMode = WrapMode.ClampForever, postWrapMode = WrapMode.ClampForever;
        public AnimationCurve() { }

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0;
            if (n == 1) return m_Keys[0].value;
            float start = m_Keys[0].time, end = m_Keys[n - 1].time, len = end - start;
            if (len > 0 && (time < start || time > end))
            {
                var mode = time < start ? preWrapMode : postWrapMode;
                if (mode == WrapMode.Loop) time = start + Mathf.Repeat(time - start, len);
                else if (mode == WrapMode.PingPong) time = start + Mathf.PingPong(time - start, len);
            }
            if (time <= start) return m_Keys[0].value;
            if (time >= end) return m_Keys[n - 1].value;
            int i = 1; while (m_Keys[i].time < time) i++;
            Keyframe a = m_Keys[i - 1], b = m_Keys[i];
            float dt = b.time - a.time;
            if (dt <= 0) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            // This is always the unweighted cubic Hermite form, since Keyframe here has no tangent
            // weights. Unity also supports weighted tangents, which change the curve's shape.
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
    }
}
