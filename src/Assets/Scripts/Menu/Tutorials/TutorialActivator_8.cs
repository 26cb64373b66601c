/*
 * After the base spawns the step controller, points it at the first Detail found in the scene
 * through SetTarget.
 */
using UnityEngine;

public class TutorialActivator_8 : TutorialActivatorBase
{
    public override void InstanceUI()
    {
        base.InstanceUI();
        Detail detail = FindObjectOfType<Detail>();
        GameObject target = detail.gameObject;
        currentTutorialStep.controllerInstance.SendMessage("SetTarget", target);
    }
}
