/*
 * Shows the candy count: on enable it subscribes to candy count changes and writes the current
 * count at once, and on disable it unsubscribes.
 */
using UnityEngine;

public class UIPanelCountCandys : UIPanelCountResources
{
    protected override TypeTabInDonateShop targetTabInDonateShop => TypeTabInDonateShop.Candy;

    protected override void OnEnable()
    {
        base.OnEnable();
        GameDataManager.OnChangeCountCandys += UpdateCountResources;
        UpdateCountResources(GameDataManager.CountCandys);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        GameDataManager.OnChangeCountCandys -= UpdateCountResources;
    }
}
