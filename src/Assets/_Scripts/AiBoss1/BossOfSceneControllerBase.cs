/*
 * Abstract boss progress source; Awake stores each instance in the static i, so the last one
 * awakened wins.
 */
using System;
using UnityEngine;

public abstract class BossOfSceneControllerBase : MonoBehaviour, IProgress
{
    public static BossOfSceneControllerBase i;

    public abstract float Progress { get; set; }

    protected virtual void Awake()
    {
        i = this;
    }

    public Action OnProgressMax { get; set; }
}
