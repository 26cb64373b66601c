/*
 * Tower whose attack is a beam drawn from PivotShot toward the target. Attack switches the line
 * components on and places the beam, and Fixed_Update re-places it for as long as State is Attack.
 * Pausing or finishing the attack switches the line off and empties its path.
 */
using Torvalio;
using UnityEngine;

namespace Mechanism
{
	public class AiTowerRay : AiTower 
	{
		[SerializeField]
		MonoBehaviour electroLine;
		[SerializeField]
		MonoBehaviour electroLIneImpacts;
		[SerializeField]
		MonoBehaviour sourceIPath;
		[SerializeField]
		LayerMask maskWall;

		I_Path electroLinePath;
		/// <summary>
		/// Last seen target position, which keeps the beam aimed when target becomes null in the
		/// middle of an attack.
		/// </summary>
		Vector3 lastPosOfTarget;

		protected override void Awake()
		{
			base.Awake();
			// sourceIPath must implement I_Path, because the as cast yields null otherwise.
			electroLinePath = sourceIPath as I_Path;
		}

		protected override void Fixed_Update()
		{
			base.Fixed_Update();
			if(State == MechanismState.Attack)
			{
				MoveRay();
			}
		}

		protected override void Attack()
		{
			base.Attack();
			EnableLine();
			MoveRay();
		}

		protected override void ApplyPauseToBehaviour()
		{
			base.ApplyPauseToBehaviour();
			DisableLine();
		}

		void DisableLine()
		{
			electroLine.enabled = false;
			electroLIneImpacts.enabled = false; 
			// Clearing the points leaves no stale beam when the line is shown again.
			electroLinePath.PointsPath = new Vector3[]{};
		}

		void EnableLine()
		{
			electroLine.enabled = true;
			electroLIneImpacts.enabled = true;
			electroLinePath.PointsPath = new Vector3[]{};
		}

		protected override void OnCompleteAttack()
		{
			base.OnCompleteAttack();
			DisableLine();
		}

		void MoveRay()
		{
			var offsetTarget = new Vector3(0, 0.8f, 0); // если робит не с трансформацией персонажа то точку центра можно брать из IObject
			var currentTargetPos = target != null ? target.transform.position : lastPosOfTarget;
			var forceTarget = currentTargetPos + offsetTarget - PivotShot.position;
			lastPosOfTarget = currentTargetPos;
			Ray rayToTarget = new Ray (PivotShot.position, forceTarget);
			RaycastHit hitOfWall;
			// The beam defaults to 10 units along the aim, but any wall hit on maskWall replaces
			// that end at whatever distance: a wall 4 units away ends it at 4, and one 25 units
			// away ends it at 25.
			var posOfEndRayElectro = PivotShot.position + forceTarget.normalized * 10;
			if(Physics.Raycast (rayToTarget, out hitOfWall, Mathf.Infinity, maskWall))
			{
				posOfEndRayElectro = hitOfWall.point;
			}
			electroLinePath.PointsPath = new []{ PivotShot.position, posOfEndRayElectro};

			// включаем серсы при их хотя бы одной точке
			electroLine.enabled = true;
			electroLIneImpacts.enabled = true;
		}
	}

}
