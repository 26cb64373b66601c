/*
 * Turns a ray-cast click on this object's own collider into an onClick event, then ignores clicks
 * for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIButton3D : ClickRayCast {

    public bool intractable=true;

    public UnityEngine.Events.UnityEvent onClick;

    protected override void OnClickAsButton(RaycastHit hit)
    {
        base.OnClickAsButton(hit);
        if(intractable)
        {
            // Comparing instance IDs ensures the hit was this object's collider and not some other
            // one.
            if (hit.collider.GetInstanceID() == GetComponent<Collider>().GetInstanceID() && onClick != null)
            {
                onClick.Invoke();
                intractable = false;
                StartCoroutine(ProgrammRelaxInteractable());
            }
        }
    }

    const float timeOffLatePressed = 2;
    IEnumerator ProgrammRelaxInteractable()
    {
        // Waits through MyYield on application time before clicks are accepted again.
        yield return new MyYield(timeOffLatePressed, TypeTime.ApplicationTime);
        intractable = true;
    }
}
