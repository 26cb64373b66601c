/*
 * Drives a two-phase tutorial through UIPreparingBattle. Start applies the first mode with
 * ignoreBlackEffect, and completing that mode reverts it. One second later the second mode is
 * applied and OnCompleteStep1 fires, and half a second after that OnCompleteStep2 fires.
 * Completing the second mode reports success and destroys the controller, and OnDestroy reverts
 * the mode again.
 */
using UnityEngine.Events;
using UnityEngine;

public class Tutorial_10_SelectMechanism : TutorialController
{
    [SerializeField] private UnityEvent OnCompleteStep1;
    [SerializeField] private UnityEvent OnCompleteStep2;
    [SerializeField] private GameObject[] ignoreBlackEffect;

    protected override void Start()
    {
        base.Start();
        UIPreparingBattle.Tutor10_Mod(ignoreBlackEffect, OnCompleteTutor10);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        UIPreparingBattle.Tutor10_RevertMod();
    }

    void OnCompleteTutor10()
    {
        UIPreparingBattle.Tutor10_RevertMod();
        StartCoroutine(ProgrammToStep2());
    }

    void OnCompleteTutor10_1()
    {
        ReturnControll(true);
    }

    System.Collections.IEnumerator ProgrammToStep2()
    {
        yield return new WaitForSeconds(1);
        UIPreparingBattle.Tutor10_1_Mod(ignoreBlackEffect, OnCompleteTutor10_1);
        OnCompleteStep1.Invoke();
        yield return new WaitForSeconds(0.5f);
        OnCompleteStep2.Invoke();
    }
}
