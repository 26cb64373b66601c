/*
 * Shows the energy count: on enable it subscribes to energy changes and writes the current count
 * at once, and on disable it unsubscribes.
 */
using UnityEngine;

public class UIPanelCountEnergy : UIPanelCountResources
{
    protected override TypeTabInDonateShop targetTabInDonateShop => TypeTabInDonateShop.EnergySpins;

    protected override void OnEnable()
    {
        base.OnEnable();
        GameDataManager.OnChangeCountEnergy += UpdateCountResources;
        UpdateCountResources(GameDataManager.CountEnergy);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        GameDataManager.OnChangeCountEnergy -= UpdateCountResources;
    }
}
