/*
 * Turns the target component on when EnergyManager reports normal energy and off when it reports
 * low energy, listening only while this component is enabled.
 */
using UnityEngine;

public class DisableFromLowMana : MonoBehaviour
{
    [SerializeField]
    MonoBehaviour targetComponent;
    private void OnEnable()
    {
        EnergyManager.OnEnergyNormal += OnComponent;
        EnergyManager.OnEnergyLow += OffComponent;
    }
    private void OnDisable()
    {
        EnergyManager.OnEnergyNormal -= OnComponent;
        EnergyManager.OnEnergyLow -= OffComponent;
    }
    private void OnComponent()
    {
        targetComponent.enabled = true;
    }
    private void OffComponent()
    {
        targetComponent.enabled = false;
    }
}
