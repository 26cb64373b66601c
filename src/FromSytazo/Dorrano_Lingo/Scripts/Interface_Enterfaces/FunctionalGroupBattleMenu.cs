/*
 * Group whose enabling opens the UIBattleMenu dialog with an empty callback.
 */
using UnityEngine;

public class FunctionalGroupBattleMenu : FunctionalGroup
{
    protected override GameObject MakeFunctionalInstance()
    {
        return UIWindowDialog.
            OpenDialog<UIBattleMenu>(() => { }).gameObject;
    }
}
