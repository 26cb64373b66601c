/*
 * Moves every object found by the search component to the target point's position when the action
 * runs, leaving rotations unchanged.
 */
using UnityEngine;
using SearchTargets;

namespace SomeAction {
	[AddComponentMenu("Torvalio/SomeAction/Replace ")]
	public class Replace: SomeActionBase {
		[SerializeField]
		Transform targetPoint;
		[SerializeField]
		SearchBase searchObjects;

		public override void Excute () {
			TargetInfo[] objectsFinded = searchObjects.Find ();

			for (int n = 0; n < objectsFinded.Length; n ++) {
				objectsFinded [n].target.transform.position = targetPoint.position;
			}
		}
	}
}
