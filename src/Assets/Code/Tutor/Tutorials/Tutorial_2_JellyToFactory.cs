/*
 * Teaches putting a jelly into a factory. The second found factory is hidden, the first is set red
 * and the end point is moved onto it, then a red jelly falls from 10 units above the start point.
 * Landing pauses the game and becoming draggable unpauses it. A Dragable-to-InFactory transition
 * succeeds, while Dragable-to-Fly fails and destroys the jelly. Both outcomes show the second
 * factory again and call ReturnControll.
 */
using System.Diagnostics;

using UnityEngine;

public class Tutorial_2_JellyToFactory : TutorialController
{

    bool jellyCompleteDrag = false;
    JellyBase jellyInstance;
    [SerializeField]
    private Transform pointStartJelly;
    [SerializeField]
    private Transform pointEndJelly;
    private JellyState previousStateJelly;
    FactoryItems[] factorys;

    protected override bool isSuccessComplete
    {
        get { return base.isSuccessComplete && jellyCompleteDrag; }
        set
        {
            base.isSuccessComplete = value;
        }
    }

    protected override void Start()
    {
        base.Start();
        factorys = FindObjectsOfType<FactoryItems>();
        // Needs at least two FactoryItems in the scene, or this indexing throws.
        factorys[1].gameObject.SetActive(false);
        factorys[0].Color = JellyColor.red;
        pointEndJelly.position = factorys[0].transform.position;
        BeginTutor();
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

        if (s == JellyState.MoveDown || s == JellyState.MoveLeft || s == JellyState.MoveRight || s == JellyState.Idle)
        {
            OnCompleteJellyFly();
        }

        if (s == JellyState.Dragable)
        {
            OnStartDragJelly();
        }

        // Compared with the state before this event: Dragable then InFactory succeeds, while
        // InFactory reached from any other state does nothing.
        if (previousStateJelly == JellyState.Dragable && s == JellyState.InFactory)
        {
            OnSuccessTutorial();
        }
        else if (previousStateJelly == JellyState.Dragable && s == JellyState.Fly)
        {
            OnFailTutorial();
        }

        previousStateJelly = s;
    }

    void OnSuccessTutorial()
    {
        UnityEngine.Debug.Log("OnSuccessTutorial");

        // On success the jelly is left in place, unlike the fail path, which destroys it.
        jellyInstance.OnChange -= OnChangeJellyState;

        jellyCompleteDrag = true;
        factorys[1].gameObject.SetActive(true);
        ReturnControll(true);
    }

    void OnFailTutorial()
    {
        UnityEngine.Debug.Log("OnFailTutorial");

        jellyInstance.OnChange -= OnChangeJellyState;

        factorys[1].gameObject.SetActive(true);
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
