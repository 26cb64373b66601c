/*
 * Abstract base of every impact. It holds the target GameObject and requires each subclass to
 * state its identifier, its handling kind, and what Enter does.
 */
using UnityEngine;
using System;
using Torvalio;

namespace Impacts
{
    [Serializable]
    public abstract class ImpactBase
    {
        [HideInInspector]
        public GameObject target;

        public ImpactBase(GameObject _targetImpact)
        {
            target = _targetImpact;
        }

        /// <summary>
        /// Receivers use this identifier to look up ignore flags, to sort impacts into good and
        /// bad, and to match effects for upgrade or conversion.
        /// </summary>
        public abstract NamesMetodImpactToEnemy nameTargetMetod { get; }

        public abstract void Enter();

        /// <summary>
        /// Chooses the branch in ImpactReceived: ImpactAction runs Enter at once, while the state
        /// and parameter kinds are kept and updated over time.
        /// </summary>
        public abstract TypeImpactBehaviour typeImpactBehaviour { get; }
    }
}
