/*
 * Gives a map location its progress, read from saved game data by the location's index, and its
 * path as the world positions of its point transforms.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Локация на карте уровней: путь игрока по точкам локации и прогресс прохождения локации
/// </summary>
public class LocationOnMap : MonoBehaviour, IProgress, I_Path
{
    [SerializeField]
    private int indexLocation;

    [SerializeField]
    private Transform[] points;

    private Action onProgressMax;

    public float Progress
    {
        get { return GameDataManager.GetProgressLocation(indexLocation); }
        set { }
    }

    public Action OnProgressMax
    {
        get { return onProgressMax; }
        set { onProgressMax = value; }
    }

    public Vector3[] PointsPath
    {
        get { return points.Select(a => a.position).ToArray(); }
        set
        {
            // Writing copies only as many positions as both arrays share, so extra values or extra
            // points are left unchanged.
            for (int i = 0; i < Mathf.Min(value.Length, points.Length); i++)
            {
                points[i].position = value[i];
            }
        }
    }
}
