// The host's part for the mechanisms: towers, cannons, swipe launchers and traps built the way their prefabs hold them,
// from the game's own classes. No game logic lives here.
using Impacts;
using Mechanism;
using SearchTargets;
using UnityEngine;

public static partial class Host
{
    /// <summary>
    /// A tower of kind <typeparamref name="T"/> (inactive: SetActive(true) starts it): impact receivers, a look task, a search of
    /// gnomes within 10 and walls on <paramref name="wallLayer"/> in its line of sight; <paramref name="fields"/> are its own.
    /// </summary>
    public static T TowerOf<T>(int wallLayer, params object[] fields) where T : AiTower
    {
        GameObject tower = Inactive(typeof(T).Name, Vector3.zero);
        tower.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        tower.AddComponent<ImpactReceived>();
        tower.AddComponent<ReceivedImpactMechanism>();
        var look = Add<MoveTask>(tower, "speed", 0f, "valueCompletedAction", 100f);
        T ai = Add<T>(tower, "strategySearchTargets", SearchGnomes(tower, 10f), "baseTransformBehaviour", look,
            "maskRayLookTargets", (LayerMask)(1 << wallLayer), "timeAttack", 0.5f, "timeReload", 0.5f);
        for (int i = 0; i + 1 < fields.Length; i += 2)
        {
            Set(ai, (string)fields[i], fields[i + 1]);
        }
        return ai;
    }

    /// <summary>
    /// The ray tower's line: the path the tower sets goes by PathToPath to an electric line and to a search along the path,
    /// which a generator of actions hands to a damage impact while the tower has the line on.
    /// </summary>
    public static AiTowerRay RayTower(int wallLayer, float damage)
    {
        GameObject line = Inactive("Ray", Vector3.zero);
        var timer = new TimeInitiatorAction();
        Set(timer, "countActionsPerSecond", 30f);
        var electro = Add<RealisticElectrosity>(line, "timeInitiatorAction", timer, "mainPoints", new Vector3[0], "onLight", false);
        var search = Add<SearchByPath>(line, "mask", (LayerMask)1, "filterByOutLocation", false, "filterByAngle", false, "powerByDistance", false);
        var path = Add<PathToPath>(line, "targetPaths", new MonoBehaviour[] { electro, search });
        var initiative = Add<InitiativeSourceGenerator>(line, "actionsPerSecond", 4f);
        var impacts = Add<ApplyImpactsController>(line, "initiative", initiative, "strategySearchTargets", search,
            "sourceImpacts", Add<SourceImpactsDamage>(line, "valueChangeHp", -damage));
        line.SetActive(true);
        return TowerOf<AiTowerRay>(wallLayer, "electroLine", electro, "electroLIneImpacts", impacts, "sourceIPath", path, "maskWall", (LayerMask)(1 << wallLayer));
    }

    /// <summary>
    /// A swipe launcher of kind <typeparamref name="T"/> (inactive): the swipe area is its collider on <paramref name="layer"/>,
    /// seen by the main camera above; projectiles come from <paramref name="projectile"/> at its shooting point.
    /// </summary>
    public static T SwipeOf<T>(int layer, Rigidbody projectile, params object[] fields) where T : Swipebase
    {
        Camera.main.transform.position = new Vector3(0, 20, 0);
        Camera.main.transform.rotation = Quaternion.Euler(90, 0, 0);
        GameObject obj = Inactive(typeof(T).Name, Vector3.zero);
        obj.layer = layer;
        var area = obj.AddComponent<BoxCollider>();
        area.size = new Vector3(30, 0.2f, 30);
        area.center = new Vector3(0, -1, 0);
        obj.AddComponent<ImpactReceived>();
        obj.AddComponent<AudioSource>();
        var swipe = Add<RaycastEventBySwipe>(obj, "mask", (LayerMask)(1 << layer));
        GameObject point = new GameObject("PointShoot");
        point.transform.SetParent(obj.transform, false);
        point.transform.localPosition = new Vector3(0, 0.3f, 0);
        T launcher = Add<T>(obj, "raycastEventBySwipe", swipe, "pointShoot", point.transform, "prefabProjectile", projectile, "timeReload", 0.5f);
        for (int i = 0; i + 1 < fields.Length; i += 2)
        {
            Set(launcher, (string)fields[i], fields[i + 1]);
        }
        return launcher;
    }

    /// <summary>
    /// A trap of kind <typeparamref name="T"/> (inactive): an impact receiver, a search of gnomes within <paramref name="radius"/>
    /// that its ContainsDetector watches and the trap checks, and its action (made on the trap with that search).
    /// </summary>
    public static T TrapOf<T>(Vector3 position, float radius, System.Func<GameObject, SearchBase, SomeAction.SomeActionBase> action, params object[] fields) where T : Trap
    {
        GameObject obj = Inactive(typeof(T).Name, position);
        obj.AddComponent<ImpactReceived>();
        SearchBase search = SearchGnomes(obj, radius);
        var detector = Add<ContainsDetectorByStrategy>(obj, "searchSourcesDanger", search);
        T trap = Add<T>(obj, "strategySearchTargets", search, "touchDetect", detector, "action", action(obj, search), "timeAttack", 0.2f, "timeReload", 0.2f);
        for (int i = 0; i + 1 < fields.Length; i += 2)
        {
            Set(trap, (string)fields[i], fields[i + 1]);
        }
        return trap;
    }

    /// <summary>The action of a damage trap: its impact on what its search finds.</summary>
    public static SomeAction.SomeActionBase DamageAction(GameObject trap, SearchBase search, float damage)
    {
        return Add<SomeAction.ApplyImpacts>(trap, "searchTargets", search, "impact", Add<SourceImpactsDamage>(trap, "valueChangeHp", -damage));
    }
}
