/*
 * Fires actions from state changes. When the watched behaviour enters a state listed by an entry,
 * that entry's action executes. Leaving the state does nothing.
 */
using UnityEngine;

public class ActionFromChangeState : ChangeStateRecirved
{
    [System.Serializable]
    public class ExecuteActionByState : ActionByState {
        [SerializeField] SomeAction.SomeActionBase action;

        public override void SetActive(bool active) {
            if(active)
                action.Excute();

        }
    }

    /// <summary>
    /// Entries are checked in array order by the base class, so the first entry listing a state
    /// wins.
    /// </summary>
    [SerializeField] ExecuteActionByState[] _actions;
    [SerializeField] ActionByState _previousAction;

    protected override ActionByState[] actions {
        get {
            return _actions;
        }

    }

    protected override ActionByState previousAction {
        get {
            return _previousAction;
        }

        set {
            _previousAction = value;
        }
    }



}
