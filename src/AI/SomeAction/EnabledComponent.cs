/*
 * Turns on the assigned Behaviour when the action runs; nothing here ever turns it off.
 */
using UnityEngine;

namespace SomeAction {
	[AddComponentMenu("Torvalio/SomeAction/EnabledComponent ")]
	public class EnabledComponent: SomeActionBase {
		[SerializeField]
		private Behaviour _component;

		public override void Excute () {
			_component.enabled = true;
		}
	}
}
