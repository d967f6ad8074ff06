using System;
using System.Collections;
using BrataRen.Framework.SceneAttach;
using UnityEngine;

/// <summary>
/// Delayed calls and timestamps. The delayed calls run on SceneAttachment's persistent object and
/// do not depend on Time.timeScale: DelayedCall waits real seconds, FrameDelayedCall counts frames.
/// Timestamps are whole seconds since 1970-01-01 UTC.
/// </summary>
public static class Util
{
    public static void DelayedCall(float seconds, Action action)
    {
        SceneAttachment.AttachCoroutine(DelayedCallRoutine(seconds, action));
    }

    public static void FrameDelayedCall(int frames, Action action)
    {
        SceneAttachment.AttachCoroutine(FrameDelayedCallRoutine(frames, action));
    }

    public static long GetTimestampFromDateTime(DateTime dateTime)
    {
        return (long)(dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    public static long GetTime()
    {
        return GetTimestampFromDateTime(DateTime.UtcNow);
    }

    private static IEnumerator DelayedCallRoutine(float seconds, Action action)
    {
        yield return new WaitForSecondsRealtime(seconds);
        action();
    }

    private static IEnumerator FrameDelayedCallRoutine(int frames, Action action)
    {
        for (int i = 0; i < frames; i++)
        {
            yield return null;
        }
        action();
    }
}
