/*
 * Gives other code the parts of a content button so it can tint it, mark it available and show or
 * tick its upgrade toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIContentButton : MonoBehaviour
{
    [SerializeField]
    private Toggle toogleUpgrade;
    public Button button;
    public Image image;
    public Image imageAvailable;
    public RectTransform root;

    public Color Color {
        set {
            button.image.color = value;
            image.color = value;
        }
    }

    /// <summary>
    /// Inverted: true hides imageAvailable and false shows it, and the getter reads it back the
    /// same way.
    /// </summary>
    public bool enableAvailable {
        get {
            return !imageAvailable.enabled;
        }
        set {
            imageAvailable.enabled = !value;
        }
    }

    public void SetEnableUpgrade(bool isOn) {
        toogleUpgrade.isOn = isOn;
    }

    public void SetVisableUpgrade(bool visable) {
        toogleUpgrade.gameObject.SetActive(visable);
    }
}
