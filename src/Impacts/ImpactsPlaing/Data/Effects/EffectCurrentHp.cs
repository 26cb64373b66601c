/*
 * A one-shot change to the target's current hit points. The sign of the amount decides whether
 * receivers see it as damage or heal, and an optional damage type selects a resistance.
 */
using UnityEngine;
using System;

namespace Impacts
{
    [Serializable]
    public class EffectChangeCurrentHp : ImpactBase
    {
        public TypeDamage typeDamage;
        /// <summary>
        /// Negative means damage and positive means healing. ImpactReceived may scale this field in
        /// place by a resistance before Enter runs.
        /// </summary>
        public float valueChangeHp = 10;

        public EffectChangeCurrentHp(GameObject _target, float _valueChangeHp, TypeDamage newTypeDamage = TypeDamage.none) : base(_target)
        {
            valueChangeHp = _valueChangeHp;
            typeDamage = newTypeDamage;
        }

        public override TypeImpactBehaviour typeImpactBehaviour => TypeImpactBehaviour.ImpactAction;

        public override NamesMetodImpactToEnemy nameTargetMetod {
            get
            {
                // Zero counts as heal. For example, -10 gives ApplyDamage while 0 or 5 gives
                // ApplyHeal, so the matching ignore flag and good/bad list apply.
                if (valueChangeHp < 0)
                {
                    return NamesMetodImpactToEnemy.ApplyDamage;
                }
                else
                {
                    return NamesMetodImpactToEnemy.ApplyHeal;
                }
            }
        }

        public override void Enter()
        {
            // The message name is fixed and does not depend on nameTargetMetod, so damage and heal
            // reach the same handler and differ only by the sign of the value.
            target.SendMessage("ApplyChangeHp", valueChangeHp);
        }
    }
}
