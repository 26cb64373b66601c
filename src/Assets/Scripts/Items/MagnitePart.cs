/*
 * Variant of MagniteObjects whose return callback only defers to the base behaviour.
 */
using UnityEngine;

public class MagnitePart : MagniteObjects
{


    protected override void OnCompleteReturtItem(Item obj)
    {
        base.OnCompleteReturtItem(obj);
    }
}
