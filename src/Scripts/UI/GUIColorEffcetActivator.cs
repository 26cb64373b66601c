/*
 * Applies a colour effect that mixes in the given colour by mix when the object starts, and
 * reverts it when the object is destroyed.
 */
using UnityEngine;

public class GUIColorEffcetActivator : MonoBehaviour
{
    [SerializeField] private Color color;
    [SerializeField, Range(0, 1)] private float mix;

    private GUIColorEffect effect;

    private void Start() {
        effect = new GUIColorEffect();
        effect.ApplyModColor(mix, color);
    }

    private void OnDestroy() {
        effect.RevertModColor();
    }

}
