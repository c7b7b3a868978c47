/*
 * Exercises Bombe's signals, change-notifying values, eased floats and Script sequences. The
 * sequences are stepped on the host clock, and one step waits for a Fabric event's set length.
 */
using System.Collections.Generic;
using Bombe;
using Fabric;
using UnityEngine;
using Xunit;

public class BombeTests : GameTest
{
    [Fact]
    public void SignalConnectOnceDisposeAndPriority()
    {
        var calls = new List<string>();
        var signal = new Signal<int>();
        signal.Connect(v => calls.Add("a" + v));
        signal.Connect(v => calls.Add("once" + v)).Once();
        SignalConnection c = null;
        c = signal.Connect(v => { calls.Add("b" + v); c.Dispose(); });
        // The true flag puts this handler ahead of those connected earlier.
        signal.Connect(v => calls.Add("first" + v), true);
        signal.Emit(1);
        signal.Emit(2);
        // On the second emit the once handler is gone and the third handler has removed itself, so
        // only first2 and a2 follow.
        Assert.Equal(new[] { "first1", "a1", "once1", "b1", "first2", "a2" }, calls);
    }

    [Fact]
    public void ValueEmitsOnlyOnNewValueAndAnimatedFloatReachesTarget()
    {
        var seen = new List<(int, int)>();
        var value = new Value<int>(3, (n, o) => seen.Add((n, o)));
        // Setting the current value 3 again raises nothing; the callback receives the new value
        // first, then the old one.
        value._ = 3;
        value._ = 5;
        Assert.Equal(new[] { (5, 3) }, seen);

        var f = new AnimatedFloat(0);
        f.AnimateTo(10, 1, Ease.Linear);
        f.Update(0.5f);
        Assert.InRange(f._, 0.1f, 9.9f);
        f.Update(0.6f);
        // A total of 0.5 + 0.6 s passes the 1 s duration, so the value must land exactly on the
        // target.
        Assert.Equal(10f, f._);
    }

    [Fact]
    public void ScriptRunsSequenceInOrderAndStopsDisposedRun()
    {
        var script = new GameObject("s").AddComponent<Script>();
        var calls = new List<string>();
        script.Run(new Sequence(new Delay(0.5f), new CallFunction(() => calls.Add("one")), new Delay(0.5f), new CallFunction(() => calls.Add("two"))));
        var stopped = script.Run(new Sequence(new Delay(0.2f), new CallFunction(() => calls.Add("never"))));
        Host.Step();
        stopped.Dispose();
        // The second sequence was disposed before its 0.2 s delay passed, so "never" is skipped.
        // One frame plus 36 frames is about 0.62 s, which is past the first 0.5 s delay only.
        Host.RunFor(0.6f);
        Assert.Equal(new[] { "one" }, calls);
        Host.RunFor(0.5f);
        Assert.Equal(new[] { "one", "two" }, calls);
    }

    [Fact]
    public void PlayFabricPostsAndWaitsForTheEventToEnd()
    {
        EventManager.SetEventLength("VO/Line", 0.5f);
        bool done = false;
        var script = new GameObject("s").AddComponent<Script>();
        script.Run(new Sequence(new PlayFabric("VO/Line"), new CallFunction(() => done = true)));
        Host.Step();
        Assert.Contains("VO/Line", EventManager.postedEvents);
        Assert.False(done);
        Host.RunFor(0.6f);
        Assert.True(done);
    }
}
