/*
 * A mechanism part that announces itself through a static event on Start. When clicked, it flies
 * to the workshop pivot, then hides itself and adds one to the stored detail count.
 */
using UnityEngine;
using System;

public class Detail : Item
{
    public static event Action<GameObject> OnSpawnPartMechanism;

    protected override Transform pivotStorage
    {
        get { return LocationPath.i.pivotWorkShop; }
    }

    protected override void Start()
    {
        base.Start();
        if (OnSpawnPartMechanism != null)
            OnSpawnPartMechanism(gameObject);
    }

    protected override void OnCompleteMove()
    {
        base.OnCompleteMove();
        enabled = false;
        StateItem = StateItem.inWorkShop;
        GetComponent<Renderer>().enabled = false;
        GameDataManager.AddCountDetail(1);
    }

    protected void OnMouseUpAsButton()
    {
        // A click that ends a drag is ignored.
        if (isDragNow)
            return;
        if (moveBehaviour != null)
        {
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            StateItem = StateItem.fly;
            moveBehaviour.Setup(pivotStorage, OnCompleteMove);
        }
    }
}
