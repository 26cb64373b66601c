/*
 * Group whose enabling builds the failed-level window prefab from resources.
 */
using UnityEngine;

public class FunctionalGroupBAttleFailed : FunctionalGroup
{
    protected override GameObject MakeFunctionalInstance()
    {
        return BuilderFromResources.MakePrefabByType(UIDialogType.UIWindiwFailed);
    }
}
