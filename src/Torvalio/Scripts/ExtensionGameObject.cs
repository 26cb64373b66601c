/*
 * Extension methods that fetch components by interface type, either on the object itself or in its
 * children.
 */
using UnityEngine;

namespace Torvalio
{
    public static class ExtensionGameObject
    {
        public static T GetInterface<T>(this GameObject obj)
        {
            return obj.GetComponent<T>();
        }

        public static T[] GetInterfacesInChildren<T>(this GameObject obj)
        {
            return obj.GetComponentsInChildren<T>();
        }
    }
}
