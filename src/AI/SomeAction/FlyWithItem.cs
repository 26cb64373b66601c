/*
 * Lifts the root object of this hierarchy straight up by a set height. On arrival, it applies a
 * fly effect, marks the carried item as on location and runs a follow-up action. Excute collects
 * the character, impact receiver, ground magnet and item from the root, gives the root to the
 * mover and starts a pooled particle effect that OnCompleteFly turns off. The mover's callback
 * uses the fields that Excute fills, so Excute must run first.
 */
using UnityEngine;

namespace SomeAction {
	public class FlyWithItem: SomeActionBase {
		[SerializeField]
		TypeParticleSystem fx;
		Item item;
		GnomeHumanoidAbstract gnome;
		Impacts.ImpactReceivedBase received;
		MagnetToGround magnit;
		[SerializeField]
		TransformTask mover;
		[SerializeField]
		SomeActionBase actionAfterFly;
		FxGroup fxInstance;

		[SerializeField]
		float heightMove = 20;

		public override void Excute () {
			var root = transform.root;
			gnome = root.GetComponent<GnomeHumanoidAbstract>();
			received = root.GetComponent<Impacts.ImpactReceivedBase>();
			magnit = root.GetComponentInChildren<MagnetToGround>();
			item = root.GetComponentInChildren<Item>();

			mover.ControlTransform = root;

			if (gnome != null) {
				gnome.ApplyFlyWithItem();
			}
			if (magnit != null) {
				magnit.enabled= false;
			}

			Vector3 verHeight = new Vector3(0, heightMove, 0); 
			// Only Y changes: with heightMove 20, a root at (3,0,5) is sent to (3,20,5).
			Vector3 posNew = root.position + verHeight;

			mover.Setup(posNew, OnCompleteFly);

			fxInstance = BuilderFXAsPool.MakeByType (fx, transform.position, transform.rotation, transform);
			fxInstance.SetEmission(true);
		}

		void OnCompleteFly () {
			Impacts.EffectFly effect = new Impacts.EffectFly (received.gameObject, Vector3.zero);
			received.ApplyImpacts (effect);
			fxInstance.SetEmission(false);
			item.StateItem = StateItem.onLocation;
			actionAfterFly.Excute();
		}
	}
}
