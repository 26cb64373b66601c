/*
 * Fires the base event repeatedly at actionsPerSecond, measured in the time type chosen by
 * typeTime. It also keeps a pooled particle effect emitting at this object's position and
 * rotation, fetching and starting it on enable and stopping its emission on disable.
 */
using UnityEngine;

public class InitiativeSourceGenerator : InitiativeSourceBase
{
    [SerializeField] TypeParticleSystem fx;
    [SerializeField] TypeTime typeTime;

    [SerializeField] float actionsPerSecond = 1f;
    float timeProcessPassed;
    FxGroup fxInstance;

    private void OnEnable()
    {
        fxInstance = BuilderFXAsPool.MakeByType(fx, transform.position, transform.rotation);
        if (fxInstance != null)
            fxInstance.SetEmission(true);
    }
    private void OnDisable()
    {
        if (fxInstance != null)
            fxInstance.SetEmission(false);

    }


    void Update()
    {
        if (fxInstance != null)
        {
            fxInstance.transform.position = transform.position;
            fxInstance.transform.rotation = transform.rotation;
        }
        timeProcessPassed += PauseManager.DeltaTime(typeTime);
        // Example: actionsPerSecond 2 gives an interval of 0.5, so with 0.3 per frame the event
        // fires on the second frame, at 0.6.
        if (timeProcessPassed >= 1 / actionsPerSecond)
        {
            CallEventAction();
        }
    }

    protected override void CallEventAction()
    {
        base.CallEventAction();
        // Resetting to zero instead of subtracting the interval drops the overshoot, so the 0.1
        // left over in that example is lost; the playOnStart call from Start also passes through
        // here.
        timeProcessPassed = 0;


    }



}
