/*
 * Draws line effects from random body points down to a pivot on the ground below each point,
 * spawning them at a fixed rate for a set duration. Enabling starts the spawning coroutine. Each
 * line then gets its own coroutine that destroys the line and its pivot after the line's lifetime.
 * Once the live-line count drops to zero, the component disables itself, which also stops the
 * spawning coroutine.
 */
using UnityEngine;
using System.Collections;

public class SlowFxByLinesRender : MonoBehaviour {
	[SerializeField]
	GameObject prefabLine;
	[SerializeField]
	Transform[] pointsOfBody;

	int countLinesNow;

	[SerializeField]
	float lifeTimeFx = 1;
	[SerializeField]
	float lifeTimeLine = 1;
	[SerializeField]
	int countLinesPerSecond = 3;

	Coroutine spawnLinesRoutine;

	void OnEnable () {
		spawnLinesRoutine = StartCoroutine(ProgrammSpawnLines());
	}

	void OnDisable () {
		if (spawnLinesRoutine != null) {
			StopCoroutine (spawnLinesRoutine);
		}
	}

	IEnumerator ProgrammSpawnLines () {
		// With 3 lines per second the delay is about 0.333, so a 1-second effect spawns roughly
		// three lines; elapsed time is counted in delays, not measured.
		float deley = 1.0f / countLinesPerSecond;

		float timePassed = 0;
		while (timePassed < lifeTimeFx) {
			SpawnLine();
			timePassed += deley;
			yield return new MyYield(deley, TypeTime.GameTime);
		}
		OnCompleteWork ();
	}

	void SpawnLine () {
		var line = Instantiate (prefabLine);
		var generater = line.GetComponentInChildren<GenerateLinePathToTarget> ();
		int indexPoint = Random.Range (0, pointsOfBody.Length);
		var point = pointsOfBody [indexPoint];
		generater.target = point;
		GameObject pivotLine = new GameObject ("pivot ground");
		// The pivot is the chosen body point dropped to height 0.
		pivotLine.transform.position = new Vector3 (point.position.x, 0, point.position.z);
		generater.pivot = pivotLine.transform;
		countLinesNow++;

		StartCoroutine(ProgrammRemoveLine (line, pivotLine));
	}

	IEnumerator ProgrammRemoveLine (GameObject line, GameObject pivotLine) {
		yield return new MyYield (lifeTimeLine, TypeTime.GameTime);
		Destroy (line);
		Destroy (pivotLine);
		countLinesNow--;
		// If a line's lifetime is shorter than the spawn delay, the count can hit zero between
		// spawns, and disabling then ends the spawning early.
		if (countLinesNow == 0) {
			OnCompleteExecuteProcess ();
		}
	}

	void OnCompleteWork () {
	}

	void OnCompleteExecuteProcess () {
		enabled = false;
	}
}
