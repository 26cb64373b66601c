/*
 * Supplies points from a serialized array of five fixed positions with Y zero, editable on the
 * asset. Points returns that same array instance on every read.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Points", menuName = "Points")]
public class PointsVector3 : PointsBase
{
    public Vector3[] _points = new Vector3[]{
    new Vector3(12.751f, 0, -3.584f),
    new Vector3(8.995255f, 0, -8.828808f),
    new Vector3(-0.01f, 0, -11.76f),
    new Vector3(-8.89f, 0, -8.84f),
    new Vector3(-13.65f, 0, -3.58f)
    };

    public override Vector3[] Points
    {
        get
        {
            return _points;
        }
    }
}
