/*
 * Shows the GameObject whose entry lists the current state and hides the shown one once the state
 * leaves its list, driven by the ChangeStateRecirved base.
 */
using UnityEngine;

public class ActiveFromChangeState : ChangeStateRecirved {
    /// <summary>
    /// определяет какой объект , в какое состояне должен включить
    /// </summary>
    [System.Serializable]
    public class SetActiveByState : ActionByState {
        [SerializeField] GameObject obj;

        public override void SetActive(bool active) {
            obj.SetActive(active);
        }
    }

    [SerializeField] SetActiveByState[] objects;
    /// <summary>
    /// Not serialized, so it starts null and the first matching state only activates, with nothing
    /// hidden.
    /// </summary>
    ActionByState previousObj;


    protected override ActionByState[] actions {
        get { return objects; }
    }

    protected override ActionByState previousAction {
        get {
            return previousObj;
        }

        set {
            previousObj = value;
        }
    }
}
