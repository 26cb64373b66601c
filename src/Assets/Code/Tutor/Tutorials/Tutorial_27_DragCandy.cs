/*
 * Teaches dragging a candy item. A Candy prefab is spawned half a unit above the start point, and
 * its OnChangeState events are watched for a move from dragablePlayer to onLocation. At that
 * release the item's distance from the start point is compared with 90% of the start-to-end span:
 * shorter fails, anything else succeeds. Either way the handler is removed, the candy destroyed
 * and ReturnControll called with the result.
 */
using UnityEngine;

public class Tutorial_27_DragCandy : TutorialController
{

    private bool completedDrag = false;
    private Item instanceObj;
    [SerializeField]
    private Transform pointStart;
    [SerializeField]
    private Transform pointEnd;
    private JellyState previousState;

    protected override bool isSuccessComplete
    {
        // Adds the drag flag to the base result; only the success path sets it.
        get { return base.isSuccessComplete && completedDrag; }
        set
        {
            base.isSuccessComplete = value;
        }
    }

    /// <summary>
    /// For example, a 5-unit span needs the candy to land at least 4.5 units from the start.
    /// </summary>
    private float minDistanceDrag { get { return Vector3.Distance(pointStart.position, pointEnd.position) * 0.9f; } }

    protected override void Start()
    {
        base.Start();
        BeginTutor();
    }

    private void BeginTutor()
    {
        Vector3 at = new Vector3(pointStart.position.x, pointStart.position.y + 0.5f, pointStart.position.z);

        var go = BuilderFromResources.MakePrefabByType<TypeBehaviourItem>(TypeBehaviourItem.Candy, at, Quaternion.identity);

        instanceObj = go.GetComponent<Item>();
        instanceObj.OnChangeState += OnChangeTargetState;
    }

    private void OnChangeTargetState(StateItem previousState, StateItem currentState)
    {

        // Only a drop from player dragging onto a location counts; every other transition is
        // ignored.
        if (previousState == StateItem.dragablePlayer && currentState == StateItem.onLocation)
        {
            OnEndDragItem();
        }
    }

    private void OnEndDragItem()
    {
        float fDistance = Vector3.Distance(pointStart.position, instanceObj.transform.position);

        if (fDistance < minDistanceDrag)
        {
            OnFailTutorial();
        }
        else
        {
            OnSuccessTutorial();
        }
    }

    void OnSuccessTutorial()
    {
        UnityEngine.Debug.Log("OnSuccessTutorial");

        instanceObj.OnChangeState -= OnChangeTargetState;
        completedDrag = true;
        Destroy(instanceObj.gameObject);
        ReturnControll(true);
    }

    void OnFailTutorial()
    {
        UnityEngine.Debug.Log("OnFailTutorial");
        instanceObj.OnChangeState -= OnChangeTargetState;
        Destroy(instanceObj.gameObject);
        ReturnControll(false);
    }

    void OnStartDragJelly()
    {
        UnityEngine.Debug.Log("OnStartDragJelly");
        PauseManager.IsPaused = false;
    }

    void OnCompleteJellyFly()
    {
        UnityEngine.Debug.Log("OnCompleteJellyFly");
        PauseManager.IsPaused = true;
    }
}
