/*
 * Runs an automatic attack: whenever timeInitiatorAction fires (Update ticks it each frame), the
 * nearest GnomeEnemy within distance is found, a ray is cast toward it, and sourceImpact is
 * applied to that gnome when the ray's first hit is an Enemy-tagged collider.
 */
using UnityEngine;
using System.Linq;
using Torvalio.RegistrGameObjects;

public class AI_player_tap : MonoBehaviour
{
		[SerializeField] private TimeInitiatorAction timeInitiatorAction;
		[SerializeField] private LayerMask maskTargets, maskBlocks;
		[SerializeField] private ActionToTargetsBase sourceImpact;	
		[SerializeField] private float distance = 4f;				

		void Start ()
		{
			timeInitiatorAction.OnAction += timeInitiatorAction_OnAction;
		}

		void timeInitiatorAction_OnAction ()
		{
			GameObject player = transform.gameObject;
			var objs = ObjectsOfScene.GetObjectsByType (TypeGameContent.GnomeEnemy, false);
			objs = objs.Where (a => Vector3.Distance (player.transform.position, a.obj.transform.position) <= distance).ToArray ();
			objs = objs.OrderBy(a=> Vector3.Distance (player.transform.position, a.obj.transform.position)).ToArray();
			if (objs.Length > 0) {
				RaycastHit hit;
				// The target point takes the player's y, so the ray stays horizontal; the cast has
				// no length limit.
				if (Physics.Raycast (new Ray (player.transform.position, new Vector3 (objs [0].obj.transform.position.x, player.transform.position.y, objs [0].obj.transform.position.z) - player.transform.position), out hit, Mathf.Infinity)) {
					if (hit.collider.tag == TypeTags.Enemy.ToString ()) {
						sourceImpact.ApplyImpactToTargets (new TargetInfo[]{ new TargetInfo (objs [0].obj.gameObject, 1f) });
					}
				}
			}
		}

		void Update ()
		{
			timeInitiatorAction.Update ();
		}
}
