/*
 * Inventory gnome that acts from a distance. While it walks to a target, the move task's
 * completion value is set to DistanceCompleteMoveToTarget; it is restored to the value read in
 * Awake when heading to the output location. After each success the gnome idles for timeWaitReload
 * seconds of game time before the base success logic runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SearchTargets;

public class GnomeRemoteAction : GnomeWithInventory
{
    #region Inspector fields
    #endregion    
    #region Variables
    float startingValueCompleteMoveToTarget;
    #endregion
    #region Properties
    #endregion
    #region Events
    #endregion
    #region Variables
    #endregion
    #region Multiton
    #endregion
    #region Unity API
    protected override void Awake()
    {
        base.Awake();
        // Read after base.Awake, so the restore value is the one configured on moveTask.
        startingValueCompleteMoveToTarget = moveTask.valueCompletedAction;
    }
    #endregion
    #region Methods
    #region Extends
    protected override void OnSucceesAction()
    {
        StartCoroutine(WaitReload());
    }
    protected override void TryGoToOutputLocation()
    {
        base.TryGoToOutputLocation();
        moveTask.valueCompletedAction = startingValueCompleteMoveToTarget;
    }
    protected override void OnCompleteMoveToInputLocation()
    {
        base.OnCompleteMoveToInputLocation();

    }

    protected override void GoToOutputLocation()
    {
        base.GoToOutputLocation();
        moveTask.valueCompletedAction = startingValueCompleteMoveToTarget;
    }
    protected override void GoToTarget()
    {
        // Set before base.GoToTarget starts the move, so the new value, 5.5 by default, applies to
        // this trip.
        moveTask.valueCompletedAction = DistanceCompleteMoveToTarget;  
        base.GoToTarget();
    }
	#endregion
    #endregion
    #region Inspector fields
    [SerializeField]
    TransformTask moveTask;
    [SerializeField]
    float DistanceCompleteMoveToTarget=5.5f;
    [SerializeField]
    float timeWaitReload=1f;    
    #endregion
    #region Events
    #endregion
    #region Variables
    #endregion
    #region Multiton
    #endregion
    #region Methods
    #region Aditional methods
    IEnumerator WaitReload()
    {
        // Idle is the state shown during the reload pause.
        State = GnomeState.Idle;
        yield return PauseManager.WaitForSeconds(timeWaitReload, TypeTime.GameTime);
        base.OnSucceesAction();
    }
    #endregion
    #endregion
}
