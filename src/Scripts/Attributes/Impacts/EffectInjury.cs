/*
 * Timed effect that calls ApplyInjury on the target's IReceivedImpactMechanism at Enter and
 * ApplyRevertInjury on Exit or Cancel. Duration refreshes follow the ImpactSomeTimes rule.
 */
using UnityEngine;

    namespace Impacts
    {
        public class EffectInjury : ImpactSomeTimes
        {
            private IReceivedImpactMechanism iReceivedImpact;
            public EffectInjury(float _time, GameObject newTarget) : base(newTarget, _time)
            {
            }
            public override NamesMetodImpactToEnemy nameTargetMetod => NamesMetodImpactToEnemy.Injury;

            public override void Enter()
            {
                // The receiver is looked up only at Enter; if it is missing, the timer still runs
                // and the revert calls are skipped.
                iReceivedImpact = Torvalio.ExtensionGameObject.GetInterface<IReceivedImpactMechanism>(target);
                if (iReceivedImpact == null)
                {
                    Debug.LogWarning($"у цели ({target.name}) не реализован необходимый интерфейс(IReceivedImpactMechanism), эффект невозможно применить");
                    return;
                }
                iReceivedImpact.ApplyInjury();
            }
            protected override void Exit()
            {
                base.Exit();
                if (iReceivedImpact != null)
                    iReceivedImpact.ApplyRevertInjury();
            }
            /// <summary>
            /// Cancel reverts without firing OnCompleteWork.
            /// </summary>
            public override void Cancel() { if (iReceivedImpact != null) iReceivedImpact.ApplyRevertInjury(); }
        }
    }
