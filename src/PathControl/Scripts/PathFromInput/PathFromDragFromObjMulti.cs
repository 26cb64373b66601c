/*
 * Spawns one prefabLine for each touch that begins over a collider in maskTarget, and drives that
 * line's path from its finger. Each LineInfo ties together an instantiated object, the I_Path
 * found on it and a fingerId. Ending or cancelled touches destroy their lines, and assigning an
 * empty PointsPath destroys all of them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Torvalio;

public class PathFromDragFromObjMulti : PathFromInput
{
    [SerializeField]
    LayerMask maskTarget;

    [SerializeField]
    GameObject prefabLine;//prefab with particle, path and path to path

    [SerializeField]
    List<LineInfo> lines = new List<LineInfo>();

    int previewCountTouches;

    /// <summary>
    /// Reports whether the newest touch has just begun; with no touches, it reports the mouse press
    /// instead.
    /// </summary>
    bool GetMouseButtonDown
    {
        get
        {
            if (Input.touches.Length > 0)
                return Input.touches[Input.touches.Length - 1].phase == TouchPhase.Began;
            else
                return Input.GetMouseButtonDown(indexMouseButton);
        }
    }

    public override Vector3[] PointsPath 
    { 
        get => base.PointsPath;
        set
        {
            // Only a change of length does anything. An equal-length assignment is ignored,
            // contents included.
            if(PointsPath.Length != value.Length)
            {
                if(value.Length == 0)//delete all particles and paths
                {
                    for (int i = 0; i < lines.Count; i++)
                    {
                        Destroy(lines[i].obj);
                    }
                    lines.Clear();
                }

                base.PointsPath = value;
            }
        }
    }

    protected override void Update()
    {
        base.Update();

        // Ended touches are matched to lines by fingerId, and touches without a line are skipped.
        if(Input.touches.Any(a => a.phase == TouchPhase.Ended || a.phase == TouchPhase.Canceled)
            && lines.Count > 0)
        {
            var tochesEnded = Input.touches.Where(a => a.phase == TouchPhase.Ended || a.phase == TouchPhase.Canceled).ToArray();

            if (lines.Any(a => tochesEnded.Any(a1 => a1.fingerId == a.fingerID)))
            {
                for (int i = 0; i < tochesEnded.Length; i++)
                {
                    var item = lines.FirstOrDefault(a => a.fingerID == tochesEnded[i].fingerId);
                    if (item == null)
                        continue;
                    Destroy(item.obj);
                    lines.Remove(item);
                }
            }
        }

        var currentCountTouches = Input.touches.Length;

        // A new line is only considered when the touch count has risen since the last frame and
        // the newest touch is in Began. The newest touch's fingerId is then taken as the new
        // finger.
        if(currentCountTouches != previewCountTouches)
        {
            if(currentCountTouches > previewCountTouches && GetMouseButtonDown)
            {
                if(Physics.Raycast(lastRay, out RaycastHit hit, Mathf.Infinity, maskTarget))
                {
                    var obj = Instantiate(prefabLine);
                    var fingerId = Input.touches[Input.touches.Length - 1].fingerId;
                    var posToch = hit.point;
                    var line = new LineInfo(obj, fingerId, posToch);
                    lines.Add(line);
                    // Resizes PointsPath to the current touch count; its elements stay at zero.
                    PointsPath = new Vector3[Input.touches.Length];
                }
            }

            previewCountTouches = currentCountTouches;
        }

        for (int i = 0; i < lines.Count; i++)
        {
            // Each line's end point follows its finger, converted through
            // ExtensionToch.ScreenPointToWorldPoint with mask, while the start point stays where
            // the touch began. The write reaches the line only because its path getter returns its
            // stored array.
            lines[i].path.PointsPath[1] = ExtensionToch.ScreenPointToWorldPoint(Input.touches.First(a => a.fingerId == lines[i].fingerID).position, mask).point;
        }
    }

    [System.Serializable]
    public class LineInfo
    {
        public I_Path path;
        public GameObject obj;
        public int fingerID;

        /// <summary>
        /// Sets the new line's path to two points, both at startPosition.
        /// </summary>
        public LineInfo(GameObject _obj, int id, Vector3 startPosition)
        {
            obj = _obj;
            path = obj.GetInterface<I_Path>();
            path.PointsPath = new Vector3[2];
            path.PointsPath[0] = path.PointsPath[1] = startPosition;
            fingerID = id;
        }
    }
}
