/*
 * Base for components that broadcast a parameterless event or an event carrying a GameObject.
 * Subclasses decide when to fire by calling CallEventAction or CallEventActionObject. When
 * playOnStart is set, Start fires the parameterless event once.
 */
using System;
using UnityEngine;

public abstract class InitiativeSourceBase : MonoBehaviour
{
    [SerializeField] bool playOnStart;
    public event Action OnAction;
    public event Action<GameObject> OnActionObject;

    protected virtual void Start()
    {
        if (playOnStart)
            CallEventAction();
    }
    [ContextMenu("CallEventAction")]
    protected virtual void CallEventAction()
    {
        // broadcast event
        if (OnAction != null)
            OnAction();



    }

    [ContextMenu("CallEventAction")]
    protected virtual void CallEventActionObject(GameObject obj)
    {
        // broadcast event
        if (OnActionObject != null)
            OnActionObject(obj);
    }

}
