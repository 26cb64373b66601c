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

            bool contains = triangles.Any(a =>

            {
                bool containsTmp =a.ContainsPoint(pos) == TypePlacePointInTriange.inTriangle;
            return containsTmp;
            });

            return contains;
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
        [ContextMenu("CalculateTrianglesFromBorders")]
        protected void CalculateTrianglesFromBorders()
        {
            triangles = GeometryMetods.CalculateTrianglesFromBorders(positions);
        }

    }

}
