using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class TutorialsTests
{
    static void Battle()
    {
        Host.Build();
        Engine.LoadScene("1 PentHouse");
        Host.TutorialMessage();
        Host.TutorialItems();
    }

    /// <summary>Whether the message shows an active content named so.</summary>
    static bool Shows(UITutorialMessage message, string content)
    {
        return message.transform.Cast<Transform>().Any(c => c.name == content + "(Clone)" && c.gameObject.activeInHierarchy);
    }

    static void PressStart(UITutorialMessage message)
    {
        ((Button)Host.Get(message, "buttonStart")).onClick.Invoke();
        Engine.Step(0.05f);
    }

    /// <summary>Raises a static event as its class does, where that class needs another area's machinery.</summary>
    static void Raise(Type type, string name, params object[] args)
    {
        var handler = (Delegate)type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        handler?.DynamicInvoke(args);
    }

    [Fact]
    public void I1_LevelTutorialWaitsPausesRunsEachStepRestartsAFailedOneThenSavesAndUnpauses()
    {
        Battle();
        new GameObject("Battle").AddComponent<BattleFunctionalGroups>();
        var drag = Host.TutorialStep<Tutorial_27_DragCandy>();
        Host.TutorialPoint(drag, "pointStart", Vector3.zero);
        Host.TutorialPoint(drag, "pointEnd", new Vector3(5, 0, 0));
        var activator = Host.TutorialActivator<TutorialActivatorForLevel>(3,
            (drag, Engine.CreatePrefab("DragCandy")), (Host.TutorialStep<Tutorial_12_ConfirmPlace>(), Engine.CreatePrefab("ConfirmPlace")));
        Host.Set(activator, "timeWaitActivation", 1f);
        activator.gameObject.SetActive(true);
        var battle = BattleFunctionalGroups.i.GetComponent<FunctionalGroupBattle>();

        Engine.Run(0.5f, 0.05f);
        Assert.Null(Object.FindObjectOfType<UITutorialMessage>());
        Engine.Run(1f, 0.05f);
        var message = Object.FindObjectOfType<UITutorialMessage>();
        Assert.True(Shows(message, "DragCandy"));
        Assert.True(PauseManager.IsPaused);
        Assert.False(battle.enabled);

        PressStart(message);
        Assert.False(Shows(message, "DragCandy"));
        Candy candy = Object.FindObjectOfType<Candy>();
        candy.OnBeginDrag(null);
        candy.transform.position = new Vector3(1, 0, 0);
        candy.OnEndDrag(null);
        Engine.Step(0.05f);
        Assert.True(Shows(message, "DragCandy"));
        Assert.Null(Object.FindObjectOfType<Candy>());

        PressStart(message);
        candy = Object.FindObjectOfType<Candy>();
        candy.OnBeginDrag(null);
        candy.transform.position = new Vector3(5, 0, 0);
        candy.OnEndDrag(null);
        Engine.Step(0.05f);
        Assert.True(Shows(message, "ConfirmPlace"));
        Assert.False(GameDataManager.CheckFactCompleteTutorial(3));

        PressStart(message);
        var build = new GameObject("Build").AddComponent<SystemBuildMechanism>();
        Engine.Step(0.05f);
        Object.Destroy(build.gameObject);
        Engine.Run(0.2f, 0.05f);
        Assert.True(GameDataManager.CheckFactCompleteTutorial(3));
        Assert.Null(Object.FindObjectOfType<UITutorialMessage>());
        Assert.False(PauseManager.IsPaused);
        Assert.True(battle.enabled);
        Assert.True(activator == null);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void I1_ACompletedTutorialIsNotShownAgainABasicOneByTheBasicCounter()
    {
        Battle();
        GameDataManager.SetFactCompleteTutorial(3);
        var byId = Host.TutorialActivator<TutorialActivator_3>(3);
        var basic = Host.TutorialActivator<TutorialActivator_5>(7);
        Host.Set(basic, "isBasicTutorial", true);
        var fresh = Host.TutorialActivator<TutorialActivatorEnemyInfo>(8);
        GameDataManager.SetFactCompleteBasicTutorial();
        foreach (TutorialActivatorBase activator in new TutorialActivatorBase[] { byId, basic, fresh })
        {
            activator.gameObject.SetActive(true);
        }
        Engine.Step(0.05f);
        Assert.True(byId == null && basic == null);
        Assert.True(fresh != null);
        Assert.Empty(Engine.Exceptions);
    }
}
