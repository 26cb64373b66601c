/*
 * Shows progress by blending a material color property from its starting color toward colorMax,
 * and calls OnProgressMax when progress first reaches 1.
 */
using System;
using UnityEngine;

public class ProgressBarMat : MonoBehaviour, IProgress
{
    [SerializeField]
    Color colorMax;
    Color colorMin;
    Material mat;
    float progress;

    Action onProgressMax;
    [SerializeField]
    string nameProperty = "Emission";

    void Awake()
    {
        // Renderer.material gives this renderer its own material copy, so the color change does
        // not spread to other objects.
        mat = GetComponent<MeshRenderer>().material;
        colorMin = mat.GetColor(nameProperty);
    }

    public float Progress
    {
        get
        {
            return progress;
        }
        set
        {
            // Fires only on the step that crosses from below 1 to 1 or more; the value is not
            // clamped, but Color.Lerp clamps the blend.
            if (progress != value && OnProgressMax != null && progress < 1 && value >= 1)
            {
                OnProgressMax();
            }
            progress = value;
            mat.SetColor(nameProperty, Color.Lerp(colorMin, colorMax, value));
        }
    }
    public Action OnProgressMax
    {
        get
        {
            return onProgressMax;
        }
        set
        {
            onProgressMax = value;
        }
    }
}
