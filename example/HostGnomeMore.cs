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
}
