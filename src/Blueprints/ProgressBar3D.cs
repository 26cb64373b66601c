/*
 * Shows progress by moving objectProgress between its starting local position and maxPoint's local
 * position.
 */
using UnityEngine;
using System;

public class ProgressBar3D : MonoBehaviour, IProgress
{
    [SerializeField]
    Transform objectProgress;

    [SerializeField]
    Vector3 minPosition;

    [SerializeField]
    Transform maxPoint;

    float progress;

    Action onProgressMax;

    void Awake()
    {
        // Replaces the serialized minPosition with the object's local position at start.
        minPosition = objectProgress.localPosition;
    }

    public float Progress
    {
        get
        {
            return progress;
        }

        set
        {
            progress = value;
            // Lerp clamps to 0..1, though the raw value is stored. Example: start (0,0,0), max
            // (2,0,0) and progress 0.25 give (0.5,0,0).
            objectProgress.localPosition = Vector3.Lerp(minPosition, maxPoint.localPosition,value);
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
