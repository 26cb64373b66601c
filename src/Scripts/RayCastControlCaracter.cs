/*
 * Moves a character to a clicked point: each click moves the shared target transform to the hit
 * point and starts the TransformTask toward it again.
 */
using UnityEngine;

public class RayCastControlCaracter : ClickRayCast
{
    [SerializeField]
    private TransformTask transformBehaviour;
    [SerializeField]
    private Transform targetPoint;
    
    //ClickFunc
    protected override void OnClickAsButton(RaycastHit hit)
    {
        base.OnClickAsButton(hit);

        targetPoint.position = hit.point;

        transformBehaviour.Setup(targetPoint, OnCompleteMove);
    }

    private void OnCompleteMove()
    {
    }
}
