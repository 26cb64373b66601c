/*
 * Holds five fixed ground-level spawn positions outdoors and resolves a TypePointSpawnOutdoors
 * value to one of them: either a named position from the dictionary, or a random pick from all
 * five, the first two or the last two.
 */
using UnityEngine;
using System.Collections.Generic;

public static class OutdoorPointsSpawn {
    public static Vector3[] points;
    public static Dictionary<TypePointSpawnOutdoors, Vector3> dictPoints;

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so RandomLeft yields index 0 or 1 and
    /// RandomRight index 3 or 4; any other type missing from dictPoints throws
    /// KeyNotFoundException.
    /// </summary>
    public static Vector3 GetPointFromType(TypePointSpawnOutdoors typePoint) {
        if (typePoint == TypePointSpawnOutdoors.Random) {
            return points[Random.Range(0, points.Length)];
        } else if(typePoint == TypePointSpawnOutdoors.RandomLeft) {
            return points[Random.Range(0, 2)];
        } else if (typePoint == TypePointSpawnOutdoors.RandomRight) {
            return points[Random.Range(3, 5)];
        }
        return dictPoints[typePoint];
    }

    /// <summary>
    /// dictPoints reuses the array entries, so each named type maps to the same index that the
    /// random picks use.
    /// </summary>
    static OutdoorPointsSpawn() {
        points = new Vector3[] {
            new Vector3(12.751f, 0, -3.584f),
            new Vector3(8.995255f, 0, -8.828808f),
            new Vector3(-0.01f, 0, -11.76f),
            new Vector3(-8.89f, 0, -8.84f),
            new Vector3(-13.65f, 0, -3.58f)};

        dictPoints = new Dictionary<TypePointSpawnOutdoors, Vector3> {
            {TypePointSpawnOutdoors.LeftRoundDoor, points[0]},
            {TypePointSpawnOutdoors.LeftHole, points[1]},
            {TypePointSpawnOutdoors.CentralDoor, points[2]},
            {TypePointSpawnOutdoors.RightRoundDoor, points[3]},
            {TypePointSpawnOutdoors.RightHole, points[4]}};
    }
}
