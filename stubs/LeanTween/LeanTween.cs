// Replacement for the LeanTween tween library (own code, written from the game's calls): tweens advance once a
// frame through the engine stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only these ease types exist here; LeanTween itself offers many more, such as the elastic, bounce
/// and sine curves.
/// </summary>
public enum LeanTweenType { notUsed, linear, easeLinear = linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutQuart, easeOutBack }

public class LTDescr
{
    public int id;
    internal Action<float> apply;
    internal float time, passed;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal int loops;
    internal bool pingPong, backwards, estimatedTime;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
    public LTDescr setRepeat(int repeat) { loops = repeat; return this; }
    public LTDescr setLoopPingPong(int repeat) { loops = repeat; pingPong = true; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { estimatedTime = useEstimatedTime; return this; }

    internal static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return 1 - (1 - t) * (1 - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
            case LeanTweenType.easeOutQuart: return 1 - (1 - t) * (1 - t) * (1 - t) * (1 - t);
            case LeanTweenType.easeOutBack: { float s = 1.70158f, u = t - 1; return 1 + u * u * ((s + 1) * u + s); }
            default: return t;
        }
    }

    /// <summary>Advances one frame; true once finished.</summary>
    internal bool Step()
    {
        passed += estimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = time <= 0 ? 1 : Mathf.Clamp01(passed / time);
        apply(Ease(ease, backwards ? 1 - t : t));
        if (t < 1) return false;
        if (loops == 0) { if (onComplete != null) onComplete(); return true; }
        if (loops > 0) loops--;
        passed = 0;
        if (pingPong) backwards = !backwards;
        return false;
    }
}

public static class LeanTween
{
    static List<LTDescr> _tweens = new List<LTDescr>();
    static int _nextId;

    static LeanTween()
    {
        Engine.AfterUpdate += () =>
        {
            foreach (var t in _tweens.ToArray())
                if (_tweens.Contains(t) && t.Step()) _tweens.Remove(t);
        };
        Engine.Resetting += () => _tweens.Clear();
    }

    static LTDescr Add(float time, Action<float> apply)
    {
        var tween = new LTDescr { id = ++_nextId, time = time, apply = apply };
        _tweens.Add(tween);
        return tween;
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Vector3 from = go.transform.localScale;
        return Add(time, t => go.transform.localScale = Vector3.Lerp(from, to, t));
    }
    public static LTDescr alphaCanvas(CanvasGroup group, float to, float time)
    {
        float from = group.alpha;
        return Add(time, t => group.alpha = from + (to - from) * t);
    }
    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        float from = go.transform.localPosition.x;
        return Add(time, t => { var p = go.transform.localPosition; p.x = from + (to - from) * t; go.transform.localPosition = p; });
    }
    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        float from = go.transform.localPosition.y;
        return Add(time, t => { var p = go.transform.localPosition; p.y = from + (to - from) * t; go.transform.localPosition = p; });
    }
    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        Vector3 from = go.transform.position;
        return Add(time, t => go.transform.position = from + (to - from) * t);
    }
    public static void cancel(int id) { _tweens.RemoveAll(t => t.id == id); }
}
