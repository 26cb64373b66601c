/*
 * Finds targets with the assigned search component and passes them to the assigned impact, either
 * all of them or only the first one.
 */
using UnityEngine;

namespace SomeAction {
	[AddComponentMenu("Torvalio/SomeAction/ApplyImpacts")]
	public class ApplyImpacts: SomeActionBase {
		[SerializeField]
		GetTargetsAbstract searchTargets;
		[SerializeField]
		ActionToTargetsBase impact;
		[SerializeField]
		bool allTarget = true;

		public override void Excute () {
			if (allTarget) {
				ApplyImpact (searchTargets.Find());
			} else {
				TargetInfo[] tars = searchTargets.Find();
				// With no targets found, a typed null is passed, so the impact receives a
				// one-element array holding null.
				TargetInfo tar = tars.Length > 0 ? tars[0] : null;
				ApplyImpact (tar);
			}
		}

		void ApplyImpact (params TargetInfo[] targets) {
			impact.ApplyImpactToTargets (targets);
		}
	}
}
