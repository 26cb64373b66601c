/*
 * Picks one of the configured actions at random and runs it on the target with the caller's
 * callback. This action's own base StartAction is not run.
 */
using System;
using UnityEngine;

namespace GameAction
{
	[AddComponentMenu("Torvalio/Action/Random")]
	public class Random : ToTarget
	{
		[SerializeField] private ToTarget[] actions;

		public override void StartAction(GameObject _target, Action<bool> _callBack)
		{
			Target = _target;
			// The integer Range excludes its upper bound, so with 3 actions the index is 0, 1 or
			// 2, each equally likely.
			int chooseAction = UnityEngine.Random.Range(0, actions.Length);
			ToTarget action = actions[chooseAction];
			action.StartAction(_target, _callBack);
		}
	}
}
