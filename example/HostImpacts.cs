// The host's part for impacts, mechanisms, projectiles and electricity: the FX prefabs the game loads by
// TypeParticleSystem, the registry of the scene, and objects built the way their prefabs are. No game logic lives here.
using System;
using Torvalio.RegistrGameObjects;
using UnityEngine;

public static partial class Host
{
    /// <summary>A scene for the battle's objects: the registry of the scene and the FX prefabs (an FxGroup under "TypeParticleSystem/&lt;value&gt;").</summary>
    public static void ImpactObjects()
    {
        new GameObject("ObjectsOfScene").AddComponent<ObjectsOfScene>();
        FxPrefabs(false);
    }

    /// <summary>A blank FX prefab for every TypeParticleSystem value (with a renderer if asked), under "TypeParticleSystem/&lt;value&gt;".</summary>
    static void FxPrefabs(bool withRenderer)
    {
        foreach (TypeParticleSystem type in Enum.GetValues(typeof(TypeParticleSystem)))
        {
            GameObject fx = Engine.CreatePrefab(type.ToString());
            FxGroup group = fx.AddComponent<FxGroup>();
            Set(group, "fx", new ParticleSystem[0]);
            Set(group, "componentsOfWorkFx", new Behaviour[0]);
            Set(group, "audios", new AudioSource[0]);
            Set(group, "renders", withRenderer ? new Renderer[] { fx.AddComponent<MeshRenderer>() } : new Renderer[0]);
            Set(group, "animators", new Animator[0]);
            Engine.AddResource("TypeParticleSystem/" + type, fx);
        }
    }

    /// <summary>An inactive object: add its components, set their fields, then SetActive(true) runs their Awake as a prefab's would.</summary>
    public static GameObject Inactive(string name, Vector3 position)
    {
        var obj = new GameObject(name);
        obj.SetActive(false);
        obj.transform.position = position;
        return obj;
    }

    /// <summary>Adds a component and sets its serialised fields (name, value pairs).</summary>
    public static T Add<T>(GameObject obj, params object[] fields) where T : Component
    {
        T component = obj.AddComponent<T>();
        for (int i = 0; i + 1 < fields.Length; i += 2)
        {
            Set(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    /// <summary>A search of the registry's gnomes around the object, as the towers and projectiles carry it.</summary>
    public static SearchTargets.SearchByType SearchGnomes(GameObject obj, float maxDistance)
    {
        var search = Add<SearchTargets.SearchByType>(obj, "maxDistance", maxDistance, "filterByOutLocation", false, "filterByAngle", false, "powerByDistance", false);
        search.typesTarget = new[] { TypeGameContent.GnomeEnemy };
        return search;
    }

    /// <summary>A projectile prefab: its kind on a body with a collider, a damage impact and a search of gnomes near it; homing kinds move by MoveTask, a kinematic trigger.</summary>
    public static T ProjectilePrefab<T>(float damage, params object[] fields) where T : Projectile
    {
        GameObject prefab = Engine.CreatePrefab(typeof(T).Name);
        bool homing = typeof(ProjectileHoming).IsAssignableFrom(typeof(T));
        var collider = prefab.AddComponent<SphereCollider>();
        collider.radius = 0.2f;
        collider.isTrigger = homing;
        var body = prefab.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.isKinematic = homing;
        Add<Impacts.SourceImpactsDamage>(prefab, "valueChangeHp", -damage);
        T projectile = Add<T>(prefab, fields);
        Set(projectile, "searchTargets", SearchGnomes(prefab, 1.5f));
        if (homing)
        {
            Set(projectile, "moveBehaviour", Add<MoveTask>(prefab, "speed", 10f, "valueCompletedAction", 0.3f));
            Set(projectile, "timerChekRelevantTarget", new TimeInitiatorAction());
        }
        return projectile;
    }

    /// <summary>
    /// The drag electricity as its prefabs join it: ground seen from the main camera above, a path from the drag over
    /// the ground handed on by PathToPath to a realistic electric line and drawn by PathToLineRender on a line.
    /// </summary>
    public static (PathFromDrag drag, RealisticElectrosity electro, LineRenderer line) DragElectricity(int groundLayer)
    {
        Camera.main.transform.position = new Vector3(0, 20, 0);
        Camera.main.transform.rotation = Quaternion.Euler(90, 0, 0);
        var ground = new GameObject("Ground");
        ground.layer = groundLayer;
        ground.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
        ground.transform.position = new Vector3(0, -0.5f, 0);

        GameObject root = Inactive("ElectroDrag", Vector3.zero);
        var drag = Add<PathFromDrag>(root, "mask", (LayerMask)(1 << groundLayer));
        var timer = new TimeInitiatorAction();
        Set(timer, "countActionsPerSecond", 30f);
        var electro = Add<RealisticElectrosity>(Inactive("Electro", Vector3.zero), "timeInitiatorAction", timer, "mainPoints", new Vector3[0], "onLight", false);
        Add<PathToPath>(root, "sourcePath", drag, "targetPaths", new MonoBehaviour[] { electro });
        var line = new GameObject("Line").AddComponent<LineRenderer>();
        Add<PathToLineRender>(root, "sourcePath", drag, "line", line);
        electro.gameObject.SetActive(true);
        root.SetActive(true);
        return (drag, electro, line);
    }
}
