/*
 * Spawns a blueprint's parts one at a time in a coroutine. For each part it waits for any
 * Resources load and, when the part carries its own BlueprintWaitInstance, for that nested
 * blueprint to finish. Only the main blueprint starts the sequence in Awake; nested ones are
 * driven by their parent's coroutine. Leaf parts stay inactive until the whole tree is done, and
 * then the main blueprint activates them recursively. Progress combines finished parts with the
 * running child's progress, and the editor command fills the per-part flags the sequence needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BlueprintWaitInstance : Blueprint, IProgress
{
    [SerializeField]
    float timeWait = 1;
    [SerializeField]
    float[] cahsedTimeInstanceParts;
    public float cashedTimeInstanceBluePrint;
    /// <summary>
    /// Per part, true when its prefab has no BlueprintWaitInstance; these parts are deactivated on
    /// spawn and reactivated by ActiveObjects. The array must match Parts in length.
    /// </summary>
    [SerializeField]
    bool[] cashedNeededActivate;
    /// <summary>
    /// Set to false on nested prefabs by the editor command, so they wait to be driven by their
    /// parent.
    /// </summary>
    public bool isMainBlueprint = true;

    Action onProgressMax;

    float progress;

    int indexCurrentPart; // на момент отрисовки текущий блюпринт ещё не знает о своёй прогесс, поэтому к прогрессу добавляем сам прогресс дочернего класса
    float lastLoadingProgress;
    IProgress progressChildrenBlueprint;

    /// <summary>
    /// Does not call base Awake, so parts are never spawned all at once here.
    /// </summary>
    protected override void Awake()
    {
        if (Application.isPlaying && isMainBlueprint)
        {
            StartCoroutine(ProgrammInstance());

        }
    }
    void Update()
    {
        lastLoadingProgress = progressChildrenBlueprint!=null? progressChildrenBlueprint.Progress : 0; 
        // Finished parts plus the running child's fraction, divided by the part count. Example: 4
        // parts, 2 done, child at 0.5 gives (2 + 0.5) / 4 = 0.625.
        Progress = (indexCurrentPart+ lastLoadingProgress) / Parts.Count;
    }

    public IEnumerator ProgrammInstance()
    {
        for (int i = 0; i < Parts.Count; i++)
        {
            // Waiting here lets Instance spawn from the loaded prefab.
            yield return StartCoroutine(Parts[i].LoadPrefab());
            Instance(i);
            if (cashedNeededActivate[i])
            {
                progressChildrenBlueprint = null;
                lastLoadingProgress = 0;
                Parts[i].createdObj.SetActive(false);
            }
            else
            {
                // The child's sequence runs as a coroutine on this component, but its Instance
                // calls use the child's own transform as root. The child's own Update computes the
                // Progress read here.
                BlueprintWaitInstance childBP = Parts[i].createdObj.GetComponent<BlueprintWaitInstance>();
                progressChildrenBlueprint = childBP;
                yield return StartCoroutine(childBP.ProgrammInstance());
            }
            // The part is counted as done only after the child finishes, so the child's fraction
            // is never added on top of a finished part.
            indexCurrentPart = i + 1;
            progressChildrenBlueprint = null;
        }
        if (isMainBlueprint)
        {
            ActiveObjects();
        }
        Progress = 1;
        // Disabling stops Update, so Progress stays at 1 instead of being recomputed.
        enabled = false;
        if (OnProgressMax != null)
        {
            OnProgressMax();
        }
    }

    /// <summary>
    /// Raises lastLoadingProgress from 0 toward 1 over sec seconds of Time.time, one step at each
    /// frame end.
    /// </summary>
    public IEnumerator ProgrammUpProgress(float sec)
    {
        float timeStartProgramm = Time.time;
        while (Time.time <= timeStartProgramm + sec)
        {
            float deference = Time.time - timeStartProgramm;
            float mix = deference / sec;
            lastLoadingProgress = mix;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Turns on this blueprint's leaf parts first, then recurses into nested blueprints so the
    /// whole tree activates together.
    /// </summary>
    public void ActiveObjects()
    {
        for (int i = 0; i < Parts.Count; i++)
        {
            if (cashedNeededActivate[i]&&Parts[i].createdObj!=null)
            {
                Parts[i].createdObj.SetActive(true);
            }
        }
        for (int i = 0; i < Parts.Count; i++)
        {
            if (Parts[i].createdObj == null)
            {
                continue;
            }
            BlueprintWaitInstance BluePrint = Parts[i].createdObj.GetComponent<BlueprintWaitInstance>();
            if (BluePrint != null)
            {
                BluePrint.ActiveObjects();
            }
        }
    }

    public float Progress
    {
        get
        {
            return progress;
        }

        set
        {
            // Clamped to 0..1; the callback fires only on the step that crosses from below 1 to 1.
            float mix = Mathf.Clamp01(value);
            if (progress != mix && OnProgressMax != null && progress < 1 && mix >= 1)
            {
                OnProgressMax();
            }
            progress = mix;
        }
    }

    public Action OnProgressMax
    {
        get
        {
            return onProgressMax;
        }
        set
        {
            onProgressMax = value;
        }
    }

    [ContextMenu("GetTimeInstanceFromParts")]
    public void ChashingTimeInstanceFromParts()
    {
        cahsedTimeInstanceParts = new float[Parts.Count];
        cashedNeededActivate = new bool[Parts.Count];
        for (int i = 0; i < cahsedTimeInstanceParts.Length; i++)
        {

            BlueprintWaitInstance bp = Parts[i].Prefab.GetComponent<BlueprintWaitInstance>();
            cashedNeededActivate[i] = bp == null;
            if (bp != null)
            {
                bp.ChashingTimeInstanceFromParts();
                bp.isMainBlueprint = false;
            }
            float curTime = bp != null ? bp.cashedTimeInstanceBluePrint : timeWait;
            cahsedTimeInstanceParts[i] = curTime;
        }
        cashedTimeInstanceBluePrint = Parts.Sum(a=> (a.Prefab.GetComponent<BlueprintWaitInstance>() 
            ? a.Prefab.GetComponent<BlueprintWaitInstance>().cashedTimeInstanceBluePrint : timeWait));
    }

    [ContextMenu("ActivateAllPrefabParts")]
    public void ActivateAllPrefabParts()
    {
        for (int i = 0; i < Parts.Count; i++)
        {
            Parts[i].Prefab.SetActive(true);
        }
    }
}
