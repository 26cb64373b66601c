/*
 * Shows a level button in one of three mapped states, taking its sprite from a map filled in
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIButtonWhisStars : MonoBehaviour
{
    public Text textNumber;
    public Button button;
    [SerializeField]
    private Image buttonImage;
    public Toggle[] stars;

    [SerializeField]
    private Sprite imageCompletedButton;
    [SerializeField]
    private Sprite imageActiveButton;
    [SerializeField]
    private Sprite imageLockedButton;
    private Dictionary<TypeCompleted, Sprite> dictSpriteButtons = new Dictionary<TypeCompleted, Sprite>();

    private void Awake() {
        dictSpriteButtons = new Dictionary<TypeCompleted, Sprite>();
        dictSpriteButtons.Add(TypeCompleted.Complete, imageCompletedButton);
        dictSpriteButtons.Add(TypeCompleted.Active, imageActiveButton);
        dictSpriteButtons.Add(TypeCompleted.Locked, imageLockedButton);
    }

    public TypeCompleted State {
        set {
            buttonImage.sprite = dictSpriteButtons[value];
            // Locked disables both clicks and the number text, while Complete and Active enable
            // them. The setter needs Awake to have run, and a state value missing from the map
            // throws.
            button.interactable = textNumber.enabled = !(value == TypeCompleted.Locked);
        }
    }
}
