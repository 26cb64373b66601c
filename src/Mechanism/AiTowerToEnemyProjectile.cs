/*
 * Tower that fires a homing projectile from PivotShot at the current target each time it attacks.
 */
using UnityEngine;

using SearchTargets;
namespace Mechanism
{
    public class AiTowerToEnemyProjectile : AiTower
    {
        [SerializeField]
        ProjectileHoming projectilePrefab;

        protected override void Attack()
        {
            base.Attack();
            var newProjectile = Instantiate(projectilePrefab, PivotShot.position, PivotShot.rotation);
            // *setup data being projectile
            newProjectile.Setup(target);
        }
    }
}
