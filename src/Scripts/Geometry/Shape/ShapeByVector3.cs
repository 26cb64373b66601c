/*
 * Outline area whose corners are fixed Vector3 values from the inspector, used as world
 * coordinates with no transform applied.
 */
using UnityEngine;
using Torvalio.Geometry;

namespace Torvalio.Geometry
{
    [AddComponentMenu("Torvalio/Geometry/Shape/PlaneByPositions")]
    public class ShapeByVector3 : ShapeByPositions
    {
        [SerializeField]
        Vector3[] borders;


        protected override Vector3[] positions
        {
            get
            {
                return borders;
            }
        }


    }


}
