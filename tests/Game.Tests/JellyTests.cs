using System.Collections.Generic;
using System.Linq;
using Mechanism;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using Xunit;

public class JellyTests
{
    /// <summary>
    /// Presses at the start point, moves there in five equal held steps and releases at the end
    /// point, which takes seven frames of 0.02 s. The last held step already reaches the end point
    /// because i / 5f reaches 1, so the release adds no movement.
    /// </summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        // Both ends are converted to screen space once, so the drag is a straight line on screen
        // rather than in the world.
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

    /// <summary>
    /// One frame pressed and one frame released, on the same screen point.
    /// </summary>
    internal static void Click(Vector3 at)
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
        // The jelly exists after one step but has not landed yet, so hitOnGround is still recorded
        // for the check below.
        jelly.OnChange += s => states.Add((JellyState)s);
        Engine.Step(0.02f);
        Assert.Single(ObjectsOfScene.GetObjectsByType(TypeGameContent.Jelly));
        Assert.True(Engine.Run(() => jelly.State == JellyState.MoveRight, 3f));
        Assert.Contains(JellyState.hitOnGround, states);
        // Unity's overloaded == makes a destroyed jelly compare equal to null.
        Assert.True(Engine.Run(() => jelly == null, 10f));
        Assert.Single(ObjectsOfScene.GetObjectsByType(TypeGameContent.Jelly, true));
        // Thirty draws must cover all three colours and produce no fourth.
        Assert.Equal(3, Enumerable.Range(0, 30).Select(i => JellyColorSpawnList.GetNextColorForJelly()).Distinct().Count());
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
        // Subscribed only after the jelly walks, so the list holds just the states the drag
        // causes.
        red.OnChange += s => states.Add((JellyState)s);

        Drag(red.transform.position, Vector3.zero);
        Assert.Equal(new[] { JellyState.Dragable, JellyState.Fly }, states);
        // Dropped on the origin, the jelly is expected to sit 3 units above it, within 0.1.
        Assert.InRange(Vector3.Distance(new Vector3(0, 3, 0), red.transform.position), 0f, 0.1f);
        JellyBuilder.MakeByType(JellyColor.blue, new Vector3(0, 6, 0), Quaternion.identity);
        Assert.True(Engine.Run(() => red == null, 3f));
        // One more frame passes so the mixed jelly exists before it is looked up.
        Engine.Step(0.02f);

        JellyNormal mixed = Object.FindObjectsOfType<JellyNormal>().Single();
        Assert.Equal(JellyColor.magenta, mixed.Color);
        Assert.Equal(TypeBehaviourJelly.JellyMedium, ((JellyInfo)ObjectsOfScene.GetObjectsByType(TypeGameContent.Jelly).Single()).type);
        Assert.True(Object.FindObjectOfType<FxGroup>().isPlayning());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void G1_HardcoreJellyGoesToTheItemItFindsAndActsOnIt()
    {
        Host.Build();
        Host.JellyField();
        GameObject candy = BuilderFromResources.MakePrefabByType(TypeBehaviourItem.Candy, new Vector3(4, 0.3f, 0));
        JellyBase hardcore = JellyBuilder.MakeByType(JellyColor.black, new Vector3(0, 1, 0), Quaternion.identity).GetComponent<JellyBase>();
        Assert.IsType<JellyHardcore>(hardcore);

        // This is an exact type match, because GetComponents<MoveTaskBase> also returns subclasses
        // such as MoveTask.
        MoveTaskBase busy = hardcore.GetComponents<MoveTaskBase>().Single(m => m.GetType() == typeof(MoveTaskBase));
        Assert.True(Engine.Run(() => hardcore.State == JellyState.ActionAtTarget, 5f));
        Assert.InRange(Vector3.Distance(hardcore.transform.position, candy.transform.position), 0f, 1.2f);
        Assert.Empty(Engine.Exceptions);
        // The base task is on only while the jelly acts at its target, and it is off once the
        // jelly leaves that state.
        Assert.True(busy.enabled);
        Assert.True(Engine.Run(() => hardcore.State != JellyState.ActionAtTarget, 2f));
        Assert.False(busy.enabled);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void G1_StunAndShockHoldAJellyOnTheGroundOnlyAndDestroyRemovesIt()
    {
        Host.Build();
        Host.JellyField();
        JellyBase jelly = JellyBuilder.MakeByType(JellyColor.yellow, new Vector3(0, 1, 0), Quaternion.identity).GetComponent<JellyBase>();
        // A stun while the jelly is still falling leaves it in Fly, because stun only takes hold
        // on the ground.
        jelly.ApplyStun(1);
        Assert.Equal(JellyState.Fly, jelly.State);
        Assert.True(Engine.Run(() => jelly.State == JellyState.MoveRight, 3f));

        jelly.ApplyStun(1);
        jelly.ApplyStun(2);
        jelly.ApplyStun(3);
        Vector3 held = jelly.transform.position;
        Engine.Run(0.5f);
        // The tuple compares with Vector3.Equals, which is exact, so the jelly must not have moved
        // at all while held.
        Assert.Equal((JellyState.ExitStun, held), (jelly.State, jelly.transform.position));
        // After the calls with 1, 2 and 3 hold the jelly, the call with 4 must let it walk on,
        // more than 0.5 to the right within 0.3 s.
        jelly.ApplyStun(4);
        Engine.Run(0.3f);
        Assert.True(jelly.transform.position.x > held.x + 0.5f);

        MoveTask walk = jelly.gameObject.AddComponent<MoveTask>();
        // The jelly must re-enable this task after the shock, so the task is put into the field
        // named behaviourInMoveState.
        Host.Set(jelly, "behaviourInMoveState", walk);
        jelly.ApplyElectroShock(1);
        Assert.Equal(JellyState.electroShok, jelly.State);
        // The call with 1 enters electroShok, and the call with 4 must end it with the jelly
        // walking left and its move task enabled.
        jelly.ApplyElectroShock(4);
        Assert.Equal(JellyState.MoveLeft, jelly.State);
        Assert.True(walk.enabled);
        jelly.ApplyDestroy();
        // Destroy is carried out at the end of a frame, so one step is needed before the null
        // check.
        Engine.Step(0.02f);
        Assert.True(jelly == null);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void G2_FactoryTakesInADraggedJellyOfItsColourWorksFiresAndRefusesOtherColoursAndWhileBusy()
    {
        Host.Build();
        Host.JellyField();
        AiCannonJelly factory = Host.JellyFactory(new Vector3(-5, 0, -5));
        FactoryItems state = factory.GetComponent<FactoryItems>();
        var states = new List<AICannonJellyState.FactoryState>();
        // Subscribed before the first step so that every factory state, including moveItem, is
        // recorded.
        state.OnChange += s => states.Add((AICannonJellyState.FactoryState)s);
        Engine.Step(0.02f);
        // The factory's colour is expected to equal what GetNextColorForJelly returns.
        JellyColor color = JellyColorSpawnList.GetNextColorForJelly();
        Assert.Equal(color, state.Color);

        // Adding 1 modulo 3 picks another of the first three colour values, so 2 wraps to 0. This
        // relies on the factory colour being one of those three.
        JellyNormal other = JellyBuilder.MakeByType((JellyColor)(((int)color + 1) % 3), new Vector3(-2, 1, 0), Quaternion.identity).GetComponent<JellyNormal>();
        Assert.True(Engine.Run(() => other.State == JellyState.MoveRight, 3f));
        Drag(other.transform.position, new Vector3(-5, 0, -5));
        Assert.True(Engine.Run(() => other.State != JellyState.Fly, 2f));
        Assert.NotEqual(JellyState.InFactory, other.State);
        // A wrong colour is expected to start the factory's sound and leave the factory Empty.
        Assert.True(factory.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(FactoryItems.FactoryState.Empty, state.GetState());
        Object.Destroy(other.gameObject);

        JellyNormal first = JellyBuilder.MakeByType(color, new Vector3(-2, 1, 0), Quaternion.identity).GetComponent<JellyNormal>();
        Assert.True(Engine.Run(() => first.State == JellyState.MoveRight, 3f));
        Drag(first.transform.position, new Vector3(-5, 0, -5));
        Assert.True(Engine.Run(() => first.State == JellyState.InFactory, 2f));
        Assert.Equal(FactoryItems.FactoryState.StartingProcess, state.GetState());
        // The sound is stopped so that isPlaying below can only come from the second jelly, which
        // is turned away while the factory is busy.
        factory.GetComponent<AudioSource>().Stop();
        JellyNormal second = JellyBuilder.MakeByType(color, new Vector3(-5, 1, -2), Quaternion.identity).GetComponent<JellyNormal>();
        Assert.True(Engine.Run(() => second.State == JellyState.MoveRight, 3f));
        Drag(second.transform.position, new Vector3(-5, 0, -5));
        Assert.True(Engine.Run(() => second.State != JellyState.Fly, 2f));
        Assert.NotEqual(JellyState.InFactory, second.State);
        Assert.True(factory.GetComponent<AudioSource>().isPlaying);

        // Read before the first jelly is used up, because the factory must switch to this colour
        // once it is ready to fire.
        JellyColor next = JellyColorSpawnList.GetNextColorForJelly();
        Assert.True(Engine.Run(() => first == null && state.State == AICannonJellyState.FactoryState.ReadyForAttack, 5f));
        Assert.Equal(next, state.Color);
        Projectile loaded = factory.GetComponentInChildren<Projectile>();
        Host.JellyGnomeMark(new Vector3(5, 0.5f, 5));
        // The shot shows as the loaded projectile leaving the factory's hierarchy, and its
        // velocity is checked one frame later.
        Assert.True(Engine.Run(() => loaded.transform.parent == null, 1f));
        Engine.Step(0.02f);
        Assert.NotEqual(Vector3.zero, loaded.GetComponent<Rigidbody>().velocity);
        Assert.Empty(Engine.Exceptions);
        Assert.True(Engine.Run(() => state.GetState() == FactoryItems.FactoryState.Empty, 3f));
        Assert.Contains(FactoryItems.FactoryState.moveItem, states);
    }

    [Fact]
    public void G4_PlayerChoosesAMechanismMarksAFreeCellConfirmsAndItStandsThereAsTheGameGoesOn()
    {
        Host.Build();
        Host.JellyField();
        // This setting is static, so the finally block resets it and later tests start with no
        // mechanisms.
        GameDataManager.SelectionTypesMechanisms = new[] { TypeBehaviourMechanism.TowerStunProjectile };
        Host.JellyWorkshop(TypeBehaviourMechanism.TowerStunProjectile);
        try
        {
            BuilderFromResources.MakePrefabByType(UIDialogType.MechanismBuildController);
            Engine.Step(0.02f);
            // The build dialog is expected to pause the game until the mechanism is placed.
            Assert.True(PauseManager.IsPaused);
            Click(new Vector3(-6, 2.5f, 8));
            Engine.Step(0.02f);
            UIConfirmAction confirm = Object.FindObjectOfType<UIConfirmAction>();
            Transform mark = GameObject.Find("MarkPlace(Clone)").transform;
            Assert.Equal(new Vector3(-2, 0, -2), mark.position);

            Click(new Vector3(2.5f, 0, 1.5f));
            // The click at (2.5, 0, 1.5) snaps the mark to the cell at (2, 0, 2).
            Assert.Equal(new Vector3(2, 0, 2), mark.position);
            confirm._buttonOk.onClick.Invoke();
            Engine.Run(0.1f);

            Cell cell = GridSystem.i.GetNearestCellByPosition(new Vector3(2, 0, 2));
            Assert.False(cell.isFree);
            Assert.Equal(new Vector3(2, 0, 2), cell.Obj.transform.position);
            Assert.NotNull(cell.Obj.GetComponent<Mechanism.MechanismBase>());
            Assert.True(UIBuildMechanisms.singeToneObject == null);
            Assert.False(PauseManager.IsPaused);
            // Every cell is taken so both lookups below hit their no-free-cell cases. The random
            // lookup returns Vector3.zero and the ranged lookup returns the given position.
            foreach (Cell blocked in GridSystem.i.cells)
            {
                blocked.Obj = cell.Obj;
            }
            Assert.Equal(Vector3.zero, GridSystem.i.GetFreeRandomPosition());
            Assert.Equal(new Vector3(2, 0, 2), GridSystem.i.GetFreeRandomPositionInRangeByPosition(1, 5, new Vector3(2, 0, 2)));
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            GameDataManager.SelectionTypesMechanisms = new TypeBehaviourMechanism[0];
        }
    }

    [Fact]
    public void G3_TappedDetailFliesToTheWorkshopAndCountsWhileACandyIsDraggedAndLiesOnTheLocation()
    {
        Host.Build();
        Host.JellyField();
        GameObject spawned = null;
        // OnSpawnPartMechanism is static, so the handler is removed in finally or it would keep
        // firing in later tests.
        System.Action<GameObject> onSpawn = d => spawned = d;
        Detail.OnSpawnPartMechanism += onSpawn;
        try
        {
            new GameObject("ProxyPartMechanism").AddComponent<ProxyPartMechanism>().transform.position = new Vector3(3, 0.3f, -3);
            Candy candy = BuilderFromResources.MakePrefabByType(TypeBehaviourItem.Candy, new Vector3(-3, 0.3f, -3)).GetComponent<Candy>();
            Engine.Run(0.2f);
            Detail detail = spawned.GetComponent<Detail>();
            // Counted before the tap so that an increase of exactly one can be checked.
            int details = GameDataManager.GetPlayerProgress().GetCountDetails();

            Click(detail.transform.position);
            Assert.Equal(StateItem.fly, detail.StateItem);
            Assert.True(Engine.Run(() => detail.StateItem == StateItem.inWorkShop, 5f));
            Assert.InRange(Vector3.Distance(detail.transform.position, LocationPath.i.pivotWorkShop.position), 0f, 0.2f);
            Assert.Equal(details + 1, GameDataManager.GetPlayerProgress().GetCountDetails());
            Assert.False(detail.GetComponent<Renderer>().enabled);

            Drag(candy.transform.position, new Vector3(0, 0, 4));
            // The candy must be onLocation right after release and then settle at y 0.3 within a
            // second.
            Assert.Equal(StateItem.onLocation, candy.StateItem);
            Engine.Run(1f);
            Assert.InRange(Vector3.Distance(candy.transform.position, new Vector3(0, 0.3f, 4)), 0f, 0.3f);
            Assert.Single(ObjectsOfScene.GetObjectsByType(TypeGameContent.Item, new[] { TypeBehaviourItem.Candy }));
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            Detail.OnSpawnPartMechanism -= onSpawn;
        }
    }

    [Fact]
    public void G5_SearchesFindRegisteredTargetsInRangeAndInsideTheLocationNearestFirst()
    {
        Host.Build();
        Host.JellyField();
        GameObject near = BuilderFromResources.MakePrefabByType(TypeBehaviourItem.Candy, new Vector3(2, 0.3f, 0));
        GameObject far = BuilderFromResources.MakePrefabByType(TypeBehaviourItem.Detail, new Vector3(-6, 0.3f, 0));
        GameObject outside = BuilderFromResources.MakePrefabByType(TypeBehaviourItem.Candy, new Vector3(0, 0.3f, 16));
        var pivot = new GameObject("Searcher");
        // Components are added while the object is inactive, so their fields are set before Awake
        // and OnEnable run on activation.
        pivot.SetActive(false);
        var byType = pivot.AddComponent<SearchTargets.SearchByType>();
        byType.typesTarget = new[] { TypeGameContent.Item };
        Host.Set(byType, "filterByAngle", false);
        Host.Set(byType, "maxDistance", 20f);
        var byTag = pivot.AddComponent<SearchTargets.SearchByTag>();
        Host.Set(byTag, "tags", new[] { TypeTags.Item });
        Host.Set(byTag, "filterByAngle", false);
        Host.Set(byTag, "maxDistance", 5f);
        pivot.SetActive(true);
        Engine.Step(0.02f);

        // Results come nearest first: the candy at distance 2, then the detail at 6. The candy at
        // z 16 is within 20 but outside the location, so it is left out.
        Assert.Equal(new[] { near, far }, byType.Find().Select(t => t.target));
        // Range 5 keeps only the candy at distance 2, because the detail at 6 is beyond it.
        Assert.Equal(new[] { near }, byTag.Find().Select(t => t.target));
        Object.Destroy(near);
        Engine.Step(0.02f);
        Assert.Equal(new[] { far }, byType.Find().Select(t => t.target));
        Assert.Single(ObjectsOfScene.GetObjectsByType(TypeGameContent.Item, true));
        Assert.Empty(Engine.Exceptions);
    }
}
