/*
 * Runs every action in the array, in array order, when this action runs.
 */
using UnityEngine;

namespace SomeAction {
	[AddComponentMenu("Torvalio/SomeAction/Group")]
	public class GroupActions : SomeActionBase {
		[SerializeField]
		SomeActionBase[] actions;

		public override void Excute () {
			for (int n =0; n< actions.Length;n++ ){
				actions [n].Excute();
			}
		}
	}
}
