/*
 * Inventory gnome with two trail effects spawned at pivotFxMesh and parented to the gnome, both
 * silent at first. Each State change switches between them: the plain run effect emits only in
 * Move, and the with-item effect emits in every other state.
 */
using UnityEngine;

public class GnomeShadow : GnomeWithInventory {

    #region Inspector fields
    [SerializeField]
    TypeParticleSystem fxMeshRun;
    [SerializeField]
    protected Transform pivotFxMesh;
    [SerializeField]
    TypeParticleSystem fxMeshRunWithItem;
    #endregion    
    #region Variables
    protected FxGroup instanceFxMeshRun;
    protected FxGroup instanceFxMeshRunWithItem;
    #endregion
    #region Unity API
    protected override void Awake()
    {
        base.Awake();
        // Both instances are created once here from resource types and then parented, so they
        // follow the gnome after spawning at the pivot's pose.
        instanceFxMeshRun= BuilderFromResources.MakePrefabByType(fxMeshRun, pivotFxMesh.position, pivotFxMesh.rotation).GetComponent<FxGroup>();
        instanceFxMeshRunWithItem = BuilderFromResources.MakePrefabByType(fxMeshRunWithItem, pivotFxMesh.position, pivotFxMesh.rotation).GetComponent<FxGroup>();
        instanceFxMeshRun.transform.parent = transform;
        instanceFxMeshRunWithItem.transform.parent = transform;
        instanceFxMeshRun.SetEmission(false);
        instanceFxMeshRunWithItem.SetEmission(false);
    }
    #endregion
    #region Methods
    #region Extends
    protected override void OnChangeAIState(GnomeState previewState, GnomeState currentState)
    {
        base.OnChangeAIState(previewState, currentState);
        if (currentState == GnomeState.Move)
        {
            instanceFxMeshRun.SetEmission(true);
            instanceFxMeshRunWithItem.SetEmission(false);
        }
        else
        {
            instanceFxMeshRun.SetEmission(false);
            instanceFxMeshRunWithItem.SetEmission(true);
        }
    }
    #endregion
    #endregion
}
