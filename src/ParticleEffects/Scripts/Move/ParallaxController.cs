/*
 * Moves a set of transforms by a scaled copy of how far one target transform moved each frame,
 * giving a parallax follow effect. Awake records the target's starting position, and LateUpdate
 * feeds the current position into TargetPointPosition. The setter hands the frame's delta to every
 * ParallaxObject, which translates its own point by that delta times its coefficient.
 */
using UnityEngine;

public class ParallaxController : MonoBehaviour
{
    public Transform targetPoint;

    public ParallaxObject[] parallaxObjects;

    private Vector3 targetPointPosition;

    public Vector3 TargetPointPosition
    {
        get
        {
            return targetPointPosition;
        }

        set
        {
            if (targetPointPosition != value)
            {
                // The delta is taken against the old value, so the notification has to run before
                // the field is overwritten.
                OnChangeTargetPosition(targetPointPosition, value);
                targetPointPosition = value;
            }
        }
    }

    private void OnChangeTargetPosition(Vector3 previousPosition, Vector3 currentPosition)
    {
        var delta = currentPosition - previousPosition;

        for (int i = 0; i < parallaxObjects.Length; i++)
        {
            parallaxObjects[i].Move(delta);
        }
    }

    void Awake()
    {
        targetPointPosition = targetPoint.position;
    }

    public void LateUpdate()
    {
        TargetPointPosition = targetPoint.position;
    }

    [System.Serializable]
    public class ParallaxObject 
    {
        public Transform point;

        public float coeffFollow = 1;

        public void Move(Vector3 vector)
        {
            var displacement = vector * coeffFollow;
            // Translate without a Space argument moves along the point's local axes; a coeffFollow
            // of 0.5 with a delta of (2,0,0) moves it by (1,0,0).
            point.Translate(displacement);
        }
    }
}
