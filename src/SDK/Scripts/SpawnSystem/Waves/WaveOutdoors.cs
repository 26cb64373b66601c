/*
 * Custom wave whose entries each name an outdoor spawn point, resolved through OutdoorPointsSpawn
 * when that entry is spawned.
 */
using UnityEngine;

[AddComponentMenu("Torvalio/SpawnSystem/Waves/Outdoors")]
public class WaveOutdoors : WaveCustomBase {
    [SerializeField]
    ElementSpawnPoint[] _elements;

    protected override ElementSpawn[] Elements {
        get {
            return _elements;
        }
    }

    /// <summary>
    /// Random point types are drawn anew on each read; an empty list gives the origin.
    /// </summary>
    protected override Vector3 positionSpawn {
        get {
            return _elements.Length > 0 ? OutdoorPointsSpawn.GetPointFromType(_elements[indexCurrentElement].point) : Vector3.zero;
        }
    }

    /// <summary>
    /// Marks all five outdoor points instead of a single position.
    /// </summary>
    protected override void OnDrawGizmos() {
        foreach (var pointPosition in OutdoorPointsSpawn.points) {
            Gizmos.DrawIcon(pointPosition, nameImageGizmo, false);
        }
    }
}
