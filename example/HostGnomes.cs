// The host's part for the gnomes: a location (ground, doors, darkness, its shape, the registry) and
// gnome and candy prefabs built from the game's own classes. No game logic lives here.
using SearchTargets;
using Torvalio.Geometry;
using Torvalio.RegistrGameObjects;
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Host
{
    /// <summary>A location in the active scene: ground, a 10 x 10 shape, doors at x = ±4 and darkness at x = ±8.</summary>
    public static LocationPath GnomeLocation()
    {
        new GameObject("ObjectsOfScene").AddComponent<ObjectsOfScene>();
        var camera = Camera.main.gameObject;
        camera.transform.position = new Vector3(0, 10, -10);
        camera.transform.rotation = Quaternion.LookRotation(new Vector3(0, -10, 10));
        camera.AddComponent<PhysicsRaycaster>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        return Location();
    }

    /// <summary>The location itself: ground, a 10 x 10 shape, doors at x = ±4, darkness at x = ±8, the candy pivot at the centre.</summary>
    public static LocationPath Location()
    {
        var ground = new GameObject("Ground");
        ground.tag = "Untagged";
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
        var location = new GameObject("LocationPath");
        location.SetActive(false);
        var shape = location.AddComponent<ShapeAsCube>();
        Set(shape, "size", new Vector3(10, 10, 10));
        LocationPath path = location.AddComponent<LocationPath>();
        Set(path, "shapeOfLocation", shape);
        Set(path, "pointsDoor", new[] { Point("Door", -4), Point("Door", 4) });
        Set(path, "pointsInDarknes", new[] { Point("Dark", -8), Point("Dark", 8) });
        Set(path, "bestPointsForMechanism", new Transform[0]);
        path.pivotCandy = Point("PivotCandy", 0);
        location.SetActive(true);
        return path;
    }

    static Transform Point(string name, float x)
    {
        var point = new GameObject(name);
        point.transform.position = new Vector3(x, 0, 0);
        return point.transform;
    }

    /// <summary>A candy lying on the location, registered as an item.</summary>
    public static Candy CandyAt(Vector3 position)
    {
        var candy = new GameObject("Candy");
        candy.SetActive(false);
        candy.transform.position = position + Vector3.up * 0.01f;
        candy.AddComponent<SphereCollider>().radius = 0.25f;
        candy.AddComponent<Rigidbody>();
        Candy item = candy.AddComponent<Candy>();
        Set(candy.AddComponent<RegistryItem>(), "type", TypeBehaviourItem.Candy);
        candy.SetActive(true);
        return item;
    }

    /// <summary>
    /// The candy thief prefab (Resources "TypeBehaviourGnomes/Gnome_Simple_Normal"): moves with a MoveTask, finds candy on the
    /// location with SearchByType, takes it with TakeItem into a one-slot inventory; the state reaches its animator;
    /// electro shock shows a replaced mesh, fear runs by FearStateBehaviour, the player drags it by DragableGnome.
    /// </summary>
    public static GameObject GnomeThiefPrefab()
    {
        return GnomeThiefPrefab<GnomeWithInventory>();
    }

    /// <summary>The thief's prefab with <typeparamref name="T"/> as its brain (a kind of candy thief).</summary>
    public static GameObject GnomeThiefPrefab<T>() where T : GnomeWithInventory
    {
        GameObject prefab = Engine.CreatePrefab("Gnome_Simple_Normal");
        var body = prefab.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0, 1.05f, 0);
        body.radius = 0.3f;
        prefab.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        GameObject mesh = Child(prefab, "Mesh");
        GameObject inventoryObject = Child(prefab, "Inventory");
        GameObject slot = Child(inventoryObject, "Slot");
        slot.transform.localPosition = new Vector3(0, 1, 0);
        var inventory = inventoryObject.AddComponent<Character3DInventory>();
        Set(inventory, "pointsSlotForItem", new[] { slot.transform });

        var move = prefab.AddComponent<MoveTask>();
        move.Speed = 4f;
        move.valueCompletedAction = 0.8f;
        move.enabled = false;
        var search = prefab.AddComponent<SearchByType>();
        search.typesTarget = new[] { TypeGameContent.Item };
        search.typesBehaviourItem = new[] { TypeBehaviourItem.Candy };
        search.itemsStates = new[] { StateItem.onLocation };
        var take = prefab.AddComponent<GameAction.TakeItem>();
        take.enabled = false;
        take.timeAction = 0.5f;
        take.character3DInventory = inventory;

        var impacts = prefab.AddComponent<Impacts.ImpactReceived>();
        var gnome = prefab.AddComponent<T>();
        Set(gnome, "TransformBehaviour", move);
        Set(gnome, "strategySearchTargets", search);
        Set(gnome, "characterAction", take);
        Set(gnome, "character3DInventory", inventory);
        Set(gnome, "timeDeath", 1f);

        GameObject shockMesh = Engine.CreatePrefab("GnomeShockMesh");
        var shock = prefab.AddComponent<ReplaceMeshState>();
        Set(shock, "currentObject", mesh);
        Set(shock, "prefab", shockMesh);
        shock.enabled = false;
        Set(gnome, "shokState", shock);
        var fear = prefab.AddComponent<FearStateBehaviour>();
        Set(fear, "mover", move);
        fear.enabled = false;
        Set(gnome, "fearState", fear);
        var fly = Child(prefab, "Ragdoll").AddComponent<EnemyFlyState>();
        Set(fly, "targetObject", prefab);
        Set(fly, "tagGround", TypeTags.Mechanism);
        fly.enabled = false;
        Set(gnome, "FlyState", fly);
        var drag = prefab.AddComponent<DragableGnome>();
        Set(drag, "maskGround", (LayerMask)1);
        Set(drag, "stateFlyComponent", fly);

        var damage = prefab.GetComponent<DamageRecerver>();
        Engine.AddPersistentListener((UnityEngine.Events.UnityEventBase)Get(damage, "OnDeath"), gnome, "OnDeath");
        Set(prefab.AddComponent<RegistryEnemy>(), "type", TypeBehaviourGnomes.Gnome_Simple_Normal);
        var animator = mesh.AddComponent<Animator>();
        var byState = prefab.AddComponent<Torvalio.AnimatorsController.AnimationBySetInteger>();
        Set(byState, "sourceBehaviour", gnome);
        Set(byState, "animators", new[] { animator });
        return prefab;
    }

    /// <summary>What the thief does after its death: the death FX by its state (FX prefabs handed in under "TypeParticleSystem/...").</summary>
    public static void GnomeDeathFx(GameObject prefab)
    {
        foreach (TypeParticleSystem type in new[] { TypeParticleSystem.FxBubbleDeath, TypeParticleSystem.FxSmokeDeath, TypeParticleSystem.CaramelExplosionBase })
        {
            GameObject fx = Engine.CreatePrefab(type.ToString());
            fx.AddComponent<FxGroup>();
            Engine.AddResource("TypeParticleSystem/" + type, fx);
        }
        GameObject afterDeath = Child(prefab, "AfterDeath");
        var byState = afterDeath.AddComponent<SomeAction.InstanceFxByState>();
        Set(byState, "characterEnemy", prefab.GetComponent<GnomeHumanoidAbstract>());
        Set(byState, "impacts", prefab.GetComponent<Impacts.ImpactReceived>());
        var group = afterDeath.AddComponent<SomeAction.GroupActions>();
        Set(group, "actions", new SomeAction.SomeActionBase[] { byState });
        var excute = afterDeath.AddComponent<ExcuteSomeActionAfterDeath>();
        Set(excute, "someAction", group);
        Set(excute, "sourceEvent", prefab.GetComponent<GnomeHumanoidAbstract>());
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = Engine.CreatePrefab(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
