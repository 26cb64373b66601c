/*
 * Target-free gnome that wanders. Each choice of action moves it to a free grid position found
 * from MinDistanceNextPosition and its current position. It runs its action on arrival and returns
 * to the Move state after success.
 */
using UnityEngine;

public class GnomeRandomMove : GnomeHumanoidNotTarget {
    #region Inspector fields
    #endregion    
    #region Variables
    const float minDistanceNextPosition = 2f;
    #endregion
    #region Properties    
    /// <summary>
    /// Virtual so subclasses can change the distance used to pick the next position.
    /// </summary>
    protected virtual float MinDistanceNextPosition
    {
        get { return minDistanceNextPosition; }
    }
    #endregion
    #region Events
    #endregion
    #region Variables
    #endregion
    #region Unity API
    #endregion
    #region Methods  
    protected override void ChoiceAction()
    {

        base.ChoiceAction();
        Vector3 pos = GridSystem.i.GetFreeNearestPosition(MinDistanceNextPosition, transform.position);

        TransformBehaviour.Setup(pos, OnCompleteMoveNextPos);
    }

    protected virtual void OnCompleteMoveNextPos()
    {
        StartAction();
    }

    protected override void OnSucceesAction()
    {
        base.OnSucceesAction();
        ToMoveState();
    }
    #endregion
}
