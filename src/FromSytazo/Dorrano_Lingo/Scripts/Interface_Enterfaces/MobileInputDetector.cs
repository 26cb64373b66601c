/*
 * On the first frame with any touch, marks input as mobile and removes this detector.
 */
using UnityEngine;

public class MobileInputDetector : MonoBehaviour
{
    private void Update()
    {
        if (Input.touchCount > 0)
        {
            MobileInputOption.NowMobileInputDinamycs = true;
            enabled = false;
            Destroy(this);
        }
    }


}
