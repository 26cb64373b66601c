/*
 * Registers its object as an Item in ObjectsOfScene at Start, recording the item type set in the
 * Inspector, and removes the record again when the object is destroyed.
 */
using UnityEngine;


namespace Torvalio.RegistrGameObjects
{
    public class RegistryItem : RegistryGameObject
    {
        [SerializeField] TypeBehaviourItem type;



        protected override ObjectInfo newRegistredObject
        {
            get
            {
                return new ItemInfo(gameObject, type);
            }
        }

        protected override TypeGameContent typeGameObject
        {
            get
            {
                return TypeGameContent.Item;
            }
        }
    }
}
