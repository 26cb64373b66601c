/*
 * Registers its object as a Jelly in ObjectsOfScene at Start, recording the jelly type set in the
 * Inspector, and removes the record again when the object is destroyed.
 */
using UnityEngine;


namespace Torvalio.RegistrGameObjects
{
    public class RegistryJelly : RegistryGameObject
    {
        [SerializeField] TypeBehaviourJelly type;



        protected override ObjectInfo newRegistredObject
        {
            get
            {
                return new JellyInfo(gameObject, type);
            }
        }

        protected override TypeGameContent typeGameObject
        {
            get
            {
                return TypeGameContent.Jelly;
            }
        }


    }
}
