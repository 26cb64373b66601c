/*
 * Runs the assigned action whenever the source behaviour raises OnExit. The source must implement
 * IExtensibleBehaviour, because Awake casts it once and OnEnable subscribes through that
 * reference. The handler is attached only while this component is enabled.
 */
using UnityEngine;

public class ExcuteSomeActionAfterDeath : MonoBehaviour {

	[SerializeField]
	SomeAction.SomeActionBase someAction;
	[SerializeField]
	MonoBehaviour sourceEvent; 

	IExtensibleBehaviour iExtensibleEvent;

	protected void Awake () {
		iExtensibleEvent = sourceEvent as IExtensibleBehaviour;
	}

	protected void OnEnable () {
		iExtensibleEvent.OnExit += OnReceivedOnExit;
	}

	protected void OnDisable () {
		iExtensibleEvent.OnExit -= OnReceivedOnExit;
	}

	protected void OnReceivedOnExit () {
		someAction.Excute ();
	}
}
