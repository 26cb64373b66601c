/*
 * Finds targets along a polyline. Each pair of neighbouring points in PointsPath forms a segment,
 * which is raycast on the chosen layers. All hits are joined into one list for the base class to
 * filter and sort.
 */
namespace SearchTargets
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Стратегия поиска объектов по пути.
    /// </summary>
    [AddComponentMenu("Torvalio/SearchObjects/Path")]
    public class SearchByPath : SearchBase, I_Path
    {

        [SerializeField]
        private LayerMask mask;

        Vector3[] pointsPath = new Vector3[0];
        /// <summary>
        /// Точки на основе которых формируются отрезки поиска объектов.
        /// </summary>
        public Vector3[] PointsPath
        {
            get
            {
                return pointsPath;
            }
            set
            {
                pointsPath = value;
            }
        }

        protected override TargetInfo[] FindTargets()
        {
            return GetAllTargetsOnPath(pointsPath);
        }

        /// <summary>
        /// With fewer than two points the loop never runs and an empty array is returned; a
        /// collider crossed by several segments is listed once per segment.
        /// </summary>
        TargetInfo[] GetAllTargetsOnPath(params Vector3[] NPoint)
        {
            List<TargetInfo> list = new List<TargetInfo>();
            for(int i = 0; i < NPoint.Length - 1; i++)
            {
                TargetInfo[] colliders = GetAllTargetsByLine(NPoint[i], NPoint[i + 1]);
                if (colliders != null && colliders.Length > 0) list.AddRange(colliders);
            }

           return list.ToArray();
        }

        TargetInfo[] GetAllTargetsByLine(Vector3 p1, Vector3 p2)
        {
            RaycastHit[] targets;       
            Ray myRay = new Ray(p1, p2 - p1);
            targets = Physics.RaycastAll(myRay, Vector3.Distance(p1, p2), mask);

            // Power is fixed at 1 here, because these targets do not pass through
            // SelectTargetInfoFromGameObject and get no distance or angle scaling.
            return targets.Select(a => new TargetInfo(a.collider.gameObject, 1)).ToArray();
        }
    }

}
