/*
 * Base for components that accept impacts. ApplyImpacts tries each impact in turn through the
 * overridable TryApplyImpact, and the empty virtual lifecycle methods let subclasses hook Awake,
 * Update and OnDestroy. Context-menu commands apply test stun, shock, freeze and fly impacts to
 * the component's own object, either once or in endless coroutines.
 */
using Torvalio;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Impacts
{
    public abstract class ImpactReceivedBase : MonoBehaviour
    {
        [HideInInspector]
        public TypeDamage lastReceivedDamageType;

        protected virtual void Awake()
        {

        }

        protected virtual void Update()
        {

        }

        protected virtual void OnDestroy()
        {
        }

        public bool ApplyImpacts(params ImpactBase[] impacts)
        {
            // Count enumerates the whole sequence, so every impact is tried even after one has
            // succeeded. The result is true if at least one applied, and false for an empty array.
            int success = impacts.Where(a => (TryApplyImpact(a) == true)).Count();
            return success > 0;
        }

        /// <summary>
        /// Accepts everything by default. Subclasses replace it with their own filtering.
        /// </summary>
        protected virtual bool TryApplyImpact(ImpactBase impact)
        {
            return true;
        }


        [ContextMenu("ApplyStunTest")]
        protected void ApplyStunTest()
        {
            ApplyImpacts(new EffectsStun(0.5f, this.gameObject));
        }

        [ContextMenu("ApplyStunTestAvto")]
        protected void ApplyStunTestAvto()
        {
            StartCoroutine(ProgrammStun());
        }

        /// <summary>
        /// Applies a 0.5-second stun every 0.1 seconds with no end condition, so it keeps going
        /// until the coroutine is stopped or the object goes away.
        /// </summary>
        IEnumerator ProgrammStun()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.1f);
                ApplyStunTest();
            }
        }

        [ContextMenu("ApplyShokTest")]
        protected void ApplyShokTest()
        {
            ApplyImpacts(new EffectElectroShok(5.2f, this.gameObject));
        }

        [ContextMenu("ApplyShockTestAvto")]
        protected void ApplyShockTestAvto()
        {
            StartCoroutine(ProgrammShock());
        }

        /// <summary>
        /// Applies a 5.2-second shock at the end of every frame, with no end condition.
        /// </summary>
        IEnumerator ProgrammShock()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();
                ApplyShokTest();
            }
        }

        [ContextMenu("ApplyFreezTest")]
        protected void ApplyFreezTest()
        {
            ApplyImpacts(new EffectCaramellFreez(2, gameObject));
        }

        [ContextMenu("ApplyToRagdoolTest")]
        protected void ApplyToRagdoolTest()
        {
            ApplyImpacts(new EffectFly(this.gameObject, Vector3.zero));
        }

        [ContextMenu("Clear")]
        protected void Clear()
        {
            // Delegates to the virtual cancel, so what gets cleared depends on the subclass.
            CancelCurrentEffectState();
        }

        protected virtual void CancelCurrentEffectState()
        {

        }
    }

}
