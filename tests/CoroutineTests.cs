/*
 * Drives a Coroutines.Manager by hand, one Tick at a time, and checks through a shared log which
 * coroutine steps ran. xUnit builds a new instance for each test, so every test starts with its
 * own manager, an empty log and ready set to false. Child, Parent and Steps write to the log as
 * they step, and Wait holds a coroutine until ready is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Coroutines;
using Xunit;

public class CoroutineTests
{
    readonly Manager manager = new Manager("test");
    readonly List<string> log = new List<string>();
    bool ready;

    /// <summary>
    /// The coroutine waits while ContinueExecute returns false and goes on at the first tick where
    /// it returns true, as the ready flag in the first test shows.
    /// </summary>
    class Wait : IYieldAction
    {
        readonly Func<bool> condition;

        public Wait(Func<bool> condition)
        {
            this.condition = condition;
        }

        public bool ContinueExecute()
        {
            return condition();
        }
    }

    IEnumerator Child()
    {
        log.Add("child");
        yield return null;
        log.Add("child end");
    }

    /// <summary>
    /// A run logs parent, child, child end and parent again, then blocks on ready.
    /// </summary>
    IEnumerator Parent()
    {
        log.Add("parent");
        yield return Child();
        log.Add("parent again");
        yield return new Wait(() => ready);
        log.Add("parent end");
    }

    IEnumerator Steps(string name, int count)
    {
        for (int i = 0; i < count; i++)
        {
            log.Add(name + i);
            yield return null;
        }
    }

    void Tick(int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            manager.Tick();
        }
    }

    [Fact]
    public void StepsOncePerTickThroughSubCoroutinesAndWaits()
    {
        // Starting only queues the coroutine, so nothing is logged until the first Tick.
        manager.StartCoroutine(Parent(), id => log.Add("finalized"));
        Assert.Empty(log);
        Tick();
        Assert.Equal(new[] { "parent" }, log);
        Tick();
        Assert.Equal("child", log[1]);
        Tick(2);
        Assert.Equal(new[] { "parent", "child", "child end", "parent again" }, log);
        // With ready false the Wait holds the parent: three more ticks add nothing, and it still
        // counts as running.
        Tick(3);
        Assert.Equal(4, log.Count);
        Assert.Equal(1, manager.RunningCount);
        ready = true;
        // The finalizer runs on the same tick as the last step, after it, and the coroutine then
        // leaves the count.
        Tick();
        Assert.Equal(new[] { "parent end", "finalized" }, log.GetRange(4, 2));
        Assert.Equal(0, manager.RunningCount);
    }

    [Fact]
    public void PausedCoroutinesAndLayersDoNotStep()
    {
        // No layer is given here; unpausing World below makes 'a' step again, so it runs on World.
        var id = manager.StartCoroutine(Steps("a", 9));
        manager.StartCoroutine(Steps("m", 9), null, CoroutineLayer.Map);
        // Pause stops one coroutine and SetPause a whole layer; either one keeps a coroutine from
        // stepping.
        id.Pause();
        manager.SetPause(CoroutineLayer.Map, true);
        Tick(2);
        Assert.Empty(log);
        Assert.True(manager.GetPause(CoroutineLayer.Map));
        id.Resume();
        Tick();
        Assert.Equal(new[] { "a0" }, log);
        // PauseAllExcept lifts Map's pause and pauses the rest, so only 'm' steps: a0, then m0.
        manager.PauseAllExcept(CoroutineLayer.Map);
        Tick();
        Assert.Equal(new[] { "a0", "m0" }, log);
        manager.SetPause(CoroutineLayer.World, false);
        Tick();
        Assert.Equal(4, log.Count);
    }

    [Fact]
    public void EachWayOfEndingRunsTheFinalizerOnce()
    {
        Finalizer finalizer = id => log.Add("finalized");
        var stopped = manager.StartCoroutine(Steps("s", 9), finalizer);
        manager.StartCoroutine(Steps("e", 1), finalizer);
        Tick();
        Assert.Equal(2, manager.RunningCount);
        // A second Stop does not run the finalizer again, and the ID turns inactive at once.
        stopped.Stop();
        stopped.Stop();
        Assert.False(stopped.Active);
        // This tick ends 'e' after its single step, so each coroutine has now been finalized once.
        Tick();
        Assert.Equal(0, manager.RunningCount);
        Assert.Equal(2, log.FindAll(l => l == "finalized").Count);

        manager.StartCoroutine(Steps("x", 9), finalizer);
        manager.StartCoroutine(Steps("y", 9), finalizer);
        Tick();
        // StopAllCoroutines finalizes both without waiting for a tick, and the next tick does not
        // finalize them again.
        manager.StopAllCoroutines();
        Assert.Equal(0, manager.RunningCount);
        Assert.Equal(4, log.FindAll(l => l == "finalized").Count);
        Tick();
        Assert.Equal(4, log.FindAll(l => l == "finalized").Count);

        // A coroutine stopped before its first tick never steps and leaves nothing running.
        manager.StartCoroutine(Steps("q", 9), finalizer).Stop();
        Tick();
        Assert.Equal(0, manager.RunningCount);
    }

    [Fact]
    public void ReservedIDStartsOnTheTickAfterEnterID()
    {
        // CreateID reserves an ID with no body; it is inactive, and Step on it returns true.
        var id = manager.CreateID();
        Assert.False(id.Active);
        Assert.True(id.Step());
        Tick();
        // EnterID gives the reserved ID its body and makes it active, but its first step waits for
        // the next Tick.
        manager.EnterID(id, Steps("r", 2));
        Assert.True(id.Active);
        Assert.Empty(log);
        Tick();
        Assert.Equal(new[] { "r0" }, log);
    }

    [Fact]
    public void PlayThroughRunsToTheEndAtOnce()
    {
        ready = true;
        // PlayThrough runs the whole enumerator inside the call, the nested child and the
        // already-satisfied Wait included, and leaves nothing registered.
        manager.PlayThrough(Parent());
        Assert.Equal(new[] { "parent", "child", "child end", "parent again", "parent end" }, log);
        Tick();
        Assert.Equal(0, manager.RunningCount);

        // Inside a running coroutine, PlayThrough finishes the inner one during the outer
        // coroutine's step: tick one logs inner0 and inner1, and tick two logs outer end.
        IEnumerator PlaysThrough()
        {
            manager.PlayThrough(Steps("inner", 2));
            yield return null;
            log.Add("outer end");
        }
        log.Clear();
        manager.StartCoroutine(PlaysThrough());
        Tick(2);
        Assert.Equal(new[] { "inner0", "inner1", "outer end" }, log);
        Assert.Equal(0, manager.RunningCount);
    }

    IEnumerator Yields(object value)
    {
        yield return value;
    }

    /// <summary>
    /// The yield break makes this an iterator, so the throw waits until the manager first steps it
    /// instead of happening when Throws() is called.
    /// </summary>
    IEnumerator Throws()
    {
        throw new InvalidOperationException("body");
#pragma warning disable 162
        yield break;
#pragma warning restore 162
    }

    [Fact]
    public void FaultsComeOutAsCoroutineException()
    {
        // The int is yielded on the first tick and refused on the next, and the message names its
        // type.
        manager.StartCoroutine(Yields(5));
        Tick();
        Assert.Contains("System.Int32", Assert.Throws<CoroutineException>(() => Tick()).Message);

        var body = new Manager("body");
        body.StartCoroutine(Throws());
        Assert.Contains("body", Assert.Throws<CoroutineException>(() => body.Tick()).Message);

        var wait = new Manager("wait");
        // The Wait is handed over on the first tick; its condition throws on the second, and the
        // message names the wait condition.
        wait.StartCoroutine(Yields(new Wait(() => throw new InvalidOperationException("wait"))));
        wait.Tick();
        Assert.Contains("wait condition", Assert.Throws<CoroutineException>(() => wait.Tick()).Message);

        // A throwing finalizer comes out of Stop as a CoroutineException; the second Stop does not
        // throw, so the finalizer is not run again.
        var id = new Manager("finalizer").StartCoroutine(Steps("f", 1), c => throw new InvalidOperationException());
        Assert.Throws<CoroutineException>(() => id.Stop());
        id.Stop();
    }
}
