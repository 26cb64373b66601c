/*
 * Drives gameplay components frame by frame through the Engine host. It covers magnets and lures,
 * movers, rotators and generators, drag, swipe and click input, target searches, point sets, and
 * triangle and angle helpers, and it throws a gnome. Most tests create GameObjects inactive, fill
 * private fields by name with Host.Set and only then activate them, so Unity runs Awake and
 * OnEnable after the fields are in place. Input is simulated through Engine touches, mouse and
 * keys. Time advances with Engine.Step, or with Engine.Run for a fixed duration or until a
 * condition holds within a timeout. Each test ends by asserting that Engine.Exceptions is empty.
 */
using System.Collections.Generic;
using System.Linq;
using SearchTargets;
using Torvalio.Geometry;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class RulesTests
{
    /// <summary>A finger (and the mouse with it) pressed at one point, moved 10 pixels, then on in four frames, and lifted at the other.</summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        // Both ends are converted to screen space once, and every frame's pointer position is
        // built from these two points.
        Vector3 a = Engine.ScreenPointOf(from), b = Engine.ScreenPointOf(to);
        for (int i = 0; i <= 6; i++)
        {
            // i=0 presses at a, and i=1 is 10 pixels toward b. Steps i=2..5 cover a quarter, a
            // half, three quarters and all of the way. At i=6, Min(5,4) clamps to 4, so the
            // release lands exactly on b.
            Vector3 p = i == 0 ? a : i == 1 ? a + (b - a).normalized * 10 : a + (b - a) * (Mathf.Min(i - 1, 4) / 4f);
            Engine.SetTouches(new Touch { position = p, phase = i == 0 ? TouchPhase.Began : i == 6 ? TouchPhase.Ended : TouchPhase.Moved });
            // The mouse button is held for frames 0 to 5 and released on frame 6, together with
            // the touch's Ended phase.
            Engine.SetMouse(p, i < 6);
            Engine.Step(0.02f);
        }
        // Clearing the touches and stepping once more leaves no contact in the frame after the
        // release.
        Engine.SetTouches();
        Engine.Step(0.02f);
    }

    static GameObject Item(TypeBehaviourItem type, Vector3 position)
    {
        return BuilderFromResources.MakePrefabByType(type, position);
    }

    [Fact]
    public void G3_MagnetsFlyItemsThatLeaveTheirShapeBackToThePivot()
    {
        Host.Build();
        Host.JellyField();
        MagniteCandys candies = Host.Magnet<MagniteCandys>(new Vector3(-6, 0.3f, 0), false);
        MagnitePart parts = Host.Magnet<MagnitePart>(new Vector3(6, 0.3f, 0), true);
        Candy inside = Item(TypeBehaviourItem.Candy, new Vector3(-5, 0.3f, -2)).GetComponent<Candy>();
        Candy outside = Item(TypeBehaviourItem.Candy, new Vector3(-6, 0.3f, 5)).GetComponent<Candy>();
        Detail part = Item(TypeBehaviourItem.Detail, new Vector3(6, 0.3f, -5)).GetComponent<Detail>();
        var states = new List<StateItem>();
        outside.OnChangeState += (from, to) => states.Add(to);
        // The outside candy and the part must start flying within 0.1 seconds, while the candy
        // inside stays put.
        Engine.Run(0.1f, 0.02f);

        Assert.Equal(StateItem.fly, outside.StateItem);
        Assert.Equal(StateItem.fly, part.StateItem);
        Engine.Run(() => outside.StateItem == StateItem.onLocation && part.StateItem == StateItem.onLocation, 3f, 0.02f);
        Assert.Equal((StateItem.onLocation, StateItem.onLocation), (outside.StateItem, part.StateItem));
        // Once settled, each item must lie within 0.3 of its magnet, and the candy's Rigidbody
        // must have no constraints.
        Assert.InRange(Vector3.Distance(outside.transform.position, candies.transform.position), 0f, 0.3f);
        Assert.InRange(Vector3.Distance(part.transform.position, parts.transform.position), 0f, 0.3f);
        Assert.Equal(RigidbodyConstraints.None, outside.GetComponent<Rigidbody>().constraints);
        // The first two recorded state changes must be fly, then onLocation.
        Assert.Equal(new[] { StateItem.fly, StateItem.onLocation }, states.Take(2));
        Assert.NotEqual(StateItem.fly, inside.StateItem);
        // Flagging the inside candy as flying and putting it in an inventory slot must remove its
        // Rigidbody within one frame.
        inside.StateItem = StateItem.fly;
        var thief = new GameObject("Inventory");
        thief.transform.position = inside.transform.position;
        Host.Set(thief.AddComponent<Character3DInventory>(), "pointsSlotForItem", new[] { thief.transform });
        thief.GetComponent<Character3DInventory>().AddItemToSlot(inside.gameObject);
        Engine.Step(0.02f);
        Assert.True(inside.GetComponent<Rigidbody>() == null);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void G3_LureActsWhenTakenThenReloads_MoverGoesToItemsNearItsStartAndBack()
    {
        Host.Build();
        Host.JellyField();
        var target = new GameObject("Trap").AddComponent<Animator>();
        // The target Animator starts disabled, so its being enabled later shows that the lure
        // acted.
        target.enabled = false;
        Lure lure = Host.LureAt(new Vector3(2, 0.3f, 2), target);
        var lureStates = new List<MechanismState>();
        lure.OnChange += s => lureStates.Add((MechanismState)s);
        Engine.Step(0.02f);
        // Setting the item state to inEnemy counts as the lure being taken and switches the
        // mechanism to TransformToTarget at once.
        lure.StateItem = StateItem.inEnemy;
        Assert.Equal(MechanismState.TransformToTarget, lure.StateMechanism);
        Assert.True(Engine.Run(() => lure.StateItem == StateItem.onLocation, 3f, 0.05f));
        Assert.True(target.enabled);
        // One full cycle must pass through TransformToTarget, Attack, Reload and ReadyForAttack in
        // that order.
        Assert.Equal(new[] { MechanismState.TransformToTarget, MechanismState.Attack, MechanismState.Reload, MechanismState.ReadyForAttack }, lureStates);

        MoveToTargetsBehaviour mover = Host.MoverAt(new Vector3(-6, 0.3f, -6));
        // With no item nearby the mover stays idle. A candy 3 units from its start then draws it
        // to within 0.5.
        Engine.Run(0.6f, 0.05f);
        Assert.Equal(MoveToTargetsBehaviour.StateOfMover.idle, mover.StateMover);
        GameObject candy = Item(TypeBehaviourItem.Candy, new Vector3(-3, 0.3f, -6));
        Assert.True(Engine.Run(() => Vector3.Distance(mover.transform.position, candy.transform.position) < 0.5f, 3f, 0.05f));
        Assert.Equal(MoveToTargetsBehaviour.StateOfMover.move, mover.StateMover);
        // Moving the candy far away must bring the mover back within 0.5 of its start and idle.
        // Putting the candy back restarts the move.
        candy.transform.position = new Vector3(6, 0.3f, 6);
        Assert.True(Engine.Run(() => mover.StateMover == MoveToTargetsBehaviour.StateOfMover.idle, 3f, 0.05f));
        Assert.InRange(Vector3.Distance(mover.transform.position, new Vector3(-6, 0.3f, -6)), 0f, 0.5f);
        candy.transform.position = new Vector3(-3, 0.3f, -6);
        Assert.True(Engine.Run(() => mover.StateMover == MoveToTargetsBehaviour.StateOfMover.move, 3f, 0.05f));
        Object.Destroy(mover.gameObject);
        Engine.Step(0.02f);
        candy.transform.position = new Vector3(6, 0.3f, 6);
        candy.GetComponent<Candy>().StateItem = StateItem.fly;
        // After the mover is destroyed, its state read through IMechanismState must still be
        // Attack.
        Assert.Equal(MechanismState.Attack, ((IMechanismState)mover).State);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void G3_RotatorTurnsToTheItemItFinds_GeneratorActsAtItsRateWithItsFx_CandyTileMatchesItsBuilder()
    {
        Host.Build();
        Host.JellyField();
        var turret = new GameObject("Turret");
        // The turret stays inactive while its searcher and move task are assigned. The task starts
        // disabled with speed 0.
        turret.SetActive(false);
        var turn = turret.AddComponent<MoveTask>();
        turn.enabled = false;
        turn.Speed = 0;
        Host.Set(turret.AddComponent<RotateToTarget>(), "searcherObjects", Host.RulesSearch<SearchByOverlapSphere>(turret, 10f));
        Host.Set(turret.GetComponent<RotateToTarget>(), "transformTask", turn);
        turret.SetActive(true);
        Item(TypeBehaviourItem.Candy, new Vector3(5, 0.3f, 0));
        // The turret must come to face within 5 degrees of +x, toward the candy at (5, 0.3, 0).
        Assert.True(Engine.Run(() => Vector3.Angle(turret.transform.forward, Vector3.right) < 5f, 3f, 0.05f));
        turret.GetComponent<RotateToTarget>().enabled = false;
        // Disabling the rotator must leave the move task disabled.
        Assert.False(turn.enabled);

        // FxInjury is registered as a resource so the generator can build its effect.
        Engine.AddResource("TypeParticleSystem/FxInjury", Host.JellyFx("FxInjury"));
        var source = new GameObject("Generator");
        source.SetActive(false);
        Host.Set(source.AddComponent<InitiativeSourceGenerator>(), "fx", TypeParticleSystem.FxInjury);
        Host.Set(source.GetComponent<InitiativeSourceGenerator>(), "actionsPerSecond", 4f);
        int actions = 0;
        source.GetComponent<InitiativeSourceGenerator>().OnAction += () => actions++;
        source.SetActive(true);
        source.transform.position = new Vector3(1, 2, 3);
        // At 4 actions per second, 1.01 seconds run in 0.05 steps allows 3 or 4 actions. The
        // effect must sit at the position given to the generator after activation.
        Engine.Run(1.01f, 0.05f);
        Assert.InRange(actions, 3, 4);
        Assert.Equal(new Vector3(1, 2, 3), Object.FindObjectOfType<FxGroup>().transform.position);

        // After the color is changed and set back, the _MainTex offset in the material's m_Offsets
        // table must equal the one the builder set.
        Candy built = CandyBuilder.InstanceWithCustomize(JellyColor.blue, Vector3.zero, Quaternion.identity).GetComponent<Candy>();
        Material material = built.GetComponent<TextureOffset>().targetMat;
        var offsets = (Dictionary<string, Vector2>)Host.Get(material, "m_Offsets");
        Vector2 tile = offsets["_MainTex"];
        built.Color = JellyColor.red;
        built.Color = JellyColor.blue;
        Assert.Equal(tile, offsets["_MainTex"]);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void G5_DragsCarryOnTheGroundSnapToCellsSwipeAndFollowTheEventSystem()
    {
        Host.Build();
        Host.JellyField();
        // A mask with only the jelly ground layer's bit set, used by every drag component below.
        var ground = (LayerMask)(1 << Host.JellyGroundLayer);
        // Each drag component sits on its own box in a different corner. Each is disabled after
        // its drag so that it does not respond to later drags.
        DragOnSurface surface = Host.DragBox<DragOnSurface>(new Vector3(-6, 0.5f, -6));
        Host.Set(surface, "maskGround", ground);
        RayCastDragMove move = Host.DragBox<RayCastDragMove>(new Vector3(6, 0.5f, -6));
        Host.Set(move, "maskGround", ground);
        Host.Set(move, "maxReplace", new Vector3(5, 0, 5));
        Host.Set(move, "freezPosition", new BoolVector { y = true });
        int starts = 0, stops = 0;
        var onStart = new UnityEvent();
        onStart.AddListener(() => starts++);
        var onStop = new UnityEvent();
        onStop.AddListener(() => stops++);
        Host.Set(move, "OnStartDragEvent", onStart);
        Host.Set(move, "OnStopMoveEvent", onStop);
        RaycastEventBySwipe swipe = Host.DragBox<RaycastEventBySwipe>(new Vector3(-6, 0.5f, 6));
        var swipes = new List<Vector3>();
        swipe.OnSwipe += v => swipes.Add(v);
        DragableObject dragable = Host.DragBox<DragableObject>(new Vector3(6, 0.5f, 6));
        Host.Set(dragable, "mask", ground);
        Engine.Step(0.02f);

        Drag(surface.transform.position, new Vector3(-2, 0, -6));
        // Dragging to x=-2 must leave the surface box within 0.6 of that point.
        Assert.InRange(surface.transform.position.x, -2.6f, -1.4f);
        surface.enabled = false;
        Drag(move.transform.position, new Vector3(9.5f, 0.5f, -6));
        Engine.Run(2f, 0.05f);
        // The box is dragged toward x=9.5 and then settles for 2 seconds. It must end within 0.2
        // of x = 6 + 2 * 2.2 = 10.4 with y still 0.5, and both the start and stop events must have
        // fired.
        Assert.True(Vector3.Distance(new Vector3(6 + 2 * 2.2f, 0.5f, -6), move.transform.position) <= 0.2f, move.transform.position.ToString());
        Assert.True(starts > 0 && stops > 0);
        move.enabled = false;
        Drag(swipe.transform.position, new Vector3(-2, 0.5f, 6));
        Assert.Single(swipes);
        // Exactly one swipe must be reported, pointing toward negative x with y exactly 0.
        Assert.True(swipes[0].x < 0 && swipes[0].y == 0);
        swipe.enabled = false;
        Drag(dragable.transform.position, new Vector3(3, 0.5f, 3));
        // DragableObject must follow the pointer to within 0.3 of the drop point.
        Assert.InRange(Vector3.Distance(new Vector3(3, 0.5f, 3), dragable.transform.position), 0f, 0.3f);
        dragable.enabled = false;

        ClickRaycastCreate create = Host.DragBox<ClickRaycastCreate>(new Vector3(-3, 0.5f, -3));
        Host.Set(create, "prefab", Engine.CreatePrefab("Spawned"));
        RayCastControlCaracter walker = Host.DragBox<RayCastControlCaracter>(new Vector3(3, 0.5f, -3));
        // The walker stays inactive while its mask, target point and move task (speed 20) are
        // assigned.
        walker.gameObject.SetActive(false);
        Host.Set(walker, "mask", ground);
        Host.Set(walker, "targetPoint", new GameObject("TargetPoint").transform);
        MoveTask walk = walker.gameObject.AddComponent<MoveTask>();
        walk.Speed = 20;
        Host.Set(walker, "transformBehaviour", walk);
        walker.gameObject.SetActive(true);
        Engine.Step(0.02f);
        JellyTests.Click(create.transform.position);
        // One click on the create box must spawn exactly one clone of the prefab.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Spawned(Clone)");
        create.enabled = false;
        foreach (Vector3 point in new[] { new Vector3(5, 0, 2), new Vector3(1, 0, 4) })
        {
            JellyTests.Click(point);
            // Each click on a ground point must bring the walker within 0.2 of it inside 2
            // seconds.
            Assert.True(Engine.Run(() => Vector3.Distance(walker.transform.position, point) < 0.2f, 2f));
        }

        var player = new GameObject("Player2D").AddComponent<CharacterController2D>();
        // A flat curve of 1 keeps the acceleration factor constant whatever the speed.
        Host.Set(player, "accelerationSpeedDependence", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1)));
        Engine.HoldKey(KeyCode.D);
        var speeds = new List<float>();
        // The same second of holding D is run from zero velocity with 0.01 and 0.04 steps. The two
        // final speeds must agree within 10 percent, so the result does not depend on frame rate.
        foreach (float dt in new[] { 0.01f, 0.04f })
        {
            player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            Engine.Run(1f, dt);
            speeds.Add(player.GetComponent<Rigidbody2D>().velocity.x);
        }
        Engine.ReleaseKey(KeyCode.D);
        Assert.InRange(speeds[1], speeds[0] * 0.9f, speeds[0] * 1.1f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void G5_SearchesAlongAPathForAGnomesCartAndByAList_PointKindsAndTriangles()
    {
        Host.Build();
        Host.JellyField();
        // Two candies lie on the path from x=-1 to x=10, and the third, at z=5, lies off it.
        GameObject near = Item(TypeBehaviourItem.Candy, new Vector3(2, 0.3f, 0));
        GameObject far = Item(TypeBehaviourItem.Candy, new Vector3(6, 0.3f, 0));
        Item(TypeBehaviourItem.Candy, new Vector3(4, 0.3f, 5));
        var searcher = new GameObject("Searcher");
        searcher.SetActive(false);
        SearchByPath path = Host.RulesSearch<SearchByPath>(searcher, 15f);
        path.PointsPath = new[] { new Vector3(-1, 0.3f, 0), new Vector3(10, 0.3f, 0) };
        GameObject inventory = new GameObject("Inventory");
        Host.Set(inventory.AddComponent<Character3DInventory>(), "pointsSlotForItem", new[] { inventory.transform });
        var gnome = searcher.AddComponent<SearchUneversal>();
        Host.Set(gnome, "filterByAngle", false);
        Host.Set(gnome, "gnomeInventory", inventory.GetComponent<Character3DInventory>());
        Host.Set(gnome, "strategySearchTargets", path);
        var custom = searcher.AddComponent<CustomTargets>();
        Host.Set(custom, "objects", new[] { far });
        searcher.SetActive(true);
        Engine.Step(0.02f);

        // The path search must return near and then far, in path order, and the gnome search built
        // on it must return the same.
        Assert.Equal(new[] { near, far }, path.Find().Select(t => t.target));
        Assert.Equal(new[] { near, far }, gnome.Find().Select(t => t.target));
        inventory.GetComponent<Character3DInventory>().AddItemToSlot(near);
        // Once near is held in the inventory, the gnome search must find nothing.
        Assert.Empty(gnome.Find());
        // CustomTargets must return only the objects listed in its field.
        Assert.Equal(new[] { far }, custom.Find().Select(t => t.target));

        var points = ScriptableObject.CreateInstance<PointsVector3>();
        var taken = Enumerable.Range(0, 5).Select(i => points.GetNext()).ToList();
        // Five GetNext calls must together give the same points as Points. Both lists are sorted
        // by x because the order they come out in is not checked.
        Assert.Equal(points.Points.OrderBy(p => p.x), taken.OrderBy(p => p.x));
        // The point nearest the origin must be Points[2].
        Assert.Equal(points.Points[2], points.GetNextNearest(Vector3.zero));
        var darkness = ScriptableObject.CreateInstance<PointsDarknesOfLocation>();
        Assert.Equal(new Vector3(12, 0.5f, 0), darkness.GetNext());
        var triangle = new Triangle { points = new[] { Vector3.zero, new Vector3(4, 0, 0), new Vector3(0, 0, 4) } };
        // A height of 5 does not stop (1,5,1) counting as inside. (2,0,0) lies on the edge from
        // the origin to (4,0,0), and (3,0,3) is outside because 3+3 exceeds 4.
        Assert.Equal(TypePlacePointInTriange.inTriangle, triangle.ContainsPoint(new Vector3(1, 5, 1)));
        Assert.Equal(TypePlacePointInTriange.OnEdjeTriangle, triangle.ContainsPoint(new Vector3(2, 0, 0)));
        Assert.Equal(TypePlacePointInTriange.OutTriangle, triangle.ContainsPoint(new Vector3(3, 0, 3)));
        float tenDegrees = GeometryMetods.AngleWithSign(Quaternion.Euler(10, 0, 0), Quaternion.Euler(20, 0, 0), Vector3.forward, TypeAxis.X);
        // The signed angle between two rotations 10 degrees apart about X must be the same at 10
        // to 20 as at 150 to 160, to 2 decimal places.
        Assert.Equal(tenDegrees, GeometryMetods.AngleWithSign(Quaternion.Euler(150, 0, 0), Quaternion.Euler(160, 0, 0), Vector3.forward, TypeAxis.X), 2);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void D7_ThrowWeaponFlingsTheGnomeTheDragStartsOn()
    {
        Host.Build();
        Engine.LoadScene("1 PentHouse");
        Host.GnomeLocation();
        // Registers the thief prefab under the resource path the builder uses for
        // Gnome_Simple_Normal.
        Engine.AddResource("TypeBehaviourGnomes/Gnome_Simple_Normal", Host.GnomeThiefPrefab());
        GameObject gnome = BuilderFromResources.MakePrefabByType(TypeBehaviourGnomes.Gnome_Simple_Normal, new Vector3(2, 0, 0), Quaternion.identity);
        var weapon = new GameObject("ThrowEnemyWeapon");
        weapon.SetActive(false);
        DragWeapon2 thrower = weapon.AddComponent<DragWeapon2>();
        // The weapon stays inactive while its mask (layer 0 only), minimum drag share and ragdoll
        // impact source are set.
        Host.Set(thrower, "mask", (LayerMask)1);
        Host.Set(thrower, "minDeltaDragPercent", 0.3f);
        Host.Set(thrower, "sourceImpacts", weapon.AddComponent<Impacts.SourceImpactsToRagdool>());
        weapon.SetActive(true);
        Engine.Step(0.02f);
        var brain = gnome.GetComponent<GnomeWithInventory>();

        // The drag starts one unit above the gnome and moves 2 units toward -x. The gnome must
        // then be in Fly with its EnemyFlyState enabled.
        Drag(gnome.transform.position + Vector3.up, gnome.transform.position + new Vector3(-2, 1, 0));
        Assert.Equal(GnomeState.Fly, brain.State);
        Assert.True(gnome.GetComponentInChildren<EnemyFlyState>().enabled);
        Assert.Empty(Engine.Exceptions);
    }
}
