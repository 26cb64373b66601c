/*
 * Adds the serialized rage amount to the shared combo manager each time the action runs.
 */
using UnityEngine;

namespace SomeAction {
	[AddComponentMenu("Torvalio/SomeAction/AddScore")]
	public class AddScore: SomeActionBase {
		[SerializeField]
		GameObject prefabScoreFx;
		[SerializeField]
		int scoreFromEnemy = 5;
		[SerializeField]
		float rage = 10;

		public override void Excute () {
			ComboManager.i.AddRage (rage);
		}
	}
}
