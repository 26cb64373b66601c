/*
 * Copies the source path's points into the LineRenderer every frame, setting the vertex count
 * before the positions.
 */
using UnityEngine;

public class PathToLineRender : MonoBehaviour
{
    [SerializeField]
    LineRenderer line;

    [SerializeField]
    MonoBehaviour sourcePath;

    I_Path path;

    void Awake()
    {
        path = sourcePath as I_Path;
    }
    
    void Update()
    {
        line.SetVertexCount(path.PointsPath.Length);
        line.SetPositions(path.PointsPath);
    }
}
