// Not an SDK: the plugin stand-ins' tie to the engine stand-in's frame loop. The native SDKs answer on a later frame
// (through UnitySendMessage) and LeanTween runs in its own Update, so each stand-in hooks EngineLoop.OnFrame here.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class FrameHook
{
    private readonly Action _tick;
    private readonly Action _dropStale;
    private int _hookedInRun = -1;

    /// <summary>
    /// tick runs once per engine frame; dropStale runs when the engine was reset since the hook was made, so that
    /// what was kept for the old run (pending calls, answers) does not fire in the new one.
    /// </summary>
    public FrameHook(Action tick, Action dropStale)
    {
        _tick = tick;
        _dropStale = dropStale;
    }

    /// <summary>
    /// Called before anything new is kept. EngineLoop.Reset clears OnFrame, so the hook is made again in each run.
    /// </summary>
    public void Ensure()
    {
        if (_hookedInRun != EngineLoop.ResetCount)
        {
            _dropStale();
            EngineLoop.OnFrame -= _tick;
            EngineLoop.OnFrame += _tick;
            _hookedInRun = EngineLoop.ResetCount;
        }
    }
}

/// <summary>
/// An SDK's answers that come on the next frame, sent in the order they were queued. Answers kept from before an
/// engine reset are dropped, together with the SDK's own state.
/// </summary>
internal sealed class NextFrameAnswers
{
    private readonly List<Action> _pending = new List<Action>();
    private readonly FrameHook _hook;

    public NextFrameAnswers(Action dropState)
    {
        _hook = new FrameHook(Dispatch, () => { _pending.Clear(); dropState(); });
    }

    public void Ensure()
    {
        _hook.Ensure();
    }

    public void Send(Action fire)
    {
        _pending.Add(fire);
    }

    private void Dispatch()
    {
        if (_pending.Count == 0)
        {
            return;
        }
        Action[] due = _pending.ToArray();
        _pending.Clear();
        foreach (Action fire in due)
        {
            fire();
        }
    }
}
