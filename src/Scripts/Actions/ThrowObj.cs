/*
 * Spawns an object held at the pivot. When Execute runs, it detaches the object and throws it
 * along this object's forward direction through an EffectFly impact, then switches off the
 * object's ApplyToTargetController. Cancel destroys the spawned object.
 */
using Torvalio;
using Impacts;
using UnityEngine;

namespace GameAction
{
	[AddComponentMenu("Torvalio/Action/ThrowObj")]
	public class ThrowObj : SpawnBase
	{
		[SerializeField] private float powerThrow = 500f;
		private Vector3 vectorThrow = Vector3.forward;

		public override void Cancel()
		{
			base.Cancel();
			Destroy(instanceSummon);
		}

		protected override void MakeObj()
		{
			base.MakeObj();
			// With zero local position the object sits on the pivot and follows it until Execute
			// detaches it.
			instanceSummon.transform.parent = pivotSummon;
			instanceSummon.transform.localPosition = Vector3.zero;
		}

		protected override void Execute()
		{
			base.Execute();
			instanceSummon.transform.parent = null;
			// Example: facing +X with the default powerThrow of 500 gives a force of (500, 0, 0).
			Vector3 force = transform.TransformDirection(vectorThrow);
			EffectFly effect = new EffectFly(instanceSummon, force * powerThrow);
			ImpactReceivedBase impactaccepter = instanceSummon.GetComponent<ImpactReceivedBase>();
			impactaccepter.ApplyImpacts(effect);
			ApplyToTargetController controllerapplyDamage = instanceSummon.GetComponentInChildren<ApplyToTargetController>();
			// The spawned object needs an ImpactReceivedBase and an ApplyToTargetController in its
			// children.
			controllerapplyDamage.enabled = false;
		}
	}
}
