/*
 * Makes a screen spot at this component's position each time an impact is applied, ignoring the
 * given targets and always returning true.
 */
using System;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using Object = UnityEngine.Object;

public class ActionAddSplashToScreen:ActionToTargetsBase
{
    public override bool ApplyImpactToTargets(params TargetInfo[] targets)
    {
        SpotsOfScreen.MakeSpot(transform.position);
        return true;
    }
}
