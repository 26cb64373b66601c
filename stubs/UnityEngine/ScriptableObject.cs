// Stand-in for Unity's engine, not Unity: ScriptableObject, a data asset outside any scene.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal bool m_OnEnabled;

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>Makes an instance (field initialisers run), then calls Awake and OnEnable.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError($"ScriptableObject.CreateInstance: {type} is not a concrete ScriptableObject type.");
                return null;
            }
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Cloner.FillNulls(so);
            Init(so);
            return so;
        }

        internal static void Init(ScriptableObject so)
        {
            Engine.s_ScriptableObjects.Add(so);
            Engine.SendMessageTo(so, "Awake", null, out _);
            if (!so.m_Destroyed)
            {
                so.m_OnEnabled = true;
                Engine.SendMessageTo(so, "OnEnable", null, out _);
            }
        }
    }
}
