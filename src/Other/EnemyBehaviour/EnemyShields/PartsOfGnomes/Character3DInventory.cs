/*
 * Holds up to one item per slot transform. Each added item is parented and aligned to the slot
 * that matches its position in the list. Items are taken out oldest first, and fill level is
 * reported through IProgress. All items are released back to the location when cleared, and also
 * on destroy if the inventory is inside the location path.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Character3DInventory : MonoBehaviour, IProgress
{
    /// <summary>
    /// Capacity equals this array's length; slot i holds the i-th item in the list.
    /// </summary>
    [SerializeField]
    Transform[] pointsSlotForItem;
    [SerializeField]
    List<GameObject> items = new List<GameObject>();

    public UnityEngine.Events.UnityEvent OnFullInventory;

    public bool isHasEmptySlots
    {
        get { return items.Count < pointsSlotForItem.Length; }
    }
    public int countEmptySlots
    {
        get { return pointsSlotForItem.Length - items.Count; }
    }
    public int countItems
    {
        get { return items.Count; }
    }

    public bool isEnventoryEmpty
    {
        get
        {
            return items.Count == 0;
        }
    }

    /// <summary>
    /// Fill fraction, e.g. 2 items in 4 slots gives 0.5; assignments are ignored.
    /// </summary>
    public float Progress
    {
        get
        {
            return (float)items.Count / pointsSlotForItem.Length;
        }

        set
        {
        }
    }

    public Action OnProgressMax { get; set; }

    void OnDestroy()
    {
        Vector3 pos = transform.position;
        // Items are released on destroy only when the inventory stands inside the location.
        if (LocationPath.i.ContainsLocation(pos))
        {
            for (int i = 0; i < items.Count; i++)
            {
                // Skips destroyed items and ones already unparented elsewhere.
                if (items[i] != null && items[i].transform.parent != null)
                {
                    items[i].transform.parent = null;
                    var item = items[i].GetComponent<Item>();
                    item.StateItem = StateItem.onLocation;
                }
            }
        }
    }

    /// <summary>
    /// Callers must check isHasEmptySlots first; with every slot taken, the slot lookup goes past
    /// the end of pointsSlotForItem.
    /// </summary>
    public void AddItemToSlot(GameObject obj)
    {
        items.Add(obj);
        items[items.Count - 1].GetComponent<Item>().StateItem = StateItem.inEnemy;
        items[items.Count - 1].transform.position = pointsSlotForItem[items.Count - 1].transform.position;
        items[items.Count - 1].transform.rotation = pointsSlotForItem[items.Count - 1].transform.rotation;
        items[items.Count - 1].transform.parent = pointsSlotForItem[items.Count - 1].transform;
        // Fires exactly when the item filling the last slot is added.
        if(pointsSlotForItem.Length ==  items.Count)
        {
            OnFullInventory.Invoke();
        }
    }

    /// <summary>
    /// Takes the oldest item and reparents it under the caller's transform with the state given.
    /// The list must not be empty.
    /// </summary>
    public GameObject TakeItemFromSlot(StateItem newItemState, Transform newItemParent)
    {
        GameObject item = null;
        item = items[0];
        items.RemoveAt(0);
        item.GetComponent<Item>().StateItem = newItemState;
        item.transform.parent = newItemParent;
        return item;
    }

    public void RemoveAllItems()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].transform.parent = null;
            var item = items[i].GetComponent<Item>();
            item.StateItem = StateItem.onLocation;
        }
        items.Clear();
    }

    [ContextMenu("GetPointsFromChildren")]
    void GetPointsFromChildren()
    {
        // Editor helper that fills the slots from the children of this transform.
        pointsSlotForItem = Torvalio.ExtensionTransform.GetChildrens(transform);
    }
}
