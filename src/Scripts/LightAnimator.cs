/*
 * Ping-pongs a Light's intensity, range and color between their starting values and the configured
 * targets, taking time seconds per leg. When a leg ends and loop is on, the direction flips and
 * timing restarts.
 */
using UnityEngine;

[AddComponentMenu("Effects/LightAnimator"), RequireComponent(typeof(Light))]
public class LightAnimator : MonoBehaviour
{
	public float			time = 1;
	public bool				loop = true;
	public bool				useIntensity;
	public float			maxIntensity = 1.5f;
	public bool				useRange = true;
	public float			maxRange = 8;
	public bool				useColor = true;
	public Color			TargetColor = Color.green;
	float					startRange;
	Color					startColor;
	bool					upParametrs = true;
	Light					_light;
	float					timeChangeTargetParametrs;
	float					startIntesity;

	void Start()
	{
		_light = GetComponent<Light>();
		startIntesity = _light.intensity;
		startRange = _light.range;
		startColor = _light.color;
	}

	void Update()
	{
		// Timing starts at 0, so the first leg is measured from game start. With time 1, range is
		// halfway to maxRange at 0.5 s. Mathf.Lerp clamps alpha, so without loop the light holds
		// its target.
		var timeLerp = Time.time - timeChangeTargetParametrs;
		var alpha = timeLerp / time;


		if (upParametrs) {
			if (useIntensity) {
				_light.intensity = Mathf.Lerp (startIntesity, maxIntensity, alpha);
			}
			if (useRange) {
				_light.range = Mathf.Lerp (startRange, maxRange, alpha);
			}
			if (useColor) {
				_light.color = Color.Lerp (startColor, TargetColor, alpha);
			}
		} else {
			if (useIntensity) {
				_light.intensity = Mathf.Lerp (maxIntensity, startIntesity, alpha);
			}
			if (useRange) {
				_light.range = Mathf.Lerp (maxRange, startRange, alpha);
			}
			if (useColor) {
				_light.color = Color.Lerp (TargetColor, startColor, alpha);
			}
		}
	
		if (alpha >= 1 && loop) {
			ChangeTargetParametrs ();
		}
	}

	void ChangeTargetParametrs() {
		timeChangeTargetParametrs = Time.time;
		upParametrs = !upParametrs;
	}
}
