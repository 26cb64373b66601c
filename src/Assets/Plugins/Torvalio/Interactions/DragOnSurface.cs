/*
 * Moves the dragged target along the pointer ray until it sits just in front of the ground layers.
 */
using Torvalio;
using UnityEngine;

public class DragOnSurface : RayCastDrag {
  [SerializeField]
  LayerMask maskGround;
  [SerializeField]
  float distanceReplace = 2f;
  protected override void OnDrag() {
    base.OnDrag();
    RaycastHit hit;
    if (Physics.Raycast(lastRay, out hit, Mathf.Infinity, maskGround)) 
    {
      // For example, if the ground is hit 10 units along the ray and distanceReplace is 2, the
      // target is placed 8 units along the ray.
      TargetDrag.transform.position = lastRay.GetPoint(hit.distance - distanceReplace);
    }
  }
}
