/*
 * Spawns a summon heightOfSummon below the pivot and raises it to the pivot with a move task
 * before releasing it, with an optional second effect at the summoner pivot. If the summon's
 * DamageRecerver exits during the rise, the move is cancelled and the summon is released at once.
 * After Execute, this component is kept if it still has a parent and is reattached if Cancel saved
 * a parent. Otherwise it destroys its own GameObject.
 */
using System;
using Torvalio;
using UnityEngine;

namespace GameAction
{
	[AddComponentMenu("Torvalio/Action/SpawnSummon")]
	public class SpawnSummon : SpawnBase
	{
		[SerializeField] private Transform pivotSummoner;
		[SerializeField] private TypeParticleSystem fxSummoner;
		[SerializeField] private TransformTask moveSummonTask;
		[SerializeField] private float heightOfSummon;

		private FxGroup fxInstanceSummoner;

		private Transform lastParent;
		private DamageRecerver damageRecerverSummon;

		protected override Vector3 placeSpawn
		{
			get
			{
				// Example: with the pivot at y=5 and heightOfSummon 2 the summon appears at y=3,
				// and moveSummonTask then lifts it to y=5.
				return base.placeSpawn - new Vector3(0, heightOfSummon, 0);
			}
		}

		protected override void MakeObj()
		{
			base.MakeObj();
			moveSummonTask.ControlTransform = instanceSummon.transform;
			damageRecerverSummon = instanceSummon.GetComponentInChildren<DamageRecerver>();
			// A DamageRecerver must exist in the summon's children. Its exit ends the rise early
			// through OnDeathSummon.
			damageRecerverSummon.OnExit += OnDeathSummon;
		}

		public override void StartAction(Action<bool> _callBack)
		{
			base.StartAction(_callBack);
			StopAllCoroutines();
			moveSummonTask.Setup(pivotSummon.position, OnCompleteMoveUpSummon);
		}

		protected override void MakeFx()
		{
			base.MakeFx();
			if(fxSummoner != TypeParticleSystem.None)
			{
				fxInstanceSummoner = BuilderFXAsPool.MakeByType(fxSummoner, pivotSummoner.position, pivotSummoner.rotation);
				fxInstanceSummoner.Play();
			}
		}

		public override void Cancel()
		{
			base.Cancel();
			// Cancel detaches this object and remembers the old parent, which Execute uses to
			// reattach it instead of destroying it.
			lastParent = transform.parent;
			transform.parent = null;
		}

		private void OnCompleteMoveUpSummon()
		{
			// Unsubscribing first means a later death of the released summon cannot run Execute a
			// second time. Both normal completion and OnDeathSummon lead here.
			damageRecerverSummon.OnExit -= OnDeathSummon;
			StopAllCoroutines();
			Execute();
		}

		protected override void StopFx()
		{
			base.StopFx();
			if(fxSummoner != TypeParticleSystem.None)
			{
				fxInstanceSummoner.Stop();
			}
		}

		public void OnDeathRoot()
		{
			// With no parent, a later Execute destroys this object, unless Cancel stored a
			// lastParent.
			transform.parent = null;
		}

		public void OnDeathSummon()
		{
			moveSummonTask.Cancel();
			OnCompleteMoveUpSummon();
		}

		protected override void Execute()
		{
			base.Execute();

			// Checks run in order: a current parent keeps the object as it is, a saved parent is
			// restored, and only then is the object destroyed.
			if(transform.parent != null)
			{
				return;
			}
			else if(lastParent != null)
			{
				transform.parent = lastParent;
				return;
			}

			Destroy(gameObject);
		}
	}
}
