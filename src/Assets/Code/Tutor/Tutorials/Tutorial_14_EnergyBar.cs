/*
 * Runs an energy-bar tutorial step. At start a GUIColorEffect colour mod is applied to the energy
 * progress group plus the serialized extra objects. A coroutine then waits half a second, raises
 * OnTutorStarted, hides other UI through EnergyManager and calls StartTutor_14 every 3.5 seconds.
 * OnDestroy stops the EnergyManager tutor, halts the coroutine and reverts the colour mod.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.Events;

using System.Linq;

public class Tutorial_14_EnergyBar : TutorialTochs
{

    [SerializeField]
    private UnityEvent OnTutorStarted;
    [SerializeField]
    private GameObject[] objectIgnoreBlack;

    private GUIColorEffect effectBlack;

    protected override void Start()
    {
        base.Start();

        effectBlack = new GUIColorEffect();
        var objs = UIBattle.i.objectsProgressEnergyGroup.ToList();
        objs.AddRange(objectIgnoreBlack);
        effectBlack.ApplyModColor(objs.ToArray());


        // Прячем все UI и включаем свечение в тоталбаре для главной энергии
        StartCoroutine(ProgrammShowTutor());
    }

    IEnumerator ProgrammShowTutor()
    {
        yield return new WaitForSeconds(0.5f);

        OnTutorStarted.Invoke();

        EnergyManager.HideOtherUI_ForTytor_14();

        // This loop never exits by itself; only StopAllCoroutines in OnDestroy ends it.
        while (true)
        {
            EnergyManager.StartTutor_14();
            yield return new WaitForSeconds(3.5f);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        EnergyManager.StopTutor_14();

        StopAllCoroutines();
        effectBlack.RevertModColor();
    }

}
