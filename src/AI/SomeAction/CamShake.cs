/*
 * Shakes the camera at the serialized power level each time the action runs.
 */
using UnityEngine;

namespace SomeAction {
	[AddComponentMenu("Torvalio/SomeAction/CamShake ")]
	public class CamShake: SomeActionBase {
		[SerializeField]
		TypePowerShake power;
	
		public override void Excute ()
		{
			CameraShake.Shake(power);
		}
	}
}
