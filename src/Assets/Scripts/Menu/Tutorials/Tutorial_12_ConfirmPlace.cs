/*
 * Reports success the first time SystemBuildMechanism raises OnExit after Start, then stops
 * listening.
 */
using UnityEngine;

public class Tutorial_12_ConfirmPlace : TutorialController
{
    protected override void Start()
    {
        base.Start();
        SystemBuildMechanism.OnExit += OnConfirmSelectPlace;
    }

    void OnConfirmSelectPlace()
    {
        SystemBuildMechanism.OnExit -= OnConfirmSelectPlace;
        ReturnControll(true);
    }
}
