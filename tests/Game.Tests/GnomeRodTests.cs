using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GnomeRodTests
{
    [Fact]
    public void E3_MoveObjTurnsToItsTargetAndMovesItToTheReceiver_FailsWithoutAReceiver()
    {
        Candy candy = Host.GnomeKindsScene(new Vector3(0, 0.25f, 0));
        var receiver = new GameObject("Receiver");
        receiver.tag = TypeTags.Mechanism.ToString();
        receiver.transform.position = new Vector3(3, 0, 3);
        var mover = Host.ObjMover(new Vector3(-2, 0, 0));
        var results = new List<bool>();

        mover.StartAction(candy.gameObject, results.Add);
        Assert.True(Engine.Run(() => results.Count > 0, 3f));
        Assert.Equal(new[] { true }, results);
        Assert.True(Vector3.Distance(candy.transform.position, receiver.transform.position) <= 0.5f);
        Assert.InRange(mover.transform.forward.x, 0.8f, 0.95f);   // it turned after the item on its way to (3, 0, 3)

        Object.Destroy(receiver);
        Engine.Step(0.02f);
        mover.StartAction(candy.gameObject, results.Add);
        Assert.Equal(new[] { true, false }, results);
        Engine.Run(11f);
        Assert.Equal(new[] { true, false }, results);
        Assert.Empty(Engine.Exceptions);
    }
}
