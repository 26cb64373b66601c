/*
 * Keeps the player's detail count on screen: it reads the current count in Awake and follows later
 * changes while enabled through GameDataManager's change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDetailsOfPlayer : UIDetailsBase
{
    protected override void Awake() {
        base.Awake();
        LoadDataUI();
    }

    private void Start() {
        // The buy button is optional; its click only logs and calls an empty handler.
        if(details.button != null) {
            details.button.onClick.AddListener(() =>
            {
                OnClickButtonBuyDetails();
            });
        }
    }

    private void OnEnable() {
        // Paired with the removal in OnDisable, so a disabled panel gets no updates.
        GameDataManager.OnChangeCountPartMechanism += SetCountDetailByType;
    }

    private void OnDisable() {
        GameDataManager.OnChangeCountPartMechanism -= SetCountDetailByType;
    }

    private void OnClickButtonBuyDetails() {
        Debug.Log("OnClickButtonBuyDetails");
        OnCloseDonateShop();
    }

    private void OnCloseDonateShop() {
    }

    private void LoadDataUI() {
        int count = GameDataManager.GetCountDetails();
        SetCountDetailByType(count);
    }
}
