/*
 * A receiver that accepts only a listed set of impact identifiers and turns each of them into one
 * configured hit-point change. After any accepted impact it refuses everything for a period of
 * game time. Each impact's own behaviour and values are ignored, and only its identifier and
 * target are used.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Impacts
{
    public class ImpactReceivedKing : ImpactReceivedBase
    {
        /// <summary>
        /// Set by an accepted impact and cleared by Update once timePassed reaches
        /// timeIgnoreImpact.
        /// </summary>
        bool isIgnoreDamage = false;
        float timePassed = 0;
        [Tooltip("Подставное воздействие - если обьект получает воздействие, то оно будет заменено на это")]
        [SerializeField]
        private EffectChangeCurrentHp overrideImpact;
        [Tooltip("Поддерживаемые воздействия - это список воздействий которые могут быть конвертированы в <<подставное воздействие>>, остальные будут проигнорированы")]
        [SerializeField]
        private NamesMetodImpactToEnemy[] supportImpacts;
        [Tooltip("Время неуязвимости.После получения урона король становится неуязвим к любым атакам на некоторое время")]
        [SerializeField]
        private float timeIgnoreImpact = 1;

        protected override bool TryApplyImpact(ImpactBase impact)
        {
            // During invulnerability even supported impacts are refused, and the timer is not
            // restarted.
            if (isIgnoreDamage == true) return false;

            if (supportImpacts.Contains(impact.nameTargetMetod))
            {
                // The incoming impact's target receives the configured change, not necessarily
                // this component's object. Resistances are not applied here.
                overrideImpact.target = impact.target;
                overrideImpact.Enter();
                isIgnoreDamage = true;
                // Restarts the window. With timeIgnoreImpact 1 and frames of 0.4 s, impacts are
                // accepted again on the third frame, when timePassed reaches 1.2.
                timePassed = 0;
                return true;
            }
            else
            {
                Debug.Log("Воздействие было проигнорировано по причине - применяемого воздействия (" + impact.nameTargetMetod + ") нет в поддерживаемых типах");
                return false;
            }
           
        }

        protected override void Update()
        {
            base.Update();
            if (isIgnoreDamage)
            {
                // Counts game time from PauseManager, so the invulnerability window does not run
                // down while that time is paused.
                timePassed += PauseManager.DeltaTime(TypeTime.GameTime);
                if (timePassed >= timeIgnoreImpact)
                {
                    isIgnoreDamage = false;
                }
            }

        }
    }
}
