/*
 * Spawns a prefab of the type the selector gives at a spawn point, with an optional particle
 * effect, and keeps the new object inactive until Execute. StartAction plays the effect and
 * creates the object. Creating it switches off its first MonoBehaviour and any MagnetToGround in
 * its children. Execute stops the effect and switches them back on. Subclasses override
 * placeSpawn, MakeFx, MakeObj and Execute to add steps around these.
 */
using System;
using UnityEngine;

namespace GameAction
{
	public class SpawnBase : ActionBase
	{
		[SerializeField] protected Transform pivotSummon;
		[SerializeField] private SelectorBase summonType;

		protected GameObject instanceSummon;

		private MonoBehaviour behaviourSummon;
		private MagnetToGround magnetGroundOfSummon;

		[SerializeField] private TypeParticleSystem fxSummon;
		private FxGroup fxInstanceSummon;

		/// <summary>
		/// Falls back to this object's position when pivotSummon is not set. MakeFx and MakeObj
		/// still read pivotSummon for position and rotation.
		/// </summary>
		protected virtual Vector3 placeSpawn
		{
			get
			{
				return pivotSummon == null ? transform.position : pivotSummon.position;
			}
		}

		public override void StartAction(Action<bool> _callBack)
		{
			base.StartAction(_callBack);
			MakeFx();
			MakeObj();
		}

		protected virtual void MakeFx()
		{
			// None means no effect. StopFx checks the same value, so fxInstanceSummon is only used
			// after it has been created here.
			if(fxSummon != TypeParticleSystem.None)
			{
				fxInstanceSummon = BuilderFXAsPool.MakeByType(fxSummon, pivotSummon.position, pivotSummon.rotation);
				fxInstanceSummon.Play();
			}
		}

		protected virtual void StopFx()
		{
			if(fxSummon != TypeParticleSystem.None)
			{
				fxInstanceSummon.Stop();
			}
		}

		protected virtual void MakeObj()
		{
			instanceSummon = BuilderFromResources.MakePrefabByRuntimeType(summonType.GetTypeContent(), placeSpawn, pivotSummon.rotation);
			DisableBehaviourObj();
		}

		private void DisableBehaviourObj()
		{
			// GetComponent<MonoBehaviour> returns one MonoBehaviour on the instance's root, and
			// only that one is disabled. Other scripts on the spawned object keep running.
			behaviourSummon = instanceSummon.GetComponent<MonoBehaviour>();
			behaviourSummon.enabled = false;

			magnetGroundOfSummon = instanceSummon.GetComponentInChildren<MagnetToGround>();

			if(magnetGroundOfSummon != null)
			{
				magnetGroundOfSummon.enabled = false;
			}
		}

		protected void EnableBehaviourObj()
		{
			// Undoes DisableBehaviourObj. The magnet may be absent, but the behaviour found there
			// is enabled without a check.
			if(magnetGroundOfSummon != null)
			{
				magnetGroundOfSummon.enabled = true;
			}

			behaviourSummon.enabled = true;
		}

		protected override void Execute()
		{
			base.Execute();
			StopFx();
			EnableBehaviourObj();
		}
	}
}
