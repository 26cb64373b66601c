/*
 * Scene-wide registry of game objects grouped by content type, with a second set of groups holding
 * records of destroyed objects. Registry components call the static Add and Remove, and Remove
 * moves a record from the live group to the destroyed one. Static queries filter a group's records
 * by behaviour type and, optionally, by state. Both sets of groups are emptied when any scene
 * unloads. Every static member reaches the instance through SingleTone, which searches the scene
 * on first use if Awake has not yet set it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


namespace Torvalio.RegistrGameObjects
{
    public class ObjectsOfScene : MonoBehaviour
    {





        static ObjectsOfScene singleTone;
        public static ObjectsOfScene SingleTone
        {
            get
            {
                Init();
                return singleTone;
            }
            set
            {
                singleTone = value;
            }
        }

        /// <summary>
        /// An ObjectsOfScene must be active in the scene before the static members are used;
        /// otherwise this lookup yields null.
        /// </summary>
        internal static void Init()
        {
            if (singleTone == null)
                singleTone = Transform.FindObjectOfType<ObjectsOfScene>();
        }







        // Данные об объектах на текущей сцене // first key type object
        Dictionary<TypeGameContent, RegistrGameObjectsGroup> dictRegistredObjects;




        RegistrGameObjectsGroup items = new RegistrGameObjectsGroup();
        RegistrGameObjectsGroup jellys = new RegistrGameObjectsGroup();
        RegistrGameObjectsGroup gnomes = new RegistrGameObjectsGroup();
        RegistrGameObjectsGroup mechanism = new RegistrGameObjectsGroup();
        RegistrGameObjectsGroup bosses = new RegistrGameObjectsGroup();

        Dictionary<TypeGameContent, RegistrGameObjectsGroup> dictRegistredDestroyedObjects;

         RegistrGameObjectsGroup itemsDestroyed = new RegistrGameObjectsGroup();
         RegistrGameObjectsGroup jellysDestroyed = new RegistrGameObjectsGroup();
         RegistrGameObjectsGroup gnomesDestroyed = new RegistrGameObjectsGroup();
         RegistrGameObjectsGroup mechanismDestroyed = new RegistrGameObjectsGroup();
         RegistrGameObjectsGroup bossesDestroyed = new RegistrGameObjectsGroup();


        void Awake()
        {
            // Registering the instance here lets later Init calls skip the scene search.
            SingleTone = this;


            // Every content type queried through the static methods needs a key in both
            // dictionaries; an unknown type makes the indexer throw KeyNotFoundException.
            dictRegistredObjects = new Dictionary<TypeGameContent, RegistrGameObjectsGroup>();
            dictRegistredObjects.Add(TypeGameContent.Jelly, jellys);
            dictRegistredObjects.Add(TypeGameContent.GnomeEnemy, gnomes);


            dictRegistredObjects.Add(TypeGameContent.Mechanism, mechanism);
            dictRegistredObjects.Add(TypeGameContent.Item, items);
            dictRegistredObjects.Add(TypeGameContent.Boss, bosses);


            dictRegistredDestroyedObjects = new Dictionary<TypeGameContent, RegistrGameObjectsGroup>();
            dictRegistredDestroyedObjects.Add(TypeGameContent.Jelly, jellysDestroyed);
            dictRegistredDestroyedObjects.Add(TypeGameContent.GnomeEnemy, gnomesDestroyed);


            dictRegistredDestroyedObjects.Add(TypeGameContent.Mechanism, mechanismDestroyed);
            dictRegistredDestroyedObjects.Add(TypeGameContent.Item, itemsDestroyed);
            dictRegistredDestroyedObjects.Add(TypeGameContent.Boss, bossesDestroyed);


            // connect events called methodes
            UnityEngine.SceneManagement.SceneManager.sceneUnloaded += OnSceneUnLoaded;
        }
        /// <summary>
        /// Clearing goes through RegistrGameObjectsGroup.Clear, which raises no unregister events.
        /// </summary>
        void Clear()
        {
            foreach (var keyListObj in dictRegistredObjects.Values)
            {
                keyListObj.Clear();
            }


            foreach (var keyListObj in dictRegistredDestroyedObjects.Values)
            {
                keyListObj.Clear();
            }
        }
        void OnSceneUnLoaded(UnityEngine.SceneManagement.Scene arg0)
        {
            Clear();

        }





        public static void Add(ObjectInfo item, TypeGameContent type)
        {
            RegistrGameObjectsGroup group = SingleTone.dictRegistredObjects[type];
            group.Add(item);
        }

        public static void Remove(ObjectInfo item, TypeGameContent type)
        {
            RegistrGameObjectsGroup group = SingleTone.dictRegistredObjects[type];
            group.Remove(item);

            // The record is added to the destroyed group whether or not the live group held it, so
            // the destroyed count grows by one on every removal.
            RegistrGameObjectsGroup groupDestroyed = SingleTone.dictRegistredDestroyedObjects[type];
            groupDestroyed.Add(item);
        }

        /// <summary>
        /// Returns a copy of the chosen group's records; changing the array does not affect the
        /// registry.
        /// </summary>
        public static ObjectInfo[] GetObjectsByType(TypeGameContent type, bool isDestroyedObj = false)
        {
            return isDestroyedObj ? SingleTone.dictRegistredDestroyedObjects[type].GetAllObjects() : SingleTone.dictRegistredObjects[type].GetAllObjects();
        }

        /// <summary>
        /// Hands out the live group itself, so callers can subscribe to its register and unregister
        /// events.
        /// </summary>
        public static RegistrGameObjectsGroup GetRegustrGroupByType(TypeGameContent type)
        {
            return SingleTone.dictRegistredObjects[type];

        }

        static ObjectInfo[] GetObjectsByType<T1, T2>(TypeGameContent type, T1[] _typesBehaviour, T2[] _typesState)
        {
            // Boxing the filter values lets Contains compare them through Equals with the boxed
            // typeBehaviour and typeState, which matches enums by type and value.
            var _typesBehaviourAsObject = _typesBehaviour.Cast<object>().ToArray();
            var _typesStateAsObject = _typesState.Cast<object>().ToArray();


            var group = SingleTone.dictRegistredObjects[type];



            var objects = group.GetAllObjects();


            // Example: filtering Items by Detail and inWorkShop keeps a record only if its
            // typeBehaviour is Detail and its current StateItem is inWorkShop; an empty filter
            // array keeps nothing.
            objects = objects.Where(a => _typesBehaviourAsObject.Contains(a.typeBehaviour)).ToArray();

            objects = objects.Where(a => _typesStateAsObject.Contains(a.typeState)).ToArray();

            return objects;
        }

        public static ObjectInfo[] GetObjectsByType<T1>(TypeGameContent type, T1[] _typesBehaviour, bool isDestroyedObj = false)
        {
            var _typesBehaviourAsObject = _typesBehaviour.Cast<object>().ToArray();


            var group = isDestroyedObj ? SingleTone.dictRegistredDestroyedObjects[type] : SingleTone.dictRegistredObjects[type];


            var objects = group.GetAllObjects();


            objects = objects.Where(a => _typesBehaviourAsObject.Contains(a.typeBehaviour)).ToArray();

            return objects;
        }


        /// <summary>
        /// Counts every live Candy record whatever its state, since this overload filters by
        /// behaviour type only.
        /// </summary>
        public static int GetCountCandyOnLocation()
        {
            var objectsCandys = GetObjectsByType(TypeGameContent.Item,
            new TypeBehaviourItem[] { TypeBehaviourItem.Candy });
            return objectsCandys.Length;
        }


        public static int GetCountDetailsInWorkshop()
        {
            var objectsDetails = GetObjectsByType(TypeGameContent.Item,
            new TypeBehaviourItem[] { TypeBehaviourItem.Detail }, new StateItem[] { StateItem.inWorkShop });
            return objectsDetails.Count();
        }


        public static int GetCountDetailsInLocation()
        {
            var objectsDetails = GetObjectsByType(TypeGameContent.Item,
            new TypeBehaviourItem[] { TypeBehaviourItem.Detail }, new StateItem[] {  StateItem.onLocation });
            return objectsDetails.Count();
        }


        /// <summary>
        /// Passing true selects the destroyed group, so this counts Candy records removed since the
        /// last scene unload.
        /// </summary>
        public static int GetCountDestroyedCandys()
        {
            //destroyed objects
            var objectsCandyDestroyed = GetObjectsByType(
                TypeGameContent.Item,
                new TypeBehaviourItem[] { TypeBehaviourItem.Candy },
            true);

            return objectsCandyDestroyed.Length;
        }

    }
}
