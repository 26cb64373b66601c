/*
 * Keeps a regenerating energy pool, reports threshold crossings through static events and mirrors
 * the fill ratio onto a progress bar. Other code lowers the public energy value. Update adds
 * regeneration, clamps the result and compares it with the previous frame's value, so events fire
 * only when a threshold is crossed. Falling below the minimum also suspends the manager for a
 * delay. Static tutorial helpers reuse the singleton's bar to play a scripted drain animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class EnergyManager : MonoBehaviour
{
    public static EnergyManager i;
    [SerializeField]
    private int maxEnergy = 3000;
    [SerializeField]
    private int minEnergy = 50;
    [SerializeField]
    private float energyRegeneration = 2;
    [SerializeField]
    public UnityEvent E_EnergyLow;
    [SerializeField]
    private float deleyRelaxEnergy = 3;
    private bool isInfiniteEnergy = false;
    /// <summary>
    /// Awake overwrites this with maxEnergy, so the value set here does not carry into play.
    /// </summary>
    public float energy = 2900;
    private float previewEnergy;
    [SerializeField]
    private MonoBehaviour sourceProgress;
    private IProgress progress;
    private Coroutine tutorRoutine;


    public static event Action OnEnergyLow;
    public static event Action OnEnergyNormal;
    public static event Action OnEnergyMaximum;

    public float coeffEnergy
    {
        get
        {
            if (energy != 0)
            {
                return energy / maxEnergy;
            }
            else
            {
                return 0;
            }
        }
    }

    private void Awake()
    {
        i = this;
        energy = previewEnergy = maxEnergy;
        progress = sourceProgress as IProgress;
    }

    private void Update()
    {
        if (isInfiniteEnergy)
        {
            // Applied before regeneration, so the pool stays at the maximum every frame while
            // infinite energy is on.
            ResetEnergyToMax();
        }

        energy += energyRegeneration * PauseManager.deltaTime;
        energy = Mathf.Clamp(energy, 0, maxEnergy);

        DetectEvents();
        previewEnergy = energy;

        progress.Progress = coeffEnergy;
    }

    private void DetectEvents()
    {
        // Fires once per crossing: with minEnergy at 50, a drop from 60 to 40 triggers it, but
        // staying at 40 on the next frame does not.
        if (energy < minEnergy && previewEnergy >= minEnergy)
        {
            // Disabling stops Update, and with it regeneration and bar updates, until the
            // coroutine re-enables the component. Unity keeps coroutines running on a disabled
            // behaviour.
            enabled = false;
            StartCoroutine(ProgrammRelaxEnable());
            Call_E_EnergyLow();
        }
        if (energy >= minEnergy && previewEnergy < minEnergy)
        {
            Call_E_EnergyNormal();
        }
        // Exact equality is reachable because the clamp above sets energy to maxEnergy whenever
        // regeneration overshoots.
        if (energy == maxEnergy && previewEnergy < maxEnergy)
        {
            Call_E_EnergyMaximum();
        }
    }

    private void Call_E_EnergyLow()
    {
        Debug.Log("Достигнут минимум енергии");
        if (OnEnergyLow != null)
        {
            OnEnergyLow();
        }
        // Only listeners set in the inspector are counted, so listeners added in code alone do not
        // lead to an Invoke.
        if (E_EnergyLow.GetPersistentEventCount() != 0)
        {
            E_EnergyLow.Invoke();
        }
    }

    private void Call_E_EnergyNormal()
    {
        Debug.Log("Енергия снова в норме ");
        if (OnEnergyNormal != null)
        {
            OnEnergyNormal();
        }
    }

    private void Call_E_EnergyMaximum()
    {
        Debug.Log("Енергия достигла максимального значения");
        if (OnEnergyMaximum != null)
        {
            OnEnergyMaximum();
        }
    }

    IEnumerator ProgrammRelaxEnable()
    {
        // Waits deleyRelaxEnergy through MyYield before the component, and regeneration with it,
        // resumes.
        yield return new MyYield(deleyRelaxEnergy, TypeTime.GameTime);
        enabled = true;
    }

    private void ResetEnergyToMax()
    {
        energy = maxEnergy;
    }

    public void EnableInfiniteEnergy()
    {
        isInfiniteEnergy = true;
    }

    public void DisableInfiniteEnergy()
    {
        isInfiniteEnergy = false;
    }

    public static void HideOtherUI_ForTytor_14()
    {
        UIBattle.i.visableUI = false;

        // Turns the Image on each energy bar object back on after visableUI is set to false.
        var progressBars = UIBattle.i.objectsProgressEnergyGroup.Select(a => a.GetComponent<Image>()).ToArray();

        for (int i = 0; i < progressBars.Length; i++)
        {
            progressBars[i].enabled = true;
        }
    }

    public static void StartTutor_14()
    {
        // The handle is kept so that StopTutor_14 can stop the animation early.
        i.tutorRoutine = i.StartCoroutine(ProgrammTutor_14());
    }

    public static void StopTutor_14()
    {
        if (i.tutorRoutine != null)
        {
            i.StopCoroutine(i.tutorRoutine);
            i.tutorRoutine = null;
        }
        UIBattle.i.visableUI = true;
        // Zeroes the bar; while the component is enabled, the next Update overwrites it with the
        // real ratio.
        i.progress.Progress = 0;
    }

    static IEnumerator ProgrammTutor_14()
    {
        float targetValueProgress = 0.3f;
        float timePassed = 0;
        float timeAnim = 1.5f;

        float progressTime = 0;

        while (timePassed < timeAnim)
        {
            progressTime = timePassed / timeAnim;

            // Sweeps the bar from full toward 0.3 over 1.5 seconds, so at 0.75 seconds it shows
            // 0.65. The loop ends before progressTime reaches 1, so the exact target is never
            // written.
            i.progress.Progress = Mathf.Lerp(1, targetValueProgress, progressTime);

            yield return new WaitForEndOfFrame();
            timePassed += Time.deltaTime;
        }

        yield return new WaitForSeconds(0.5f);

        targetValueProgress = 0.75f;
        timePassed = 0;
        progressTime = 0;

        while (timePassed < timeAnim)
        {
            progressTime = timePassed / timeAnim;

            i.progress.Progress = Mathf.Lerp(1, targetValueProgress, progressTime);

            yield return new WaitForEndOfFrame();
            timePassed += Time.deltaTime;
        }
    }
}
