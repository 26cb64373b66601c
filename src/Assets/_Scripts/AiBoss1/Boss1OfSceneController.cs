/*
 * Reports boss progress read from another component's IProgress, inverted by default.
 */
using Torvalio.RegistrGameObjects;
using UnityEngine;

public class Boss1OfSceneController : BossOfSceneControllerBase
{
    [SerializeField]
    Behaviour sourceIProgress;
    IProgress progressDeathBoss;
    protected override void Awake()
    {
        base.Awake();
        // If the Behaviour does not implement IProgress this is null, and Progress then throws.
        progressDeathBoss = (sourceIProgress as IProgress);
    }

    [SerializeField]
    bool invertValue = true;
    public override float Progress
    {
        get
        {
            // Only reads invert: an inner 0.25 reads as 0.75, while the setter stores the value
            // unchanged.
            if (invertValue)
                return 1 - progressDeathBoss.Progress;
            return progressDeathBoss.Progress;
        }
        set
        {
            progressDeathBoss.Progress = value;
        }
    }




}
