/*
 * Registry record for a mechanism, holding its TypeBehaviourMechanism. Unlike the other records,
 * it keeps no component reference and looks up IMechanismState on the object at every State read.
 */
using System;
using UnityEngine;


namespace Torvalio.RegistrGameObjects
{
    public class MechanismInfo : ObjectInfo
    {
        public TypeBehaviourMechanism type;

        public MechanismInfo(GameObject _obj, TypeBehaviourMechanism _type) : base(_obj)
        {
            type = _type;

        }

        public override object typeBehaviour
        {
            get
            {
                return type;
            }
        }

        public override object typeState
        {
            get
            {
                return State;
            }
        }
        public MechanismState State
        {
            get
            {
                try
                {
                    // Any exception from the lookup or the read is logged and reported as
                    // ReadyForAttack, so state filters still get a value.
                    return obj.GetInterface<IMechanismState>().State;
                }
                catch (Exception)
                {
                    Debug.LogError("GetInterface<IMechanismState>() failed. Must implement an interface in one of the components attached to the object. ");
                    return MechanismState.ReadyForAttack;
                }

            }
        }
    }
}
