/*
 * Static helpers for Unity vector geometry. They split a polygon outline into triangles for area
 * tests, average points, sum path lengths and place points on a circle perpendicular to a
 * direction. They also test containment in an axis-aligned box and give the signed angle between
 * two rotations about one axis. The shape components call CalculateTrianglesFromBorders and
 * CubeContains; the other methods stand alone and share no state.
 */
using System;
using UnityEngine;

namespace Torvalio.Geometry
{
    public static class GeometryMetods
    {
        /// <summary>
        /// Builds a fan whose common corner is the last position: triangle i joins positions i, i+1
        /// and the last one, so n positions give n-1 triangles. With four points A, B, C, D the
        /// first two triangles are ABD and BCD. Fewer than three points logs an error and returns
        /// an empty array.
        /// </summary>
        public static Triangle[] CalculateTrianglesFromBorders(params Vector3[] positions)
        {
            if (positions.Length < 3)
            {
                Debug.LogError("positions должен содержать минимум 3 точки, иначе невозможно будет определить область действия");
                return new Triangle[0];
            }

            Triangle[] triangles = new Triangle[positions.Length - 1];

            for (int i = 0;i < triangles.Length; i++)
            {
                triangles[i] = new Triangle();
                triangles[i].points[0] = positions[i];
                triangles[i].points[1] = positions[i + 1];
                triangles[i].points[2] = positions[positions.Length - 1];
            }
            return triangles;
        }
        /// <summary>
        /// Arithmetic mean, summed component by component; (0,0,0) and (2,4,6) give (1,2,3).
        /// </summary>
        public static Vector3 CalculateMidlePoint(params Vector3[] points)
        {
            Vector3 midlePoint = new Vector3();
            for (int i = 0; i < points.Length; i++)
            {
                midlePoint += points[i];
            }
            return midlePoint / points.Length;
        }

        /// <summary>
        /// Sums the length of each consecutive segment; (0,0,0), (3,4,0), (3,4,2) give 5 + 2 = 7.
        /// Zero or one point gives 0 because the loop never runs. The Vector2 overload below works
        /// the same way.
        /// </summary>
        public static float CalculateDistancePath(params Vector3[] points)
        {
            float distance = 0;
            for (int i = 0; i < points.Length - 1; i++)
            {
                if (i != points.Length - 1)
                {
                    distance += Vector3.Distance(points[i], points[i + 1]);
                }
            }
            return distance;
        }
        public static float CalculateDistancePath(params Vector2[] points)
        {
            float distance = 0;
            for (int i = 0; i < points.Length - 1; i++)
            {
                if (i != points.Length - 1)
                {
                    distance += Vector2.Distance(points[i], points[i + 1]);
                }
            }
            return distance;
        }

        /// <summary>
        /// (vector.y, -vector.x, 0) has a zero dot product with vector, so it is a perpendicular.
        /// Rotating it about vector by a whole-degree angle from -180 to 179 picks a random
        /// direction in that plane. The point then moves along it by a random signed offset within
        /// distance. If vector has x and y both zero the base is zero, normalized stays zero and
        /// targetPosition comes back.
        /// </summary>
        public static Vector3 ReplaceToPendicular(Vector3 vector, float distance, Vector3 targetPosition)
        {

            Vector3 perp = Quaternion.AngleAxis(UnityEngine.Random.Range(-180, 180), vector) * new Vector3(vector.y, vector.x * -1f, 0f);
            Vector3 newPos = (targetPosition + ((perp.normalized) * UnityEngine.Random.Range(-distance, distance)));

            return newPos;

        }
        /// <summary>
        /// Same as above, but the rotation angle is given and only the offset stays random.
        /// </summary>
        public static Vector3 ReplaceToPendicular(Vector3 vector, float distance, Vector3 targetPosition, float angle)
        {

            Vector3 perp = Quaternion.AngleAxis(angle, vector) * new Vector3(vector.y, vector.x * -1f, 0f);
            Vector3 newPos = (targetPosition + ((perp.normalized) * UnityEngine.Random.Range(-distance, distance)));

            return newPos;

        }
        /// <summary>
        /// Fully deterministic: with a given angle and exactly distance, the point lies on a circle
        /// of that radius around targetPosition.
        /// </summary>
        public static Vector3 ReplaceToPendicularAtDistance(Vector3 vector, float distance, Vector3 targetPosition, float angle)
        {

            Vector3 perp = Quaternion.AngleAxis(angle, vector) * new Vector3(vector.y, vector.x * -1f, 0f);
            Vector3 newPos = (targetPosition + ((perp.normalized) * distance));

            return newPos;

        }
        /// <summary>
        /// Spreads count points evenly on that circle starting at -180 degrees; count 4 gives
        /// angles -180, -90, 0 and 90. Count 0 never enters the loop and returns an empty array.
        /// </summary>
        public static Vector3[] ApportionPointPendicular(int count, Vector3 vector, float distance, Vector3 targetPosition)
        {
            Vector3[] pointArray = new Vector3[count];

            float angleForPoint = 360f / count;


            for (int i = 0; i < count; i++)
            {
                pointArray[i] = ReplaceToPendicularAtDistance(vector, distance, targetPosition, -180f + angleForPoint * i);
            }

            return pointArray;
        }
        /// <summary>
        /// Absolute difference; 2 and 5 give 3 in either order.
        /// </summary>
        public static float Distance(this float first, float second)
        {
            float distance = first - second;
            distance = distance < 0 ? distance *= -1 : distance;
            return distance;
        }

        /// <summary>
        /// Axis-aligned test around posCube, with SizeCube as full edge lengths. Comparisons are
        /// strict, so with size (2,2,2) at the origin a point at x = 1 lies outside.
        /// </summary>
        public static bool CubeContains(Vector3 posTarget, Vector3 posCube, Vector3 SizeCube)
        {

            return Distance(posTarget.x, posCube.x) < SizeCube.x / 2 && Distance(posTarget.y, posCube.y) < SizeCube.y / 2 && Distance(posTarget.z, posCube.z) < SizeCube.z / 2;

        }
        /// <summary>
        /// Rotates upwards (forward when it is zero) by each rotation and projects onto the chosen
        /// axis's plane with Atan2. It returns Mathf.DeltaAngle, the shortest signed difference.
        /// For axis Y, vecA (0,0,1) gives 0 and vecB (1,0,0) gives 90, so the result is 90. An axis
        /// outside X, Y, Z leaves both angles at 1 and returns 0.
        /// </summary>
        public static float AngleWithSign(Quaternion rotationA, Quaternion rotationB, Vector3 upwards, TypeAxis axis)
        {
            if (upwards == Vector3.zero)
            {
                upwards = Vector3.forward;
            }

            Vector3 vecA = rotationA * upwards;
            Vector3 vecB = rotationB * upwards;

            float dot = Vector3.Dot(vecA, Vector3.forward);

            float angleA = 1;
            float angleB = 1;
            switch (axis)
            {
                case TypeAxis.X:

                    angleA = Mathf.Atan2(vecA.y, vecA.z) * Mathf.Rad2Deg;
                    angleB = Mathf.Atan2(vecB.y, vecB.z) * Mathf.Rad2Deg;

                    break;
                case TypeAxis.Y:

                    angleA = Mathf.Atan2(vecA.x, vecA.z) * Mathf.Rad2Deg;
                    angleB = Mathf.Atan2(vecB.x, vecB.z) * Mathf.Rad2Deg;

                    break;
                case TypeAxis.Z:

                    angleA = Mathf.Atan2(vecA.x, vecA.y) * Mathf.Rad2Deg;
                    angleB = Mathf.Atan2(vecB.x, vecB.y) * Mathf.Rad2Deg;

                    break;
                default:
                    break;
            }

            float angle = Mathf.DeltaAngle(angleA, angleB);

            Debug.Log("angleA - " + angleA + " angleB - " + angleB + " dot - " + dot);

            return angle;

        }

    }

}
