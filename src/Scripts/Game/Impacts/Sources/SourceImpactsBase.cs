/*
 * Base for impact sources. ApplyImpactToTargets sends the subclass's effect to each target's
 * ImpactReceivedBase, then spawns particle effects at the targets or at the source. The effekt
 * getter is read once per target after currentTarget is set, so subclasses build their effect from
 * that target. When timeFx is above zero, spawned effects are kept in a list, and a coroutine
 * turns their emission off after timeFx of game time. Repeated hits restart that wait without
 * spawning more, and destroying the source stops them early.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

/// <summary>
/// Управляет воздействием, вместе с ним отображает эффекты, для расширения необходимо написать Effekt,м для создания направленного удара необходимо написать SourceRagDool
/// </summary>
namespace Impacts
{
    public abstract class SourceImpactsBase : ActionToTargetsBase
    {
        /// <summary>
        /// если true, эффект создается на цели, иначе на источнике
        /// </summary>
        [SerializeField, Tooltip("Если выбрано - эффект создается в позиции цели воздействия, иначе в позиции источника воздействия")]
        bool makeFxOnTargets = true;
        /// <summary>
        /// если true, эффект закрепляется за источником/целью воздействия
        /// </summary>
        [SerializeField, Tooltip("Если выбрано - эффект будет закреплен целью/источником и следовать за ним")]
        bool attachFx = false;
        /// <summary>
        /// время действия определенного эффекта.
        /// </summary>
        [SerializeField, Tooltip("Время действия эффекта, если равно нулю, то время эффекта не изменится, иначе еффект будет работать заданное время и затем отключится")]
        float timeFx;
        private float timeFxPassed = 0;
        /// <summary>
        /// Позиция эффекта относительно источника или цели. 
        /// </summary>
        [SerializeField]
        private Vector3 replaceFx = new Vector3(0, 1.5f, 0);
        /// <summary>
        /// тип эффекта после воздействия, хранится в массиве.
        /// </summary>
        [SerializeField]
        private TypeParticleSystem typeFxAfterApplyImpact;

        /// <summary>
        /// Effects still emitting from the current timed run; while it is empty, the next hit
        /// spawns new ones.
        /// </summary>
        List<FxGroup> fxInstances = new List<FxGroup>();

        private bool fxInstancesEmission
        {
            set
            {
                for (int i = 0; i < fxInstances.Count; i++)
                    fxInstances[i].SetEmission(value);
            }
        }
        [SerializeField]
        private bool useShakeCam;
        [SerializeField]
        private TypePowerShake powerShakeCam;

        /// <summary>
        /// Set by SendImpact before each read of effekt; subclasses read target and powerCoeff from
        /// it.
        /// </summary>
        protected TargetInfo currentTarget;
        protected virtual ImpactBase effekt { get; set; }
        protected virtual void Awake()
        {
            fxInstances = new List<FxGroup>();
        }

        protected virtual void Update()
        {
            timeFxPassed += Time.deltaTime;
        }

        protected virtual void OnDestroy()
        {
            TryDisabledFx();
        }

        private void TryDisabledFx()
        {
            // Untimed effects are not tracked, so there is nothing to stop for them.
            if (timeFx > 0)
            {
                fxInstancesEmission = false;
                StopAllCoroutines();
            }
        }

        public event System.Action OnApplyImpact;

        /// <summary>
        /// ударить цель
        /// </summary>
        public override bool ApplyImpactToTargets(params TargetInfo[] targets)
        {
            if (useShakeCam)
                CameraShake.Shake(powerShakeCam);

            // Count() walks the whole sequence, so every non-null target gets the impact even
            // after one succeeds. Success means at least one receiver accepted it, and a null
            // array gives false.
            bool success = targets == null ? false : targets
                          .Where(a => a != null && SendImpact(a)).Count() > 0;

            // Effects are spawned whether or not any impact landed.
            TryMakeFxs(targets);

            if (success)
            {
                SetTargets(targets);
                if (OnApplyImpact != null)
                    OnApplyImpact();
            }
            return success;
        }

        /// <summary>
        /// проверяет и создает эффекты у цели или источнике.
        /// </summary>
        protected void TryMakeFxs(params TargetInfo[] _targets)
        {
            if (timeFx > 0)
            {
                // Restarting the coroutine on each hit extends the emission window: with timeFx 2,
                // hits at 0 and 1.5 keep effects running until 3.5.
                StopAllCoroutines();
                StartCoroutine(ProgrammWaitFx());
                if (fxInstances.Count == 0)
                    MakeFxs(_targets);
            }
            else MakeFxs(_targets);
        }

        private void MakeFxs(TargetInfo[] _targets)
        {
            if (makeFxOnTargets)
            {
                // A null array is treated as empty, and null entries are skipped.
                foreach (var target in (_targets ?? new TargetInfo[0]).Where(a => a != null))
                    MakeOneFx(target.target.transform.position, target.target.transform);
            }
            else MakeOneFx(transform.position);
        }

        private void MakeOneFx(Vector3 pos)
        {
            MakeOneFx(pos, null);
        }

        private void MakeOneFx(Vector3 pos, Transform targetTransform)
        {
            // An effect is parented only when attachFx is set and a target transform is given, so
            // source-side effects are never parented.
            Transform parentOfFx = attachFx ? targetTransform : null;
            if (timeFx > 0)
            {
                FxGroup fxinstance = BuilderFXAsPool.MakeByType
                         (typeFxAfterApplyImpact, pos + replaceFx, transform.rotation, parentOfFx, replaceFx);
                fxInstances.Add(fxinstance);
                // If the returned group is not playing, emission is switched on explicitly.
                if (!fxinstance.isPlayning())
                    fxinstance.SetEmission(true);
            }
            else
            {
                FxGroup fxinstance = BuilderFXAsPool.MakeByType
                        (typeFxAfterApplyImpact, pos + replaceFx, transform.rotation, parentOfFx, replaceFx);
            }
        }

        private bool SendImpact(TargetInfo target)
        {
            currentTarget = target;
            // A target without a receiver component counts as failed.
            ImpactReceivedBase impactReseiver = currentTarget.target.GetComponent<ImpactReceivedBase>();
            return impactReseiver != null && impactReseiver.ApplyImpacts(effekt);
        }

        private IEnumerator ProgrammWaitFx()
        {
            // Waits for timeFx on the GameTime clock, then stops emission and forgets the
            // instances.
            yield return new MyYield(timeFx, TypeTime.GameTime);
            fxInstancesEmission = false;
            fxInstances.Clear();
        }
    }
}
