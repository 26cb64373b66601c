/*
 * Keeps observed items inside a shape. On every fixed tick it refreshes the targets from the
 * search component, and any target found outside the shape is frozen, marked as flying and sent to
 * the pivot by its MoveTask. When the move completes, the item's rigidbody is released and its
 * state is set to defautStateAfterFly.
 */
using Torvalio.Geometry;
using SearchTargets;
using UnityEngine;

public class MagniteObjects : MonoBehaviourFixUpdate
{
    [SerializeField] Shape shapeOfLocation;
    [SerializeField] SearchBase serchTargets;
    [SerializeField] Transform pivot;
    public TargetInfo[] itemOnObservation = new TargetInfo[0];

    protected virtual StateItem defautStateAfterFly
    {
        get
        {
            return StateItem.onLocation;
        }
    }

    void Start()
    {
        FindTargetsObservation();
    }
    protected override void Fixed_Update()
    {
        FindTargetsObservation();
        ChekItemsInRange();
    }
    void FindTargetsObservation()
    {
        itemOnObservation = serchTargets.Find();
    }
    void ChekItemsInRange()
    {
        if (itemOnObservation == null)
            return;


        foreach (var target in itemOnObservation)
        {
            if (!shapeOfLocation.ContainsPosition(target.target.transform.position))
            {




                Item itemBehaviour = target.target.GetComponent<Item>();

                // The lambda captures this item, so each completed move restores the item it was
                // started for.
                target.target.GetComponent<MoveTask>().Setup(pivot, () => { OnCompleteReturtItem(itemBehaviour); });

                target.target.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

                itemBehaviour.StateItem = StateItem.fly;


            }
        }
    }

    protected virtual void OnCompleteReturtItem(Item obj)
    {
        obj.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;


        obj.StateItem = defautStateAfterFly;
    }



}
