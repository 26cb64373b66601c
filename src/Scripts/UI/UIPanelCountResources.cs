/*
 * Base for panels that show one resource count and may have an add button; subclasses choose the
 * donate tab and hook their own count events.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIPanelCountResources : MonoBehaviour
{
    [SerializeField]
    private Image icon;
    [SerializeField]
    protected Button buttonAdd;
    [SerializeField]
    private Text textCount;

    protected abstract TypeTabInDonateShop targetTabInDonateShop { get; }

    protected virtual void OnEnable() {
        if(buttonAdd != null) {
            // Added on each enable and removed in OnDisable so listeners don't pile up;
            // RemoveAllListeners also drops any others added to this button.
            buttonAdd.onClick.AddListener(OpenDonateShop);
        }
    }

    protected virtual void OnDisable() {
        if (buttonAdd != null) {
            buttonAdd.onClick.RemoveAllListeners();
        }
    }

    /// <summary>
    /// Subclasses call this from their count change events and once on enable.
    /// </summary>
    protected void UpdateCountResources(int count) {
        textCount.text = count.ToString();
    }

    protected void OpenDonateShop() {
        OnCloseDonateShop();
    }

    private void OnCloseDonateShop() {
    }
}
