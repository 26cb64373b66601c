/*
 * Spawns a pooled particle effect at a pivot, which is the override transform if set and otherwise
 * this object. When attach is on, the latest effect is moved to the pivot's position and rotation
 * every frame.
 */
using UnityEngine;

namespace SomeAction {
	[AddComponentMenu("Torvalio/SomeAction/InstanceFx")]
	public class InstanceFx : SomeActionBase {
		[SerializeField] Transform pivotOverride;
		[SerializeField] TypeParticleSystem fx;
		FxGroup instanceFx;
		[SerializeField, Tooltip("Закрепить эффект")] bool attach = true;

		Transform pivot {get{return pivotOverride == null ? transform : pivotOverride;} }

		public override void Excute () {
			// Each run replaces the stored reference, so only the newest effect follows the pivot.
			instanceFx = BuilderFXAsPool.MakeByType (fx, pivot.position, pivot.rotation);
		}

		void Update () {
			if (attach && instanceFx != null) {
				instanceFx.transform.position = pivot.position;
				instanceFx.transform.rotation = pivot.rotation;
			}
		}
	}
}
