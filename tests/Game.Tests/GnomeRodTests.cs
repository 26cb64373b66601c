/*
 * Tests for two actions that move a target object: the ObjMover, which carries an item to a
 * Mechanism-tagged receiver, and the fishing rod, which hooks an item and pulls it into a slot.
 * Each action starts with StartAction(target, callback) and reports its outcome through the
 * callback. The results are collected in a list, so the tests check both each value and that no
 * extra report follows.
 */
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
        // One success is reported, and the candy ends within 0.5 of the receiver at (3, 0, 3).
        Assert.Equal(new[] { true }, results);
        Assert.True(Vector3.Distance(candy.transform.position, receiver.transform.position) <= 0.5f);
        Assert.InRange(mover.transform.forward.x, 0.8f, 0.95f);   // it turned after the item on its way to (3, 0, 3)

        // Object.Destroy takes effect at the end of the frame, hence the step. Without a receiver,
        // StartAction reports false at once, before any frame runs, and nothing more is reported
        // over the next 11 s.
        Object.Destroy(receiver);
        Engine.Step(0.02f);
        mover.StartAction(candy.gameObject, results.Add);
        Assert.Equal(new[] { true, false }, results);
        Engine.Run(11f);
        Assert.Equal(new[] { true, false }, results);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void E3_ThrowFishingRodHooksAnItemAndPullsItIn_ComesBackEmptyFromAnythingElse()
    {
        Candy candy = Host.GnomeKindsScene(new Vector3(0, 0.25f, 0));
        candy.tag = TypeTags.Item.ToString();
        var fisher = Host.Fisher(new Vector3(-3, 0, 0));
        var line = fisher.GetComponent<PathLineRod>();
        var results = new List<bool>();

        fisher.StartAction(candy.gameObject, results.Add);
        // The rod enters Starting synchronously and reaches ForwardFlyHook within 0.5 s. By then
        // the hook has left its PivotHook parent.
        Assert.Equal(GameAction.ThrowFishingRod.StateThrowFishingRod.Starting, fisher.State);
        Assert.True(Engine.Run(() => fisher.State == GameAction.ThrowFishingRod.StateThrowFishingRod.ForwardFlyHook, 0.5f));
        Assert.Null(fisher.transform.Find("PivotHook/Hook"));
        Engine.Step(0.02f);
        // One step later, the line renderer path has points to draw.
        Assert.NotEmpty(line.PointsPath);
        // The mesh animator has a controller while the rod works; it is cleared once the state
        // returns to None.
        Assert.NotNull(fisher.transform.Find("Mesh").GetComponent<Animator>().runtimeAnimatorController);
        // When the pull begins, the candy already belongs to the enemy and the animator's state
        // integer is 3.
        Assert.True(Engine.Run(() => fisher.State == GameAction.ThrowFishingRod.StateThrowFishingRod.AttractionHookStarting, 1f));
        Assert.Equal(StateItem.inEnemy, candy.StateItem);
        Assert.Equal(3, fisher.transform.Find("Mesh").GetComponent<Animator>().GetInteger("state"));
        Assert.True(Engine.Run(() => results.Count > 0, 3f));
        Assert.Equal(new[] { true }, results);
        // After the single success, the candy is parented to the fisher's Slot.
        Assert.Equal(fisher.transform.Find("Slot"), candy.transform.parent);
        Assert.Equal(GameAction.ThrowFishingRod.StateThrowFishingRod.None, fisher.State);
        Assert.Null(fisher.transform.Find("Mesh").GetComponent<Animator>().runtimeAnimatorController);

        // A damage receiver is not an item, so the result is false. The victim stays at the
        // origin, and the hook is back under PivotHook.
        DamageRecerver victim = Host.Victim(new Vector3(0, 0, 0));
        fisher.StartAction(victim.gameObject, results.Add);
        Assert.True(Engine.Run(() => results.Count > 1, 4f));
        Assert.Equal(new[] { true, false }, results);
        Assert.Equal(new Vector3(0, 0, 0), victim.transform.position);
        Assert.NotNull(fisher.transform.Find("PivotHook/Hook"));
        Assert.Empty(Engine.Exceptions);
    }
}

