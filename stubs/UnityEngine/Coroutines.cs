// Stand-in for Unity's engine, not Unity: coroutines, yield instructions and Invoke, with their scheduling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        /// <summary>Waits for scaled time.</summary>
        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>Resumes at the end of the current frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Waits while <see cref="keepWaiting"/> is true; polled once a frame.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            None,
            NextFrame,
            Seconds,
            EndOfFrame,
            Other,
        }

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_Method;
        internal readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
        internal bool m_Finished;
        internal Wait m_Wait;
        internal int m_WaitFrame;
        internal float m_Until;
        internal Coroutine m_WaitingOn;
        internal List<Coroutine> m_Waiters;

        internal Coroutine()
        {
        }
    }

    public static partial class Engine
    {
        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Rate;
            public bool Cancelled;
        }

        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy || owner.m_GameObject.IsAsset)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Root = routine, m_Method = method };
            co.m_Stack.Add(routine);
            s_Coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (ReferenceEquals(co.m_Owner, owner) && !co.m_Finished && match(co))
                {
                    Finish(co, false);
                }
            }
        }

        /// <summary>Runs the coroutine until its next yield, and records what it waits for.</summary>
        private static void Resume(Coroutine co)
        {
            co.m_Wait = Coroutine.Wait.None;
            while (!co.m_Finished)
            {
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy)
                {
                    Finish(co, false);
                    return;
                }
                IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Finish(co, false);
                    return;
                }
                if (co.m_Finished)
                {
                    return;
                }
                if (!more)
                {
                    co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co, true);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.m_WaitFrame = s_FrameCount;
                switch (y)
                {
                    case null:
                        co.m_Wait = Coroutine.Wait.NextFrame;
                        return;
                    case WaitForSeconds w:
                        co.m_Wait = Coroutine.Wait.Seconds;
                        co.m_Until = Time.s_Time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.m_Wait = Coroutine.Wait.EndOfFrame;
                        return;
                    case Coroutine other:
                        if (other.m_Finished)
                        {
                            continue;
                        }
                        co.m_Wait = Coroutine.Wait.Other;
                        co.m_WaitingOn = other;
                        (other.m_Waiters ??= new List<Coroutine>()).Add(co);
                        return;
                    case IEnumerator nested:
                        co.m_Stack.Add(nested);
                        continue;
                    // Any other yielded object resumes on the next frame in this stub; in Unity, a
                    // yielded AsyncOperation waits until the operation completes, and a yielded
                    // WaitForFixedUpdate resumes after the next FixedUpdate.
                    default:
                        co.m_Wait = Coroutine.Wait.NextFrame;
                        return;
                }
            }
        }

        /// <summary>Ends a coroutine; one that completed resumes its waiters at once.</summary>
        private static void Finish(Coroutine co, bool completed)
        {
            co.m_Finished = true;
            co.m_Stack.Clear();
            s_Coroutines.Remove(co);
            if (completed && co.m_Waiters != null)
            {
                foreach (Coroutine w in co.m_Waiters)
                {
                    if (!w.m_Finished && w.m_Wait == Coroutine.Wait.Other && ReferenceEquals(w.m_WaitingOn, co))
                    {
                        w.m_WaitingOn = null;
                        Resume(w);
                    }
                }
            }
            co.m_Waiters = null;
        }

        /// <summary>The Update-phase pass: null, WaitForSeconds, custom instructions and awaited coroutines.</summary>
        private static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Finished || co.m_WaitFrame >= s_FrameCount)
                {
                    continue;
                }
                bool ready = co.m_Wait switch
                {
                    Coroutine.Wait.NextFrame => true,
                    Coroutine.Wait.Seconds => Time.s_Time >= co.m_Until,
                    Coroutine.Wait.Other => co.m_WaitingOn == null || co.m_WaitingOn.m_Finished,
                    _ => false,
                };
                if (ready)
                {
                    Resume(co);
                }
            }
        }

        private static void RunEndOfFrameCoroutines()
        {
            List<Coroutine> due = s_Coroutines.FindAll(co => co.m_Wait == Coroutine.Wait.EndOfFrame);
            foreach (Coroutine co in due)
            {
                if (!co.m_Finished && co.m_Wait == Coroutine.Wait.EndOfFrame)
                {
                    Resume(co);
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.s_Time + Math.Max(0f, time), Rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method))
                {
                    e.Cancelled = true;
                }
            }
            s_Invokes.RemoveAll(e => e.Cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(e => !e.Cancelled && ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method));
        }

        /// <summary>Calls due invokes (repeating ones may fire more than once in a long frame).</summary>
        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                int guard = 0;
                while (!e.Cancelled && e.Due <= Time.s_Time && guard++ < 1000)
                {
                    if (e.Owner.m_Destroyed)
                    {
                        e.Cancelled = true;
                        break;
                    }
                    if (e.Rate > 0f)
                    {
                        e.Due += e.Rate;
                    }
                    else
                    {
                        e.Cancelled = true;
                    }
                    MethodInfo m = FindMessage(e.Owner.GetType(), e.Method, false);
                    if (m == null)
                    {
                        Debug.LogError($"Trying to Invoke method: {e.Owner.GetType().Name}.{e.Method} couldn't be called.");
                        e.Cancelled = true;
                        break;
                    }
                    InvokeMethod(e.Owner, m, null);
                }
            }
            s_Invokes.RemoveAll(e => e.Cancelled);
        }
    }
}
