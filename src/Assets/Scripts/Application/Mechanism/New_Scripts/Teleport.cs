/*
 * A trap that, on Start, moves itself onto pointA's world position while keeping pointB at its
 * previous world position.
 */
using UnityEngine;

namespace Mechanism {
	public class Teleport : Trap {	
		public Transform pointA;
		public Transform pointB;
		
		protected override void Start ()
		{
			base.Start ();
			
			ApplyChanged();
		}

       protected override void Attack()
        {
            base.Attack();
        }

		public void ApplyChanged()
		{
			// pointB's world position is cached first because moving this transform would carry
			// pointB along if it is a child.
			var trgtPos = pointB.position;
			transform.position = pointA.position;
			pointA.localPosition = Vector3.zero;
			pointB.position = trgtPos;
		}
	}
}
