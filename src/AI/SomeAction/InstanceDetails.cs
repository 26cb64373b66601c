/*
 * Spawns a random number of detail items around this object, as one batch that drops with a set
 * percent chance.
 */
using UnityEngine;

namespace SomeAction {
	[AddComponentMenu("Torvalio/SomeAction/InstanceDetails")]
	public class InstanceDetails : SomeActionBase {
		[SerializeField]
		DropDetailConfig dropDetailsConfig;

		protected void Reset () {
			// An editor reset gives a count of 1, a 1 percent chance and a spread of 1, while
			// maxCount keeps its initializer value of 5.
			dropDetailsConfig = new DropDetailConfig (1, 1, 1);
		}

		public override void Excute () {
			dropDetailsConfig.TryInstance (transform.position);
		}

		[System.Serializable]
		public class DropDetailConfig {
			[SerializeField]
			int minCount = 1;
			[SerializeField]
			int maxCount = 5;
			[SerializeField, Tooltip ("Шанс выпадения деталей в процентах"), Range(0, 100)]
			float chanceOfDrop = 10;
			float rangeReplace = 0.5f;

			public DropDetailConfig (int _count, float _chanceOfDrop, float newRangeReplace) {
				minCount = _count;
				chanceOfDrop = _chanceOfDrop;
				rangeReplace = newRangeReplace;
			}

			public void TryInstance (Vector3 pos) {
				// The integer overload excludes the upper bound, so minCount 1 and maxCount 5 give
				// 1 to 4 details.
				int count = Random.Range (minCount, maxCount);
				float chanceDrop = chanceOfDrop / 100;
				// chanceOfDrop 10 becomes 0.1, so roughly one call in ten spawns; the whole batch
				// drops or none of it does.
				if (chanceDrop >= Random.Range(0f, 1f)) {
					for (int n = 0; n < count; n ++) {
						// Each detail lands 0.5 above pos, offset on X and Z by up to rangeReplace
						// in either direction.
						Vector3 newPos = pos + new Vector3 (Random.Range (-rangeReplace, rangeReplace), 0.5f, Random.Range (-rangeReplace, rangeReplace));
						BuilderFromResources.MakePrefabByType (TypeBehaviourItem.Detail, newPos, Quaternion.identity, 0);
					}
				}
			}
		}
	}
}
