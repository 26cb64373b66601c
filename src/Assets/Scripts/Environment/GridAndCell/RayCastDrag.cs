/*
 * Tracks which object a held mouse button or touch is dragging. OnLastRaycast records the hit
 * object on press and starts a drag once the pointer moves fast enough while the ray still hits
 * that object. Update then calls OnDrag every held frame and OnEndDrag on release, which clears
 * the target. OnDrag reacts only when the target is this component's own GameObject, and reports
 * ray enter and exit changes through OnDragMe.
 */
using UnityEngine;

/// <summary> Класс для определения перетаскиваемого объекта </summary>
public class RayCastDrag : RayCast
{
    GameObject targetDrag;
    /// <summary> Целевой перетаскиваемый объект </summary>
    public virtual GameObject TargetDrag 
    { 
        get { return targetDrag; } 
        set { targetDrag = value; } 
    }

    /// <summary>
    /// Last ray state passed on to OnEnterRay or OnExitRay, so each fires only when the state
    /// changes.
    /// </summary>
    bool previewIsRayOnObj;
    protected bool isDragNow;

    /// <summary>
    /// Stored as a percent: 10 gives a MinDeltaDragNormalized of 0.1.
    /// </summary>
    [Tooltip("Минимальная скорость движения зажатой мыши/касания необходимая определения факт перетаскивания")]
    [Range(0f, 100f)]
    [SerializeField]
    float minDeltaDragPercent = 10f;
    /// <summary>
    /// Минимальная скорость движения зажатой мыши/касания необходимая определения факт перетаскивания
    /// </summary>
    public float MinDeltaDragNormalized { get { return minDeltaDragPercent / 100f; } set { minDeltaDragPercent = value * 100f; } }

    protected override void Update()
    {
        base.Update();
        // Both checks need isDragNow, so a tap that never moves enough skips OnDrag and OnEndDrag,
        // and TargetDrag stays set until the next press replaces it.
        if (Input.GetMouseButton(indexMouseButton) && isDragNow)
        {
            OnDrag();           
        }
        if (Input.GetMouseButtonUp(indexMouseButton) && isDragNow)
        {
            OnEndDrag(); 
        }
    }

    protected override void OnLastRaycast()
    {
        base.OnLastRaycast();
        
        if (Input.GetMouseButtonDown(indexMouseButton))
        {
            TargetDrag = lastHit.collider.gameObject;
        }
        
        if (Input.GetMouseButton(indexMouseButton) && TargetDrag != null && EqualID())
        {
            // With the default 0.1, a delta magnitude of 0.15 starts the drag and 0.05 does not.
            // The isDragNow check keeps OnStartDrag from running again on later frames.
            if (lastDeltaPositionNormalized.magnitude > MinDeltaDragNormalized && !isDragNow)
            {
                OnStartDrag();
            }
        }
    }

    protected bool EqualID() {
        // False when the ray hits nothing, so leaving the object before moving enough prevents the
        // drag from starting.
        return lastHit.collider != null && lastHit.collider.gameObject.GetInstanceID() == TargetDrag.GetInstanceID();
    }

    protected virtual void OnStartDrag()
    {
        isDragNow = true;
        Debug.Log("OnStartDrag");
    }

    protected virtual void OnCastDragableObject()
    {

    }

    protected virtual void OnDrag()
    {
        Debug.Log("OnDrag");
        // Each component sees every drag, but only the one that owns the target reacts.
        if (TargetDrag.GetInstanceID() == gameObject.GetInstanceID())
        {
            OnDragMe();
        }
    }

    protected virtual void OnEndDrag()
    {
        isDragNow = false;
        TargetDrag = null;
        Debug.Log("OnEndDrag");
    }

    protected virtual void OnDragMe()
    {
        if(isLastRayOnObj != previewIsRayOnObj)
        {
            if (isLastRayOnObj)
                OnEnterRay();
            else
                OnExitRay();
      
            previewIsRayOnObj = isLastRayOnObj;
        }

    }

    protected virtual void OnExitRay()
    {
        if (TargetDrag.GetInstanceID() == gameObject.GetInstanceID())
        {
            OnExitRayMe();
        }
    }

    protected virtual void OnExitRayMe()
    {
    }

    protected virtual void OnEnterRay()
    {
    }
}
