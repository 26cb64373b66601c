/*
 * Raises OnSwipe once per drag of this object, when the pointer first moves at least
 * MinDeltaDragNormalized, with the screen delta mapped onto the horizontal plane.
 */
using System;
using UnityEngine;

public class RaycastEventBySwipe : RayCastDrag
{
    [SerializeField]
    private float minSpeedMouseSwipe = .2f;

    [SerializeField]
    private float minSpeedTouchSwipe = .2f;

    float minSpeedForLaunch { get => isMobileInputNow ? minSpeedTouchSwipe : minSpeedMouseSwipe; }

    bool nowFirstLaunchOnTap = true;

    public event Action<Vector3> OnSwipe;

    protected override void OnStartDrag()
    {
        base.OnStartDrag();
        // Reset here so every new drag can raise one swipe.
        nowFirstLaunchOnTap = true;
    }

    protected override void OnDragMe()
    {
        base.OnDragMe();

        var speed = lastDeltaPositionNormalized.magnitude;
        var isReady = speed >= MinDeltaDragNormalized;
        if (isReady && nowFirstLaunchOnTap)
        {
            nowFirstLaunchOnTap = false;
            var direction = (Vector3)lastDeltaPositionNormalized;
            // Screen delta (0.3, 0.1) becomes (-0.3, 0, -0.1): screen X maps to world X, screen Y
            // to world Z, both negated.
            var result = new Vector3(-direction.x, 0, -direction.y);
            CallOnSwipe(result);
        }
    }

    void CallOnSwipe(Vector3 vec) => OnSwipe?.Invoke(vec);
}
