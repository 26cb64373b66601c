/*
 * Runs a timed death-and-rebirth sequence for a shadow gnome whenever its DamageReceiverPhoenix
 * raises OnRebornPhoenix. Three handlers chain through the inherited CallMetodAfterWait coroutine:
 * start, then ending, then completion. Each step is scheduled after half of timeRebornState. While
 * the sequence runs, the gnome stays in the Reborn state with its impact receiver disabled. At the
 * end it is handed back to TryChoiceAction.
 */
using UnityEngine;

public class GnomeShadowPhoenix : GnomeShadow
{

    [SerializeField]
    TypeParticleSystem fxMeshDeath;
    [SerializeField]
    TypeParticleSystem fxMeshReborn;

    FxGroup instanceFxMeshDeath;
    FxGroup instanceFxMeshReborn;

    [SerializeField]
    Impacts.ImpactReceivedBase impactReceiver;

    [SerializeField]
    DamageReceiverPhoenix damageReceived;


    /// <summary>
    /// Total length of the rebirth; each of the two effect phases lasts half of it, so 3 gives 1.5
    /// s of death effect and 1.5 s of reborn effect.
    /// </summary>
    [SerializeField]
    float timeRebornState = 3;


    protected override void Awake()
    {
        base.Awake();

        damageReceived.OnRebornPhoenix += OnRebornedDeathStarting;
    }

    void OnRebornedDeathStarting()
    {
        // Drop current progress and task first so nothing resumes underneath the Reborn state.
        ResetCurrentProgress();
        TryCancelCurrentTask();
        State = GnomeState.Reborn;
        instanceFxMeshRun.SetEmission(false);
        instanceFxMeshRunWithItem.SetEmission(false);

        // The effect is parented to the pivot so it follows the gnome during the phase.
        instanceFxMeshDeath = BuilderFromResources.MakePrefabByType<TypeParticleSystem>(fxMeshDeath, pivotFxMesh.position, pivotFxMesh.rotation).GetComponent<FxGroup>();
        instanceFxMeshDeath.transform.parent = pivotFxMesh;

        // Impacts are ignored until OnCompleteReborn turns the receiver back on.
        impactReceiver.enabled = false;
        StartCoroutine(CallMetodAfterWait(OnRebornedDeathEnding, timeRebornState / 2));
    }

    void OnRebornedDeathEnding()
    {
        instanceFxMeshDeath.SetEmission(false);
        instanceFxMeshReborn = BuilderFromResources.MakePrefabByType<TypeParticleSystem>(fxMeshReborn, pivotFxMesh.position, pivotFxMesh.rotation).GetComponent<FxGroup>();
        instanceFxMeshReborn.transform.parent = pivotFxMesh;

        StartCoroutine(CallMetodAfterWait(OnCompleteReborn, timeRebornState / 2));
    }

    void OnCompleteReborn()
    {
        instanceFxMeshReborn.SetEmission(false);
        impactReceiver.enabled = true;
        // Only here does the gnome leave the Reborn state, by picking a new action.
        TryChoiceAction();
    }
}
