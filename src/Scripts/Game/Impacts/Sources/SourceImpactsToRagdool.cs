/*
 * An impact source that launches the current target with a force vector. By default, the direction
 * comes from sourceDirection, which is pointed at each target as the effect is built. After Init
 * is called, the given vector is used instead for every later hit.
 */
using UnityEngine;

/// <summary>
/// Управляет эффектом поступления смертельного удара, преобразует в обьект "тряпку"
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/Fly")]
    public class SourceImpactsToRagdool : SourceImpactsBase
    {
        [SerializeField]
        DirectionSource sourceDirection;
        IDirection iDirection;

        [SerializeField]
        private float power = 500;
        private Vector3 vectorAddForce = Vector3.up;
        private float currentPower
        {
            get
            {
                // For example, power 500, powerCoeff 0.5 and coefficient 1 give a force of 250
                // along the direction.
                return power * currentTarget.powerCoeff * coeffModifiationParametrs;
            }
        }

        bool forceWasChangesDinamic;

        protected override ImpactBase effekt
        {
            get
            {
                Vector3 directionUp = vectorAddForce;
                if (!forceWasChangesDinamic)
                {
                    // The direction source is retargeted on each hit, so its Direction can depend
                    // on where that target stands.
                    sourceDirection.Target = currentTarget.target.transform;
                    directionUp = iDirection.Direction;
                }
                return new EffectFly(currentTarget.target, directionUp * currentPower);
            }
            set { base.effekt = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            if (sourceDirection != null)
            {
                if (sourceDirection is IDirection)
                    iDirection = sourceDirection;
                else { Debug.LogError("sourceDirection не реализует интерфейс IDirection, " + gameObject.name); return; }
                vectorAddForce = iDirection.Direction;
            }
            else Debug.LogWarning("не источника направления для толчка, это означает что клиент сам задает направление толчка, " + gameObject.name);
        }

        //то что используется враг для откиданя в машинах
        public void Init(Vector3 _velocity)
        {
            // Once set, this flag is never cleared, so this object keeps using the given vector
            // for all later hits.
            forceWasChangesDinamic = true;
            vectorAddForce = _velocity;
        }
    }
}
