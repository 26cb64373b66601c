/*
 * Spawns a prefab at the next position from the points source, for the content type chosen by the
 * selector. Start initialises the points before any spawn uses them.
 */
using UnityEngine;

namespace SomeAction {
	[AddComponentMenu("Torvalio/SomeAction/SpawnContent")]
	public class SpawnContent : SomeActionBase {

		[SerializeField]
		PointsBase points;
		[SerializeField]
		SelectorBase selectTypeContent;

		void Start () {
			points.Init();
		}

		public override void Excute () {
			object content = selectTypeContent.GetTypeContent();
			Vector3 pos = points.GetNext();
			BuilderFromResources.MakePrefabByRuntimeType(content, pos, Quaternion.identity, 0);
		}
	}
}
