/*
 * Serializable holder for one prefab and at most one spawned copy of it. TryCreate instantiates
 * when nothing is held; otherwise it warns, destroys the held copy and spawns a fresh one.
 * TryDestroy destroys the held copy or warns when there is none.
 */
using System;
using UnityEngine;

[Serializable]
public class InstanceObject  
{
    [SerializeField]
    GameObject prefab;
    [HideInInspector]
    [SerializeField]
    GameObject instanceObj;

    public InstanceObject()
    {

    }

    public void TryCreate()
    {
        if (instanceObj == null)
        {
            Create();
        }
        else
        {
            Debug.LogWarning("обьект уже существует");
            ReCreate();
        }
    }
    public void TryDestroy()
    {
        if (instanceObj != null)
        {
            GameObject.Destroy(instanceObj);
        }
        else
        {
            Debug.LogWarning("попытка уничтожить не существующий обьект");
        }
    }
    void ReCreate()
    {
        DestroyInstance();
        Create();
    }

    void Create()
    {
        instanceObj = GameObject.Instantiate(prefab);
    }
    void DestroyInstance()
    {
        GameObject.Destroy(instanceObj);
    }

}
