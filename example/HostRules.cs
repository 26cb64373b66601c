// The host's part for the item, input and search rules and the presentation by state: magnets, lure, mover,
// drag surfaces and sound/animation set-ups built from the game's own classes. No game logic lives here.
using SearchTargets;
using Torvalio.Geometry;
using UnityEngine;
using UnityEngine.Events;

public static partial class Host
{
    /// <summary>A point on the field.</summary>
    public static Transform RulesPoint(string name, Vector3 position, Transform parent = null)
    {
        var point = new GameObject(name);
        point.transform.SetParent(parent);
        point.transform.position = position;
        return point.transform;
    }

    /// <summary>A search by overlap sphere of Default-layer colliders around the pivot, nearest first, angle not filtered.</summary>
    public static T RulesSearch<T>(GameObject on, float maxDistance) where T : SearchBase
    {
        T search = on.AddComponent<T>();
        Set(search, "filterByAngle", false);
        Set(search, "maxDistance", maxDistance);
        if (search is SearchByOverlapSphere || search is SearchByPath)
        {
            Set(search, "mask", (LayerMask)1);
        }
        return search;
    }

    /// <summary>A magnet at the pivot: items its search finds outside its square of half-size 3 are flown back (shape by corners or by transforms).</summary>
    public static T Magnet<T>(Vector3 pivot, bool shapeByTransforms) where T : MagniteObjects
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.transform.position = pivot;
        var corners = new[] { new Vector3(-3, 0, -3), new Vector3(3, 0, -3), new Vector3(3, 0, 3), new Vector3(-3, 0, 3) };
        Shape shape;
        if (shapeByTransforms)
        {
            shape = go.AddComponent<ShapeByTransforms>();
            Set(shape, "borders", System.Array.ConvertAll(corners, c => RulesPoint("Corner", pivot + c, go.transform)));
        }
        else
        {
            shape = go.AddComponent<ShapeByVector3>();
            Set(shape, "borders", System.Array.ConvertAll(corners, c => pivot + c));
        }
        T magnet = go.AddComponent<T>();
        Set(magnet, "shapeOfLocation", shape);
        Set(magnet, "serchTargets", RulesSearch<SearchByOverlapSphere>(go, 7f));
        Set(magnet, "pivot", go.transform);
        go.SetActive(true);
        return magnet;
    }

    /// <summary>A lure lying on the field: when taken it waits, runs its action (switching on <paramref name="target"/>) and reloads.</summary>
    public static Lure LureAt(Vector3 position, Behaviour target)
    {
        var go = new GameObject("Lure");
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<Impacts.ImpactReceived>();
        var action = go.AddComponent<SomeAction.EnabledComponent>();
        Set(action, "_component", target);
        Lure lure = go.AddComponent<Lure>();
        Set(lure, "action", action);
        Set(lure, "time", 0.5f);
        Set(lure, "timeDeley", 0.5f);
        Set(lure, "timeReload", 0.5f);
        Set(lure, "removeItemAfterAction", false);
        go.SetActive(true);
        return lure;
    }

    /// <summary>A mover that looks for Default-layer items around its start twice a second and goes to the nearest.</summary>
    public static MoveToTargetsBehaviour MoverAt(Vector3 position)
    {
        var go = new GameObject("Mover");
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<Rigidbody>().isKinematic = true;
        MoveTask move = go.AddComponent<MoveTask>();
        move.Speed = 6;
        move.enabled = false;
        var timer = new TimeInitiatorAction();
        Set(timer, "countActionsPerSecond", 2f);
        MoveToTargetsBehaviour mover = go.AddComponent<MoveToTargetsBehaviour>();
        Set(mover, "timeInitiatorAction", timer);
        Set(mover, "strategySearchTargets", RulesSearch<SearchByOverlapSphere>(go, 5f));
        Set(mover, "baseTransformBehaviour", move);
        Set(mover, "moveBehaviour", move);
        go.SetActive(true);
        return mover;
    }

    /// <summary>A Default-layer box the player can take by a ray, with <typeparamref name="T"/> on it (its ray mask Default).</summary>
    public static T DragBox<T>(Vector3 position) where T : RayCast
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        T drag = go.AddComponent<T>();
        Set(drag, "mask", (LayerMask)1);
        if (drag is RayCastDrag)
        {
            Set(drag, "minDeltaDragPercent", 0.3f);
        }
        go.SetActive(true);
        return drag;
    }
}
