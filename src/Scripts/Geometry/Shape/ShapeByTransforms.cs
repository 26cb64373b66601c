/*
 * Outline area whose corners follow a list of Transforms, read as world positions each time
 * positions is evaluated.
 */
using UnityEngine;
using System.Linq;

namespace Torvalio.Geometry
{
    [AddComponentMenu("Torvalio/Geometry/Shape/PlaneByPoints")]
    public class ShapeByTransforms : ShapeByPositions
    {
        [SerializeField]

        Transform[] borders;

        protected override Vector3[] positions
        {
            get
            {
                return borders == null ? new Vector3[0] : borders.Select(a => a.position).ToArray();
            }
        }


        /// <summary>
        /// Fills borders with every active descendant transform in hierarchy order, minus this
        /// object's own transform, which GetComponentsInChildren includes.
        /// </summary>
        [ContextMenu("GetPointsFromChildrens")]
        void GetPointsFromChildrens()
        {
            var list = GetComponentsInChildren<Transform>().ToList();

            list.Remove(this.transform);

            borders = list.ToArray();
        }

    }
}
