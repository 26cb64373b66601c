/*
 * Group whose enabling builds the victory window prefab from resources.
 */
using UnityEngine;

public class FunctionalGroupBattleVictory : FunctionalGroup
{
    protected override GameObject MakeFunctionalInstance()
    {
        return BuilderFromResources.MakePrefabByType(UIDialogType.UIWindiwVictory);
    }
}
