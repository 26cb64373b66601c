/*
 * Describes one spawn wave whose rate comes from an animation curve: the curve value at the
 * current time is read as spawns per second. The owner writes currentTime each frame, reads
 * conditionSpawn and calls Spawn when it is true. A true result also records the spawn time, so
 * conditionSpawn should be read once per check. The spawn position comes from a Position component
 * on the point if it has one, and otherwise from the point transform itself.
 */
using UnityEngine;
using System.Linq;
using System;

[System.Serializable]
public class SpawnElement {
	public string name = "wave";
	[SerializeField]
	public bool randomPrefab = false;
    public UnityEngine.Object prefab;
	[SerializeField]
	public bool randomPoint = false;
	[SerializeField]
	Transform point;
	[SerializeField]
	Position positionOfPoint;
	public AnimationCurve curve;

	public float currentTime;
	float timePreviewSpawn;

	public bool foldout;

	[SerializeField]
	int indexSelectionPoint;
	public Action<int> OnChangeSelectionPoint;
	[SerializeField]
	int indexSelectionPrefab;
	public Action<int> OnChangeSelectionPrefab;
	public Action<SpawnElement> OnSetupSpawn;
	public int currentCountSpawns;

	public SpawnElement () {
		ResetCurveToDefaut ();
	}

	public SpawnElement (string newName) {
		name = newName;
		ResetCurveToDefaut ();
	}

	void ResetCurveToDefaut () {
		// The two keys have zero tangents, so the default rate eases from 0 at time 0 to 1 spawn
		// per second at time 10, and the program lasts 10 seconds.
		curve = new AnimationCurve (new Keyframe (0, 0), new Keyframe (10, 1));
	}

	
	/// <summary>
	/// набор точек по которым появляются префабы
	/// </summary>
	public Transform Point {
		get {
			return point;
		}
		set {
			point = value;
			positionOfPoint = null;
			// Only the first MonoBehaviour found on the point is checked; when it is a Position,
			// its position replaces the transform's.
			var componentPosition = point != null ? point.GetComponent<MonoBehaviour> () : null;
			if (point != null && componentPosition != null) {
				if (componentPosition is Position) {
					positionOfPoint = (Position)componentPosition;
				}
			}
		}
	}

	Vector3 positionSpawn {
		get {
			return positionOfPoint != null ? positionOfPoint.position : Point.position;
		}
	}
	
	/// <summary>
	/// Продолжительность всей программы спавна
	/// </summary>
	public float fullTimeProgramm {
		get {
			return curve.keys.Max (a1 => a1.time);
		}
	}

	float timeFirstKey {
		get {
			return curve.keys.Min (a => a.time);
		}
	}
	
	/// <summary>
	/// Deley - Интервал между вызовами Spawn
	/// </summary>
	public float deley {
		get {
			float countSpawnByCurrentTime = curve.Evaluate (currentTime);
			float time = 1.0f / countSpawnByCurrentTime;
			// A curve value of 0.5 gives a 2-second interval. A value of 0 or below, or a time
			// before the first key, gives infinity, so no spawn can happen.
			return time <= 0 || currentTime < timeFirstKey ? float.PositiveInfinity : time;
		}
	}

	public bool conditionSpawn {
		get {
			// The program is finished once progress reaches 1, so no spawn happens at or after the
			// last key.
			bool condition = (currentTime >= timePreviewSpawn + deley && progress < 1.0f);
			bool exucuteCondition = condition && prefab != null;
			if (exucuteCondition) {
				timePreviewSpawn = currentTime;
			}
			return exucuteCondition;
		}
	}

	public float progress {
		get {
			float lastTime = curve.keys [curve.length - 1].time;
			// Keys are kept sorted by time, so the last key's time equals fullTimeProgramm.
			return currentTime / lastTime;
		}
	}

	public int IndexSelectionPoint {
		get {
			return indexSelectionPoint;
		}
		set {
			// Handlers fire only when the index actually changes.
			if (indexSelectionPoint != value) {
				indexSelectionPoint = value;
				if (OnChangeSelectionPoint != null) {
					OnChangeSelectionPoint (value);
				}
			}
		}
	}

	public int IndexSelectionPrefab {
		get {
			return indexSelectionPrefab;
		}
		set {
			if (indexSelectionPrefab != value) {
				indexSelectionPrefab = value;
				if (OnChangeSelectionPrefab != null) {
					OnChangeSelectionPrefab (value);
				}
			}
		}
	}

	/// <summary>
	/// время до следующего вызова Spawn
	/// </summary>
	/// <value>The time by next spawn.</value>
	public float timeByNextSpawn {
		get {
			// Clamped at zero, so an overdue spawn reads 0 instead of a negative time.
			return Mathf.Clamp(timePreviewSpawn + deley - currentTime, 0, float.PositiveInfinity);
		}
	}

	public int fullCountSpawns {
		get {
			float samplesPerSecond = 200;
			// Sums the curve at 200 samples per second from the first key on, which approximates
			// the area under the curve, then truncates the total to an integer.
			int countSamples = (int)(fullTimeProgramm * samplesPerSecond);
			float step = 1.0f / samplesPerSecond;
			float count = 0;
			for (int n = 0; n < countSamples; n++) {
				float time = n * step;
				if (time >= timeFirstKey) {
					count += curve.Evaluate (time) / samplesPerSecond;
				}
			}
			return (int)count;
		}
	}

	/// <summary>
	/// gameObject Spawn
	/// </summary>
	public GameObject Spawn () {
		GameObject newSpawn = null;
		try {
			if (OnSetupSpawn != null) {
				OnSetupSpawn (this);
			}
			// OnSetupSpawn runs first, so the owner can swap the point and prefab before
			// instantiating. A missing prefab or point lands in the catch, which logs a warning
			// and returns null without counting a spawn.
			newSpawn = UnityEngine.Object.Instantiate (prefab, positionSpawn, Point.rotation) as GameObject;
			currentCountSpawns++;
		} catch (Exception e) {
			Debug.LogWarning (e.ToString () + "prefab or point not asign");
		}
		return newSpawn;
	}
}
