// Stand-in for Unity's engine, not Unity: Instantiate's cloning (new instances, serialised fields copied, references remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> s_Serializable = new Dictionary<Type, bool>();

        private static readonly HashSet<Type> s_StopTypes = new HashSet<Type>
        {
            typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject),
        };

        internal static void ClearCaches()
        {
            s_Fields.Clear();
            s_Serializable.Clear();
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if (source is null)
            {
                return CloneAsset(original);
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map, 0);
                }
            }
            clone.m_Name = source.m_Name + "(Clone)";
            Transform t = clone.m_Transform;
            Transform st = source.m_Transform;
            t.m_LocalPosition = position ?? st.position;
            t.m_LocalRotation = rotation ?? st.rotation;
            t.m_LocalScale = st.lossyScale;
            if (!(parent is null))
            {
                if (position.HasValue || worldSpace)
                {
                    t.SetParent(parent, true);
                }
                else
                {
                    t.SetParent(parent, false);
                    t.m_LocalPosition = st.m_LocalPosition;
                    t.m_LocalRotation = st.m_LocalRotation;
                    t.m_LocalScale = st.m_LocalScale;
                }
            }
            foreach (Object o in map.Values)
            {
                if (o is GameObject g)
                {
                    g.m_Constructing = false;
                }
            }
            Engine.ReconcileHierarchy(clone);
            return original is Component ? map[original] : clone;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.m_Name, Engine.ActiveScene, true);
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            if (source.m_Transform is RectTransform)
            {
                RectTransform.Adopt(go);
            }
            Transform t = go.m_Transform;
            map[source.m_Transform] = t;
            t.m_LocalPosition = source.m_Transform.m_LocalPosition;
            t.m_LocalRotation = source.m_Transform.m_LocalRotation;
            t.m_LocalScale = source.m_Transform.m_LocalScale;
            if (!(parent is null))
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                go.m_Scene = parent.m_GameObject.m_Scene;
            }
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                var copy = (Component)Create(c.GetType());
                copy.m_GameObject = go;
                if (copy is Behaviour b)
                {
                    b.m_Enabled = ((Behaviour)c).m_Enabled;
                }
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                CloneTree(child.m_GameObject, t, map);
            }
            return go;
        }

        /// <summary>Clones an object that is not part of a hierarchy (a ScriptableObject or other asset).</summary>
        private static Object CloneAsset(Object original)
        {
            var copy = (Object)Create(original.GetType());
            CopyFields(original, copy, null, 0);
            copy.m_Name = original.m_Name + "(Clone)";
            if (copy is ScriptableObject so)
            {
                ScriptableObject.Init(so);
            }
            return copy;
        }

        private static object Create(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        // ---- Fields ----

        /// <summary>The fields Instantiate copies: for the game's types the serialised ones, for the engine's own types all of them.</summary>
        private static FieldInfo[] FieldsOf(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && !s_StopTypes.Contains(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0)
                    {
                        continue;
                    }
                    if (engineType || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)))
                    {
                        list.Add(f);
                    }
                }
            }
            cached = list.ToArray();
            s_Fields[type] = cached;
            return cached;
        }

        /// <summary>What Unity's serialisation gives a new component or asset: null strings, arrays, lists and [Serializable] classes made empty.</summary>
        internal static void FillNulls(object target)
        {
            CopyFields(target, target, null, 0);
        }

        /// <summary>
        /// Copies field by field and never calls ISerializationCallbackReceiver, whereas Unity's
        /// Instantiate runs OnBeforeSerialize and OnAfterDeserialize on the objects it copies.
        /// </summary>
        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in FieldsOf(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth + 1));
            }
        }

        /// <summary>Whether Unity would serialise a field of this type.</summary>
        private static bool IsSerializable(Type t)
        {
            if (s_Serializable.TryGetValue(t, out bool ok))
            {
                return ok;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                ok = true;
            }
            else if (t.IsArray)
            {
                ok = t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                ok = IsElement(t.GetGenericArguments()[0]);
            }
            else if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
            {
                ok = true;
            }
            else
            {
                ok = (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericTypeDefinition
                    && t.Namespace?.StartsWith("System") != true;
            }
            s_Serializable[t] = ok;
            return ok;
        }

        private static bool IsElement(Type t)
        {
            return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t);
        }

        /// <summary>
        /// A copy as Unity's serialisation round trip makes it: engine objects by reference (remapped into the clone),
        /// arrays, lists and [Serializable] classes deeply; a null string, array, list or [Serializable] class comes back empty.
        /// </summary>
        private static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (value is Object o)
            {
                return map != null && map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value == null)
            {
                if (depth > MaxDepth || typeof(Object).IsAssignableFrom(declared) || !IsSerializable(declared))
                {
                    return null;
                }
                if (declared == typeof(string))
                {
                    return "";
                }
                if (declared.IsArray)
                {
                    return Array.CreateInstance(declared.GetElementType(), 0);
                }
                if (declared.IsAbstract || declared.IsValueType)
                {
                    return null;
                }
                object fresh = Create(declared);
                if (!(fresh is IList))
                {
                    CopyFields(fresh, fresh, map, depth);
                }
                return fresh;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
            {
                return value;
            }
            if (depth > MaxDepth)
            {
                return null;
            }
            if (value is Array array)
            {
                Type element = type.GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), element, map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                var source = (IList)value;
                var copy = (IList)Activator.CreateInstance(type, source.Count);
                foreach (object item in source)
                {
                    copy.Add(CopyValue(item, element, map, depth + 1));
                }
                return copy;
            }
            if (type.IsValueType && type.Assembly == typeof(Object).Assembly)
            {
                return value;
            }
            if (!IsSerializable(type))
            {
                return value;
            }
            // Builds the copy from the value's runtime type, so a subclass stored in a field
            // survives the copy. Unity's plain serialisation rebuilds the field's declared type
            // instead and drops the subclass's data.
            object clone = type.IsValueType ? RuntimeHelpers.GetUninitializedObject(type) : Create(type);
            CopyFields(value, clone, map, depth);
            return clone;
        }
    }
}
