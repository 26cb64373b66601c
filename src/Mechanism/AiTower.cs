/*
 * Base behaviour for towers that aim at a target and then act. While the tower is ReadyForAttack,
 * each Fixed_Update picks the first candidate from strategySearchTargets that has a clear line of
 * sight and hands it to baseTransformBehaviour. That behaviour turns the tower and calls back into
 * TryAttack, which attacks only if the target still exists, the turn has finished and sight is
 * still clear. Subclasses supply what Attack does.
 */
using UnityEngine;

using Torvalio;
using SearchTargets;
using System.Linq;
using Impacts;

namespace Mechanism
{
    [RequireComponent(typeof(ImpactReceivedBase))]
    public abstract class AiTower : MechanismBase
    {
        [SerializeField]
        bool rotateInAttack;
        [SerializeField]
        SearchByType strategySearchTargets;
        [SerializeField]
        protected TransformTask baseTransformBehaviour;
        [SerializeField]
        LayerMask maskRayLookTargets;
        protected GameObject target;

        protected override void Fixed_Update()
        {
            base.Fixed_Update();
            // With rotateInAttack set, the tower re-aims at the target on every tick during
            // Attack.
            if (State == MechanismState.Attack && rotateInAttack && target != null)
            {
                baseTransformBehaviour.Setup(target.transform);
            }

            // The state stays ReadyForAttack while the tower turns, so Setup is called again on
            // each tick with whichever candidate is first at that moment.
            if (State == MechanismState.ReadyForAttack)
            {
                SearchTarget();
            }
        }

        protected override void ApplyDefautState()
        {
            base.ApplyDefautState();
            State = MechanismState.ReadyForAttack;
        }
        
        protected virtual void TryAttack ()
        {
            if(ChekRelevantTarget())
            {
                Attack();
            }
            else
            {
                State = MechanismState.ReadyForAttack;
            }
        }
        
        protected virtual void SearchTarget ()
        {
            RaycastHit hit;
            // A candidate is kept only when a ray from PivotShot toward it, limited to the
            // distance between them, hits nothing on maskRayLookTargets.
            GameObject[] currentObjectTarget = strategySearchTargets.Find().Select(a=>a.target).ToArray();
            // excute targets what target is behind from target in matix of physics
            currentObjectTarget = currentObjectTarget.Where (
                a => Physics.Raycast(new Ray (PivotShot.position, a.transform.position - PivotShot.position), out hit, 
                    Vector3.Distance(PivotShot.position, a.transform.position), maskRayLookTargets) == false
            ).ToArray (); 
            // With no visible candidate, target keeps its previous value and no turn is started.
            if (currentObjectTarget != null && currentObjectTarget.Length > 0)
            {
                target = currentObjectTarget[0];
                // rotate tower and commit shot
                baseTransformBehaviour.Setup(target.transform, OnCompleteRotate);
            }
        }
        
        void OnCompleteRotate()
        {
            TryAttack();
        }
        
        protected virtual bool ChekRelevantTarget ()
        {
            RaycastHit hit;
            bool isTargetNotBehinObstiacle = target != null && Physics.Raycast(new Ray (PivotShot.position, target.transform.position - PivotShot.position), out hit, 
                    Vector3.Distance(PivotShot.position, target.transform.position), maskRayLookTargets) == false;
            // The sight test from SearchTarget is repeated after the turn, and conditionOnComplete
            // must also report that the turn finished.
            return target != null && baseTransformBehaviour.conditionOnComplete && isTargetNotBehinObstiacle;
        }
        
        protected override void ApplyPauseToBehaviour()
        {
            base.ApplyPauseToBehaviour();
            // When the tower is paused, only an enabled TransformTask is cancelled.
            if (baseTransformBehaviour.enabled)
            {
                baseTransformBehaviour.Cancel();
            }
        }
    }
}
