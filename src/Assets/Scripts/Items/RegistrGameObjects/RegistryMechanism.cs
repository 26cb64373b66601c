/*
 * Registers its object as a Mechanism in ObjectsOfScene at Start, recording the mechanism type set
 * in the Inspector, and removes the record again when the object is destroyed.
 */
using UnityEngine;


namespace Torvalio.RegistrGameObjects
{
    public class RegistryMechanism : RegistryGameObject
    {
        [SerializeField] TypeBehaviourMechanism type;



        protected override ObjectInfo newRegistredObject
        {
            get
            {
                return new MechanismInfo(gameObject, type);
            }
        }

        protected override TypeGameContent typeGameObject
        {
            get
            {
                return TypeGameContent.Mechanism;
            }
        }


    }
}
