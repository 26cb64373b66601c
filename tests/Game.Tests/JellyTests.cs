using System.Collections.Generic;
using System.Linq;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using Xunit;

public class JellyTests
{
    static void Drag(Vector3 from, Vector3 to)
    {
        Vector3 a = Engine.ScreenPointOf(from), b = Engine.ScreenPointOf(to);
        Engine.SetMouse(a, true);
        Engine.Step(0.02f);
        for (int i = 1; i <= 5; i++)
        {
            Engine.SetMouse(a + (b - a) * (i / 5f), true);
            Engine.Step(0.02f);
        }
        Engine.SetMouse(b, false);
        Engine.Step(0.02f);
    }

    static void Click(Vector3 at)
    {
        Vector2 p = Engine.ScreenPointOf(at);
        Engine.SetMouse(p, true);
        Engine.Step(0.02f);
        Engine.SetMouse(p, false);
        Engine.Step(0.02f);
    }

    [Fact]
    public void G1_JellyOfTheNextColourLandsWalksToTheDoorAndIntoTheDarkness()
    {
        Host.Build();
        Host.JellyField();
        var proxy = new GameObject("JellyProxy");
        proxy.transform.position = new Vector3(0, 3, 0);
        proxy.AddComponent<JellyProxy>();
        var states = new List<JellyState>();
        Engine.Step(0.02f);

        Assert.Empty(Engine.Exceptions);
        JellyNormal jelly = Object.FindObjectOfType<JellyNormal>();
        Assert.Contains(jelly.Color, new[] { JellyColor.red, JellyColor.yellow, JellyColor.blue });
        jelly.OnChange += s => states.Add((JellyState)s);
        Engine.Step(0.02f);
        Assert.Single(ObjectsOfScene.GetObjectsByType(TypeGameContent.Jelly));
        Assert.True(Engine.Run(() => jelly.State == JellyState.MoveRight, 3f));
        Assert.Contains(JellyState.hitOnGround, states);
        Assert.True(Engine.Run(() => jelly == null, 10f));
        Assert.Single(ObjectsOfScene.GetObjectsByType(TypeGameContent.Jelly, true));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void G1_PlayerDragsAJellyOntoAnotherAndTheTwoColoursMixIntoOne()
    {
        Host.Build();
        Host.JellyField();
        JellyNormal red = JellyBuilder.MakeByType(JellyColor.red, new Vector3(-4, 1, 4), Quaternion.identity).GetComponent<JellyNormal>();
        Assert.True(Engine.Run(() => red.State == JellyState.MoveRight, 3f));
        var states = new List<JellyState>();
        red.OnChange += s => states.Add((JellyState)s);

        Drag(red.transform.position, Vector3.zero);
        Assert.Equal(new[] { JellyState.Dragable, JellyState.Fly }, states);
        Assert.InRange(Vector3.Distance(new Vector3(0, 3, 0), red.transform.position), 0f, 0.1f);
        JellyBuilder.MakeByType(JellyColor.blue, new Vector3(0, 6, 0), Quaternion.identity);
        Assert.True(Engine.Run(() => red == null, 3f));
        Engine.Step(0.02f);

        JellyNormal mixed = Object.FindObjectsOfType<JellyNormal>().Single();
        Assert.Equal(JellyColor.magenta, mixed.Color);
        Assert.Equal(TypeBehaviourJelly.JellyMedium, ((JellyInfo)ObjectsOfScene.GetObjectsByType(TypeGameContent.Jelly).Single()).type);
        Assert.True(Object.FindObjectOfType<FxGroup>().isPlayning());
        Assert.Empty(Engine.Exceptions);
    }
}
