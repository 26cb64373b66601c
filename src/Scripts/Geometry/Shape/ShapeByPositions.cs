/*
 * Outline-based area: subclasses supply border positions and Awake turns them into a fan of
 * triangles. ContainsPosition asks whether any triangle holds the point strictly inside on the x-z
 * plane. Height is ignored, and points exactly on an edge are rejected.
 */
using UnityEngine;
using System.Linq;
namespace Torvalio.Geometry
{
    public abstract class ShapeByPositions : Shape
    {

        [SerializeField]
        Color colorOfGizmo = Color.green;
        [SerializeField]
        protected bool drawGiamo = true;

        Triangle[] triangles;
        protected abstract Vector3[] positions { get;}

        public override bool ContainsPosition(Vector3 pos)
        {
            return triangles.Any(a => a.ContainsPoint(pos) == TypePlacePointInTriange.inTriangle);
        }

        private void Awake()
        {
            CalculateTrianglesFromBorders();
        }
        void OnDrawGizmosSelected()
        {
            if (drawGiamo)
            {
                if (triangles != null)
                {
                    Gizmos.color = colorOfGizmo;
                    for (int i = 0; i < triangles.Length; i++)
                    {
                        triangles[i].DrawGizmo();
                    }
                }

            }
        }
        /// <summary>
        /// Also on the inspector context menu, so triangles can exist for gizmos outside play mode.
        /// </summary>
        [ContextMenu("CalculateTrianglesFromBorders")]
        protected void CalculateTrianglesFromBorders()
        {
            triangles = GeometryMetods.CalculateTrianglesFromBorders(positions);
        }

    }

}
