/*
 * Drives each boss through its scene in simulated time and asserts on the order of its state
 * changes, on positions, and on what damage or destruction leads to. Each test starts from
 * Host.Build, either directly or through EnterBoss6. It then loads a scene and records the boss's
 * states through OnChange. Between assertions it advances the game with Engine.Run or Engine.Step.
 * The boss-6 tests share EnterBoss6, which enters the level through the main menu and the level
 * loader and restores the loader's static selection afterwards. Every test ends by asserting that
 * Engine.Exceptions stayed empty.
 */
using System.Collections.Generic;
using System.Linq;
using GameAction;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BossesTests
{
    [Fact]
    public void H1_BalloonLowersActsAndRisesAHitSendsItUpAndDestroyedBallsDropTheBasket()
    {
        Host.Build();
        Engine.LoadScene("1 PentHouse");
        Ballon ballon = Host.Boss1();
        Boss_1_States states = ballon.GetComponent<Boss_1_States>();
        var seen = new List<BossState>();
        // The cast turns each OnChange argument into a BossState, so the recorded list can be
        // compared with the expected sequence further down.
        states.OnChange += s => seen.Add((BossState)s);
        Transform body = ballon.transform.Find("Balloon");
        // The starting height of the balloon body is the reference for the lowered and raised
        // checks below.
        float top = body.position.y;

        Assert.True(Engine.Run(() => states.State == BossState.LoopAction, 10f, 0.05f));
        // By the time the loop action runs, the body has come down by 2 units, give or take 0.01.
        Assert.InRange(body.position.y, top - 2.01f, top - 1.99f);
        Assert.True(Engine.Run(() => states.State == BossState.Fly, 10f, 0.05f));
        // The whole first cycle, from MoveDown back to Fly, has to happen in exactly this order.
        // Any extra, repeated or missing transition fails this equality.
        Assert.Equal(new[] { BossState.MoveDown, BossState.StartingAction, BossState.LoopAction, BossState.EndingAction, BossState.MoveUp, BossState.Fly }, seen);
        Assert.InRange(body.position.y, top - 0.01f, top + 0.01f);
        // The action cycle leaves a spawned simple gnome in the scene.
        Assert.NotNull(GameObject.Find("Gnome_Simple_Normal(Clone)"));
        // The Animator's integer "state" parameter mirrors the enum value of the current state.
        Assert.Equal((int)BossState.Fly, ballon.GetComponent<Animator>().GetInteger("state"));

        Assert.True(Engine.Run(() => states.State == BossState.StartingAction, 10f, 0.05f));
        DamageRecerver balls = ballon.GetComponent<DamageRecerver>();
        // A 4-point hit during StartingAction interrupts the action at once. The state is already
        // MoveUp when the call returns, and Progress reads 0.4.
        balls.ApplyChangeHp(-4);
        Assert.Equal(BossState.MoveUp, states.State);
        Assert.Equal(0.4f, BossOfSceneControllerBase.i.Progress, 3);
        Engine.Run(2f, 0.05f);
        // Two seconds later, the boss still must not have gone back into the interrupted loop
        // action.
        Assert.NotEqual(BossState.LoopAction, states.State);

        Transform basket = body.Find("Basket");
        // The basket's height before the fatal hit, so its fall can be measured.
        float basketY = basket.position.y;
        // The fatal hit switches the boss to Death and unparents the basket in the same call.
        // Because the basket is detached, it stays in the scene when the balloon is destroyed.
        balls.ApplyChangeHp(-10);
        Assert.Equal(BossState.Death, states.State);
        Assert.Null(basket.parent);
        Engine.Run(1.2f, 0.05f);
        // Unity's overloaded == reports a destroyed object as null. This checks that the balloon
        // was destroyed within 1.2 seconds.
        Assert.True(ballon == null);
        // The detached basket has dropped by more than one unit.
        Assert.True(basket.position.y < basketY - 1f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void H2_PainterAimsAtTheCameraSuccessResetsInterruptedThrowsFinishTheBoss()
    {
        Host.Build();
        Engine.LoadScene("3 IceCanvas");
        Boss_3_OfSceneController controller = Host.Boss3();
        // Returns the painter that is currently in its Action state, or null while none is acting.
        // The waits below poll it.
        GnomeInvisablePaiter Painter() => Object.FindObjectsOfType<GnomeInvisablePaiter>().FirstOrDefault(p => p.State == GnomeState.Action);

        Assert.True(Engine.Run(() => Painter() != null, 2f, 0.05f));
        GnomeInvisablePaiter painter = Painter();
        Vector3 toCamera = Camera.main.transform.position - painter.transform.position;
        // Height is removed so only horizontal facing is compared. A dot product above 0.99 means
        // the two directions are within about 8 degrees.
        toCamera.y = 0;
        Assert.True(Vector3.Dot(painter.transform.forward, toCamera.normalized) > 0.99f);
        // Left alone, the painter finishes its throw and is destroyed within 2 seconds, leaving a
        // screen spot behind.
        Assert.True(Engine.Run(() => painter == null, 2f, 0.05f));
        Assert.NotNull(GameObject.Find("SpotOfScreen(Clone)"));

        // Six interrupted throws finish the boss. Progress rises by a sixth each time; for
        // example, it reads 3/6 = 0.5 after the third.
        for (int count = 1; count <= 6; count++)
        {
            Assert.True(Engine.Run(() => Painter() != null, 12f, 0.05f));
            if (count == 4)
            {
                // By the fourth painter, the action time has been cut to 1/1.5 ≈ 0.667.
                Assert.Equal(1f / 1.5f, Painter().GetComponent<ApplyImpact>().timeAction, 3);
            }
            Painter().GetComponent<DamageRecerver>().ApplyChangeHp(-100);
            // One step lets the controller register the kill before Progress is read.
            Engine.Step(0.05f);
            // Progress is not read after the sixth kill, because by then the controller has been
            // destroyed.
            if (count < 6)
            {
                Assert.Equal(count / 6f, controller.Progress, 3);
            }
        }
        Assert.True(controller == null);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void H2_ASuccessfulThrowResetsTheCountOfInterruptedOnes()
    {
        Host.Build();
        Engine.LoadScene("3 IceCanvas");
        Boss_3_OfSceneController controller = Host.Boss3();
        GnomeInvisablePaiter Painter() => Object.FindObjectsOfType<GnomeInvisablePaiter>().FirstOrDefault(p => p.State == GnomeState.Action);

        Assert.True(Engine.Run(() => Painter() != null, 2f, 0.05f));
        Painter().GetComponent<DamageRecerver>().ApplyChangeHp(-100);
        Engine.Step(0.05f);
        // One interrupted throw gives 1/6 ≈ 0.167.
        Assert.Equal(1 / 6f, controller.Progress, 3);
        Assert.True(Engine.Run(() => Painter() != null, 12f, 0.05f));
        GnomeInvisablePaiter painter = Painter();
        // This painter is left to finish. Its successful throw brings Progress back to exactly 0,
        // wiping the earlier interruption.
        Assert.True(Engine.Run(() => painter == null, 2f, 0.05f));
        Assert.Equal(0f, controller.Progress);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>Enters the boss level of location 6 from the main menu through the loading screen.</summary>
    static Demon EnterBoss6()
    {
        Host.Build();
        Engine.LoadScene("MainMenu");
        // Spawns the boss through Host.Boss6 whenever the "6 Caves" scene is loaded.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "6 Caves")
            {
                Host.Boss6();
            }
        };
        bool entered = false;
        // The delegate is kept in a variable so the same instance can be removed in the finally
        // block.
        System.Action onEnter = () => entered = true;
        LevelLoader.OnCompleteEnterToLevel += onEnter;
        try
        {
            // Index 5 selects location 6, so the indices count from zero.
            LevelLoader.indexSelectedLocation = 5;
            LevelLoader.LoadSelectedBattle();
            // Fails if the level-entered event does not fire within 3 seconds.
            Assert.True(Engine.Run(() => entered, 3f, 0.1f));
        }
        finally
        {
            // The static selection and the handler are restored even when the assertion throws.
            // Later tests therefore start from index 0 with no leftover handler.
            LevelLoader.indexSelectedLocation = 0;
            LevelLoader.OnCompleteEnterToLevel -= onEnter;
        }
        return Object.FindObjectOfType<Demon>();
    }

    [Fact]
    public void H3_DemonLaughsIdlesActsAndItsDeathWinsWithTheFlasksLeft()
    {
        bool won = false;
        System.Action onVictory = () => won = true;
        // The victory handler is removed in the finally block, so a failing assertion does not
        // leave it attached.
        BattleControllerBase.OnVictory += onVictory;
        try
        {
            Demon demon = EnterBoss6();
            var seen = new List<Boss_6_State>();
            demon.OnChange += s => seen.Add((Boss_6_State)s);
            Engine.Run(4.5f, 0.05f);
            // Earlier states are skipped, and only the first three states from the first Laugh
            // onward are compared.
            Assert.Equal(new[] { Boss_6_State.Laugh, Boss_6_State.idle, Boss_6_State.Action }, seen.SkipWhile(s => s != Boss_6_State.Laugh).Take(3));
            Assert.Equal((int)demon.State, demon.GetComponent<Animator>().GetInteger("state"));
            Assert.False(won);

            // With the left flask gone and the right one still present, the demon's death results
            // in VictoryOnlyRight. It also pauses the game and enables the victory group.
            Object.Destroy(GameObject.Find("FlaskLeft"));
            Engine.Step(0.05f);
            Object.Destroy(demon.gameObject);
            Engine.Run(0.2f, 0.05f);
            Assert.True(won);
            Assert.True(PauseManager.IsPaused);
            // Host.Get reads the member named typeComplete from the current battle controller.
            Assert.Equal(BattleControllerBoss6.TypeCompleteLevel.VictoryOnlyRight, Host.Get(BattleControllerBase.i, "typeComplete"));
            Assert.True(Object.FindObjectOfType<FunctionalGroupBattleVictory>().enabled);
        }
        finally
        {
            BattleControllerBase.OnVictory -= onVictory;
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void H3_NoFlaskLeftLosesAndTheBossDyingWithTheLastFlaskStillWins()
    {
        // With both flasks gone while the boss is alive, the failure group is enabled and the
        // victory group is not.
        EnterBoss6();
        Object.Destroy(GameObject.Find("FlaskLeft"));
        Object.Destroy(GameObject.Find("FlaskRight"));
        Engine.Run(0.2f, 0.05f);
        Assert.True(Object.FindObjectOfType<FunctionalGroupBAttleFailed>().enabled);
        Assert.False(Object.FindObjectOfType<FunctionalGroupBattleVictory>().enabled);

        // The level is entered a second time. Destroying both flasks and the boss in the same
        // frame still counts as a victory.
        Demon demon = EnterBoss6();
        Object.Destroy(GameObject.Find("FlaskLeft"));
        Object.Destroy(GameObject.Find("FlaskRight"));
        Object.Destroy(demon.gameObject);
        Engine.Run(0.2f, 0.05f);
        Assert.True(Object.FindObjectOfType<FunctionalGroupBattleVictory>().enabled);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void H4_KingTurnsThenCastsByPriorityWithIdleBetween_WithNoTargetLeftMovesToAFreeCellAndTurnsToTheCamera()
    {
        Host.Build();
        Engine.LoadScene("5 Castle");
        King king = Host.Boss7();
        var seen = new List<King.KingState>();
        king.OnChange += s => seen.Add((King.KingState)s);
        Vector3 facingAtSpell = Vector3.zero;
        // Captures the king's facing at the moment it enters CastSpellToTarget.
        king.OnChange += s => { if ((King.KingState)s == King.KingState.CastSpellToTarget) facingAtSpell = king.transform.forward; };

        Engine.Run(5.5f, 0.05f);
        // Removing Mechanism after 5.5 seconds is followed by the Move, Rotate, Idle tail of the
        // expected sequence.
        Object.Destroy(GameObject.Find("Mechanism"));
        Engine.Run(3.5f, 0.05f);
        Assert.Equal(new[]
        {
            King.KingState.Rotate, King.KingState.CastSpellToTarget, King.KingState.Idle, King.KingState.CastSpellNotTarget, King.KingState.Idle,
            King.KingState.CastSpellNotTarget, King.KingState.Idle, King.KingState.CastSpellNotTarget, King.KingState.Idle, King.KingState.Move,
            King.KingState.Rotate, King.KingState.Idle
        }, seen);
        // The targeted spell is cast facing the horizontal diagonal (1, 0, -1) normalised, to
        // within about 8 degrees.
        Assert.True(Vector3.Dot(facingAtSpell, new Vector3(1, 0, -1).normalized) > 0.99f);
        Assert.NotNull(GameObject.Find("Gnome_Simple_Normal(Clone)"));
        // After its move, the king stands between 1 and 3 units from the world origin.
        Assert.InRange(king.transform.position.magnitude, 1f, 3f);
        // A forward.z below -0.5 means the king is facing towards negative z.
        Assert.True(king.transform.forward.z < -0.5f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void H5_LosingTheBossSwitchesTheWaveDirectorOff()
    {
        Host.Build();
        Engine.LoadScene("1 PentHouse");
        Ballon ballon = Host.Boss1();
        Engine.Step(0.05f);
        // One step after the boss spawns, the wave director on AiGameDesign.singleTone is enabled.
        Assert.True(AiGameDesign.singleTone.enabled);

        ballon.GetComponent<DamageRecerver>().ApplyChangeHp(-100);
        Engine.Run(1.2f, 0.05f);
        // Killing the balloon and letting 1.2 seconds pass switches the wave director off.
        Assert.False(AiGameDesign.singleTone.enabled);
        Assert.Empty(Engine.Exceptions);
    }
}
