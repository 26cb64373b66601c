/*
 * Spawns one of four pooled effects, chosen from the character's state and the last damage type it
 * received. Awake fills a missing character or impact-receiver reference by searching from the
 * root object down and logs when one can't be found. Excute checks the cases in priority order:
 * any shock state, then caramel freeze, then fire as the last damage, and otherwise the default
 * effect. It spawns exactly one effect per call, with identity rotation.
 */
using UnityEngine;
using Impacts;

namespace SomeAction {
	[AddComponentMenu("Torvalio/SomeAction/InstanceFxByState")]
	public class InstanceFxByState: SomeActionBase {
		[SerializeField]
		GnomeHumanoidAbstract characterEnemy;
		[SerializeField]
		ImpactReceivedBase impacts;
		[SerializeField]
		TypeParticleSystem	fxDefaut = TypeParticleSystem.FxBubbleDeath;
		[SerializeField]
		TypeParticleSystem fxFromShokState = TypeParticleSystem.FxSmokeDeath;
		[SerializeField]
		TypeParticleSystem fxFromCaramelState = TypeParticleSystem.CaramelExplosionBase;
		[SerializeField]
		TypeParticleSystem fxAfterFireDamaged = TypeParticleSystem.FxSmokeDeath;
	
		protected void Awake () {
			GetAllComponents ();
		}
	
		void GetAllComponents () {
			if (characterEnemy == null) {
				Debug.LogWarning ("characterEnemy не назначен в инспекторе, будет сделалана попытка найти компонент в дочерних обьектах");
				// The search starts at the root, so a character anywhere in the hierarchy can be
				// picked, not just one below this object.
				characterEnemy = transform.root.gameObject.GetComponentInChildren<GnomeHumanoidAbstract> ();
			}
			if (characterEnemy == null) {
				Debug.LogError ("characterEnemy не найден в дочерних обьектах");
			}

			if (impacts == null) {
				impacts = transform.root.gameObject.GetComponentInChildren<ImpactReceivedBase>();
				if (impacts == null) {
					Debug.LogError ("impacts не найден в дочерних обьектах");
				}
			}
		}
	
		public override void Excute () {
			// Shock wins over every other case, even when the last damage was fire.
			if (characterEnemy.State == GnomeState.ExitShok ||characterEnemy.State == GnomeState.StartShock ||characterEnemy.State == GnomeState.LoopShock) {
				BuilderFXAsPool.MakeByType(fxFromShokState, transform.position, Quaternion.identity);
			} else if (characterEnemy.State == GnomeState.CaramelFreez) {
				// The caramel effect is raised by the magnitude of the local scale; a scale of
				// (1,1,1) lifts it by about 1.73.
				Vector3 posFxCenter = transform.position + Vector3.up * transform.localScale.magnitude;
				BuilderFXAsPool.MakeByType (fxFromCaramelState, posFxCenter, Quaternion.identity);
			} else if (impacts.lastReceivedDamageType == TypeDamage.fire) {
				BuilderFXAsPool.MakeByType (fxAfterFireDamaged, transform.position, Quaternion.identity);
			} else {
				BuilderFXAsPool.MakeByType(fxDefaut, transform.position, Quaternion.identity);
			}
		}
	}
}
