// Stands in for LeanTween, the tweening library: a small tween runner driven by the engine stand-in's frames
// (EngineLoop.OnFrame), with the members the game calls. Tweens advance by scaled time (Time.deltaTime), as
// LeanTween does unless setIgnoreTimeScale is used, which the game never does.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the six ease types the game uses; LeanTween's LeanTweenType has many more, such as
/// easeOutBack or easeSpring.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeInQuad,
    easeInOutQuad,
    easeInSine,
    easeOutSine,
    easeOutElastic
}

/// <summary>
/// Only the setters the game calls are here; LeanTween's LTDescr also has setDelay, setLoopType,
/// setIgnoreTimeScale and many others.
/// </summary>
public class LTDescr
{
    internal enum Kind
    {
        Value,
        Scale,
        MoveLocal,
        DelayedCall
    }

    internal Kind kind;
    internal GameObject target;
    internal Transform transform;
    internal Vector3 from;
    internal Vector3 to;
    internal float time;
    internal float passed;
    internal bool started;
    internal bool active = true;
    internal LeanTweenType easeType = LeanTweenType.linear;
    internal Action<float> onUpdate;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    /// <summary>
    /// As in LeanTween, this replaces the call a delayedCall was made with.
    /// </summary>
    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>
    /// Moves the tween on by dt; returns true when it has finished.
    /// </summary>
    internal bool Advance(float dt)
    {
        if (!started)
        {
            started = true;
            if (kind == Kind.Scale)
            {
                from = transform.localScale;
            }
            else if (kind == Kind.MoveLocal)
            {
                from = transform.localPosition;
            }
        }

        passed += dt;
        bool finished = passed >= time;
        float ratio = finished ? 1f : passed / time;
        float eased = finished ? 1f : Ease(easeType, ratio);
        Vector3 current = new Vector3(
            from.x + (to.x - from.x) * eased,
            from.y + (to.y - from.y) * eased,
            from.z + (to.z - from.z) * eased);

        switch (kind)
        {
            case Kind.Scale:
                transform.localScale = current;
                break;
            case Kind.MoveLocal:
                transform.localPosition = current;
                break;
            case Kind.Value:
                if (onUpdate != null)
                {
                    onUpdate(current.x);
                }
                break;
        }
        return finished;
    }

    internal static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad:
                return t * t;
            case LeanTweenType.easeInOutQuad:
                if (t < 0.5f)
                {
                    return 2f * t * t;
                }
                return -1f + (4f - 2f * t) * t;
            case LeanTweenType.easeInSine:
                return 1f - (float)Math.Cos(t * Math.PI / 2);
            case LeanTweenType.easeOutSine:
                return (float)Math.Sin(t * Math.PI / 2);
            case LeanTweenType.easeOutElastic:
                if (t <= 0f)
                {
                    return 0f;
                }
                const float period = 0.3f;
                return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4) * (2 * Math.PI) / period) + 1);
            default:
                return t;
        }
    }
}

public class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static readonly FrameHook hook = new FrameHook(Update, tweens.Clear);

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Push(LTDescr.Kind.Value, gameObject, new Vector3(from, 0, 0), new Vector3(to, 0, 0), time);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Push(LTDescr.Kind.Value, gameObject, new Vector3(from, 0, 0), new Vector3(to, 0, 0), time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Push(LTDescr.Kind.Scale, gameObject, Vector3.zero, to, time);
    }

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time)
    {
        return Push(LTDescr.Kind.Scale, rectTransform.gameObject, Vector3.zero, to, time);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Push(LTDescr.Kind.MoveLocal, gameObject, Vector3.zero, to, time);
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Push(LTDescr.Kind.DelayedCall, null, Vector3.zero, Vector3.zero, delayTime).setOnComplete(callback);
    }

    public static void cancelAll()
    {
        cancelAll(false);
    }

    /// <summary>
    /// Removes every running tween; with callComplete, each one's onComplete is called as it goes. Tweens those
    /// calls start are kept.
    /// </summary>
    public static void cancelAll(bool callComplete)
    {
        LTDescr[] cancelled = tweens.ToArray();
        tweens.Clear();
        foreach (LTDescr tween in cancelled)
        {
            tween.active = false;
        }
        if (callComplete)
        {
            foreach (LTDescr tween in cancelled)
            {
                if (tween.onComplete != null)
                {
                    tween.onComplete();
                }
            }
        }
    }

    private static LTDescr Push(LTDescr.Kind kind, GameObject target, Vector3 from, Vector3 to, float time)
    {
        hook.Ensure();
        LTDescr tween = new LTDescr();
        tween.kind = kind;
        tween.target = target;
        tween.transform = target != null ? target.transform : null;
        tween.from = from;
        tween.to = to;
        tween.time = time;
        tweens.Add(tween);
        return tween;
    }

    private static void Update()
    {
        if (tweens.Count == 0)
        {
            return;
        }
        LTDescr[] running = tweens.ToArray();
        foreach (LTDescr tween in running)
        {
            if (!tween.active)
            {
                continue;
            }
            // A tween whose object was destroyed ends quietly, without its onComplete.
            if (tween.kind != LTDescr.Kind.DelayedCall && tween.target == null)
            {
                tween.active = false;
                tweens.Remove(tween);
                continue;
            }
            // A callback of this tween may have cancelled it; then it does not complete.
            if (tween.Advance(Time.deltaTime) && tween.active)
            {
                tween.active = false;
                tweens.Remove(tween);
                if (tween.onComplete != null)
                {
                    tween.onComplete();
                }
            }
        }
    }
}
