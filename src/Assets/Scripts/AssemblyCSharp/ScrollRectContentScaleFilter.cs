/*
 * Each frame scales every descendant transform by its distance to a pivot, so items shrink as they
 * move away and the scroll content gets a magnified centre.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ScrollRectContentScaleFilter : MonoBehaviour
{
    [SerializeField] Transform pivotOverride;

    [SerializeField] float maxDistance = 1.7f;
    [SerializeField] float maxScale;
    [SerializeField] float minScale = 0.7f;

    Transform[] childrens;

    /// <summary>
    /// The pivot is pivotOverride when one is set, otherwise this object's own transform.
    /// </summary>
    Transform pivot
    {
        get
        {
            return pivotOverride == null ? transform : pivotOverride;
        }
    }


    void Start()
    {
        GetChildren();
    }

    void Update()
    {
        // Unity's null check is true for destroyed objects, so removing or replacing content
        // triggers a fresh scan.
        if (childrens.Any(a => a == null))
        {
            GetChildren();
        }

        if (childrens.Length == 0)
        {
            return;
        }

        for (int x = 0; x < childrens.Length; x++)
        {
            Vector3 pivotPos = pivot.position;
            Vector3 childPos = childrens[x].position;
            float distance = Vector3.Distance(pivotPos, childPos);

            float clampedDistance = Mathf.Clamp(distance, 0, maxDistance);

            // Example with maxScale 1 and minScale 0.7: distance 0.85 gives percent 0.5 and scale
            // 0.85, and any distance of 1.7 or more clamps to 0.7.
            float percent = clampedDistance / maxDistance;
            float scale = Mathf.Lerp(maxScale, minScale, percent);

            Vector3 newScale = Vector3.one * scale;

            childrens[x].localScale = newScale;
        }
    }

    void GetChildren()
    {
        // Returns every active descendant, not just direct children, plus this object itself,
        // which the next line removes.
        var list = GetComponentsInChildren<Transform>().ToList();
        list.Remove(GetComponent<Transform>());
        childrens = list.ToArray();
    }
}
