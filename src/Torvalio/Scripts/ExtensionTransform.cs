/*
 * Copies a transform's direct children into an array, in sibling order.
 */
using UnityEngine;

namespace Torvalio
{
    public static class ExtensionTransform
    {
        /// <summary>
        /// Прямые потомки трансформа
        /// </summary>
        public static Transform[] GetChildrens(Transform transform)
        {
            // An object with no children gives an empty array, not null.
            Transform[] childrens = new Transform[transform.childCount];
            for (int i = 0; i < childrens.Length; i++)
            {
                childrens[i] = transform.GetChild(i);
            }
            return childrens;
        }
    }
}
