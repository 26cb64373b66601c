// The host's part for jelly, items and building: a small battle field (ground, location path, grid,
// the scene registry) and the prefabs of jelly, items, the jelly factory and the workshop, built in
// code from the game's own classes. No game logic lives here.
using GameAction;
using Mechanism;
using SearchTargets;
using Torvalio.Geometry;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>The layer of the ground: the drag surfaces and the grid's clicks hit it.</summary>
    public const int JellyGroundLayer = 8;

    /// <summary>After Host.Build: boots in "MainMenu", then loads "JellyField", a battle field seen from above.</summary>
    public static void JellyField()
    {
        // JellyPrefabs runs first, so the jelly, item and FX prefabs are handed to the engine
        // under their resource paths before either scene is loaded.
        JellyPrefabs();
        // JellyFieldScene is passed as a delegate, not called here; its objects are built only
        // through the engine under the name "JellyField".
        Engine.AddScene("JellyField", JellyFieldScene);
        Engine.LoadScene("MainMenu");
        // One JellyColorsOptions instance (red, yellow, blue for both jelly and factory) is shared
        // by reference with every battle option set below.
        var colors = ScriptableObject.CreateInstance<JellyColorsOptions>();
        colors.availableColorsJelly = new[] { JellyColor.red, JellyColor.yellow, JellyColor.blue };
        colors.availableColorsFactory = new[] { JellyColor.red, JellyColor.yellow, JellyColor.blue };
        colors.availableBasicMixColors = true;
        // The balance holds battle options in four places: the default, each tutorial battle, each
        // player level's battle and each location's battle. All four get the same colours object,
        // so whichever one is used in the field sees these three colours.
        BalanceOptions balance = GameDataManager.GetBalanceOptions();
        Set(balance.defautBalanceOfBattle, "jellyColors", colors);
        foreach (BattleOptions battle in balance.balancesOfTutorial)
        {
            Set(battle, "jellyColors", colors);
        }
        foreach (PlayerLevel level in balance.playerLevels)
        {
            Set(level.balanceOfBattle, "jellyColors", colors);
        }
        foreach (LocationOptions location in balance.locations)
        {
            Set(location.battleOptions, "jellyColors", colors);
        }
        // JellyField is loaded only after the colours are set on every battle option above.
        Engine.LoadScene("JellyField");
    }

    static void JellyFieldScene()
    {
        // The scene builds its own camera tagged MainCamera, so Camera.main resolves to it. It
        // looks straight down from 20 up, and its PhysicsRaycaster together with the EventSystem
        // lets pointer events reach 3D colliders.
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 20, 0);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<PhysicsRaycaster>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        // The ground is a 40 x 40 box whose top face lies at y = 0 (centre -0.5, height 1). It
        // sits on JellyGroundLayer, so the jelly and item maskDrag value 1 << 8 = 256 hits it.
        var ground = new GameObject("Ground");
        ground.layer = JellyGroundLayer;
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);

        // The location stays inactive while its fields are set, so its components' Awake and
        // OnEnable run only on SetActive(true), after every field is in place.
        var location = new GameObject("LocationPath");
        location.SetActive(false);
        var shape = location.AddComponent<ShapeAsCube>();
        Set(shape, "size", new Vector3(30, 10, 30));
        LocationPath path = location.AddComponent<LocationPath>();
        Set(path, "pointsDoor", new[] { JellyPoint("Door", new Vector3(8, 0.5f, 0)) });
        Set(path, "pointsInDarknes", new[] { JellyPoint("Darkness", new Vector3(12, 0.5f, 0)) });
        Set(path, "shapeOfLocation", shape);
        Set(path, "bestPointsForMechanism", new[] { JellyPoint("BestPlace", new Vector3(-2, 0, -2)) });
        path.pivotCandy = JellyPoint("PivotCandy", new Vector3(0, 0, -6));
        path.pivotWorkShop = JellyPoint("PivotWorkShop", new Vector3(-8, 0, 8));
        location.SetActive(true);

        // The grid's size, cell radius and blocked-cell mask (1 << 9 = 512) are set before
        // CreteGridFromCells is called, so that call sees them.
        var grid = new GameObject("GridSystem").AddComponent<GridSystem>();
        Set(grid, "sizeGrid", 3);
        Set(grid, "radiusCell", 2f);
        Set(grid, "maskBlockedCell", (LayerMask)(1 << 9));
        grid.CreteGridFromCells();

        new GameObject("ObjectsOfScene").AddComponent<ObjectsOfScene>();
        new GameObject("JellyColorSpawnList").AddComponent<JellyColorSpawnList>();
    }

    /// <summary>
    /// Like Point, but it takes a full world position rather than x alone. It returns a bare,
    /// parentless transform.
    /// </summary>
    static Transform JellyPoint(string name, Vector3 position)
    {
        var point = new GameObject(name);
        point.transform.position = position;
        return point.transform;
    }

    static void JellyPrefabs()
    {
        // Resource keys are "<enum type>/<value>", e.g. "TypeBehaviourJelly/JellySmall". The small
        // and medium jelly share JellyNormalPrefab and differ only in name and RegistryJelly type.
        Engine.AddResource("TypeBehaviourJelly/JellySmall", JellyNormalPrefab("JellySmall", TypeBehaviourJelly.JellySmall));
        Engine.AddResource("TypeBehaviourJelly/JellyMedium", JellyNormalPrefab("JellyMedium", TypeBehaviourJelly.JellyMedium));
        Engine.AddResource("TypeBehaviourJelly/JellyHardcore", JellyHardcorePrefab());
        Engine.AddResource("TypeParticleSystem/FxMixJelly", JellyFx("FxMixJelly"));
        Engine.AddResource("TypeBehaviourItem/Candy", JellyItemPrefab<Candy>("Candy", TypeBehaviourItem.Candy));
        Engine.AddResource("TypeBehaviourItem/Detail", JellyItemPrefab<Detail>("Detail", TypeBehaviourItem.Detail));
    }

    /// <summary>
    /// A single MoveTask (speed 4) serves as both transformBehaviour and behaviourInMoveState. The
    /// sprite renderer is added here and handed to the jelly, and the drag mask is the ground
    /// layer.
    /// </summary>
    static GameObject JellyNormalPrefab(string name, TypeBehaviourJelly type)
    {
        GameObject prefab = Engine.CreatePrefab(name);
        prefab.tag = TypeTags.Item.ToString();
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<SphereCollider>().radius = 0.5f;
        MoveTask move = prefab.AddComponent<MoveTask>();
        move.Speed = 4;
        JellyNormal jelly = prefab.AddComponent<JellyNormal>();
        Set(jelly, "transformBehaviour", move);
        Set(jelly, "behaviourInMoveState", move);
        Set(jelly, "_renderer", prefab.AddComponent<SpriteRenderer>());
        Set(jelly, "maskDrag", (LayerMask)(1 << JellyGroundLayer));
        Set(prefab.AddComponent<RegistryJelly>(), "type", type);
        return prefab;
    }

    /// <summary>
    /// The hardcore jelly uses the same body and single MoveTask for both move fields. It also
    /// searches for items, runs a 0.5 s ActionEnabled on a timer, and has a fly state on a Ragdoll
    /// child.
    /// </summary>
    static GameObject JellyHardcorePrefab()
    {
        GameObject prefab = Engine.CreatePrefab("JellyHardcore");
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<SphereCollider>().radius = 0.5f;
        MoveTask move = prefab.AddComponent<MoveTask>();
        move.Speed = 4;
        move.valueCompletedAction = 0.6f;
        SearchByType search = prefab.AddComponent<SearchByType>();
        search.typesTarget = new[] { TypeGameContent.Item };
        Set(search, "filterByAngle", false);
        // The MoveTaskBase and the ActionEnabled both start disabled. The MoveTaskBase is handed
        // to the action as its enabledComponent.
        MoveTaskBase busy = prefab.AddComponent<MoveTaskBase>();
        busy.enabled = false;
        ActionEnabled action = prefab.AddComponent<ActionEnabled>();
        action.enabled = false;
        action.timeAction = 0.5f;
        Set(action, "enabledComponent", busy);
        // The Ragdoll child's EnemyFlyState gets the whole prefab as targetObject, as the thief's
        // Ragdoll does in GnomeThiefPrefab.
        var ragdoll = new GameObject("Ragdoll");
        ragdoll.transform.SetParent(prefab.transform);
        EnemyFlyState fly = ragdoll.AddComponent<EnemyFlyState>();
        fly.enabled = false;
        Set(fly, "targetObject", prefab);
        JellyHardcore jelly = prefab.AddComponent<JellyHardcore>();
        Set(jelly, "transformBehaviour", move);
        Set(jelly, "behaviourInMoveState", move);
        Set(jelly, "timeInitiatorAction", new TimeInitiatorAction());
        Set(jelly, "strategySearchTargets", search);
        Set(jelly, "action", action);
        Set(jelly, "flyState", fly);
        Set(prefab.AddComponent<RegistryJelly>(), "type", TypeBehaviourJelly.JellyHardcore);
        return prefab;
    }

    /// <summary>An FX prefab: an FxGroup playing one particle system.</summary>
    public static GameObject JellyFx(string name)
    {
        // Every FxGroup array is set, so none is left null. All are empty except fx, which holds
        // the one ParticleSystem on the prefab itself; FxPrefabs, by contrast, leaves fx empty.
        GameObject prefab = Engine.CreatePrefab(name);
        FxGroup fx = prefab.AddComponent<FxGroup>();
        Set(fx, "fx", new[] { prefab.AddComponent<ParticleSystem>() });
        Set(fx, "componentsOfWorkFx", new Behaviour[0]);
        Set(fx, "audios", new AudioSource[0]);
        Set(fx, "renders", new Renderer[0]);
        Set(fx, "animators", new Animator[0]);
        return prefab;
    }

    /// <summary>
    /// Candy and Detail share this body: tagged Item, a 0.6 box, a MoveTask at speed 8, and a
    /// TextureOffset with 6 tiles on a fresh material. The item gets the move and ground drag mask
    /// and is registered under its type.
    /// </summary>
    static GameObject JellyItemPrefab<T>(string name, TypeBehaviourItem type) where T : Item
    {
        GameObject prefab = Engine.CreatePrefab(name);
        prefab.tag = TypeTags.Item.ToString();
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
        prefab.AddComponent<MeshRenderer>();
        MoveTask move = prefab.AddComponent<MoveTask>();
        move.Speed = 8;
        TextureOffset texture = prefab.AddComponent<TextureOffset>();
        texture.uvTileX = 6;
        texture.targetMat = new Material((Shader)null);
        T item = prefab.AddComponent<T>();
        Set(item, "moveBehaviour", move);
        Set(item, "maskDrag", (LayerMask)(1 << JellyGroundLayer));
        Set(prefab.AddComponent<RegistryItem>(), "type", type);
        return prefab;
    }

    /// <summary>A jelly factory on the field: it takes jelly in through a trigger at its input and shoots at gnomes.</summary>
    public static AiCannonJelly JellyFactory(Vector3 position)
    {
        // The root stays inactive until every component is wired, so their Awake runs after the
        // fields are set, as a prefab's would.
        var root = new GameObject("FactoryJelly");
        root.SetActive(false);
        root.transform.position = position;
        // The Input child sits 1 up with a 2 x 2 x 2 trigger whose InitiativeSourceCollider has
        // targetTag Item. It is both the factory's collisionEventHandler and its pointInputJelly.
        var input = new GameObject("Input");
        input.transform.SetParent(root.transform);
        input.transform.localPosition = new Vector3(0, 1, 0);
        BoxCollider trigger = input.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(2, 2, 2);
        InitiativeSourceCollider source = input.AddComponent<InitiativeSourceCollider>();
        Set(source, "targetTag", TypeTags.Item);

        root.AddComponent<Impacts.ImpactReceived>();
        // This MoveTaskBase controls the Input child's transform rather than the root's, and it
        // becomes the factory's baseTransformBehaviour.
        MoveTaskBase aim = root.AddComponent<MoveTaskBase>();
        aim.ControlTransform = input.transform;
        aim.Speed = 0;
        aim.valueCompletedAction = 100;
        // The search looks for GnomeEnemy content with the angle filter off; JellyGnomeMark places
        // such targets.
        SearchByType search = root.AddComponent<SearchByType>();
        search.typesTarget = new[] { TypeGameContent.GnomeEnemy };
        Set(search, "filterByAngle", false);
        FactoryItems state = root.AddComponent<FactoryItems>();
        AiCannonJelly factory = root.AddComponent<AiCannonJelly>();
        Set(factory, "stateOfFactory", state);
        Set(factory, "collisionEventHandler", source);
        Set(factory, "pointInputJelly", input.transform);
        Set(factory, "_audioSource", root.AddComponent<AudioSource>());
        // Resources.Load returns null when no clip named "FactoryBan" is found.
        Set(factory, "soundBanStartWork", Resources.Load<AudioClip>("FactoryBan"));
        Set(factory, "projectilePrefab", JellyProjectile());
        Set(factory, "strategySearchTargets", search);
        Set(factory, "baseTransformBehaviour", aim);
        root.SetActive(true);
        return factory;
    }

    /// <summary>
    /// Unlike ProjectilePrefab, this body keeps gravity and a non-trigger 0.2 sphere. Its gnome
    /// search has no distance set here.
    /// </summary>
    static Projectile JellyProjectile()
    {
        GameObject prefab = Engine.CreatePrefab("ProjectileJelly");
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<SphereCollider>().radius = 0.2f;
        SearchByType search = prefab.AddComponent<SearchByType>();
        search.typesTarget = new[] { TypeGameContent.GnomeEnemy };
        Projectile projectile = prefab.AddComponent<Projectile>();
        Set(projectile, "searchTargets", search);
        return projectile;
    }

    /// <summary>A gnome as the registry and the searches see it: a collider registered as an enemy.</summary>
    public static GameObject JellyGnomeMark(Vector3 position)
    {
        // The gnome mark is active at once and has no parent. Its RegistryEnemy gets no type.
        var gnome = new GameObject("Gnome");
        gnome.transform.position = position;
        gnome.AddComponent<BoxCollider>();
        gnome.AddComponent<RegistryEnemy>();
        return gnome;
    }

    /// <summary>The layer of the workshop's 3D buttons.</summary>
    public const int JellyWorkshopLayer = 10;

    /// <summary>
    /// The battle HUD the workshop hides, the confirm dialog, and the workshop prefab (UIDialogType/MechanismBuildController)
    /// offering <paramref name="types"/> in its slots; each built mechanism is a prefab under TypeBehaviourMechanism/.
    /// </summary>
    public static void JellyWorkshop(params TypeBehaviourMechanism[] types)
    {
        // The HUD is built inactive so that UIBattle's two buttons and its progress source are set
        // before SetActive(true) runs its Awake.
        var hud = new GameObject("UIBattle");
        hud.SetActive(false);
        hud.AddComponent<MeshRenderer>().material = new Material((Shader)null);
        UIBattle battle = hud.AddComponent<UIBattle>();
        battle.buttonTips = new GameObject("Tips").AddComponent<Button>();
        battle.buttonPause = new GameObject("Pause").AddComponent<Button>();
        Set(battle, "sourceIProgressProgrammSpawnEnemy", hud.AddComponent<ProgressBarMat>());
        hud.SetActive(true);

        // The Ok and Cancel buttons are children of the dialog object. The dialog is then
        // registered under "UIConfirmAction".
        GameObject confirm = Dialog<UIConfirmAction>("UIConfirmAction");
        UIConfirmAction dialog = confirm.GetComponent<UIConfirmAction>();
        dialog._buttonOk = JellyButton(confirm, "Ok");
        Set(dialog, "_buttonCancel", JellyButton(confirm, "Cancel"));
        Engine.AddResource("UIConfirmAction", confirm);

        // A single WorkshopContent prefab on layer 10 is shared by every slot. Its UIButton3D mask
        // is 1 << 10 = 1024, so the 3D button reacts to hits on its own layer.
        GameObject content = Engine.CreatePrefab("WorkshopContent");
        content.layer = JellyWorkshopLayer;
        content.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        UIButton3D button = content.AddComponent<UIButton3D>();
        button.onClick = new UnityEvent();
        Set(button, "mask", (LayerMask)(1 << JellyWorkshopLayer));
        content.AddComponent<UIWorkshopContent>().buttonActivate = button;
        // The SystemBuildMechanism and MarkPlace prefabs are shared by every data entry built
        // below.
        GameObject system = Engine.CreatePrefab("SystemBuildMechanism");
        SystemBuildMechanism build = system.AddComponent<SystemBuildMechanism>();
        GameObject mark = Engine.CreatePrefab("MarkPlace");

        // There is one data entry and one slot per requested type. With no types, both arrays are
        // empty and the loop adds nothing.
        var craft = ScriptableObject.CreateInstance<CraftOptions>();
        craft.mechanisms = new DataMechanismOfWorkshopInstanceScene[types.Length];
        GameObject workshop = Engine.CreatePrefab("MechanismBuildController");
        var slots = new Transform[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            // GetUninitializedObject runs no constructor or field initialiser. Only the four
            // fields set below hold values; every other field keeps its zero or null default.
            var data = (DataMechanismOfWorkshopInstanceScene)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(DataMechanismOfWorkshopInstanceScene));
            data.typeMechanism = types[i];
            data.prefabContentWorkshop = content.GetComponent<UIWorkshopContent>();
            data.prefabTemporaryMesh = mark;
            Set(data, "defautBuildOnGRidSystemPrefab", build);
            craft.mechanisms[i] = data;
            slots[i] = new GameObject("Slot" + i).transform;
            slots[i].SetParent(workshop.transform);
            // Slots are 4 apart along x at y 2, z 8: for i = 0, 1, 2 this gives x = -6, -2, 2.
            slots[i].position = new Vector3(-6 + 4 * i, 2, 8);
            // Each type also gets a bare mechanism prefab (a box collider and a MechanismBase)
            // under "TypeBehaviourMechanism/<type>".
            GameObject mechanism = Engine.CreatePrefab(types[i].ToString());
            mechanism.AddComponent<BoxCollider>();
            mechanism.AddComponent<MechanismBase>();
            Engine.AddResource("TypeBehaviourMechanism/" + types[i], mechanism);
        }
        UIBuildMechanisms ui = workshop.AddComponent<UIBuildMechanisms>();
        // The UI receives a clone made by Object.Instantiate, not the CraftOptions instance filled
        // above.
        Set(ui, "craftOptions", Object.Instantiate(craft));
        Set(ui, "mechanismOptions", GameDataManager.GetBattleOptions().mechanismsOptions);
        Set(ui, "slotsPosition", slots);
        Engine.AddResource("UIDialogType/MechanismBuildController", workshop);
    }

    /// <summary>
    /// Each button is a plain child object carrying only a Button component.
    /// </summary>
    static Button JellyButton(GameObject parent, string name)
    {
        var button = new GameObject(name);
        button.transform.SetParent(parent.transform);
        return button.AddComponent<Button>();
    }
}
