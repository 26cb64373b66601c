// Stand-in for Unity's engine, not Unity: Component, Behaviour and MonoBehaviour (enabled state, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        /// <summary>Awake has run (or, for engine components, the object has been active in a scene).</summary>
        internal bool m_Awoken;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject?.m_Transform;

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);

        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);

        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);

        public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);

        public void BroadcastMessage(string methodName) => m_GameObject.BroadcastMessage(methodName);

        public void BroadcastMessage(string methodName, object parameter) => m_GameObject.BroadcastMessage(methodName, parameter);

        public void BroadcastMessage(string methodName, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, options);

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, parameter, options);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>Setting it runs OnEnable/OnDisable and gates Start/Update/FixedUpdate/LateUpdate.</summary>
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                // A destroyed behaviour only stores the value here and runs nothing, whereas Unity
                // throws MissingReferenceException when enabled is set on a component that is
                // gone.
                if (m_Enabled == value || m_Destroyed)
                {
                    m_Enabled = value;
                    return;
                }
                m_Enabled = value;
                Engine.Reconcile(this);
            }
        }

        /// <summary>True once OnEnable has run and until OnDisable (false during Awake, as in Unity).</summary>
        public bool isActiveAndEnabled
        {
            get
            {
                if (this is MonoBehaviour mb)
                {
                    return mb.m_OnEnabled;
                }
                return m_Enabled && !m_Destroyed && !m_GameObject.IsAsset && m_GameObject.activeInHierarchy;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_OnEnabled;
        internal bool m_Started;

        // ---- Coroutines ----

        /// <summary>Runs the routine at once up to its first yield; null (with an error) if the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        /// <summary>Starts the named method (taking no argument or one) as a coroutine; only these can be stopped by name.</summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = Engine.FindMessage(GetType(), methodName, value != null);
            if (method == null)
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            object result = Engine.InvokeMethod(this, method, value);
            if (!(result is IEnumerator routine))
            {
                return null;
            }
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.m_Root == routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.m_Method == methodName);

        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

        // ---- Invoke ----

        /// <summary>Calls the named method after <paramref name="time"/> seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() => Engine.CancelInvokes(this, null);

        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

        public bool IsInvoking() => Engine.IsInvoking(this, null);

        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
    }
}
