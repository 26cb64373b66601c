/*
 * Makes game objects and sprites from a value and passes its type's name as the path. Prefabs use
 * the name alone and meshes use Meshes/ plus the name, both through BuilderGameObjectGeneric.
 * Sprites use Sprites/ plus the name, through LoaderObjects. The shorter overloads fill in the
 * origin, no rotation or nothing at all, then forward to a fuller one.
 */
using UnityEngine;

/// <summary>
/// Создает обьекты по элементу перечисления из папки ресурсов с именем перечисления
/// </summary>
public static class BuilderFromResources
{
    private const string directorySprites = "Sprites/";
    private const string directoryMeshes = "Meshes/";

    public static GameObject MakePrefabByType<T>(T type)
    {
        return MakePrefabByType(type, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// indexVariant - номер варианта префаба, есть только основной (0)
    /// </summary>
    public static GameObject MakePrefabByType<T>(T type, int indexVariant)
    {
        // indexVariant is dropped, so the main variant is built at the origin with no rotation.
        return MakePrefabByType(type);
    }

    public static GameObject MakePrefabByType<T>(T type, Vector3 position)
    {
        return MakePrefabByType(type, position, Quaternion.identity);
    }

    public static GameObject MakePrefabByType<T>(T type, Vector3 position, Quaternion rotation)
    {
        return new BuilderGameObjectGeneric<T>(typeof(T).Name).MakeByType(type, position, rotation);
    }

    public static GameObject MakePrefabByType<T>(T type, Vector3 position, Quaternion rotation, int indexVariant)
    {
        return MakePrefabByType(type, position, rotation);
    }

    /// <summary>
    /// Тип перечисления известен только во время выполнения
    /// </summary>
    public static GameObject MakePrefabByRuntimeType(object type, Vector3 position, Quaternion rotation)
    {
        // The name comes from the value's runtime type, because calling the generic overloads with
        // T = object would give "Object". A null value throws NullReferenceException here.
        return new BuilderGameObjectGeneric<object>(type.GetType().Name).MakeByType(type, position, rotation);
    }

    public static GameObject MakePrefabByRuntimeType(object type, Vector3 position, Quaternion rotation, int indexVariant)
    {
        return MakePrefabByRuntimeType(type, position, rotation);
    }

    public static GameObject MakeMeshByType<T>(T type, Vector3 position, Quaternion rotation)
    {
        return new BuilderGameObjectGeneric<T>(directoryMeshes + typeof(T).Name).MakeByType(type, position, rotation);
    }

    public static Sprite LoadSpriteByType<T>(T type)
    {
        // For Fruit.Apple the path is Sprites/Fruit/Apple, read by Resources.Load.
        return new LoaderObjects<T, Sprite>(directorySprites + typeof(T).Name).GetObjectByType(type);
    }
}
