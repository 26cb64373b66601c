/*
 * Lets the player drag a gnome with a single pointer. After a short hold the drag is requested as
 * an impact on the root's ImpactReceivedBase, and only if that impact is accepted does the object
 * follow the pointer. Releasing cancels the drag impact and applies a fly impact, unless the fly
 * state component has already taken over. Any event with two or more touches on screen is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Impacts;
using Torvalio;

public class DragableGnome : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private MonoBehaviour disabledBehaviour;
    [SerializeField]
    private LayerMask maskGround;

    private ImpactReceivedBase impactsRecerved;

    private EffectDragable effectDragable;
    private EffectFly effectFlyPhysics;

    [SerializeField]
    private MonoBehaviour stateFlyComponent;

    private bool dragabledWaitDeley;
    private bool dragabled;
    private float timeStartDrag;
    /// <summary>
    /// Hold time in seconds before a drag is requested; with a begin at 5.00 s, the first OnDrag
    /// after 5.10 s triggers it.
    /// </summary>
    private float deleyPrepairDrag = 0.1f;

    bool twoTochesOnScreen => Input.touchCount >= 2;
    private void Start()
    {
        effectFlyPhysics = new EffectFly(gameObject, Vector3.zero);
        impactsRecerved = transform.root.gameObject.GetComponentInChildren<ImpactReceivedBase>();
        effectDragable = new EffectDragable(gameObject);
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!this.enabled || twoTochesOnScreen) return;
        dragabledWaitDeley = true;
        timeStartDrag = Time.time;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!this.enabled || twoTochesOnScreen) return;
        if (dragabledWaitDeley && Time.time > timeStartDrag + deleyPrepairDrag)
        {
            dragabledWaitDeley = false;
            // A fresh effect per drag, so the one cancelled on exit is the one applied here.
            effectDragable = new EffectDragable(gameObject);
            if (impactsRecerved.ApplyImpacts(new ImpactBase[] { effectDragable }))
            {
                if (disabledBehaviour != null)
                    disabledBehaviour.enabled = false;
                dragabled = true;
            }
        }

        if (dragabled)
        {
            // If flight began mid-drag, dragging ends instead of moving the object.
            if (stateFlyComponent.enabled) ExitFromDragableState();
            else
            {
                // Places the object 3 units from the ground hit under the pointer, along the line
                // towards the camera, so it hovers between the ground and the camera.
                var targetWorldPoint = eventData.position.ScreenPointToWorldPoint(maskGround).point;
                var direction = eventData.pressEventCamera.transform.position - eventData.pointerCurrentRaycast.worldPosition;
                var ray = new Ray(targetWorldPoint, direction);
                transform.position = ray.GetPoint(3);
            }

        }
    }

    private void ExitFromDragableState()
    {
        dragabled = false;
        effectDragable.Cancel();
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        dragabledWaitDeley = false;
        if (!this.enabled || twoTochesOnScreen) return;
        if (dragabled)
        {
            ExitFromDragableState();
            if (!stateFlyComponent.enabled)
                impactsRecerved.ApplyImpacts(new ImpactBase[] { effectFlyPhysics });
        }
    }
}
