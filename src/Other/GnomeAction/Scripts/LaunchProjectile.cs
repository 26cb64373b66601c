/*
 * On success, spawns a homing projectile at pivotShot aimed at the current target before reporting
 * back.
 */
using UnityEngine;

namespace GameAction
{
    [AddComponentMenu("Torvalio/Action/LaunchProjectile")]
    public class LaunchProjectile : ToTarget
    {
        [SerializeField]
        ProjectileHoming projectilePrefab;
        [SerializeField]
        Transform pivotShot;

        protected override void ReturnSuccessAction()
        {
            var instanceProjectile = Instantiate(projectilePrefab,pivotShot.position,pivotShot.rotation);
            // Target is read before the base call reports success.
            instanceProjectile.Setup(Target);

            base.ReturnSuccessAction();
        }
    }
}
