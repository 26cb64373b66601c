/*
 * Base for target search strategies. A subclass supplies raw targets through FindTargets, and Find
 * passes them through angle, distance and location filters, then applies one sort chosen by
 * priority: random, then distance, then angle. Every measure is taken from the pivot transform,
 * which falls back to this object's own transform. SelectTargetInfoFromGameObject lets subclasses
 * give each target a power coefficient that falls with distance and angle. The same radius and
 * angle also back the sphere and angle interfaces, so shapes read from them match the search area.
 */
namespace SearchTargets
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Serialization;
 
    /// <summary>
    /// Базовый класс для стратегий поиска целей.
    /// </summary>
    public abstract class SearchBase : GetTargetsAbstract, I_Sphere, I_Angle
    {

        //--

        [SerializeField] private Transform transformPivot = null;

        /// <summary>
        /// Точка относительно и в расстояний от которой нужно искать цели.
        /// </summary>
        public Transform TransformPivot
        {
            // An unset pivot, or one Unity treats as null, falls back to this component's
            // transform, so a strategy works without Init.
            get { return transformPivot != null ? transformPivot : transform; }
            set { transformPivot = value; }
        }

        //--

        #region [ Base setting ]

        [FormerlySerializedAs("minDistance"), Header("Base setting")]
        [SerializeField]
        protected float minDistance = 0f;

        /// <summary>
        /// Upper bound for the distance filter, divisor for power by distance, and the radius
        /// reported through I_Sphere and I_Angle.
        /// </summary>
        [FormerlySerializedAs("radius")]
        [SerializeField]
        protected float maxDistance = 15f;

        /// <summary>
        /// Inner cone width; targets less than half this angle away from the pivot's rotation are
        /// dropped by the angle filter.
        /// </summary>
        [Range(0, 360)]
        [SerializeField]
        private float minAngle = 0f;

        /// <summary>
        /// Full cone width; the filter compares against half of it, so 90 keeps targets within 45
        /// degrees of the pivot's rotation.
        /// </summary>
        [Range(0, 360)]
        [SerializeField]
        private float maxAngle = 360f;
        
        #endregion

        #region [ Power ]

        /// <summary>
        /// Both power options may be on; the angle factor then scales the result of the distance
        /// factor.
        /// </summary>
        [Header("Power")]
        [FormerlySerializedAs("powerEffectByDistance")]
        [SerializeField]
        private bool powerByDistance = true;

        [SerializeField]
        private bool powerByAngle = false;

        #endregion

        #region [ Filter ]

        [Header("Filter")]
        [SerializeField]
        private bool filterByDistance = true;

        [FormerlySerializedAs("filterTargetsOutLocation")]
        [SerializeField]
        private bool filterByOutLocation = true;

        [SerializeField]
        private bool filterByAngle = true;

        #endregion

        #region [ Sort ]

        /// <summary>
        /// Takes precedence over the two sorts below; only one sort runs per call.
        /// </summary>
        [FormerlySerializedAs("random")]
        [SerializeField]
        private bool sortByRandom = false;

        [Header("Sort")]
        [FormerlySerializedAs("sortTargetsByDistance"),SerializeField]
        private bool sortByDistance = true;

        [SerializeField]
        private bool sortByAngle = true;

        #endregion

        protected abstract TargetInfo[] FindTargets();

        protected virtual void Awake()
        {

        }
   

        /// <summary>
        /// Inicilize Strategy.
        /// </summary>
        public void Init(Transform pivot)
        {
            TransformPivot = pivot;
        }

        /// <summary>
        /// Применяет все виды фильтров к результатам стратегии FindTargets, и возвращает значения в зависимости от сортировок.
        /// </summary>
        /// <returns>Список целей, которые найдены исходя из фильтров и сортировок.</returns>
        public override TargetInfo[] Find()
        {
            TargetInfo[] targets = FindTargets();

            // The angle is taken between the pivot's full rotation and a look rotation toward the
            // target, so the pivot's pitch and roll count too; both bounds are inclusive.
            if (filterByAngle) targets = targets.Where(a => Quaternion.Angle(TransformPivot.rotation, Quaternion.LookRotation(a.target.transform.position - TransformPivot.position)) <= maxAngle / 2 && Quaternion.Angle(TransformPivot.rotation, Quaternion.LookRotation(a.target.transform.position - TransformPivot.position)) >= minAngle / 2).ToArray();
            // Inclusive range: with minDistance 0 and maxDistance 15, a target exactly 15 units
            // away is kept.
            if (filterByDistance) targets = targets.Where(a => Vector3.Distance(TransformPivot.position, a.target.transform.position) <= maxDistance &&
                Vector3.Distance(TransformPivot.position, a.target.transform.position) >= minDistance).ToArray();

            if (filterByOutLocation) targets = targets.Where(a => LocationPath.i.ContainsLocation(a.target.transform.position)).ToArray();
            //--
            //--

            if (sortByRandom) targets = SortedByRandom(targets);
            else if (sortByDistance) targets = SortObjectsByDistance(targets);
            else if (sortByAngle) targets = SortObjectsByAngle(targets);
            return targets;
        }

        /// <summary>
        /// Выбирает цели TargetInfo, которые присутствуют в GameObject[] objs.
        /// </summary>
        /// <returns>Список целей.</returns>
        protected TargetInfo[] SelectTargetInfoFromGameObject(GameObject[] objs)
        {
            //--
            var targets = objs.Select(a => new TargetInfo(a.gameObject, 1)).ToArray();
            //--

            if (powerByDistance)
            {
                // Power falls linearly from 1 at the pivot to 0 at maxDistance, clamped by Lerp: a
                // target 6 units away with maxDistance 15 gets 1 - 0.4 = 0.6, and one beyond the
                // radius gets 0.
                for(int i = 0; i < targets.Count(); i++)
                {
                    TargetInfo elem = targets.ElementAt(i);
                    float dist = Vector3.Distance(elem.target.transform.position, TransformPivot.position);
                    float normDist = dist / maxDistance;
                    // TargetInfo is a class, so setting the field on elem updates the array entry
                    // itself.
                    elem.powerCoeff = Mathf.Lerp(1, 0, normDist);
                }
            }

            if (powerByAngle)
            {
                for (int i = 0; i < targets.Count(); i++)
                {
                    TargetInfo elem = targets.ElementAt(i);
                    var dirToObj = elem.target.transform.position - TransformPivot.position;
                    Quaternion lookDirection = Quaternion.LookRotation(dirToObj);
                    float angle = Quaternion.Angle(TransformPivot.rotation, lookDirection);
                    float normAngle= angle / maxAngle;
                    // Scales the current coefficient down by angle / maxAngle: 0.6 at 45 degrees
                    // with maxAngle 360 becomes 0.6 × (1 - 0.125) = 0.525; with power by distance
                    // off it starts from 1.
                    elem.powerCoeff = Mathf.Lerp(elem.powerCoeff, 0, normAngle);
                }
            }

            return targets.ToArray();
        }

        /// <summary>
        /// Сортировка массива, точки храняться в строгом случайном порядке.
        /// </summary>
        /// <typeparam name="T1">Тип хранимых объектов.</typeparam>
        /// <param name="arr">Сортируемый массив.</param>
        T1[] SortedByRandom<T1>(T1[] arr)
        {
            List<T1> newArr = new List<T1>();
            List<int> rangeResidue = Enumerable.Range(0, arr.Length).ToList();

            for(int i = 0; i < arr.Length; i++)
            {
                // Draws one of the unused indices (Range excludes its upper bound), so each
                // element appears exactly once and an empty array gives an empty result.
                int rangeNumber = rangeResidue[Random.Range(0, rangeResidue.Count)];
                newArr.Add(arr[rangeNumber]);
                rangeResidue.Remove(rangeNumber);
            }
            return newArr.ToArray();
        }

        /// <summary>
        /// Сортировка по дистанции, начиная с ближайших объектов.
        /// </summary>
        /// <param name="objects">Сортируемые объекты.</param>
        TargetInfo[] SortObjectsByDistance(TargetInfo[] objects)
        {
            var newObjects = objects.OrderBy(a => Vector3.Distance(TransformPivot.position, a.target.transform.position)).ToArray();
            return newObjects;
        }


        /// <summary>
        /// Сортировка по углу, начиная с самых маленьких.
        /// </summary>
        /// <param name="objects">Сортируемые объекты.</param>
        TargetInfo[] SortObjectsByAngle(TargetInfo[] objects)
        {
            // Uses the same angle measure as the filter, smallest angle first.
            var newObjects = objects.OrderBy(a => Quaternion.Angle(TransformPivot.rotation, Quaternion.LookRotation(a.target.transform.position - TransformPivot.position))).ToArray();
            return newObjects;
        }


        #region I_Angle

        /// <summary>
        /// Возвращает направление в виде единичного вектора.
        /// </summary>
        public Vector3 GetDirectionAngle()
        {
            // The pivot's forward axis expressed in world space.
            return TransformPivot.TransformDirection(Vector3.forward) ;
        }

        /// <summary>
        /// Возвращает длину области. 
        /// </summary>
        public float GetLengthAngle()
        {
            return maxDistance;
        }

        /// <summary>
        /// Возвращает угол области.
        /// </summary>
        public float GetAngle()
        {
            return maxAngle;
        }

        /// <summary>
        /// Возвращает позицию сферы в мировых координатах.
        /// </summary>
        public Vector3 GetPosition()
        {
            return TransformPivot.position;
        }
        #endregion

        #region I_Sphere
        /// <summary>
        /// I_Sphere reports the same pivot position and maxDistance that the search itself uses.
        /// </summary>
        public Vector3 Position { get { return TransformPivot.position; } }
        public float Radius { get { return maxDistance; } }
        #endregion

    }
}
