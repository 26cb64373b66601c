/*
 * Instantiates prefabs looked up by a key of type T1 from a loader bound to one directory, logging
 * an error and returning null when no prefab matches.
 */
using UnityEngine;


public class BuilderGameObjectGeneric<T1>
{
    public string directory;
    private LoaderObjects<T1, GameObject> loader;
    public BuilderGameObjectGeneric(string _directory)
    {
        directory = _directory;
        loader = new LoaderObjects<T1, GameObject>(directory);        
    }

    GameObject GetPrefabByType(T1 type)
    {
        return loader.GetObjectByType(type);
    }

    public GameObject MakeByType(T1 type, Vector3 position, Quaternion rotation)
    {
        GameObject prefab = GetPrefabByType(type);
        if (prefab != null)
        {
            // A zero position with identity rotation is taken to mean no pose and keeps the
            // prefab's own transform, so an explicit spawn at the origin without rotation gets the
            // prefab's stored position.
            if (position == Vector3.zero && rotation == Quaternion.identity)
            {
                return GameObject.Instantiate(prefab);
            }
            else
            {
                return GameObject.Instantiate(prefab, position, rotation);
            }

        }
        else
        {
            Debug.LogError("Префаб обьекта не найден в ресурсах, возможные причины: 1)Экземпляр находится не в папке ресурсов 2)Имя префаба не соответствует ни одному елементу в перечислении - " + type.ToString());
            return null;
        }
    }
    /// <summary>
    /// Uses the prefab's own stored transform.
    /// </summary>
    public GameObject MakeByType(T1 type)
    {
        return MakeByType(type, Vector3.zero, Quaternion.identity);
    }
}
