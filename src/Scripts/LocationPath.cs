/*
 * Answers spatial questions about the current location: the nearest door or darkness point, the
 * darkness positions, whether a position lies inside the location shape, and where to put a
 * mechanism. Mechanism placement scans the preferred points in order. When none of them is free,
 * it falls back to the grid cell nearest the world origin.
 */
using System;
using System.Linq;
using Torvalio.Geometry;
using UnityEngine;

public class LocationPath : MonoBehaviour
{
    public static LocationPath i;
    [SerializeField]
    private Transform[] pointsDoor;
    [SerializeField]
    private Transform[] pointsInDarknes;
    [SerializeField]
    private Transform[] bordersOfLocation;
    public Transform pivotCandy;
    public Transform pivotWorkShop;
    [SerializeField]
    private Shape shapeOfLocation;
    [SerializeField]
    private Transform[] bestPointsForMechanism;

    private int indexCurrentPointForMechanism = -1;

    private void Awake()
    {
        i = this;
    }

    public Transform GetNearesPointDoor(Vector3 targetPosition)
    {
        // Sorts every point by distance and takes the first, so a tie goes to the earlier array
        // entry; an empty array makes ElementAt throw.
        var sourseSet = pointsDoor.OrderBy(a => Vector3.Distance(targetPosition, a.position));
        var result = sourseSet.ElementAt(0);

        return result;

    }

    public Transform GetNearesPointDarkness(Vector3 targetPosition)
    {
        var sourseSet = pointsInDarknes.OrderBy(a => Vector3.Distance(targetPosition, a.position));
        var result = sourseSet.ElementAt(0);

        return result;
    }

    public Vector3[] GetPointsDarkness()
    {
        var sourseSet = pointsInDarknes.Select(a => a.position);
        var result = sourseSet.ToArray();

        return result;
    }

    public bool ContainsLocation(Vector3 pos)
    {
        return shapeOfLocation.ContainsPosition(pos);
    }

    //InterfaceMecanisms
    public Vector3 GetAvailablePointForMechanism()
    {
        if (CheackAvailableFreeCellOnBestPointForMechanism())
        {
            // Stores the chosen index. The points are scanned a second time here because the
            // availability check only returns a bool.
            indexCurrentPointForMechanism = GetIndexFirstFreeCellOnBestPointForMechanism();
            return bestPointsForMechanism[indexCurrentPointForMechanism].position;
        }
        // если точек мало то ищем альтернативный вариант
        else
        {
            return GridSystem.i.GetNearestCellByPosition(Vector3.zero).position;
        }
    }

    private bool CheackFreePos(Vector3 pos)
    {
        Cell cell = new Cell(pos);
        // Looks for any collider in a 0.6-unit cube centred 0.6 above the point, so the space just
        // above the cell must be empty as well.
        bool isFree = !Physics.CheckBox(pos + new Vector3(0, 0.6f, 0), new Vector3(0.3f, 0.3f, 0.3f));

        // Both the grid cell and the physical space above it must be free.
        return (GridSystem.i.ChekFreeCellByPosition(pos, out cell) && isFree);
    }

    private bool CheackAvailableFreeCellOnBestPointForMechanism()
    {
        var sourceSet = Enumerable.Range(0, bestPointsForMechanism.Length).ToArray();

        return sourceSet.Any(a => CheackFreePos(bestPointsForMechanism[a].position));
    }

    private int GetIndexFirstFreeCellOnBestPointForMechanism()
    {
        var sourceSet = Enumerable.Range(0, bestPointsForMechanism.Length).ToArray();

        return sourceSet.First(a => CheackFreePos(bestPointsForMechanism[a].position));
    }
}
