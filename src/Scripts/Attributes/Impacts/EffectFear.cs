/*
 * Makes the target flee a source object until it is at least safeDistance away or the source is
 * gone. Enter and a successful Upgrade send the source to the target's ApplyFear; Exit and Cancel
 * send CancelFear. Upgrade switches to an incoming fear whose source is closer than the current
 * one.
 */
using UnityEngine;

    namespace Impacts
    {
        public class EffectFear : EffectStateAbstract
        {
            private GameObject sourceFear;
            private float safeDistance;

            protected override bool isCompleteWork
            {
                get
                {
                    // Unity's null check is also true for a destroyed source, so losing the source
                    // ends the effect.
                    if (sourceFear != null)
                    {
                        float distance = Vector3.Distance(target.transform.position, sourceFear.transform.position);
                        return (distance >= safeDistance);
                    }
                    else
                        return true;
                }
                set
                {
                }
            }

            public EffectFear(GameObject _sourceFear, float _safeDistance, GameObject _target) : base(_target)
            {
                sourceFear = _sourceFear;
                safeDistance = _safeDistance;
            }

            public override NamesMetodImpactToEnemy nameTargetMetod => NamesMetodImpactToEnemy.ApplyFear;

            public override void Enter()
            {
                target.SendMessage(nameTargetMetod.ToString(), sourceFear);
            }

            protected override void Exit()
            {
                base.Exit();
                SendCommandExitFromState();
            }

            public override void Upgrade(ImpactBase _additionalEffect)
            {
                var impact = _additionalEffect as EffectFear;
                // Example: the current source is 8 away and the new one 3, so the new source and
                // its safe distance are taken and resent. At 10 away, the incoming fear is
                // ignored.
                float distanceNewFear = Vector3.Distance(impact.target.transform.position, impact.sourceFear.transform.position);
                float distanceOldFear = Vector3.Distance(target.transform.position, sourceFear.transform.position);
                if (distanceNewFear < distanceOldFear)
                {
                    this.sourceFear = impact.sourceFear;
                    this.safeDistance = impact.safeDistance;
                    target.SendMessage(nameTargetMetod.ToString(), sourceFear);
                }
            }

            public override void Cancel()
            {
                // Unlike Exit, Cancel does not fire OnCompleteWork.
                SendCommandExitFromState();
            }
            private void SendCommandExitFromState()
            {
                target.SendMessage(NamesMetodImpactToEnemy.CancelFear.ToString());
            }
        }
    }
