/*
 * Box-shaped area centred on the object's world position, passing containment to
 * GeometryMetods.CubeContains; the transform's rotation and scale play no part.
 */
using UnityEngine;


namespace Torvalio.Geometry
{
    [AddComponentMenu("Torvalio/Geometry/Shape/Cube")]
    public class ShapeAsCube : Shape, I_Cube
    {
        /// <summary>
        /// Full edge lengths along world x, y and z, not half-extents.
        /// </summary>
        [SerializeField]
        Vector3 size;


        public override bool ContainsPosition(Vector3 pos)
        {
            return GeometryMetods.CubeContains(pos, this.transform.position, size);
        }

        public Vector3 Position
        {
            get
            {
                return this.transform.position;
            }
        }


        public Vector3 Size
        {
            get
            {
                return size;
            }
        }
    }
}
