/*
 * Finds targets by game content category. Each entry of typesTarget picks a finder through the
 * dictionary built in Awake. The finder reads registered objects of that category, narrows them by
 * its behaviour and state lists, and leaves the result in the shared targetsObjects field.
 * FindTargets clears that field before each finder, collects what it leaves, drops this object
 * itself and passes the list to the base class for power values. If Awake has not run, the
 * dictionary is empty and every type is logged as missing.
 */
namespace SearchTargets
{
    using Torvalio;
    using Torvalio.RegistrGameObjects;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Стратегия поиска, основанная на типах объектов.
    /// </summary>
    [AddComponentMenu("Torvalio/SearchObjects/Type")]
    public class SearchByType : SearchBase
    {
        /// <summary>
        /// Categories searched, in this order; an empty array yields no targets.
        /// </summary>
        public TypeGameContent[] typesTarget = new TypeGameContent[0];

        // --

        public TypeBehaviourGnomes[] typesBehaviourGnomes = new TypeBehaviourGnomes[0];

        /// <summary>
        /// Behaviour and state lists act as filters for their category; an empty list, or one as
        /// long as the enum's name count, lets every object through.
        /// </summary>
        public GnomeState[] gnomeStates = new GnomeState[0];

        // --

        [HideInInspector] public TypeBehaviourMechanism[] typesBehaviourMechanism = new TypeBehaviourMechanism[0];

        /// <summary>
        /// Hidden from the default inspector, these public lists still serialize and filter their
        /// categories the same way as the gnome lists.
        /// </summary>
        [HideInInspector] public MechanismState[] mechanismStates = new MechanismState[0];

        [HideInInspector] public TypeBehaviourItem[] typesBehaviourItem = new TypeBehaviourItem[0];

        [HideInInspector] public StateItem[] itemsStates = new StateItem[0];

        [HideInInspector] public TypeBehaviourJelly[] typesBehaviourJelly = new TypeBehaviourJelly[0];

        [HideInInspector] public JellyState[] jellyStates = new JellyState[0];

        //--

        [HideInInspector] public TypeBehaviourBoss[] typesBehaviourBoss = new TypeBehaviourBoss[0];

        /// <summary>
        /// Bosses are filtered by state with the GnomeState enum.
        /// </summary>
        [HideInInspector] public GnomeState[] bossStates = new GnomeState[0];

        /// <summary>
        /// Базовый массив с найдеными объектами.
        /// </summary>
        GameObject[] targetsObjects;

        /// <summary>
        /// Словарь объектов, позволяющий сопоставить тип объекта с функцией поиска.
        /// </summary>
        Dictionary<TypeGameContent, Action> dictFindTarget = new Dictionary<TypeGameContent, Action>();

        protected override void Awake()
        {
            base.Awake();
            dictFindTarget = new Dictionary<TypeGameContent, Action>();
            dictFindTarget.Add(TypeGameContent.GnomeEnemy, FindGnomes);
            dictFindTarget.Add(TypeGameContent.Mechanism, FindMEchanisms);
            dictFindTarget.Add(TypeGameContent.Item, FindItems);
            dictFindTarget.Add(TypeGameContent.Jelly, FindJellys);
            dictFindTarget.Add(TypeGameContent.Boss, FindBosses);
        }

        protected override TargetInfo[] FindTargets()
        {
            targetsObjects = new GameObject[0];
            List<GameObject> totalTargets = new List<GameObject>();

            for(int i = 0; i < typesTarget.Length; i++)
            {
                TypeGameContent typeFindTarget = typesTarget[i];
                // Cleared so that a finder that leaves nothing, or a type missing from the
                // dictionary, does not add the previous category's objects a second time.
                targetsObjects = new GameObject[0];

                // Проверка на наличие типа в словаре.
                if (dictFindTarget.ContainsKey(typeFindTarget)) dictFindTarget[typeFindTarget]();
                else Debug.LogError("В словаре отсутствует тип - " + typeFindTarget.ToString());

                if (targetsObjects != null && targetsObjects.Length > 0) totalTargets.AddRange(targetsObjects);
                
            }

            // Исключаем сам объект.
            if (totalTargets.Contains(gameObject)) totalTargets.Remove(gameObject);

            // Stored back into the field, so after the call it holds the combined list rather than
            // the last category's objects.
            targetsObjects = totalTargets.ToArray();

            return SelectTargetInfoFromGameObject(targetsObjects);
        }
        //--

        void FindGnomes()
        {
            // Each finder repeats this pattern with its own category and its own pair of filter
            // lists.
            var targetObjects = ObjectsOfScene.GetObjectsByType(TypeGameContent.GnomeEnemy, false);

            targetObjects = FiltredTargetsGeneric(targetObjects, typesBehaviourGnomes, gnomeStates);

            targetsObjects = targetObjects.Select(a => a.obj).ToArray();
        }

        void FindMEchanisms()
        {
            var targetObjects = ObjectsOfScene.GetObjectsByType(TypeGameContent.Mechanism, false);

            targetObjects = FiltredTargetsGeneric(targetObjects, typesBehaviourMechanism, mechanismStates);

            targetsObjects = targetObjects.Select(a => a.obj).ToArray();
        }

        void FindItems()
        {
            var targetObjects = ObjectsOfScene.GetObjectsByType(TypeGameContent.Item, false);

            targetObjects = FiltredTargetsGeneric(targetObjects, typesBehaviourItem, itemsStates);

            targetsObjects = targetObjects.Select(a => a.obj).ToArray();
        }

        void FindJellys()
        {
            var targetObjects = ObjectsOfScene.GetObjectsByType(TypeGameContent.Jelly, false);

            targetObjects = FiltredTargetsGeneric(targetObjects, typesBehaviourJelly, jellyStates);

            targetsObjects = targetObjects.Select(a => a.obj).ToArray();
        }

        void FindBosses()
        {
            var targetObjects = ObjectsOfScene.GetObjectsByType(TypeGameContent.Boss, false);

            targetObjects = FiltredTargetsGeneric(targetObjects, typesBehaviourBoss, bossStates);

            targetsObjects = targetObjects.Select(a => a.obj).ToArray();
        }

        //--

        ObjectInfo[] FiltredTargetsGeneric<T1, T2>(ObjectInfo[] objects, T1[] _typesBehaviour, T2[] _typesState)
        {
            // Boxed so one generic method can compare values of any enum pair through Contains.
            var _typesBehaviourAsObject = _typesBehaviour.Cast<object>();
            var _typesStateAsObject = _typesState.Cast<object>();

            // Example: with three behaviour names, selecting two keeps only objects with those
            // two, while selecting none or all three skips the filter; the state filter below
            // follows the same rule.
            if (_typesBehaviourAsObject.Count() > 0 && _typesBehaviourAsObject.Count() != (Enum.GetNames(typeof(T1))).Length) objects = objects.Where(a => _typesBehaviourAsObject.Contains(a.typeBehaviour)).ToArray();
            if (_typesStateAsObject.Count() > 0 && _typesStateAsObject.Count() != (Enum.GetNames(typeof(T2))).Length) objects = objects.Where(a => _typesStateAsObject.Contains(a.typeState)).ToArray();

            return objects;
        }
    }
}
