// Stand-in for Unity's engine, not Unity: Resources, serving what the host handed in with Engine.AddResource.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Marks an art type (sprites, clips, textures, materials, meshes...): Resources.Load of one nobody handed in
    /// gives a blank placeholder of that type named after the path instead of null. Such types need a parameterless constructor.
    /// </summary>
    internal interface IArtAsset
    {
    }

    public static class Resources
    {
        private static readonly List<(string Key, Object Asset)> s_Assets = new List<(string, Object)>();

        private static string Key(string path)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            string ext = Path.GetExtension(path);
            if (ext.Length > 0)
            {
                path = path.Substring(0, path.Length - ext.Length);
            }
            return path.ToLowerInvariant();
        }

        internal static void Add(string path, Object asset)
        {
            if (string.IsNullOrEmpty(asset.m_Name))
            {
                asset.m_Name = Path.GetFileNameWithoutExtension(path);
            }
            s_Assets.Add((Key(path), asset));
        }

        internal static IEnumerable<Object> All()
        {
            foreach ((string _, Object asset) in s_Assets.ToArray())
            {
                yield return asset;
            }
        }

        internal static void Clear()
        {
            s_Assets.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>Loads at once, as Load does; the request counts as done from the next frame.</summary>
        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest(Load(path, typeof(Object)));
        }

        /// <summary>
        /// The asset handed in under this path that is of the type (a component type finds it on a GameObject asset);
        /// for an art type nobody handed in, a blank placeholder (kept, so later loads give the same one); else null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = Key(path);
            foreach ((string k, Object asset) in s_Assets)
            {
                if (k != key || asset.m_Destroyed)
                {
                    continue;
                }
                if (systemTypeInstance.IsInstanceOfType(asset))
                {
                    return asset;
                }
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    Component c = go.GetComponent(systemTypeInstance);
                    if (!(c is null))
                    {
                        return c;
                    }
                }
            }
            if (typeof(IArtAsset).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract)
            {
                var placeholder = (Object)Activator.CreateInstance(systemTypeInstance, true);
                placeholder.m_Name = Path.GetFileNameWithoutExtension(path);
                s_Assets.Add((key, placeholder));
                return placeholder;
            }
            return null;
        }
    }
}
