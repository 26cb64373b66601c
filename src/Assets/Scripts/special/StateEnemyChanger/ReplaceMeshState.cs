/*
 * Shows a prefab instance in place of currentObject while enabled, copying its position, rotation
 * and scale. On disable the instance is hidden and destroyed 2 s later; re-enabling within that
 * window cancels the destruction and reuses the instance.
 */
using System;
using UnityEngine;

public class ReplaceMeshState : MonoBehaviour
{
    [SerializeField]
    private GameObject currentObject;
    [SerializeField]
    private UnityEngine.Object prefab;
    GameObject instance;

    private const float timeDeleyDestoryInstance = 2f;
    private void OnEnable()
    {
        TryCreateObj();
    }
    private void OnDisable()
    {
        OffInstance();
    }
    private void TryCreateObj()
    {
        currentObject.SetActive(false);
        // A pending DestroyInstance means the previous instance still exists, so it is reactivated
        // instead of spawning a new one.
        if (IsInvoking("DestroyInstance"))
        {
            CancelInvoke("DestroyInstance");
            instance.SetActive(true);
        }
        else instance = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
        instance.transform.position = currentObject.transform.position;
        instance.transform.rotation = currentObject.transform.rotation;
        instance.transform.localScale = currentObject.transform.localScale;
    }
    private void OffInstance()
    {
        currentObject.SetActive(true);
        instance.SetActive(false);
        Invoke("DestroyInstance", timeDeleyDestoryInstance);
    }
    void DestroyInstance()
    {
        Destroy(instance);
    }

    void OnDestroy()
    {
        if (instance != null) DestroyInstance();
    }
}
