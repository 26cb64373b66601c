/*
 * Fills one purchasable pack card with its description, icon, cost and discount badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDonatePackCandys : MonoBehaviour
{
    [SerializeField]
    private Text textDiscont;
    [SerializeField]
    private Text ContainsItemsDescription;
    public Text textCost;
    [SerializeField]
    private Image icon;
    public Button buttonBuy;

    public void SetDescription(string text) {
        ContainsItemsDescription.text = text;
    }

    public Sprite Icon {
        set {
            // A null sprite keeps the current icon.
            if (value != null) {
                icon.sprite = value;
            }
        }
    }

    public void Init(int percentDiscount){
        bool enableDiscount = percentDiscount > 0;
        // The badge is the text's parent; 15 shows "15 %", while 0 or less hides it.
        textDiscont.transform.parent.gameObject.SetActive(enableDiscount);
        if (enableDiscount)
            textDiscont.text = percentDiscount + " %";
    }
}
