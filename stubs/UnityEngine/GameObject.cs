// Stand-in for Unity's engine, not Unity: GameObject, the holder of components, with activation, tags and lookups.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        /// <summary>The scene the object lives in; null for assets (prefabs and their children).</summary>
        internal SceneData m_Scene;
        /// <summary>Set while Instantiate builds a clone: no lifecycle messages until it is done.</summary>
        internal bool m_Constructing;
        private string m_Tag = "Untagged";
        private int m_Layer;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, Engine.ActiveScene, false)
        {
        }

        internal GameObject(string name, SceneData scene, bool constructing)
        {
            m_Name = name;
            m_Scene = scene;
            m_Constructing = constructing;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Register(this);
        }

        internal bool IsAsset => m_Scene == null;

        public GameObject gameObject => this;

        public Transform transform => m_Transform;

        public string tag
        {
            get => m_Tag;
            // Any non-empty string is kept as the tag, and null or empty gives Untagged; Unity
            // accepts only tags defined in the project's tag list and raises an error for any
            // other.
            set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        public int layer
        {
            get => m_Layer;
            // Any int is stored here, so a layer outside 0 to 31 is kept as given; Unity accepts
            // only 0 to 31 and logs an error for any other value.
            set => m_Layer = value;
        }

        /// <summary>
        /// A plain string comparison, so a tag that is not defined simply gives false; Unity also
        /// reports an error that the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) => m_Tag == tag;

        public Scene scene => new Scene(m_Scene);

        public bool activeSelf => m_ActiveSelf;

        /// <summary>Active and all parents active (for a prefab asset: its own hierarchy's flags).</summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            m_ActiveSelf = value;
            Engine.ReconcileHierarchy(this);
        }

        internal void SetSceneRecursive(SceneData scene)
        {
            m_Scene = scene;
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.SetSceneRecursive(scene);
            }
        }

        // ---- Components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the components named by [RequireComponent] first, then this one; Awake/OnEnable run at once if the object is active.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError($"AddComponent: cannot add a component of type {componentType}.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return componentType == typeof(RectTransform) ? RectTransform.Adopt(this) : m_Transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type named by each RequireComponent is added here; Unity adds
                // every type the attribute names, up to three.
                Type t = req.m_Type0;
                if (t != null && GetComponent(t) == null && t != componentType && !t.IsAbstract)
                {
                    AddComponent(t);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            Cloner.FillNulls(c);
            m_Components.Add(c);
            Engine.Reconcile(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            CollectOwn(list);
            return list.ToArray();
        }

        private void CollectOwn<T>(List<T> list)
        {
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    list.Add(t);
                }
            }
        }

        /// <summary>Depth first over this object and its children; inactive objects are skipped unless <paramref name="includeInactive"/>.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectOwn(list);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.m_GameObject.CollectInChildren(list, includeInactive);
            }
        }

        /// <summary>This object, then its parents upwards; only active objects.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
            {
                if (t.m_GameObject.activeInHierarchy)
                {
                    T found = t.m_GameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        // ---- Messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls the method on every MonoBehaviour of this object (disabled ones too).</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Engine.SendToObject(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError($"SendMessage {methodName} has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        /// <summary>SendMessage to this object and all its active children.</summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Broadcast(this, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError($"BroadcastMessage {methodName} has no receiver!");
            }
        }

        private static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            if (!go.activeInHierarchy)
            {
                return false;
            }
            bool received = Engine.SendToObject(go, methodName, parameter);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                received |= Broadcast(child.m_GameObject, methodName, parameter);
            }
            return received;
        }

        // ---- Finding ----

        /// <summary>An active scene object by name, or by path ("Parent/Child", "/Root/Child").</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.m_Name != parts[0] || !go.activeInHierarchy || (rooted && !(go.m_Transform.m_Parent is null)))
                {
                    continue;
                }
                Transform t = go.m_Transform;
                for (int i = 1; i < parts.Length && !(t is null); i++)
                {
                    t = t.Find(parts[i]);
                }
                if (!(t is null) && t.m_GameObject.activeInHierarchy)
                {
                    return t.m_GameObject;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no active scene object carries, defined or not, gives an empty array here
            // (and null from the single-object finders); Unity throws a UnityException when the
            // tag is not defined.
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
