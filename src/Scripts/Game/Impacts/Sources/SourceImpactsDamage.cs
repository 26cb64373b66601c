/*
 * An impact source that changes the current target's hp by a scaled amount of the chosen damage
 * type.
 */
using UnityEngine;

/// <summary>
/// наносит урон или лечит цель Регулируется текущее значание здоровья. ImpactMT = MineToTarget
/// </summary>
namespace Impacts
{
    [AddComponentMenu("Torvalio/Impacts/Sources/Damage_Heal")]
    public class SourceImpactsDamage : SourceImpactsBase
    {
        [SerializeField]
        private TypeDamage typeDamage;
        [SerializeField, UnityEngine.Serialization.FormerlySerializedAs("damage")]
        private float valueChangeHp = 1;
        private float currentDamage
        {
            get
            {
                // Scaled by target power and the inherited coefficient: valueChangeHp 10,
                // powerCoeff 0.5 and coefficient 2 give 10.
                return valueChangeHp * currentTarget.powerCoeff * coeffModifiationParametrs;
            }
        }

        protected override ImpactBase effekt
        {
            get
            {
                return new EffectChangeCurrentHp(currentTarget.target, currentDamage, typeDamage);
            }
            set { base.effekt = value; }
        }
    }
}
