/*
 * Base for components that perform a single action when Excute is called.
 */
using UnityEngine;

namespace SomeAction {
	public abstract class SomeActionBase : MonoBehaviour {
		public abstract void Excute ();
	}
}
