// LeanTween plug-in stand-in: tweens advance on Host.OnFrame by Time.deltaTime and end exactly at their time;
// as LeanTween, a tween whose object is destroyed is dropped (an inactive one goes on).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only two ease types exist here; LeanTween's enum has many more, such as easeInOutQuad.
/// </summary>
public enum LeanTweenType { linear, easeOutBack }

/// <summary>
/// Only three setters exist here; LeanTween's LTDescr has many more, such as setDelay.
/// </summary>
public class LTDescr
{
    internal float time, passed;
    internal UnityEngine.Object owner;
    internal Action<float> step;
    internal Action<float> onUpdate;
    internal Action onComplete;
    internal LeanTweenType ease;

    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
}

/// <summary>
/// This stub has no cancel, so a tween runs until it ends or its object is destroyed.
/// </summary>
public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween() { Host.OnFrame += Update; }

    public static LTDescr value(float from, float to, float time)
    {
        var d = new LTDescr();
        d.step = r => d.onUpdate?.Invoke(from + (to - from) * r);
        return Add(d, time);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = value(from, to, time);
        d.owner = gameObject;
        return d;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = t.position;
        return Add(new LTDescr { step = r => t.position = from + (to - from) * r, owner = t }, time);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = t.localPosition;
        return Add(new LTDescr { step = r => t.localPosition = from + (to - from) * r, owner = t }, time);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = t.localPosition.y;
        return Add(new LTDescr { step = r => { Vector3 p = t.localPosition; p.y = from + (to - from) * r; t.localPosition = p; }, owner = t }, time);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => Scale(gameObject.transform, to, time);
    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) => Scale(rectTrans, to, time);

    static LTDescr Scale(Transform t, Vector3 to, float time)
    {
        Vector3 from = t.localScale;
        return Add(new LTDescr { step = r => t.localScale = from + (to - from) * r, owner = t }, time);
    }

    static LTDescr Add(LTDescr d, float time)
    {
        d.time = time;
        tweens.Add(d);
        return d;
    }

    static void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.owner is object && !d.owner)
            {
                tweens.Remove(d);
                continue;
            }
            d.passed += Time.deltaTime;
            float r = d.passed >= d.time - 1e-4f ? 1 : d.passed / d.time;
            d.step(d.ease == LeanTweenType.easeOutBack ? EaseOutBack(r) : r);
            if (r < 1) continue;
            tweens.Remove(d);
            d.onComplete?.Invoke();
        }
    }

    static float EaseOutBack(float r)
    {
        const float s = 1.70158f;
        r -= 1;
        return r * r * ((s + 1) * r + s) + 1;
    }
}
