/*
 * Registers its object as a GnomeEnemy in ObjectsOfScene at Start, recording the gnome type set in
 * the Inspector, and removes the record again when the object is destroyed.
 */
using UnityEngine;


namespace Torvalio.RegistrGameObjects
{
    public class RegistryEnemy : RegistryGameObject
    {
        [SerializeField] TypeBehaviourGnomes type;

        protected override ObjectInfo newRegistredObject
        {
            get
            {
                return new EnemyInfo(gameObject, type);
            }
        }

        protected override TypeGameContent typeGameObject
        {
            get
            {
                return TypeGameContent.GnomeEnemy;
            }
        }


    }
}
