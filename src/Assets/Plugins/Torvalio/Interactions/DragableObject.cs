/*
 * Drags its own object through the EventSystem drag callbacks.
 */
using Torvalio;
using UnityEngine;
using UnityEngine.EventSystems;

public class DragableObject : RayCast, IBeginDragHandler, IDragHandler, IEndDragHandler {
  [SerializeField]
  private LayerMask maskBanDrag;
  private Vector3 startPosition;
  protected override void Awake() {
    base.Awake();
  }
  public void OnDrag(PointerEventData eventData) {
    Vector3 point = eventData.position.ScreenPointToWorldPoint(mask).point;
    // The object follows the pointer's world point on x and z, but keeps the height recorded in
    // OnBeginDrag, so it slides across a flat plane.
    transform.position = new Vector3(point.x, startPosition.y, point.z);
  }

  public void OnBeginDrag(PointerEventData eventData) {
    startPosition = transform.position;
  }
  public void OnEndDrag(PointerEventData eventData) {
  }
}
