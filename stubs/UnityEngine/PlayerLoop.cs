// Stand-in for the Unity engine (not Unity's code): plain, no rendering; only the members PapaCrush calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

// Every frame is one fixed step of 0.02 s.
public static class Time
{
    internal static int s_frameCount;

    /// <summary>
    /// Fixed here, whereas Unity's deltaTime is the measured length of the last frame.
    /// </summary>
    public static float deltaTime => 0.02f;
    public static float fixedDeltaTime => 0.02f;
    // Computed from the frame count, so it does not drift.
    public static float time => (float)(s_frameCount * 0.02);
    public static int frameCount => s_frameCount;
}

// Stand-in only (not a Unity API): the example host and the tests drive the game with it.
public static class PlayerLoop
{
    public static void RunFrame()
    {
        Time.s_frameCount++;
        Input.BeginFrame();
        // Each phase walks a snapshot; a component that went away meanwhile is skipped.
        Snapshot().ForEach(mb => mb.RunStart());
        // Exactly one FixedUpdate per frame here; Unity runs it zero, one or several times per
        // frame as time requires.
        Snapshot().ForEach(mb => mb.Run(MonoBehaviour.Message.FixedUpdate));
        Snapshot().ForEach(mb => mb.Run(MonoBehaviour.Message.Update));
        Coroutine.ResumeAll();
        Input.EndFrame();
    }

    // At least one frame, until Time.time has advanced by seconds.
    public static void Run(float seconds)
    {
        for (float start = Time.time; Time.time == start || Time.time - start < seconds - 1e-4f;)
            RunFrame();
    }

    public static void Reset()
    {
        List<GameObject> all = GameObject.SceneObjects(false);
        all.ForEach(go => go.m_destroyed = true);
        all.SelectMany(go => go.m_components).ToList().ForEach(c => c.m_destroyed = true);
        GameObject.s_roots.Clear();
        Coroutine.StopAll(null);
        Time.s_frameCount = 0;
        Input.Reset();
        Random.InitState(0);
        AndroidJavaObject.Answers.Clear();
        AndroidJavaObject.Calls.Clear();
        PlayerPrefs.DropCache();
    }

    // The MonoBehaviours on active scene objects, in scene order.
    private static List<MonoBehaviour> Snapshot() => GameObject.SceneObjects(true).SelectMany(go => go.m_components).OfType<MonoBehaviour>().ToList();
}

public class YieldInstruction
{
}

public class WaitForSeconds : YieldInstruction
{
    internal readonly float m_seconds;

    public WaitForSeconds(float seconds) => m_seconds = seconds;
}

public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; internal set; }
}

public class Coroutine : YieldInstruction
{
    private static readonly List<Coroutine> s_running = new();

    private readonly MonoBehaviour m_owner;
    // Nested routines: the top one runs; the one below goes on when it ends.
    private readonly Stack<IEnumerator> m_stack = new();
    private object m_wait;
    private int m_yieldFrame;
    private float m_resumeTime;
    private bool m_done;

    private Coroutine(MonoBehaviour owner, IEnumerator routine)
    {
        m_owner = owner;
        m_stack.Push(routine ?? throw new ArgumentNullException(nameof(routine)));
    }

    // Runs the routine at once up to its first yield.
    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
    {
        var coroutine = new Coroutine(owner, routine);
        s_running.Add(coroutine);
        coroutine.Step();
        return coroutine;
    }

    // Stops the coroutines of one MonoBehaviour, or all of them for null.
    internal static void StopAll(MonoBehaviour owner)
    {
        s_running.Where(c => (object)owner == null || ReferenceEquals(c.m_owner, owner)).ToList().ForEach(c => c.Finish());
        s_running.RemoveAll(c => c.m_done);
    }

    internal static void ResumeAll()
    {
        foreach (Coroutine c in s_running.ToArray())
        {
            if (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy)
                c.Finish();
            else if (!c.m_done && c.Ready())
                c.Step();
        }
        s_running.RemoveAll(c => c.m_done);
    }

    private void Finish()
    {
        m_done = true;
        m_stack.Clear();
    }

    private bool Ready()
    {
        if (m_wait is Coroutine other)
            return other.m_done;
        if (m_wait is AsyncOperation operation)
            return operation.isDone;
        // The small tolerance keeps float sums such as 0.06 + 0.1 from costing a frame.
        return Time.frameCount > m_yieldFrame && (!(m_wait is WaitForSeconds) || Time.time + 1e-5f >= m_resumeTime);
    }

    private void Step()
    {
        try
        {
            Advance();
        }
        catch
        {
            // The coroutine ends; the exception goes on to the caller.
            Finish();
            throw;
        }
    }

    private void Advance()
    {
        while (!m_done)
        {
            IEnumerator top = m_stack.Peek();
            bool moved = top.MoveNext();
            if (m_done)
                return;
            if (!moved)
            {
                m_stack.Pop();
                m_done = m_stack.Count == 0;
            }
            else if (top.Current is IEnumerator nested)
                m_stack.Push(nested);
            else
            {
                m_wait = top.Current;
                m_yieldFrame = Time.frameCount;
                m_resumeTime = Time.time + (m_wait is WaitForSeconds wait ? wait.m_seconds : 0f);
                return;
            }
        }
    }
}
