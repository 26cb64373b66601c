using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public abstract class PointsBase : ScriptableObject
{
    public abstract Vector3[] Points { get; }
    /// <summary>
    /// Not serialized, so it lives only while the asset is loaded. Init resets it.
    /// </summary>
    List<Vector3> usedPoints = new List<Vector3>();
    /// <summary>
    /// точки из общего списка в случайном порядке, пока не пройдем по всему списку, каждая прошедшая точка будет в списке usedPoints, по пройдении списка очистка usedPoints
    /// </summary>
    /// <returns></returns>
    public Vector3 GetNext()
    {
        // Points must be non-empty and distinct. A repeated point is excluded by a single
        // usedPoints entry, so the remaining pool can empty before the reset and ElementAt throws.
        if (usedPoints.Count >= Points.Length)
        {
            usedPoints.Clear();
        }
        IEnumerable<Vector3> poses = Points.Where(a => !usedPoints.Contains(a));
        // The upper bound of the integer Random.Range is exclusive, so every unused point can be
        // picked.
        int index = Random.Range(0, poses.Count());
        var pos = poses.ElementAt(index);
        usedPoints.Add(pos);
        return pos;
    }

    /// <summary>
    /// Shares usedPoints with GetNext. The result is the nearest unused point, not the nearest
    /// overall.
    /// </summary>
    public Vector3 GetNextNearest(Vector3 pos)
    {
        if (usedPoints.Count == Points.Length)
        {
            usedPoints.Clear();
        }
        IEnumerable<Vector3> poses = Points.Where(a => !usedPoints.Contains(a));

        var pointsNear = poses.OrderBy(a => Vector3.Distance(a, pos)).ToArray();
        var posT = pointsNear[0];
        usedPoints.Add(posT);
        return posT;
    }

    /// <summary>
    /// коллекция использованных точек будет очищена
    /// </summary>
    public void Init()
    {
        usedPoints.Clear();
    }
}
