/*
 * Shakes this object's transform for a short burst of frames. The static Shake call picks a decay
 * and a start intensity by power type, records the current position and rotation, and then Update
 * jitters the transform around them. Each frame the intensity drops, and when it reaches zero the
 * stored pose is restored. Shake calls reach only the last instance that ran Awake.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake and used by Shake, so some instance must have woken before the first Shake
	/// call.
	/// </summary>
	private static CameraShake i;
	
	[SerializeField]
	private TypePowerShake power;
	private float current_intensity = 0;
	private Vector3 originPosition;   
	private Quaternion originRotation;

	float decay = 0.002f;
	float coef_shake_intensity = 0.04f;

	private void Awake() {
		i = this;
	}

	
	private void Update () {		
		if (current_intensity > 0){
			transform.position = originPosition + Random.insideUnitSphere * current_intensity;
			transform.rotation = new Quaternion(originRotation.x + Random.Range(-current_intensity,current_intensity),
												 originRotation.y + Random.Range(-current_intensity,current_intensity),
												 originRotation.z + Random.Range(-current_intensity,current_intensity),
												 originRotation.w + Random.Range(-current_intensity,current_intensity));
			// Decay is per frame, not per second, so frame rate sets the length of a shake: Medium
			// lasts about 0.04 / 0.0004 = 100 frames and Big about 0.06 / 0.0003 = 200 frames.
			current_intensity -= decay;
			if (current_intensity <= 0){
				transform.position = originPosition;
				transform.rotation = originRotation;
			}
		}
	}

	void ExcuteShake(){
		originPosition = transform.position;
		originRotation = transform.rotation;	
		current_intensity = coef_shake_intensity;
		
	}

	public static void Shake(TypePowerShake powerType = TypePowerShake.Medium){
		// A shake that is already running is neither restarted nor strengthened, and the new power
		// type is dropped.
		if (i.current_intensity > 0) return;
		i.power = powerType;
		i.SetPowerByType ();
		i.ExcuteShake ();
	}

	void SetPowerByType (){
		switch (i.power){
			case TypePowerShake.Small:
				decay = 0.0005f;
				coef_shake_intensity = 0.025f;
				break;

			case TypePowerShake.Medium:
				decay = 0.0004f;
				coef_shake_intensity = 0.04f;
				break;

			case TypePowerShake.Big:
				decay = 0.0003f;
				coef_shake_intensity = 0.06f;
				break;

			case TypePowerShake.VerySmall:
				decay = 0.001f;
				coef_shake_intensity = 0.015f;
				break;
		}
	}
}
