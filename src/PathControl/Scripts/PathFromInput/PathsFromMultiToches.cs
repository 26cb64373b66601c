/*
 * Turns each current touch into a world point and splits the points into two two-point paths:
 * touches 0 and 1 drive firstPath, touches 2 and 3 drive secondPath. Awake switches both source
 * objects off, and OnChangeCountTouches switches each one on only while enough touches exist.
 * PointsPath is resized when the touch count changes and refreshed in place every frame.
 */
using UnityEngine;
using Torvalio;

public class PathsFromMultiToches : PathFromInput
{
    [SerializeField]
    MonoBehaviour sourceFirstPath;

    [SerializeField]
    MonoBehaviour sourceSecondPAth;

    I_Path firstPath, secondPath;

    int previewCountTouches;

    [SerializeField]
    float heightReplace = 1;

    public override Vector3[] PointsPath
    {
        get => base.PointsPath;
        set
        {
            // Equal-length assignments are ignored, so per-frame updates must write into the
            // existing array, as CalculatePositionPointsFromTouches does.
            if(base.PointsPath.Length != value.Length)
            {
                OnChangeCountTouches(value.Length);
                base.PointsPath = value;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        firstPath = sourceFirstPath as I_Path;
        secondPath = sourceSecondPAth as I_Path;

        sourceFirstPath.gameObject.SetActive(false);
        sourceSecondPAth.gameObject.SetActive(false);
    }
    protected override void Update()
    {
        base.Update();

        var currentCountTouches = Input.touches.Length;
        if(previewCountTouches != currentCountTouches)
        {
            // The resize comes first so that the array length matches Input.touches before touches
            // are read by index.
            PointsPath = new Vector3[currentCountTouches];
            CalculatePositionPointsFromTouches();
            previewCountTouches = currentCountTouches;
        }
        else
        {
            CalculatePositionPointsFromTouches();
        }

        if(PointsPath.Length >= 2)
        {
            // The new array is then filled element by element through the getter, which reaches
            // the path only if that getter returns its stored array.
            firstPath.PointsPath = new Vector3[2];

            for (int i = 0; i < 2; i++)
            {
                firstPath.PointsPath[i] = PointsPath[i];
            }
        }
        if (PointsPath.Length >= 4)
        {
            secondPath.PointsPath = new Vector3[2];

            // Points 2 and 3 become indices 0 and 1 of secondPath.
            for (int i = 2; i < 4; i++)
            {
                secondPath.PointsPath[i - 2] = PointsPath[i];
            }
        }
    }

    void CalculatePositionPointsFromTouches()
    {
        for (int i = 0; i < PointsPath.Length; i++)
        {
            var raycast = Input.touches[i].ScreenPointToWorldPoint(mask);

            PointsPath[i] = raycast.point + raycast.normal * heightReplace;
        }
    }


    void OnChangeCountTouches(int currentCountTouches)
    {
        // Two touches enable the first path object and four enable the second; with three touches,
        // only the first is shown.
        if(currentCountTouches >= 2)
        {
            sourceFirstPath.gameObject.SetActive(true);
        }
        else
        {
            sourceFirstPath.gameObject.SetActive(false);
        }

        if(currentCountTouches >= 4)
        {
            sourceSecondPAth.gameObject.SetActive(true);
        }
        else
        {
            sourceSecondPAth.gameObject.SetActive(false);
        }
    }
}
