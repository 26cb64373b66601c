/*
 * Battle group that re-enables WeaponsManager and shows the battle UI, creating it only when no
 * UIBattle exists yet. Its overrides skip the base hooks, so disabling hides the UI and blocks
 * input instead of destroying it.
 */
using UnityEngine;

public class FunctionalGroupBattle : FunctionalGroup
{
    protected override void OnEnable()
    {
        if (WeaponsManager.i != null)
            WeaponsManager.i.enabled = true;
        if (UIBattle.i == null)
            MakeFunctionalInstance();
        else
        {
            UIBattle.i.Interactable = true;
            UIBattle.i.visableUI = true;
        }
    }
    protected override void OnDisable()
    {
        if (UIBattle.i != null)
        {
            UIBattle.i.Interactable = false;
            UIBattle.i.visableUI = false;
        }
    }
    protected override GameObject MakeFunctionalInstance()
    {
        return BuilderFromResources.MakePrefabByType(UIDialogType.UIBattle);
    }
}
