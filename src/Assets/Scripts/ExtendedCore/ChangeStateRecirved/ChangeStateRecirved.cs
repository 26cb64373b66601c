/*
 * Base for components that react to state changes of an I_StateOfBehaviour assigned in the
 * inspector. While enabled, it listens to OnChange. On each change it deactivates the current
 * entry if the entry no longer lists the new state, then activates the first entry that does.
 * Subclasses supply the entry array and storage for the current entry.
 */
using System.Linq;
using UnityEngine;

public abstract class ChangeStateRecirved : MonoBehaviour {
    [System.Serializable]
    public abstract class ActionByState {
        [SerializeField] string name = "fx name";
        public int[] states;

        /// <summary>
        /// метод вызываеться после смены состояние, если говорить простыми словами то метод который
        /// вызывает доступ к компоненту взаимодействия с состоянием
        /// </summary>
        public abstract void SetActive(bool active);

        public bool ContainsTargetState(int indexState) {
            return states.Contains(indexState);
        }
    }

    [SerializeField] MonoBehaviour sourceBahaviuor;
    private I_StateOfBehaviour iChangeState;

    protected virtual ActionByState[] actions { get; set; }
    /// <summary>
    /// активное состояние
    /// </summary>
    protected virtual ActionByState previousAction { get; set; }

    protected virtual void Awake () {
        // Precondition: sourceBahaviuor must implement I_StateOfBehaviour; otherwise the cast
        // gives null and subscribing in OnEnable throws.
        iChangeState = sourceBahaviuor as I_StateOfBehaviour;
    }

    protected void OnEnable() {
        iChangeState.OnChange += ExcuteAfterChangeState;
    }

    protected void OnDisable() {
        iChangeState.OnChange -= ExcuteAfterChangeState;
    }

    protected virtual void ExcuteAfterChangeState(int newState) {

        if (actions == null)
            return;


        if(previousAction != null) {
            if(!previousAction.ContainsTargetState(newState)) {
                previousAction.SetActive(false);
                previousAction = null;
            }
        }

        // A state that no entry lists leaves nothing active after the deactivation above.
        if ( actions.Any(a => a.ContainsTargetState(newState))) {

            // An entry that already covers the new state stays active without another SetActive
            // call; for example, entry A with states {1,2} is untouched when the state goes from 1
            // to 2.
            if(previousAction != null) {
                if(previousAction.ContainsTargetState(newState))
                    return;
            }

            previousAction = actions.First(a => a.ContainsTargetState(newState));
            previousAction.SetActive(true);
        }
    }


}
