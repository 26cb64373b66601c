/*
 * Keeps a lightning path laid across the first target found by a search strategy, and refreshes it
 * whenever a timed initiator fires. This component's Update advances the initiator, and the
 * initiator's event is subscribed only while enabled. Awake disables the path component, which is
 * then driven through the I_Path interface. When no target is found, the path is cleared to an
 * empty array.
 */
using UnityEngine;
using System.Linq;

public class AI_player : MonoBehaviour {

	[SerializeField]
	MonoBehaviour sourcePathElectro;
	I_Path pathElectro;
	[SerializeField]
	TimeInitiatorAction timeInitiatorRetentionEffect;
	[SerializeField]
	SearchTargets.SearchBase strategySearchTargets;
	
	GameObject[] targets;
	GameObject target;

	void OnEnable () {
		timeInitiatorRetentionEffect.OnAction += ReplaceLightingToEnemyIfContainsTarget;
	}
	
	void OnDisable () {
		timeInitiatorRetentionEffect.OnAction -= ReplaceLightingToEnemyIfContainsTarget;
	}

	void Awake () {
		sourcePathElectro.enabled = false;
		if (sourcePathElectro is I_Path) {
			pathElectro  = sourcePathElectro as I_Path;
		}
	}

	void FindTargets () {
        targets = strategySearchTargets.Find().Select(a => a.target).ToArray();
	}

	void Update () {
		timeInitiatorRetentionEffect.Update ();
	}

	void ReplaceLightingToEnemyIfContainsTarget () {
		FindTargets ();
		if (targets != null && targets.Length > 0) {
			target = targets [0];
		} else {
            pathElectro.PointsPath = new Vector3[0];
			return;
		}

		float separationOfEndPoints = 3;
		// The offsets are diagonals scaled by 3, about (-1.5,0,-1.5) and (1.5,0,1.5), so the two
		// end points sit on opposite sides of the target, raised by 1.
		Vector3 checking1 = Vector3.Lerp (Vector3.left, Vector3.back, 0.5f) * separationOfEndPoints;
		Vector3 checking2 = Vector3.Lerp (Vector3.right, Vector3.forward, 0.5f) * separationOfEndPoints;
		Vector3 hightPiont = Vector3.up;
		Vector3 pos1 = target.transform.position + checking1 + hightPiont;
		Vector3 pos2 = target.transform.position  + checking2 + hightPiont;

		pathElectro.PointsPath = new Vector3[2] {pos1, pos2};
	}
}
