/*
 * Inventory gnome whose mesh renderer is hidden from Start and becomes visible only during an
 * electric shock. It appears on StartShock and hides again when State leaves ExitShok.
 */
using UnityEngine;

public class GnomeInVisable : GnomeWithInventory
{
    #region Inspector fields
    [SerializeField]
    protected GameObject currentMesh;
    #endregion

    #region Variables
    Renderer render;
    #endregion

    #region Extends
    protected override void Start()
    {
        base.Start();
        // Only the first Renderer found under currentMesh is toggled.
        render = currentMesh.GetComponentInChildren<Renderer>();
        render.enabled = false;

    }
    protected override void OnChangeAIState(GnomeState previewState, GnomeState currentState)
    {
        base.OnChangeAIState(previewState, currentState);
        
        if (previewState == GnomeState.ExitShok)
        {
            render.enabled = false;
        }
        if (currentState == GnomeState.StartShock)
        {
            render.enabled = true;
        }
    }
    #endregion
}
