/*
 * Base for enemy states that swap the normal mesh for a replacement. Enabling creates the
 * replacement if none exists, hides the normal mesh and disables behaviourToDisable; disabling
 * reverses this and destroys the replacement. Subclasses hook into the swap through
 * SetupParentsOnEnter and SetupParentOnExit.
 */
using UnityEngine;

public abstract class EnemyStateBase : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabReplaceShok;
    protected GameObject replacedMesh;

    [SerializeField]
    protected GameObject normalMesh;
    [SerializeField]
    protected MonoBehaviour[] behaviourToDisable;

    [SerializeField]
    private bool changeMaterialAsOriginal = true;
    [SerializeField]
    private bool changeScalseAsOriginal = true;

    protected virtual void Awake()
    {

    }
    private void TryCreate()
    {
        // A new instance copies position, optionally scale and the material of the normal mesh's
        // renderer, then lets the subclass attach it.
        if (replacedMesh == null)
        {
            replacedMesh = Instantiate(prefabReplaceShok, transform.position, transform.rotation);
            if (changeScalseAsOriginal)
                replacedMesh.transform.localScale = transform.localScale;
            replacedMesh.transform.position = transform.position;
            if (changeMaterialAsOriginal)
                replacedMesh.GetComponentInChildren<Renderer>().material = normalMesh.GetComponentInChildren<Renderer>().material;
            SetupParentsOnEnter();
        }
        else replacedMesh.SetActive(true);
    }

    protected virtual void SetupParentsOnEnter()
    {
    }
    protected virtual void SetupParentOnExit()
    {
    }
    protected virtual void OnEnable()
    {
        TryCreate();
        for (int i = 0; i < behaviourToDisable.Length; i++)
            behaviourToDisable[i].enabled = false;
        normalMesh.SetActive(false);
    }
    protected virtual void OnDisable()
    {
        normalMesh.SetActive(true);
        for (int i = 0; i < behaviourToDisable.Length; i++)
            behaviourToDisable[i].enabled = true;
        DestroyReplacedInstance();
        SetupParentOnExit();
    }

    private void DestroyReplacedInstance()
    {
        if (replacedMesh != null) Destroy(replacedMesh);
    }
}
