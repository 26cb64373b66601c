// Stand-in for Unity's engine, not Unity: Object, the base of everything the engine owns (lifetime, ==, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;

        internal string m_Name = "";
        internal bool m_Destroyed;
        internal readonly int m_InstanceId = NextId();

        private static int NextId()
        {
            s_NextId -= 2;
            return s_NextId;
        }

        internal static void ResetIds()
        {
            s_NextId = 0;
        }

        /// <summary>A component's name is its GameObject's name.</summary>
        public string name
        {
            // A destroyed object still gives its name in this stub, unlike Unity, which throws
            // MissingReferenceException.
            get => this is Component c && !(c.m_GameObject is null) ? c.m_GameObject.m_Name : m_Name;
            set
            {
                if (this is Component c && !(c.m_GameObject is null))
                {
                    c.m_GameObject.m_Name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public int GetInstanceID() => m_InstanceId;

        public override string ToString() => $"{name} ({GetType().FullName})";

        public override bool Equals(object other) => other is Object o ? this == o : (other is null && m_Destroyed);

        public override int GetHashCode() => m_InstanceId;

        private static bool IsNull(Object o) => o is null || o.m_Destroyed;

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        // ---- Destroy ----

        /// <summary>Destroys at the end of the frame, or after <paramref name="t"/> seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.DestroyNow(obj);
        }

        /// <summary>Keeps a root GameObject (or the one of a component) across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (IsNull(go) || go.IsAsset)
            {
                return;
            }
            if (!(go.transform.m_Parent is null))
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.SetSceneRecursive(Engine.DontDestroyScene);
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Cloner.Instantiate(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, true, position, rotation);
        }

        // ---- Find ----

        /// <summary>Components (or GameObjects) of the type on active scene objects; not prefabs, not inactive ones.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.FindObjects(type, false).ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.FindObjects(typeof(T), false).ConvertAll(o => (T)o).ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            List<Object> all = Engine.FindObjects(type, true);
            return all.Count > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
    }
}
