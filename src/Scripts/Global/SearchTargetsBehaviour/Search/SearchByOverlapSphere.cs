/*
 * Collects every collider within maxDistance of the pivot on the chosen layers and turns their
 * game objects into targets, so the base class can give them power values by distance and angle.
 */
namespace SearchTargets
{
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Стратегия поиска объектов, используя Physics.OverlapSphere.
    /// </summary>
    [AddComponentMenu("Torvalio/SearchObjects/OverlapSphere")]
    public class SearchByOverlapSphere : SearchBase
    {
        [SerializeField]
        private LayerMask mask;

        protected override TargetInfo[] FindTargets()
        {
            var colliders = Physics.OverlapSphere(TransformPivot.position, maxDistance, mask);
            var gameObjects = colliders.Select(a => a.gameObject).ToArray(); // получение gameObject из коллайдера
            return SelectTargetInfoFromGameObject(gameObjects);
        }
    }

}
