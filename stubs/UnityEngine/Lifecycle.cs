// Stand-in for Unity's engine, not Unity: the object registry, lifecycle messages (Awake, OnEnable, ...), destruction and message lookup.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> s_MessageCache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>Engine base classes: messages are looked up below them only.</summary>
        private static readonly HashSet<Type> s_StopTypes = new HashSet<Type>
        {
            typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject),
        };

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        /// <summary>Live GameObjects in scenes (not assets), in creation order.</summary>
        internal static List<GameObject> SceneObjects()
        {
            return s_Objects.FindAll(go => !go.m_Destroyed && !go.IsAsset);
        }

        internal static List<Object> FindObjects(Type type, bool firstOnly)
        {
            var result = new List<Object>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.IsAsset || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    {
                        result.Add(c);
                    }
                }
                if (firstOnly && result.Count > 0)
                {
                    break;
                }
            }
            return result;
        }

        // ---- Lifecycle ----

        /// <summary>Brings a component's messages in line with its state: Awake once its object is active in a scene, then OnEnable/OnDisable as enabled and active change.</summary>
        internal static void Reconcile(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c.m_Destroyed || go.m_Constructing)
            {
                return;
            }
            bool active = go.activeInHierarchy && !go.IsAsset;
            if (active && !c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour awoken)
                {
                    s_Behaviours.Add(awoken);
                    SendMessageTo(awoken, "Awake", null, out _);
                    if (c.m_Destroyed)
                    {
                        return;
                    }
                }
                active = go.activeInHierarchy && !go.IsAsset;
            }
            if (c is MonoBehaviour mb)
            {
                bool want = active && mb.m_Enabled && mb.m_Awoken;
                if (want && !mb.m_OnEnabled)
                {
                    mb.m_OnEnabled = true;
                    SendMessageTo(mb, "OnEnable", null, out _);
                }
                else if (!want && mb.m_OnEnabled)
                {
                    mb.m_OnEnabled = false;
                    SendMessageTo(mb, "OnDisable", null, out _);
                }
                if (!active)
                {
                    StopCoroutines(mb, co => true);
                }
            }
        }

        internal static void ReconcileHierarchy(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    Reconcile(c);
                }
            }
        }

        private static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            var stack = new Stack<Transform>();
            stack.Push(root.m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                list.Add(t.m_GameObject);
                for (int i = t.m_Children.Count - 1; i >= 0; i--)
                {
                    stack.Push(t.m_Children[i]);
                }
            }
            return list;
        }

        // ---- Destruction ----

        /// <summary>Destroys at once: OnDisable (if enabled and active), then OnDestroy (if it had Awake); a GameObject takes its children and components along.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    List<GameObject> all = Subtree(go);
                    foreach (GameObject g in all)
                    {
                        foreach (Component c in g.m_Components.ToArray())
                        {
                            Disable(c);
                        }
                    }
                    foreach (GameObject g in all)
                    {
                        foreach (Component c in g.m_Components.ToArray())
                        {
                            if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                            {
                                SendMessageTo(mb, "OnDestroy", null, out _);
                            }
                        }
                    }
                    foreach (GameObject g in all)
                    {
                        foreach (Component c in g.m_Components)
                        {
                            MarkDestroyed(c);
                        }
                        g.m_Destroyed = true;
                    }
                    go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                    s_Objects.RemoveAll(g => g.m_Destroyed);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component comp:
                    Disable(comp);
                    if (comp is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed)
                    {
                        SendMessageTo(b, "OnDestroy", null, out _);
                    }
                    MarkDestroyed(comp);
                    comp.m_GameObject.m_Components.Remove(comp);
                    break;
                case ScriptableObject so:
                    if (so.m_OnEnabled)
                    {
                        so.m_OnEnabled = false;
                        SendMessageTo(so, "OnDisable", null, out _);
                    }
                    SendMessageTo(so, "OnDestroy", null, out _);
                    so.m_Destroyed = true;
                    s_ScriptableObjects.Remove(so);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void Disable(Component c)
        {
            if (c is MonoBehaviour mb && mb.m_OnEnabled && !mb.m_Destroyed)
            {
                mb.m_OnEnabled = false;
                SendMessageTo(mb, "OnDisable", null, out _);
            }
        }

        private static void MarkDestroyed(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.m_OnEnabled = false;
                StopCoroutines(mb, co => true);
                CancelInvokes(mb, null);
                s_Behaviours.Remove(mb);
            }
        }

        // ---- Messages ----

        /// <summary>
        /// The method a message of this name reaches: the most derived type declaring a method of that name wins
        /// (private ones too); among its overloads, one taking an argument if <paramref name="withArg"/>, else one taking none.
        /// </summary>
        internal static MethodInfo FindMessage(Type type, string name, bool withArg)
        {
            if (!s_MessageCache.TryGetValue((type, name), out MethodInfo[] found))
            {
                found = Array.Empty<MethodInfo>();
                for (Type t = type; t != null && !s_StopTypes.Contains(t); t = t.BaseType)
                {
                    var list = new List<MethodInfo>();
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        {
                            list.Add(m);
                        }
                    }
                    if (list.Count > 0)
                    {
                        found = list.ToArray();
                        break;
                    }
                }
                s_MessageCache[(type, name)] = found;
            }
            MethodInfo best = null;
            foreach (MethodInfo m in found)
            {
                int n = m.GetParameters().Length;
                if (best == null || (n == 1) == withArg)
                {
                    best = m;
                }
            }
            return best;
        }

        /// <summary>Calls the method, passing <paramref name="arg"/> if it takes a parameter; exceptions are logged and recorded.</summary>
        internal static object InvokeMethod(object target, MethodInfo method, object arg)
        {
            object[] args = null;
            ParameterInfo[] ps = method.GetParameters();
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (arg == null)
                {
                    arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                }
                else if (!pt.IsInstanceOfType(arg))
                {
                    try
                    {
                        arg = pt.IsEnum ? Enum.ToObject(pt, arg) : Convert.ChangeType(arg, pt);
                    }
                    catch (Exception)
                    {
                        Debug.LogError($"Failed to call function {method.Name} of class {method.DeclaringType.Name}: the argument {arg.GetType().Name} does not fit {pt.Name}.");
                        return null;
                    }
                }
                args = new[] { arg };
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Sends a message to one object; false if it has no such method.</summary>
        internal static bool SendMessageTo(Object target, string name, object arg, out object result)
        {
            result = null;
            MethodInfo m = FindMessage(target.GetType(), name, arg != null);
            if (m == null)
            {
                return false;
            }
            result = InvokeMethod(target, m, arg);
            return true;
        }

        /// <summary>SendMessage: every MonoBehaviour of an active scene object (disabled ones too).</summary>
        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            if (go.m_Destroyed || go.IsAsset || !go.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    received |= SendMessageTo(mb, name, arg, out _);
                }
            }
            return received;
        }

        internal static void Report(Exception e)
        {
            // Beyond logging, as Unity does with an exception thrown from a message, this stub
            // also keeps the exception in Exceptions for the host to read.
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        /// <summary>Runs host or game code, catching and recording what it throws.</summary>
        internal static void Call(Action action)
        {
            if (action == null)
            {
                return;
            }
            foreach (Action a in action.GetInvocationList())
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }
    }
}
