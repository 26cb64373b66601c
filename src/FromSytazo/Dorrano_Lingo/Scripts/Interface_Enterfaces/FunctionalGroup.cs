/*
 * Groups disable themselves in Awake. Unless a subclass overrides the hooks, enabling a group
 * builds its object through MakeFunctionalInstance and disabling destroys that object.
 */
using UnityEngine;

public abstract class FunctionalGroup: MonoBehaviour
{
    GameObject instance;
    protected abstract GameObject MakeFunctionalInstance();
    protected void Awake()
    {
        enabled = false;
    }
    protected virtual void OnEnable()
    {
        instance = MakeFunctionalInstance();
    }
    protected virtual void OnDisable()
    {
        Destroy(instance);
    }
}
