/*
 * Shows the spin count: on enable it subscribes to spin changes and writes the current count at
 * once, and on disable it unsubscribes.
 */
using UnityEngine;

public class UIPanelCountSpins : UIPanelCountResources
{
    protected override TypeTabInDonateShop targetTabInDonateShop => TypeTabInDonateShop.EnergySpins;

    protected override void OnEnable()
    {
        base.OnEnable();
        GameDataManager.OnChangeCountSpin += UpdateCountResources;
        UpdateCountResources(GameDataManager.CountSpin);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        GameDataManager.OnChangeCountSpin -= UpdateCountResources;
    }
}
