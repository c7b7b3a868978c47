// Stand-in for the Spine runtime's Unity components (SkeletonAnimation, SkeletonAnimator, BoneFollower) and Spine.AnimationState: no skeleton data; animations are names on tracks with the lengths the host part gives (none: a non-looping animation completes at the next update).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string Animation;
        public bool Loop;
        public float Time;
        internal int loops;
    }

    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public event CompleteDelegate Complete;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        internal Func<string, bool> isKnown = n => true;
        internal Func<string, float> durationOf = n => 0f;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (!isKnown(animationName)) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return tracks[trackIndex] = new TrackEntry { Animation = animationName, Loop = loop };
        }

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        public void ClearTrack(int trackIndex) { if (trackIndex < tracks.Count) tracks[trackIndex] = null; }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                if (e == null) continue;
                e.Time += delta;
                float d = durationOf(e.Animation);
                int n = d > 0 ? (int)(e.Time / d) : (e.Loop ? 0 : 1);
                if (!e.Loop) n = Math.Min(n, 1);
                if (n <= e.loops) continue;
                e.loops = n;
                try { Complete?.Invoke(this, i, n); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }
    }
}

public class SkeletonAnimation : MonoBehaviour
{
    public bool loop;
    public Spine.AnimationState state;
    // Host part: known animation names (null: any name is accepted) and lengths in seconds.
    public List<string> animationNames;
    public Dictionary<string, float> animationDurations = new Dictionary<string, float>();
    string _animationName;

    public SkeletonAnimation() { NewState(); }

    void Awake() { Reset(); }

    void NewState()
    {
        state = new Spine.AnimationState();
        state.isKnown = n => animationNames == null || animationNames.Contains(n);
        state.durationOf = n => { float d; return n != null && animationDurations != null && animationDurations.TryGetValue(n, out d) ? d : 0f; };
    }

    public string AnimationName
    {
        get { var e = state.GetCurrent(0); return e == null ? null : e.Animation; }
        set
        {
            if (string.IsNullOrEmpty(value)) { _animationName = value; state.ClearTrack(0); return; }
            state.SetAnimation(0, value, loop);
            _animationName = value;
        }
    }

    public void Reset()
    {
        NewState();
        if (!string.IsNullOrEmpty(_animationName) && state.isKnown(_animationName)) state.SetAnimation(0, _animationName, loop);
    }

    void Update() { Update(Time.deltaTime); }

    public void Update(float deltaTime) { state.Update(deltaTime); }
}

/// <summary>
/// Empty here; Spine's SkeletonAnimator poses the skeleton from a Unity Animator, and nothing in
/// this stub does that.
/// </summary>
public class SkeletonAnimator : MonoBehaviour { }

/// <summary>
/// Empty here; Spine's BoneFollower moves its transform to follow a skeleton bone each frame, and
/// nothing in this stub does that.
/// </summary>
public class BoneFollower : MonoBehaviour { }
