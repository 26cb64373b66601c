/*
 * Registers its object as a Boss in ObjectsOfScene at Start, recording the boss type set in the
 * Inspector, and removes the record again when the object is destroyed.
 */
using UnityEngine;


namespace Torvalio.RegistrGameObjects
{
    public class RegistryBoss : RegistryGameObject
    {
        [SerializeField] TypeBehaviourBoss type;

        protected override ObjectInfo newRegistredObject
        {
            get
            {
                return new BossInfo(gameObject, type);
            }
        }

        protected override TypeGameContent typeGameObject
        {
            get
            {
                return TypeGameContent.Boss;
            }
        }


    }
}
