using System;
using UnityEngine;

public class SystemBuildMechanism : MonoBehaviour, IBoolResultEvent
{
    protected ManagerSelectFreeCellOnGrid managerSelectCell;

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
        var targetGO = new GameObject("managerSelectCell");
        managerSelectCell = targetGO.AddComponent<ManagerSelectFreeCellOnGrid>();
    }

    /// <summary>  Метод для получения выбранной ячейки </summary>
    protected virtual void ReceivedResultSelectCell(bool result, Cell selectedCell)
    {
 
     }

    protected void CallResult(bool result)
    {
        OnReceirvedResult?.Invoke(result);
    }

   
}
