/*
 * Each late update, a ray is cast down from heightCheck above the object, and its height is
 * clamped between the nearest ground hit and that hit plus maxDistanceToGround.
 */
using UnityEngine;

/// <summary>
/// Держит обьект не выше maxDistanceToGround над землей под ним
/// </summary>
public class MagnetToGround : MonoBehaviour
{
    public float maxDistanceToGround = 0f;
    [SerializeField] private LayerMask maskGround = ~0;
    [SerializeField] private float heightCheck = 1f;

    private void LateUpdate()
    {
        RaycastHit[] hits = Physics.RaycastAll(new Ray(transform.position + Vector3.up * heightCheck, Vector3.down), Mathf.Infinity, maskGround);
        System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        foreach (RaycastHit hit in hits)
        {
            // Hits within the object's own root hierarchy are skipped, so it never stands on its
            // own colliders.
            if (hit.transform.root == transform.root)
                continue;
            Vector3 position = transform.position;
            // An object below the hit is lifted onto it; with maxDistanceToGround 0 it sits
            // exactly on the hit.
            position.y = Mathf.Clamp(position.y, hit.point.y, hit.point.y + maxDistanceToGround);
            transform.position = position;
            return;
        }
    }
}
