// The host's part for the gnome kinds, their actions, effects and death actions: a location with a candy and
// the parts their prefabs carry, built from the game's own classes. No game logic lives here.
using System;
using UnityEngine;

public static partial class Host
{
    /// <summary>The gnome location in a loaded scene with a candy lying at <paramref name="candyAt"/> and every FX prefab handed in.</summary>
    public static Candy GnomeKindsScene(Vector3 candyAt)
    {
        Build();
        Engine.LoadScene("1 PentHouse");
        GnomeLocation();
        FxPrefabs(true);
        Candy candy = CandyAt(candyAt);
        Engine.Step(0.02f);
        return candy;
    }

    /// <summary>Spawns an instance of the gnome's <paramref name="prefab"/> as a spawner places it.</summary>
    public static GameObject SpawnGnome(GameObject prefab, Vector3 position)
    {
        return UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
    }

    /// <summary>The thief with its effect states: caramel as a replaced mesh, a pig, speeds by its state.</summary>
    public static GameObject GnomeThiefWithStates()
    {
        GameObject prefab = GnomeThiefPrefab();
        var gnome = prefab.GetComponent<GnomeWithInventory>();
        GameObject mesh = prefab.transform.Find("Mesh").gameObject;
        var caramel = Add<ReplaceMeshState>(prefab, "currentObject", mesh, "prefab", Engine.CreatePrefab("CaramelMesh"));
        caramel.enabled = false;
        Set(gnome, "caramelState", caramel);
        var pigMove = Add<MoveTask>(prefab, "speed", 1f);
        pigMove.enabled = false;
        var pig = Add<EnemyPigState>(prefab, "mesh", mesh, "transformTask", pigMove, "prefabPig", Engine.CreatePrefab("Pig"));
        pig.enabled = false;
        Set(gnome, "pigState", pig);
        Set(prefab.GetComponentInChildren<EnemyFlyState>(), "behaviourDisabled", prefab.GetComponent<MagnetToGround>());
        Add<CharacterSpeedFromState>(prefab, "move", Get(gnome, "TransformBehaviour"), "enemy", gnome, "speedNormal", 4f, "speedWithItem", 2f);
        return prefab;
    }

    /// <summary>
    /// What the gnome does after its death, as a group of SomeAction kinds on its "AfterDeath" child: rage, details, an FX,
    /// the camera's shake, a component enabled, impacts to <paramref name="impactTarget"/>, lying candy replaced to
    /// <paramref name="replaceTo"/>, a candy spawned at <paramref name="spawnAt"/>.
    /// </summary>
    public static void GnomeDeathActions(GameObject prefab, Behaviour enabledOnDeath, GameObject impactTarget, Transform replaceTo, Vector3 spawnAt)
    {
        GameObject after = Child(prefab, "AfterDeath");
        var details = new SomeAction.InstanceDetails.DropDetailConfig(2, 100, 0);
        Set(details, "maxCount", 3);
        var search = SearchGnomes(after, 50);
        search.typesTarget = new[] { TypeGameContent.Item };
        search.typesBehaviourItem = new[] { TypeBehaviourItem.Candy };
        search.itemsStates = new[] { StateItem.onLocation };
        var points = ScriptableObject.CreateInstance<PointsVector3>();
        points._points = new[] { spawnAt };
        var selector = after.AddComponent<SelectorGameContent>();
        selector.typeContent = TypeGameContent.Item;
        selector.selectedType = (int)TypeBehaviourItem.Candy;
        var actions = new SomeAction.SomeActionBase[]
        {
            Add<SomeAction.AddScore>(after, "rage", 50f),
            Add<SomeAction.InstanceDetails>(after, "dropDetailsConfig", details),
            Add<SomeAction.InstanceFx>(after, "fx", TypeParticleSystem.FxSmokeDeath),
            Add<SomeAction.CamShake>(after, "power", TypePowerShake.Big),
            Add<SomeAction.EnabledComponent>(after, "_component", enabledOnDeath),
            Add<SomeAction.ApplyImpacts>(after, "searchTargets", Add<CustomTargets>(after, "objects", new[] { impactTarget }), "impact", Add<Impacts.SourceImpactsDamage>(after, "valueChangeHp", -4f)),
            Add<SomeAction.Replace>(after, "targetPoint", replaceTo, "searchObjects", search),
            Add<SomeAction.SpawnContent>(after, "points", points, "selectTypeContent", selector),
        };
        Add<ExcuteSomeActionAfterDeath>(after, "someAction", Add<SomeAction.GroupActions>(after, "actions", actions), "sourceEvent", prefab.GetComponent<GnomeHumanoidAbstract>());
    }

    /// <summary>The player's rage as a scene holds it: the ComboManager with its bar; the camera shakes by CameraShake.</summary>
    public static void RageAndCameraShake()
    {
        var player = new GameObject("Player");
        player.SetActive(false);
        player.AddComponent<ComboManager>().sourceIProgress = Bar("RageBar");
        player.SetActive(true);
        Camera.main.gameObject.AddComponent<CameraShake>();
    }

    /// <summary>Lines of the slow effect drawn from the ground to the points of a body.</summary>
    public static SlowFxByLinesRender SlowLines(Transform body)
    {
        GameObject line = Engine.CreatePrefab("SlowLine");
        line.AddComponent<GenerateLinePathToTarget>();
        GameObject obj = Inactive("SlowFx", body.position);
        var slow = Add<SlowFxByLinesRender>(obj, "prefabLine", line, "pointsOfBody", new[] { body }, "lifeTimeFx", 0.5f, "lifeTimeLine", 0.5f, "countLinesPerSecond", 4);
        slow.enabled = false;
        obj.SetActive(true);
        return slow;
    }

    /// <summary>
    /// The gnome with a cart: candy and carts found by SearchUneversal, taken, put into a cart or the cart taken by
    /// TakeOrPut (TakeItem, PutItem, TakeCart; the cart is turned to by a MoveTask done at once).
    /// </summary>
    public static GameObject GnomeWithCartPrefab()
    {
        GameObject prefab = GnomeThiefPrefab<GnomeWithCart>();
        var gnome = prefab.GetComponent<GnomeWithCart>();
        var inventory = prefab.GetComponentInChildren<Character3DInventory>();
        Set(gnome, "placeForCart", Child(prefab, "PlaceForCart").transform);
        var search = Add<SearchTargets.SearchUneversal>(prefab, "gnomeInventory", inventory, "strategySearchTargets", Get(gnome, "strategySearchTargets"));
        Set(gnome, "strategySearchTargets", search);
        var rotate = Add<MoveTask>(prefab, "speed", 0f, "valueCompletedAction", 100f);
        rotate.enabled = false;
        var put = Add<GameAction.PutItem>(prefab, "inventory", inventory, "timeAction", 0.3f);
        var takeCart = Add<GameAction.TakeCart>(prefab, "gnome", gnome, "rotateTask", rotate, "timeAction", 0.3f);
        var takeOrPut = Add<GameAction.TakeOrPut>(prefab, "actionPutItemToStorage", put, "actionTakeItem", Get(gnome, "characterAction"), "actionTakeCart", takeCart, "inventory", inventory, "timeAction", 0f);
        put.enabled = takeCart.enabled = takeOrPut.enabled = false;
        Set(gnome, "characterAction", takeOrPut);
        return prefab;
    }

    /// <summary>A cart of gnomes with <paramref name="slots"/> slots standing on the location.</summary>
    public static CartOfGnome CartAt(Vector3 position, int slots)
    {
        GameObject cart = Inactive("Cart", position);
        cart.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        cart.AddComponent<Rigidbody>();
        var inventory = cart.AddComponent<Character3DInventory>();
        var points = new Transform[slots];
        for (int i = 0; i < slots; i++)
        {
            points[i] = new GameObject("Slot").transform;
            points[i].SetParent(cart.transform, false);
        }
        Set(inventory, "pointsSlotForItem", points);
        var result = Add<CartOfGnome>(cart, "impactReceived", cart.AddComponent<Impacts.ImpactReceived>());
        result.inventory = inventory;
        result.enabled = false;
        cart.SetActive(true);
        return result;
    }

    /// <summary>
    /// A shadow thief: its run FX (FxInjury) and run-with-candy FX (FxMixJelly) follow its state; the phoenix has its
    /// rebirth hp, death FX (FxBubbleDeath) and rebirth FX (ShokWaveAtStun); the invisible one hides its mesh's renderer.
    /// </summary>
    public static GameObject GnomeShadowPrefab<T>() where T : GnomeWithInventory
    {
        GameObject prefab = GnomeThiefPrefab<T>();
        GameObject mesh = prefab.transform.Find("Mesh").gameObject;
        var gnome = prefab.GetComponent<T>();
        if (gnome is GnomeInVisable)
        {
            mesh.AddComponent<MeshRenderer>();
            Set(gnome, "currentMesh", mesh);
            return prefab;
        }
        Set(gnome, "fxMeshRun", TypeParticleSystem.FxInjury);
        Set(gnome, "fxMeshRunWithItem", TypeParticleSystem.FxMixJelly);
        Set(gnome, "pivotFxMesh", mesh.transform);
        if (gnome is GnomeShadowPhoenix)
        {
            UnityEngine.Object.DestroyImmediate(prefab.GetComponent<DamageRecerver>());
            var damage = Add<DamageReceiverPhoenix>(prefab, "timeReloadAbility", 10f);
            Engine.AddPersistentListener((UnityEngine.Events.UnityEventBase)Get(damage, "OnDeath"), gnome, "OnDeath");
            Set(gnome, "damageReceived", damage);
            Set(gnome, "impactReceiver", prefab.GetComponent<Impacts.ImpactReceived>());
            Set(gnome, "fxMeshDeath", TypeParticleSystem.FxBubbleDeath);
            Set(gnome, "fxMeshReborn", TypeParticleSystem.ShokWaveAtStun);
        }
        return prefab;
    }
}
