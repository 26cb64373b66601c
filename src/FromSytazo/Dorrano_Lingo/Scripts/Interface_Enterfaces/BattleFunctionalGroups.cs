/*
 * Switches battle UI modes by enabling one FunctionalGroup component per mode. Awake stores itself
 * in the static i and adds one component per mode, each of which disables itself in its own Awake,
 * then registers them by TypeBattleFunctional. Start turns on the Battle group. Every static
 * member goes through i, so this Awake must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BattleFunctionalGroups : MonoBehaviour
{
    public static BattleFunctionalGroups i;

    MonoBehaviour battleGroup;
    MonoBehaviour battleMenuGroup;
    MonoBehaviour battleVictoryLevel;
    MonoBehaviour battleFailedLevel;
    MonoBehaviour workShopGroup;

    TypeBattleFunctional currentFunctionalType;
    Dictionary<TypeBattleFunctional, MonoBehaviour> groups = new Dictionary<TypeBattleFunctional, MonoBehaviour>();

    void Awake()
    {
        i = this;
        workShopGroup = gameObject.AddComponent<FunctionalGroupWorkshop>();
        battleVictoryLevel = gameObject.AddComponent<FunctionalGroupBattleVictory>();
        battleGroup = gameObject.AddComponent<FunctionalGroupBattle>();
        battleFailedLevel = gameObject.AddComponent<FunctionalGroupBAttleFailed>();
        battleMenuGroup = gameObject.AddComponent<FunctionalGroupBattleMenu>();
        groups.Add(TypeBattleFunctional.Battle, battleGroup);
        groups.Add(TypeBattleFunctional.BattleUIMenu, battleMenuGroup);
        groups.Add(TypeBattleFunctional.BattleUIWindowVictory, battleVictoryLevel);
        groups.Add(TypeBattleFunctional.BattleUIWindowFailed, battleFailedLevel);
        groups.Add(TypeBattleFunctional.BattleWorkShopRoom, workShopGroup);

    }
    void Start()
    {
        // currentFunctionalType is not set here and keeps the enum's default value until the first
        // switch completes.
        i.groups[TypeBattleFunctional.Battle].enabled = true;
    }
    public static void ChangeActiveFunctional(TypeBattleFunctional type, float timeDeleyOffPreview = 0)
    {
        i.StartCoroutine(ProgrammSwitchFunctional(type, timeDeleyOffPreview));
    }
    public static bool LockCurrentFunctional
    {
        // Setting true disables the current mode's group and false re-enables it; the current mode
        // itself does not change.
        set
        {
            i.groups[i.currentFunctionalType].enabled = !value;
        }
    }

    static IEnumerator ProgrammSwitchFunctional(TypeBattleFunctional newFunctionalType, float timeDeleyOffPreview)
    {
        i.groups[newFunctionalType].enabled = true;
        // The new group is turned on before this wait and the old one is turned off only after it,
        // so both stay enabled for the delay, which is counted in application time.
        yield return i.StartCoroutine(PauseManager.WaitForSeconds(timeDeleyOffPreview, TypeTime.ApplicationTime));
        // Switching to the mode that is already active skips the disable, so that group stays on.
        if (i.currentFunctionalType != newFunctionalType)
            i.groups[i.currentFunctionalType].enabled = false;
        i.currentFunctionalType = newFunctionalType;
    }
}
