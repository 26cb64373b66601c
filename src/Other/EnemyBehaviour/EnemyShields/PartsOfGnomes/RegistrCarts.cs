/*
 * Keeps a process-wide list of carts in a lazily created singleton. The singleton is made on the
 * first AddCart as a new GameObject. The static queries return carts not currently attached to a
 * gnome, where CartOfGnome's enabled flag is off. They filter by how full each cart's inventory
 * is.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class RegistrCarts : MonoBehaviour
{
    List<CartOfGnome> listCarts;
    static RegistrCarts instance;

    public static void AddCart(CartOfGnome obj)
    {
        TryInit();
        instance.listCarts.Add(obj);
    }

    /// <summary>
    /// Expects AddCart to have run at least once, since it does not create the singleton.
    /// </summary>
    public static void TryRemoveCart(CartOfGnome obj)
    {
        if (instance.listCarts.Contains(obj))
        {
            instance.listCarts.Remove(obj);
        }
    }


    /// <summary>
    /// Free carts with no empty slot. Returns null, not an empty array, when there is no registry
    /// or no carts.
    /// </summary>
    public static GameObject[] GetAllReadyCarts()
    {
        if (instance != null && instance.listCarts.Count > 0)
        {
            var query = from a in instance.listCarts where a.enabled == false && a.inventory.isHasEmptySlots==false select a;
            return query.Select(a => a.gameObject).ToArray();
        }
        return null;
    }
    /// <summary>
    /// Free carts with at least one empty slot; null when nothing is registered.
    /// </summary>
    public static GameObject[] GetAllCartsNotFull()
    {
        if (instance != null && instance.listCarts.Count > 0)
        {
            var query = from a in instance.listCarts where a.enabled == false && a.inventory.isHasEmptySlots == true select a;
            return query.Select(a => a.gameObject).ToArray();
        }
        return null; 
    }

    /// <summary>
    /// Free carts that are partly filled: at least one item and at least one empty slot. Null when
    /// nothing is registered.
    /// </summary>
    public static GameObject[] GetAllCartsContainsItems()
    {
        if (instance != null && instance.listCarts.Count > 0)
        {
            var query = from a in instance.listCarts where a.enabled == false && a.inventory.isHasEmptySlots==true && a.inventory.isEnventoryEmpty == false && a.inventory.countItems>0 select a;
            return query.Select(a => a.gameObject).ToArray();
        }
        return null;
    }

    private static void TryInit()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("RegistrCarts");
            instance = go.AddComponent<RegistrCarts>();
            instance.listCarts = new List<CartOfGnome>();
        }
    }
}
