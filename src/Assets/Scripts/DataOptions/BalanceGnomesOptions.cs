/*
 * Holds one balance entry per gnome behaviour type. The context-menu command replaces the array
 * with a fresh default entry for every enum value, and lookups return the first entry whose type
 * matches.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "BalanceGnomesOptions", menuName = "SettingFiles/BalanceGnomes")]
public class BalanceGnomesOptions : ScriptableObject
{
    public BalanceGnome[] gnomes;
    [ContextMenu("Generate defaut value")]
    void Generate_defaut_value()
    {
        List<BalanceGnome> balanceGnomes = new List<BalanceGnome>();
        var availableGnomes = Enum.GetValues(typeof(TypeBehaviourGnomes)).Cast<TypeBehaviourGnomes>();
        foreach (var item in availableGnomes)
        {
            balanceGnomes.Add(new BalanceGnome(item));
        }
        gnomes = balanceGnomes.ToArray();
    }

    public BalanceGnome GetGnomeByTypeBehaviour(TypeBehaviourGnomes type)
    {
        // First throws when no entry matches, for example after the enum gains a value without the
        // array being regenerated.
        return gnomes.First(a => a.typeBehaviourGnome == type);
    }
}


[System.Serializable]
public class BalanceGnome
{
    public string name;
    public TypeBehaviourGnomes typeBehaviourGnome;
    public TypeMissionOfGnome typeMissionGnomes;
    public float Power = 10;



    /// <summary>
    /// The enum name becomes the inspector label, and Power keeps its default of 10.
    /// </summary>
    public BalanceGnome(TypeBehaviourGnomes type)
    {
        typeBehaviourGnome = type;
        name = typeBehaviourGnome.ToString();
    }
}
