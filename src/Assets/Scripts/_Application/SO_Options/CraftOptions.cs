/*
 * ScriptableObject listing workshop mechanism data and indexing it by TypeBehaviourMechanism. On
 * OnEnable the array is copied into a dictionary; repeated types are reported and skipped, and
 * enum values without an entry are listed in a warning. Each indexed entry is then initialised
 * with the shared BalanceMechanismsOptions. GetMechanismByType reads from that dictionary, logging
 * an error and returning null for unknown types.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CraftOptions", menuName = "SettingFiles/CraftMechanism")]
public class CraftOptions : ScriptableObject {
    [SerializeField] private BalanceMechanismsOptions mechanismOption;

    [SerializeField] public DataMechanismOfWorkshopInstanceScene[] mechanisms;
    
    private Dictionary<TypeBehaviourMechanism, DataMechanismOfWorkshopInstanceScene> dictionaryDataMechanismCraft = new Dictionary< TypeBehaviourMechanism, DataMechanismOfWorkshopInstanceScene>();

    private void OnEnable() {
        InitDictionary();
    }

    private void InitDictionary() {
        // Null guard so the loop below and later lookups work on an unassigned array.
        if(mechanisms == null) {
            mechanisms = new DataMechanismOfWorkshopInstanceScene[0];
        }
        dictionaryDataMechanismCraft = new Dictionary<TypeBehaviourMechanism, DataMechanismOfWorkshopInstanceScene>();
        for(int i = 0; i < mechanisms.Length; i++) {
            // Keeps the first entry for a repeated type; later duplicates are never indexed or
            // initialised.
            if(dictionaryDataMechanismCraft.ContainsKey(mechanisms[i].typeMechanism)) {
                Debug.LogError("елемент с ключем " + mechanisms[i].typeMechanism + " уже есть в словаре, что бы решить проблему нужно присвоить каждому елементу в массиве разные typeMechanism");
            } else {
                dictionaryDataMechanismCraft.Add(mechanisms[i].typeMechanism, mechanisms[i]);
            }
        }

        // Example: an enum with 5 names and 3 distinct indexed types makes the warning list the 2
        // absent ones.
        if(dictionaryDataMechanismCraft.Keys.Count <(System.Enum.GetNames(typeof(TypeBehaviourMechanism)).Count())) {
            var containsInDictionary = dictionaryDataMechanismCraft.Keys.Select(a => a).ToArray();

            var allBuildType =  System.Enum.GetValues(typeof(TypeBehaviourMechanism)).Cast<TypeBehaviourMechanism>().ToArray();

            var unContainsInDictionary = allBuildType.Where(a => !containsInDictionary.Contains(a)).ToArray();
            string[] types = unContainsInDictionary.Select(a => a.ToString()).ToArray();

            string names = string.Empty;
            foreach(var name in types) {
                // The built list keeps a trailing ", " after the last name.
                names = names + name + ", ";
            }
            Debug.LogWarning("не все типы механизмов были занесены в словарь механизмов. Нехватает следующих типов:" + names);
        }

        // Runs after indexing so every lookup returns an entry already initialised with
        // mechanismOption.
        foreach(var packMech in dictionaryDataMechanismCraft) {
            packMech.Value.Init(mechanismOption);
        }


    }

    private void OnDisable() {


    }


    public DataMechanismOfWorkshopInstanceScene GetMechanismByType(TypeBehaviourMechanism type) {
        // The dictionary is created by the field initializer and by OnEnable, so this rebuild runs
        // only if it has been set to null.
        if(dictionaryDataMechanismCraft == null) {
            InitDictionary();
        }
        if(dictionaryDataMechanismCraft.ContainsKey(type)) {
            return dictionaryDataMechanismCraft[type];
        } else {
            Debug.LogError("запрашиваемы тип не найден в словаре");
            return null;
        }
    }

    [ContextMenu("ApplyNameByType")]
    private void ApplyNameByType() {
        for(int i = 0; i< mechanisms.Length; i++ ) {
            mechanisms[i].name = mechanisms[i].typeMechanism.ToString();
        }
    }

}
