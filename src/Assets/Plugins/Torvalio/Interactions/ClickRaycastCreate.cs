/*
 * Spawns the prefab, unrotated, at the hit point each time a click completes over the mask.
 */
using UnityEngine;

public class ClickRaycastCreate : ClickRayCast {
  [SerializeField] protected GameObject prefab;
  protected override void OnClickAsButton(RaycastHit hit) {
    Instantiate(prefab, hit.point, Quaternion.identity);
  }
}
