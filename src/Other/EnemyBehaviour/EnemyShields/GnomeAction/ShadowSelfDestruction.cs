/*
 * Makes a shadow gnome die right after its action succeeds.
 */
using UnityEngine;

public class ShadowSelfDestruction : GnomeShadow
{
    protected override void OnSucceesAction()
    {
        base.OnSucceesAction();

        OnDeath();
    }
}
