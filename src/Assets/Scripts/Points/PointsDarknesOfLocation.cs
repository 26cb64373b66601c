/*
 * Supplies points read from LocationPath.i.GetPointsDarkness() on every access.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PointsDarknesOfLocation", menuName = "UniversalPoints")]
public class PointsDarknesOfLocation : PointsBase
{
    public override Vector3[] Points { get { return LocationPath.i.GetPointsDarkness(); } }
}
