// Stand-in for the LeanTween tweening library: real tweens of values, positions, rotations and UI alpha with the easings the game uses, advanced every frame from Host.Updated.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { notUsed, linear, easeOutQuad, easeOutExpo, easeInBack, easeOutBack, pingPong }

public class LTDescr
{
    public int id;
    internal GameObject target;
    internal bool hasTarget, started, useEstimatedTime, pingPong, reversed;
    internal float time, delay, passed;
    internal int loopsLeft = 1;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action init, onComplete;
    internal Action<float> apply;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { this.useEstimatedTime = useEstimatedTime; return this; }
    public LTDescr setRepeat(int repeat) { loopsLeft = repeat; return this; }
    public LTDescr setLoopType(LeanTweenType loopType)
    {
        pingPong = loopType == LeanTweenType.pingPong;
        if (pingPong && loopsLeft == 1) loopsLeft = -1;
        return this;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;

    static LeanTween()
    {
        Host.Updated += Update;
        Host.Resetting += () => tweens.Clear();
    }

    static LTDescr Add(GameObject target, float time, Action init, Action<float> apply)
    {
        var d = new LTDescr { id = ++lastId, target = target, hasTarget = target != null, time = time, init = init, apply = apply };
        tweens.Add(d);
        return d;
    }

    public static LTDescr delayedCall(float delayTime, Action callback) { return Add(null, delayTime, null, null).setOnComplete(callback); }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, null, e => callOnUpdate(from + (to - from) * e));
    }

    static LTDescr Move(GameObject go, float time, bool local, Func<Vector3, Vector3, float, Vector3> at)
    {
        var t = go.transform;
        Vector3 from = Vector3.zero;
        return Add(go, time, () => from = local ? t.localPosition : t.position, e =>
        {
            if (local) t.localPosition = at(from, t.localPosition, e); else t.position = at(from, t.position, e);
        });
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time) { return Move(gameObject, time, false, (f, p, e) => new Vector3(f.x + (to - f.x) * e, p.y, p.z)); }
    public static LTDescr moveY(GameObject gameObject, float to, float time) { return Move(gameObject, time, false, (f, p, e) => new Vector3(p.x, f.y + (to - f.y) * e, p.z)); }
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Move(gameObject, time, true, (f, p, e) => new Vector3(f.x + (to - f.x) * e, p.y, p.z)); }
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Move(gameObject, time, true, (f, p, e) => f + (to - f) * e); }

    static LTDescr Rotate(GameObject go, int axis, float to, float time)
    {
        var t = go.transform;
        Vector3 from = Vector3.zero;
        return Add(go, time, () => from = t.localEulerAngles, e =>
        {
            var r = from;
            r[axis] = from[axis] + (to - from[axis]) * e;
            t.localEulerAngles = r;
        });
    }

    public static LTDescr rotateX(GameObject gameObject, float to, float time) { return Rotate(gameObject, 0, to, time); }
    public static LTDescr rotateY(GameObject gameObject, float to, float time) { return Rotate(gameObject, 1, to, time); }

    // Tweens the CanvasGroup alpha of the RectTransform's object, or else the colour alpha of its UI graphics.
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        CanvasGroup group = null;
        Graphic[] graphics = null;
        float from = 1f;
        return Add(rectTrans.gameObject, time, () =>
        {
            group = rectTrans.GetComponent<CanvasGroup>();
            if (group != null) { from = group.alpha; return; }
            graphics = rectTrans.GetComponentsInChildren<Graphic>(true);
            if (graphics.Length > 0) from = graphics[0].color.a;
        }, e =>
        {
            float a = from + (to - from) * e;
            if (group != null) { group.alpha = a; return; }
            foreach (var g in graphics) { var c = g.color; c.a = a; g.color = c; }
        });
    }

    public static void cancel(int uniqueId) { tweens.RemoveAll(d => d.id == uniqueId); }
    public static void cancel(GameObject gameObject) { tweens.RemoveAll(d => d.hasTarget && d.target == gameObject); }

    static float Ease(LeanTweenType type, float t)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case LeanTweenType.easeOutQuad: return -t * (t - 2f);
            case LeanTweenType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            case LeanTweenType.easeInBack: return t * t * ((s + 1f) * t - s);
            case LeanTweenType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
            default: return t;
        }
    }

    static void Update()
    {
        foreach (var d in tweens.ToArray())
        {
            if (!tweens.Contains(d)) continue;
            if (d.hasTarget && d.target == null) { tweens.Remove(d); continue; }
            float dt = d.useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (d.delay > 0f) { d.delay -= dt; if (d.delay > 0f) continue; dt = -d.delay; d.delay = 0f; }
            // Unlike LeanTween, which does not catch, this stub removes a tween whose init, update
            // or completion callback throws and logs the exception, so the frame's other tweens
            // still advance.
            try
            {
                if (!d.started) { d.started = true; d.init?.Invoke(); }
                d.passed += dt;
                float ratio = d.time <= 0f ? 1f : Math.Min(d.passed / d.time, 1f);
                d.apply?.Invoke(Ease(d.ease, d.reversed ? 1f - ratio : ratio));
                if (ratio < 1f) continue;
                if (d.loopsLeft > 0) d.loopsLeft--;
                if (d.loopsLeft != 0) { d.passed = 0f; if (d.pingPong) d.reversed = !d.reversed; continue; }
                tweens.Remove(d);
                d.onComplete?.Invoke();
            }
            catch (Exception ex) { tweens.Remove(d); Debug.LogException(ex); }
        }
    }
}
