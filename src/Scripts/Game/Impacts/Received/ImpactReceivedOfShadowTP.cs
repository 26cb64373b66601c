/*
 * A shadow receiver that dodges. Once its cooldown has run out on the game clock, any incoming
 * impact is replaced by a teleport to a free grid position near it, with an effect spawned at both
 * ends. While the cooldown is running, impacts fall through to the shadow handling.
 */
using UnityEngine;

/// <summary>
/// Управляет преобразовнием элементов урона стать тенью с телепортацией
/// </summary>
namespace Impacts
{
    [UnityEngine.AddComponentMenu("Torvalio/Impacts/Received/ForShadowTP")]
    public class ImpactReceivedOfShadowTP : ImpactReceivedOfShadow
    {
        [SerializeField]
        private TypeParticleSystem fx;
        [SerializeField]
        private Vector3 replaceFX = new Vector3(0, 0.7f, 0);
        [SerializeField]
        private float minDistanceTeleport = 3;
        [SerializeField]
        private float timeReloadAbility = 3;
        /// <summary>
        /// Starts far in the past, so the first impact after spawning can trigger a teleport.
        /// </summary>
        private  float timeLastUseAbility = -9999;

        private bool readyAbility
        {
            get { return currentTime >= timeLastUseAbility + timeReloadAbility; }
        }
        private float currentTime
        {
            get { return PauseManager.GetTime(TypeTime.GameTime); }
        }

        protected override bool TryApplyImpact(ImpactBase impact)
        {
            if (readyAbility)
            {
                TeleportToRandomPosition();
                return true;
            }
            else return base.TryApplyImpact(impact);
        }

        private void TeleportToRandomPosition()
        {
            Vector3 goalPos = GridSystem.i.GetFreeNearestPosition(minDistanceTeleport, transform.position);
            BuilderFXAsPool.MakeByType(fx, goalPos + replaceFX, Quaternion.identity);
            BuilderFXAsPool.MakeByType(fx, transform.position + replaceFX, Quaternion.identity);
            transform.position = goalPos;
            // Restarts the cooldown: with timeReloadAbility 3, a teleport at game time 10 blocks
            // the next one until 13.
            timeLastUseAbility = currentTime;
        }
    }
}
