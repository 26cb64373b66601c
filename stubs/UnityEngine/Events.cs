// Stand-in for Unity's engine, not Unity: UnityEvent and UnityAction (listeners added at runtime, and persistent ones the host wires as the inspector would).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>A call wired in the inspector: a method of an object, by name, with an optional fixed argument.</summary>
    [Serializable]
    internal class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public object m_Argument;
    }

    /// <summary>
    /// Persistent calls are serialised, so Instantiate copies them (pointing at the copies of targets inside the cloned hierarchy);
    /// runtime listeners are not, so a clone starts without them. Invoke runs the persistent calls first, then the runtime ones,
    /// in the order added; a listener added or removed during Invoke takes effect from the next Invoke. Exceptions propagate.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized]
        private List<Delegate> m_Calls = new List<Delegate>();

        public int GetPersistentEventCount() => m_PersistentCalls.Count;

        /// <summary>Removes the listeners added at runtime (not the persistent ones).</summary>
        public void RemoveAllListeners() => m_Calls.Clear();

        internal void AddPersistent(Object target, string methodName, object argument)
        {
            m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = methodName, m_Argument = argument });
        }

        private protected void AddCall(Delegate call)
        {
            if (call != null)
            {
                m_Calls.Add(call);
            }
        }

        private protected void RemoveCall(Delegate call)
        {
            m_Calls.RemoveAll(c => c.Equals(call));
        }

        private protected void InvokeAll(object[] args)
        {
            foreach (PersistentCall p in m_PersistentCalls.ToArray())
            {
                InvokePersistent(p, args);
            }
            foreach (Delegate d in m_Calls.ToArray())
            {
                try
                {
                    d.DynamicInvoke(args);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        /// <summary>A method taking no argument, or one taking the fixed argument (if any) or else the event's first argument.</summary>
        private static void InvokePersistent(PersistentCall p, object[] args)
        {
            if (p.m_Target == null || string.IsNullOrEmpty(p.m_MethodName))
            {
                return;
            }
            bool hasArg = p.m_Argument != null || args.Length > 0;
            object arg = p.m_Argument ?? (args.Length > 0 ? args[0] : null);
            MethodInfo withArg = null;
            MethodInfo without = null;
            foreach (MethodInfo m in p.m_Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != p.m_MethodName || m.IsGenericMethodDefinition)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    without ??= m;
                }
                else if (ps.Length == 1 && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    withArg ??= m;
                }
            }
            MethodInfo best = withArg ?? (p.m_Argument == null ? without : null);
            if (best == null)
            {
                Debug.LogError($"UnityEvent: {p.m_Target.GetType().Name} has no method {p.m_MethodName} to call.");
                return;
            }
            try
            {
                best.Invoke(p.m_Target, best.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void RemoveListener(UnityAction call) => RemoveCall(call);

        public void Invoke() => InvokeAll(Array.Empty<object>());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);

        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => AddCall(call);

        public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveCall(call);

        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => InvokeAll(new object[] { arg0, arg1, arg2 });
    }
}

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>
        /// Wires a persistent call as the inspector would (kept by Instantiate, counted by GetPersistentEventCount):
        /// <paramref name="methodName"/> of <paramref name="target"/>, taking nothing, <paramref name="argument"/>, or the event's first argument.
        /// </summary>
        public static void AddPersistentListener(UnityEventBase unityEvent, Object target, string methodName, object argument = null)
        {
            unityEvent.AddPersistent(target, methodName, argument);
        }
    }
}
