// Stand-in for the Camera Path Animator plug-in (CameraPath, CameraPathAnimator): a straight-segment path through its points, and an animator that moves an object along it at pathSpeed units per second.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraPath : MonoBehaviour
{
    // Points in the path's local space; with none, the world positions of its child transforms are used.
    public List<Vector3> points = new List<Vector3>();
    public CameraPath nextPath;
    public bool loop;

    public void Clear() { points.Clear(); }

    public void AddPoint(Vector3 worldPosition) { points.Add(transform.InverseTransformPoint(worldPosition)); }

    List<Vector3> WorldPoints()
    {
        var w = new List<Vector3>();
        if (points.Count > 0) foreach (var p in points) w.Add(transform.TransformPoint(p));
        else for (int i = 0; i < transform.childCount; i++) w.Add(transform.GetChild(i).position);
        if (loop && w.Count > 1) w.Add(w[0]);
        return w;
    }

    public float pathLength
    {
        get
        {
            var w = WorldPoints();
            float len = 0f;
            for (int i = 1; i < w.Count; i++) len += Vector3.Distance(w[i - 1], w[i]);
            return len;
        }
    }

    public Vector3 GetPathPosition(float percentage)
    {
        var w = WorldPoints();
        if (w.Count == 0) return transform.position;
        percentage = loop ? percentage - Mathf.Floor(percentage) : Mathf.Clamp01(percentage);
        float left = percentage * pathLength;
        for (int i = 1; i < w.Count; i++)
        {
            float seg = Vector3.Distance(w[i - 1], w[i]);
            if (left <= seg && seg > 0f) return Vector3.Lerp(w[i - 1], w[i], left / seg);
            left -= seg;
        }
        return w[w.Count - 1];
    }

    public float GetNearestPoint(Vector3 worldPosition)
    {
        var w = WorldPoints();
        float total = pathLength, walked = 0f, best = float.MaxValue, bestAt = 0f;
        if (total <= 0f) return 0f;
        for (int i = 1; i < w.Count; i++)
        {
            Vector3 a = w[i - 1], ab = w[i] - a;
            float seg = ab.magnitude;
            float t = seg > 0f ? Mathf.Clamp01(Vector3.Dot(worldPosition - a, ab) / (seg * seg)) : 0f;
            float dist = Vector3.Distance(worldPosition, a + ab * t);
            if (dist < best) { best = dist; bestAt = walked + seg * t; }
            walked += seg;
        }
        return bestAt / total;
    }
}

[RequireComponent(typeof(CameraPath))]
public class CameraPathAnimator : MonoBehaviour
{
    public Transform animationObject;
    public float pathSpeed = 10f;
    public event Action AnimationStartedEvent;
    public event Action AnimationFinishedEvent;
    bool _playing, _reversed;
    float _percentage;

    public bool isPlaying { get { return _playing; } }
    public float percentage { get { return _percentage; } }
    CameraPath path { get { return GetComponent<CameraPath>(); } }

    void Awake() { if (animationObject == null) animationObject = transform; }

    public void Play()
    {
        _playing = true;
        AnimationStartedEvent?.Invoke();
    }

    public void Pause() { _playing = false; }

    public void Stop() { _playing = false; _reversed = false; _percentage = 0f; }

    public void Reverse() { _reversed = !_reversed; }

    public void Seek(float value)
    {
        _percentage = path.loop ? value - Mathf.Floor(value) : Mathf.Clamp01(value);
        MoveObject();
    }

    /// <summary>
    /// The percentage is ignored and the rotation of this component's own object is returned,
    /// whereas the plug-in gives the orientation stored along the path at that point.
    /// </summary>
    public Quaternion GetAnimatedOrientation(float percentage) { return transform.rotation; }

    void MoveObject()
    {
        if (animationObject == null) animationObject = transform;
        animationObject.position = path.GetPathPosition(_percentage);
    }

    void Update()
    {
        if (!_playing) return;
        float len = path.pathLength;
        if (len <= 0f) return;
        float p = _percentage + (_reversed ? -1f : 1f) * pathSpeed * Time.deltaTime / len;
        bool finished = false;
        if (path.loop) p -= Mathf.Floor(p);
        else if (_reversed ? p <= 0f : p >= 1f) { p = Mathf.Clamp01(p); finished = true; }
        _percentage = p;
        MoveObject();
        if (finished) { _playing = false; AnimationFinishedEvent?.Invoke(); }
    }
}
