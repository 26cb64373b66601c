/*
 * Reports success the first time UIBuildMechanisms raises OnSelectMechanism after Start, then
 * stops listening.
 */
using UnityEngine;

public class Tutorial_11_SelectMechanism: TutorialController
{
    protected override void Start()
    {
        base.Start();
        UIBuildMechanisms.OnSelectMechanism += OnSelectMechanism;
    }

    void OnSelectMechanism()
    {
        UIBuildMechanisms.OnSelectMechanism -= OnSelectMechanism;
        ReturnControll(true);
    }
}
