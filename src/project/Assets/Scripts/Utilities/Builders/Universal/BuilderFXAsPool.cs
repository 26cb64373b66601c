/*
 * Keeps a list of spawned effects per particle type and reuses one that has finished playing
 * before building a new instance from resources. Each request reparents, places, rotates and plays
 * the chosen effect. The pool is static, so lists outlive scenes, and InitIfNeeded prunes
 * destroyed entries before each use.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Создает эффекты по типу, повторно используя уже отыгравшие
/// </summary>
public static class BuilderFXAsPool
{
    /// <summary>
    /// Created on first use and never cleared, only pruned.
    /// </summary>
    private static Dictionary<TypeParticleSystem, List<FxGroup>> pool;

    public static void InitIfNeeded()
    {
        if (pool == null)
        {
            pool = new Dictionary<TypeParticleSystem, List<FxGroup>>();
        }
        foreach (List<FxGroup> instances in pool.Values)
        {
            instances.RemoveAll(a => a == null);                                   // эффекты уничтоженные вместе со сценой
        }
    }

    public static FxGroup MakeByType(TypeParticleSystem type)
    {
        return MakeByType(type, Vector3.zero, Quaternion.identity);
    }

    public static FxGroup MakeByType(TypeParticleSystem type, Vector3 position, Quaternion rotation)
    {
        return MakeByType(type, position, rotation, null);
    }

    public static FxGroup MakeByType(TypeParticleSystem type, Color color, Vector3 position, Quaternion rotation)
    {
        FxGroup fx = MakeByType(type, position, rotation);
        if (fx != null)
        {
            fx.Color = color;
        }
        return fx;
    }

    /// <summary>
    /// offset - смещение эффекта от родителя, уже учтенное в position
    /// </summary>
    public static FxGroup MakeByType(TypeParticleSystem type, Vector3 position, Quaternion rotation, Transform parent, Vector3 offset)
    {
        return MakeByType(type, position, rotation, parent);
    }

    public static FxGroup MakeByType(TypeParticleSystem type, Vector3 position, Quaternion rotation, Transform parent)
    {
        InitIfNeeded();
        if (!pool.ContainsKey(type))
        {
            pool.Add(type, new List<FxGroup>());
        }
        // Picks the first live, idle instance of this type, so effects that are still playing are
        // never taken.
        FxGroup fx = pool[type].Find(a => a != null && !a.isPlayning());
        if (fx == null)
        {
            GameObject obj = BuilderFromResources.MakePrefabByType(type, position, rotation);
            if (obj == null)
            {
                // Returns null when no prefab could be built. The overload that takes a color then
                // skips coloring.
                return null;
            }
            fx = obj.GetComponent<FxGroup>();
            // New instances join the pool at once, so they can be reused after they finish.
            pool[type].Add(fx);
        }
        // A null parent detaches the effect to the scene root.
        fx.transform.SetParent(parent);
        fx.transform.position = position;
        fx.transform.rotation = rotation;
        // Play is called for reused and new instances alike.
        fx.Play();
        return fx;
    }
}
