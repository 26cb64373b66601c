// The host's part for the remaining gnome kinds and actions: gnome bodies with a brain of a given kind and the parts
// their prefabs carry (actions, shields, balls, hooks, summons), built from the game's own classes. No game logic lives here.
using UnityEngine;

public static partial class Host
{
    /// <summary>A gnome's body (collider, frozen rigidbody, mesh with an animator, a MoveTask, impacts) with <typeparamref name="T"/> as its brain.</summary>
    public static T GnomeBody<T>(string name) where T : GnomeHumanoidAbstract
    {
        GameObject prefab = Engine.CreatePrefab(name);
        var body = prefab.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0, 1.05f, 0);
        body.radius = 0.3f;
        prefab.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        Child(prefab, "Mesh").AddComponent<Animator>();
        var move = Add<MoveTask>(prefab, "speed", 4f, "valueCompletedAction", 0.8f);
        move.enabled = false;
        prefab.AddComponent<Impacts.ImpactReceived>();
        return Add<T>(prefab, "TransformBehaviour", move, "timeDeath", 1f);
    }

    /// <summary>An action of <typeparamref name="T"/> on the object, off until started, its fields set by name, value pairs.</summary>
    public static T Action<T>(GameObject obj, params object[] fields) where T : GameAction.ActionBase
    {
        T action = Add<T>(obj, fields);
        action.enabled = false;
        return action;
    }

    /// <summary>A still target with hp, tagged Mechanism, as the gnomes' actions aim at.</summary>
    public static DamageRecerver Victim(Vector3 position)
    {
        GameObject obj = Inactive("Victim", position);
        obj.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        obj.AddComponent<Impacts.ImpactReceived>();
        var hp = Add<DamageRecerver>(obj, "HP", 10, "OnGetHeal", new UnityEngine.Events.UnityEvent(), "OnGetHit", new UnityEngine.Events.UnityEvent(), "OnDeath", new UnityEngine.Events.UnityEvent());
        obj.tag = TypeTags.Mechanism.ToString();
        obj.SetActive(true);
        return hp;
    }

    /// <summary>A search of the objects with the tags, all over the scene.</summary>
    public static SearchTargets.SearchByTag SearchTags(GameObject obj, params TypeTags[] tags)
    {
        return Add<SearchTargets.SearchByTag>(obj, "tags", tags, "maxDistance", 50f, "filterByOutLocation", false, "filterByAngle", false, "powerByDistance", false);
    }

    /// <summary>
    /// The mage: a remote-action thief that walks to 5.5 of a Mechanism-tagged target and launches a homing projectile at
    /// it (LaunchProjectile), only while its search of received items finds a Flask-tagged object.
    /// </summary>
    public static GameObject GnomeMagePrefab()
    {
        GameObject prefab = GnomeThiefPrefab<GnomeMageItems>();
        var gnome = prefab.GetComponent<GnomeMageItems>();
        GameObject pivot = Child(prefab, "PivotShot");
        pivot.transform.localPosition = new Vector3(0, 1, 0);
        var projectile = ProjectilePrefab<ProjectileHoming>(2);
        Set(projectile, "searchTargets", Add<SearchTargets.SearchByTag>(projectile.gameObject, "tags", new[] { TypeTags.Mechanism }, "maxDistance", 1.5f, "filterByOutLocation", false, "filterByAngle", false, "powerByDistance", false));
        var launch = Action<GameAction.LaunchProjectile>(prefab, "projectilePrefab", projectile, "pivotShot", pivot.transform, "minDistance", 6f, "timeAction", 0.3f);
        Set(gnome, "characterAction", launch);
        Set(gnome, "strategySearchTargets", SearchTags(prefab, TypeTags.Mechanism));
        Set(gnome, "searchReceivedItems", SearchTags(Child(prefab, "Received"), TypeTags.Flask));
        Set(gnome, "moveTask", prefab.GetComponent<MoveTask>());
        return prefab;
    }

    /// <summary>
    /// The thief with a shield: a ShieldOFGnome child (its own impacts, fly state, animator; it turns on its magnet to the ground when it
    /// goes) and a detector of dangers, the Mechanism-tagged objects within 3 of the gnome.
    /// </summary>
    public static GameObject GnomeWithShieldPrefab()
    {
        GameObject prefab = GnomeThiefPrefab<GnomeWithShield>();
        GameObject shieldObject = Child(prefab, "Shield");
        shieldObject.AddComponent<BoxCollider>();
        shieldObject.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        shieldObject.AddComponent<Impacts.ImpactReceived>();
        var fly = Add<EnemyFlyState>(shieldObject, "targetObject", shieldObject, "tagGround", TypeTags.Mechanism);
        fly.enabled = false;
        var broken = shieldObject.AddComponent<MagnetToGround>();
        broken.enabled = false;
        var shield = Add<ShieldOFGnome>(shieldObject, "enabledComponents", new Behaviour[] { broken }, "disabledComponents", new Behaviour[0], "anim", shieldObject.AddComponent<Animator>(), "fxAfterDestroy", TypeParticleSystem.FxSmokeDeath, "flyState", fly);
        var search = Add<SearchTargets.SearchByTag>(prefab, "tags", new[] { TypeTags.Mechanism }, "maxDistance", 3f, "filterByOutLocation", false, "filterByAngle", false, "powerByDistance", false);
        var detector = Add<ContainsDetectorByStrategy>(Child(prefab, "Dangers"), "searchSourcesDanger", search);
        var gnome = prefab.GetComponent<GnomeWithShield>();
        Set(gnome, "shield", shield);
        Set(gnome, "sourceDetectDangers", detector);
        return prefab;
    }

    /// <summary>The thief flying in on balls (a child moved off by its own MoveTask); its impacts are off while it flies.</summary>
    public static GameObject GnomeWithBallPrefab()
    {
        GameObject prefab = GnomeThiefPrefab<GnomeWithBall>();
        var gnome = prefab.GetComponent<GnomeWithBall>();
        GameObject balls = Child(prefab, "Balls");
        balls.transform.localPosition = new Vector3(0, 2, 0);
        var ballsMove = Add<MoveTask>(balls, "speed", 20f);
        ballsMove.enabled = false;
        Set(gnome, "placeForCart", Child(prefab, "PlaceForCart").transform);
        Set(gnome, "ballsMoveTask", ballsMove);
        Set(gnome, "balls", balls);
        Set(gnome, "magnetToGround", prefab.GetComponent<MagnetToGround>());
        Set(gnome, "gnomeImpactsRecerved", prefab.GetComponent<Impacts.ImpactReceived>());
        return prefab;
    }

    /// <summary>A grid of 3 x 3 free cells two apart around the origin (cells at -3, -1 and 1 on x and z).</summary>
    public static GridSystem GnomeGrid()
    {
        GridSystem grid = new GameObject("GridSystem").AddComponent<GridSystem>();
        grid.CreteGridFromCells();
        return grid;
    }

    /// <summary>The mole: walks to random free cells of the grid, takes candy found within 1 into a one-slot inventory, then goes home.</summary>
    public static GnomeMole GnomeMolePrefab()
    {
        GameObject prefab = Engine.CreatePrefab("Mole");
        prefab.AddComponent<BoxCollider>().enabled = false;
        var move = Add<MoveTask>(prefab, "speed", 6f);
        move.enabled = false;
        GameObject slot = Child(prefab, "Slot");
        var inventory = Add<Character3DInventory>(prefab, "pointsSlotForItem", new[] { slot.transform });
        var search = Add<SearchTargets.SearchByType>(prefab, "maxDistance", 1f, "filterByAngle", false);
        search.typesTarget = new[] { TypeGameContent.Item };
        search.typesBehaviourItem = new[] { TypeBehaviourItem.Candy };
        search.itemsStates = new[] { StateItem.onLocation };
        var mesh = Child(prefab, "Mesh").AddComponent<MeshRenderer>();
        mesh.material = new Material((Shader)null);
        return Add<GnomeMole>(prefab, "timeTake", 0.3f, "transformBehaviour", move, "targetTypeBehaviourItem", TypeBehaviourItem.Candy, "inventory", inventory, "mesh", mesh, "searchTargets", search);
    }
}
