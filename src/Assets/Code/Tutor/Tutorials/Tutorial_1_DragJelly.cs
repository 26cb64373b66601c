/*
 * Teaches dragging a jelly. Factories are hidden and a red jelly is spawned flying 10 units above
 * the start point; its OnChange state events drive the flow. When it lands the game is paused, and
 * when it becomes draggable the pause is lifted. When it goes from Dragable back to Fly, the drag
 * is judged by how far the jelly ended from the start point. Either outcome re-enables the
 * factories, destroys the jelly and calls ReturnControll with the result.
 */
using System.Diagnostics;

using UnityEngine;

public class Tutorial_1_DragJelly : TutorialController
{

    private bool jellyCompleteDrag = false;
    private JellyBase jellyInstance;
    [SerializeField]
    private Transform pointStartJelly;
    [SerializeField]
    private Transform pointEndJelly;
    private JellyState previousStateJelly;
    [SerializeField]
    private JellyNormal prefabJelly;
    private FactoryItems[] factorys;
    /// <summary>
    /// Success also requires that a drag covered the required distance; writes go straight to the
    /// base flag.
    /// </summary>
    protected override bool isSuccessComplete
    {
        get { return base.isSuccessComplete && jellyCompleteDrag; }
        set
        {
            base.isSuccessComplete = value;
        }
    }

    /// <summary>
    /// Ninety percent of the start-to-end span, e.g. points 10 units apart give a 9-unit threshold.
    /// </summary>
    private float minDistanceDrag { get { return Vector3.Distance(pointStartJelly.position, pointEndJelly.position) * 0.9f; } }

    protected override void Start()
    {
        base.Start();
        factorys = FindObjectsOfType<FactoryItems>();
        SetActiveOfFactorys(false);
        BeginTutor();
    }

    private void SetActiveOfFactorys(bool isOn)
    {
        for (int i = 0; i < factorys.Length; i++)
        {
            factorys[i].gameObject.SetActive(isOn);
        }
    }

    private void BeginTutor()
    {
        Vector3 at = new Vector3(pointStartJelly.position.x, pointStartJelly.position.y + 10, pointStartJelly.position.z);
        var go = JellyBuilder.MakeByType(JellyColor.red, at, Quaternion.identity, JellyState.Fly);

        jellyInstance = go.GetComponent<JellyBase>();
        jellyInstance.OnChange += OnChangeJellyState;
    }

    private void OnChangeJellyState(int state)
    {
        var s = (JellyState)state;

        // Any ground state counts as landed, and every such event sets the pause again.
        if (s == JellyState.MoveDown || s == JellyState.MoveLeft || s == JellyState.MoveRight || s == JellyState.Idle)
        {
            OnCompleteJellyFly();
        }

        if (s == JellyState.Dragable)
        {
            OnStartDragJelly();
        }

        // A release is detected as the transition from Dragable to Fly, so previousStateJelly must
        // be updated only after these checks.
        if (previousStateJelly == JellyState.Dragable && s == JellyState.Fly)
        {
            OnEndDragJelly();
        }

        previousStateJelly = s;
    }

    void OnEndDragJelly()
    {
        float fDistance = Vector3.Distance(pointStartJelly.position, jellyInstance.transform.position);

        // With a 9-unit threshold, a jelly released 8.5 units from the start fails and one at 9 or
        // more succeeds.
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

        // Unsubscribing first stops this handler from being called again by the jelly that is
        // about to be destroyed.
        jellyInstance.OnChange -= OnChangeJellyState;

        jellyCompleteDrag = true;
        SetActiveOfFactorys(true);
        Destroy(jellyInstance.gameObject);
        ReturnControll(true);
    }

    void OnFailTutorial()
    {
        UnityEngine.Debug.Log("OnFailTutorial");

        SetActiveOfFactorys(true);

        jellyInstance.OnChange -= OnChangeJellyState;

        Destroy(jellyInstance.gameObject);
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
