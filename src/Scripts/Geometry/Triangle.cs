/*
 * Three-corner triangle with a point test on the x-z plane and gizmo drawing of its edges.
 */
using UnityEngine;


namespace Torvalio.Geometry
{
    public class Triangle
    {
        public Vector3[] points;
        public Triangle()
        {
            points = new Vector3[3];
        }

        public TypePlacePointInTriange ContainsPoint(Vector3 pos)
        {
            float px = pos.x;
            float py = pos.z;

            float x1 = points[0].x;
            float x2 = points[1].x;
            float x3 = points[2].x;
            float z1 = points[0].z;
            float z2 = points[1].z;
            float z3 = points[2].z;

            // Each v is the cross product of an edge with the vector to the point. Equal nonzero
            // signs mean inside; a zero with the rest of one sign means on an edge. For corners
            // (0,0), (2,0), (0,2) and point (1,1), v1 = 2, v2 = 0, v3 = 2, so it is
            // OnEdjeTriangle.
            float v1 = (x1 - px) * (z2 - z1) - (x2 - x1) * (z1 - py);
            float v2 = (x2 - px) * (z3 - z2) - (x3 - x2) * (z2 - py);
            float v3 = (x3 - px) * (z1 - z3) - (x1 - x3) * (z3 - py);

            bool f1 = v1 > 0 && v2 > 0 && v3 > 0;
            bool f2 = v1 < 0 && v2 < 0 && v3 < 0;

            bool inTriangle = f1 || f2;

            bool onEdje = (v1 >= 0 && v2 >= 0 && v3 >= 0) || (v1 <= 0 && v2 <= 0 && v3 <= 0);


            
            return inTriangle ? TypePlacePointInTriange.inTriangle : onEdje ? TypePlacePointInTriange.OnEdjeTriangle : TypePlacePointInTriange.OutTriangle;
        }

        public void DrawGizmo()
        {

            Gizmos.DrawLine(points[0], points[1]);

            Gizmos.DrawLine(points[1], points[2]);

            Gizmos.DrawLine(points[2], points[0]);

        }
    }
}
