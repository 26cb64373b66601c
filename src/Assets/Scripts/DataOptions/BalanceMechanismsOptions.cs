/*
 * Holds one balance entry per mechanism type, with the same regenerate-and-lookup pattern as the
 * gnome options. Each BalanceMechanism stores two costs in parts and two in candies, one for the
 * first craft and one for upgrades. Its properties ask the player's progress which of the two
 * applies right now.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
[CreateAssetMenu(fileName = "BalanceMechanismsOptions", menuName = "SettingFiles/BalanceMechanisms")]
public class BalanceMechanismsOptions : ScriptableObject
{
    /// <summary>
    /// Starting from an empty array keeps lookups free of null before defaults are generated.
    /// </summary>
    public BalanceMechanism[] mechanisms = new BalanceMechanism[0];

    [ContextMenu("Generate defaut value")]
    void Generate_defaut_value()
    {
        List<BalanceMechanism> balanceMechanism = new List<BalanceMechanism>();
        var availableMechanism = Enum.GetValues(typeof(TypeBehaviourMechanism)).Cast<TypeBehaviourMechanism>();
        foreach (var item in availableMechanism)
        {
            balanceMechanism.Add(new BalanceMechanism(item));
        }
        mechanisms = balanceMechanism.ToArray();
    }

    public BalanceMechanism GetMechanismByTypeBehaviour(TypeBehaviourMechanism type)
    {
        // First throws when the type has no entry.
        return mechanisms.First(a => a.typeMechanism == type);
    }
}


[System.Serializable]
public class BalanceMechanism
{
    [HideInInspector] public string name;
    public TypeMissionMechanism typeMission;
    /// <summary>
    /// FormerlySerializedAs lets assets that store this value under the name typeBehaviourGnome
    /// still load it into this field.
    /// </summary>
    [FormerlySerializedAs("typeBehaviourGnome")] public TypeBehaviourMechanism typeMechanism;
    [SerializeField] DataParts neededParts;
    [SerializeField] DataParts countDetailsUpgrade;
    /// <summary>
    /// BattleOptions.GetActualMechanism skips mechanisms marked locked when it picks a suggested
    /// mechanism.
    /// </summary>
    public bool locked = false;
    [Tooltip("Сила учитываемая в расчетах гейм дизайнера")]
    public float Power = 10;
    public int costCandys = 10;
    public int costCandysUpgrade = 10;


    public BalanceMechanism(TypeBehaviourMechanism type)
    {
        typeMechanism = type;
        name = typeMechanism.ToString();
    }

    /// <summary>
    /// Craft cost switches to the upgrade parts once the upgrade level reaches 1. The shop cost and
    /// the candy cost below switch on the existence check instead, so the two can be read under
    /// different conditions.
    /// </summary>
    public DataParts countDetailsForCraft
    {
        get
        {
            bool exist = GameDataManager.GetPlayerProgress().GetUpgradeMechanism(typeMechanism) >= 1;
            return exist ? countDetailsUpgrade : neededParts;
        }
    }
    public DataParts countDetailsForShopItem
    {
        get
        {
            bool exist = GameDataManager.GetPlayerProgress().CheackExistMechanism(typeMechanism);
            return exist ? countDetailsUpgrade : neededParts;
        }
    }
    /// <summary>
    /// Returns the upgrade price once the player has the mechanism, otherwise the first purchase
    /// price; GetActualMechanism compares this value with the player's candies.
    /// </summary>
    public int CostCandys
    {
        get
        {
            bool exist = GameDataManager.GetPlayerProgress().CheackExistMechanism(typeMechanism);
            return exist ? costCandysUpgrade : costCandys;
        }
    }
}
