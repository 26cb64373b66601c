/*
 * Launches the target through its IReceivedImpactFly with a force vector, passing Exit as the
 * callback. The effect then ends when the receiver calls Exit, which fires OnCompleteWork.
 */
using UnityEngine;

    namespace Impacts
    {
        [System.Serializable]
        public class EffectFly : EffectStateAbstract
        {
            private IReceivedImpactFly iReceivedImpactFly;
            private Vector3 vectorForce;

            public EffectFly(GameObject _target, Vector3 newVectorForce) : base(_target)
            {
                vectorForce = newVectorForce;
                // When no receiver is found, the warning is logged and the effect finishes on its
                // first Update.
                iReceivedImpactFly = Torvalio.ExtensionGameObject.GetInterface<IReceivedImpactFly>(_target);
                if (iReceivedImpactFly == null)
                {
                    Debug.LogWarning($"у цели ({_target.name}) не реализован необходимый интерфейс(IReceivedImpactFly), эффект невозможно применить");
                    return;
                }
            }

            protected override bool isCompleteWork
            {
                get
                {
                    // Completion comes only from a missing receiver; otherwise the receiver
                    // decides when to finish by calling back.
                    return iReceivedImpactFly == null;
                }
                set
                {
                }
            }

            public override NamesMetodImpactToEnemy nameTargetMetod => NamesMetodImpactToEnemy.ApplyFly;

            public override TypeImpactBehaviour typeImpactBehaviour => TypeImpactBehaviour.ImpactEffectState;

            public override void Enter()
            {
                if (iReceivedImpactFly != null)
                    iReceivedImpactFly.ApplyFly(vectorForce, Exit);
            }

            public override void Upgrade(ImpactBase additionalEffect)
            {
                // Re-launches with this effect's own force; the incoming effect's vector is not
                // used.
                if (iReceivedImpactFly != null)
                    iReceivedImpactFly.ApplyFly(vectorForce, Exit);
            }

            /// <summary>
            /// Cancel does nothing, so a flight in progress keeps going until the receiver calls
            /// back.
            /// </summary>
            public override void Cancel()
            {
            }

            protected override void Exit()
            {
                base.Exit();
            }
        }
    }
