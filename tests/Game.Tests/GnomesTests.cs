using System.Collections.Generic;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using Xunit;

public class GnomesTests
{
    static GameObject Spawn(float x)
    {
        Host.Build();
        Engine.LoadScene("1 PentHouse");
        Host.GnomeLocation();
        GameObject prefab = Host.GnomeThiefPrefab();
        Engine.AddResource("TypeBehaviourGnomes/Gnome_Simple_Normal", prefab);
        return BuilderFromResources.MakePrefabByType(TypeBehaviourGnomes.Gnome_Simple_Normal, new Vector3(x, 0, 0), Quaternion.identity);
    }

    [Fact]
    public void E1_GnomeEntersByDoorTakesCandyLeavesIntoDarknessAndIsDestroyed_AnimatorFollowsState()
    {
        GameObject gnome = Spawn(8);
        var states = new List<GnomeState>();
        Candy candy = Host.CandyAt(new Vector3(1, 0.25f, 2));

        var brain = gnome.GetComponent<GnomeWithInventory>();
        brain.OnChange += s => states.Add((GnomeState)s);
        Animator animator = gnome.GetComponentInChildren<Animator>();

        Assert.True(Engine.Run(() => Vector3.Distance(gnome.transform.position, new Vector3(4, 0, 0)) < 0.8f, 3f));
        Assert.True(Engine.Run(() => candy.StateItem == StateItem.inEnemy, 5f));
        Assert.Equal((int)GnomeState.MoveWithCandy, Engine.Run(() => brain.State == GnomeState.MoveWithCandy, 2f) ? animator.GetInteger("state") : -1);
        Assert.True(Engine.Run(() => gnome == null, 10f));

        Assert.Contains(GnomeState.Move, states);
        Assert.Contains(GnomeState.Action, states);
        Assert.Equal(1, ObjectsOfScene.GetCountDestroyedCandys());
        Assert.Empty(Engine.Exceptions);
    }
}
