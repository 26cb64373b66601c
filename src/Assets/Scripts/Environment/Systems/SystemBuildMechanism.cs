/*
 * Runs one placement session for a mechanism. Start raises the static OnEnter and pauses the game.
 * Setup stores the type, creates a cell-selection manager and a marker instance, and subscribes to
 * the manager's result. On a positive result a prefab of that type is built at the chosen cell and
 * assigned to it. In every case the marker, manager and this object are destroyed, and
 * OnReceirvedResult reports the outcome.
 */
using System;
using UnityEngine;

public class SystemBuildMechanism : MonoBehaviour, IBoolResultEvent
{
    protected ManagerSelectFreeCellOnGrid managerSelectCell;
    protected TypeBehaviourMechanism typeMechanism;
    protected Transform markPlace;

    public static event Action OnEnter;
    public static event Action OnExit;

    public event Action<bool> OnReceirvedResult;

    protected virtual void Start()
    {
        OnEnter?.Invoke();
        PauseManager.IsPaused = true;
    }

    private void OnDestroy()
    {
        OnExit?.Invoke();
    }

    public virtual void Setup(TypeBehaviourMechanism _typeMechanism, UnityEngine.Object newMarkPlacePrefab)
    {
        typeMechanism = _typeMechanism;
        var targetGO = new GameObject("managerSelectCell");
        managerSelectCell = targetGO.AddComponent<ManagerSelectFreeCellOnGrid>();
        // The cast requires the prefab to be a GameObject.
        markPlace = ((GameObject)Instantiate(newMarkPlacePrefab)).transform;
        managerSelectCell.OnReceirvedResult += ReceivedResultSelectCell;
        managerSelectCell.Setup(markPlace);
    }

    /// <summary>  Метод для получения выбранной ячейки </summary>
    protected virtual void ReceivedResultSelectCell(bool result, Cell selectedCell)
    {
        if (result)
        {
            selectedCell.Obj = BuilderFromResources.MakePrefabByType(typeMechanism, selectedCell.position, Quaternion.identity);
        }
        Destroy(markPlace.gameObject);
        Destroy(managerSelectCell.gameObject);
        Destroy(gameObject);
        // Unity delays Destroy until the end of the frame, so listeners still run while this
        // object exists. OnExit fires later from OnDestroy.
        CallResult(result);
     }

    protected void CallResult(bool result)
    {
        OnReceirvedResult?.Invoke(result);
    }

   
}
