// The host's part for the presentation by state: animators, effects, the camera rig, a ragdoll's pose and the scrolls of the
// battle setup, built in code from the game's own classes as the prefabs and scenes would hold them. No game logic lives here.
using Torvalio.AnimatorsController;
using UnityEngine;
using UnityEngine.Events;

public static partial class Host
{
    /// <summary>An animators controller of type <typeparamref name="T"/> on <paramref name="on"/> driving the Animator of a child, fed by <paramref name="source"/>.</summary>
    public static Animator AnimatorOf<T>(GameObject on, MonoBehaviour source, params object[] fields) where T : AnimatorsController
    {
        Animator animator = Child<Animator>(typeof(T).Name, on.transform);
        T controller = Add<T>(on, fields);
        Set(controller, "sourceBehaviour", source);
        Set(controller, "animators", new[] { animator });
        return animator;
    }

    /// <summary>A source of progress, as the game's bars are.</summary>
    public static ProgressBar3D ProgressSource()
    {
        return Bar("Progress");
    }

    /// <summary>The thief whose animation speed follows its move speed while it moves.</summary>
    public static GameObject GnomeWithAnimSpeed()
    {
        GameObject prefab = GnomeThiefPrefab();
        Add<MoveSpeedToAnimSpeed>(prefab, "sourceState", prefab.GetComponent<GnomeWithInventory>(), "transformBehaviour", prefab.GetComponent<MoveTask>(),
            "characterAnimation", prefab.GetComponent<AnimationBySetInteger>());
        return prefab;
    }

    /// <summary>The effect prefab of <paramref name="type"/>: a group of one particle system.</summary>
    public static void PresentationFx(TypeParticleSystem type)
    {
        GameObject fx = Engine.CreatePrefab(type.ToString());
        FxGroup group = fx.AddComponent<FxGroup>();
        Set(group, "fx", new[] { fx.AddComponent<ParticleSystem>() });
        Set(group, "animators", new Animator[0]);
        Engine.AddResource("TypeParticleSystem/" + type, fx);
    }

    /// <summary>The battle camera's rig: the main camera under a root, the four view points and the move task that carries the root.</summary>
    public static CameraMovenment CameraRig(UnityEvent onChange)
    {
        var root = new GameObject("CameraRoot");
        Camera.main.transform.parent = root.transform;
        GameObject rig = Inactive("CameraMovenment", Vector3.zero);
        var move = Add<MoveTaskBase>(rig, "speed", 10f);
        move.enabled = false;
        var cam = Add<CameraMovenment>(rig, "transformBehaviour", move, "OnChangeCamPosition", onChange);
        string[] points = { "pointViewGame", "pointCamForGameMenu", "pointViewWorkShop", "pointViewBox" };
        for (int i = 0; i < points.Length; i++)
        {
            Set(cam, points[i], RulesPoint(points[i], new Vector3(i * 2, 5, -5)));
        }
        rig.SetActive(true);
        return cam;
    }

    /// <summary>A ragdoll's replaced mesh: MixPose on the mesh, a root bone with a rigidbody and two bones with their cached pose.</summary>
    public static MixPose RagdollMesh(Transform parent)
    {
        GameObject mesh = Inactive("Mesh", Vector3.zero);
        mesh.transform.parent = parent;
        GameObject root = Child("RootRagdoll", mesh.transform);
        root.AddComponent<Rigidbody>();
        Transform bone = Child("Bone", root.transform).transform;
        bone.localPosition = new Vector3(0, 2, 0);
        var mix = Add<MixPose>(mesh, "targetTransforms", new[] { root.transform, bone }, "positionsCached", new[] { Vector3.zero, new Vector3(0, 1, 0) },
            "rotationsCached", new[] { Quaternion.identity, Quaternion.identity }, "timeSmoosingpose", 0.5f);
        mix.rootRagdoll = root.transform;
        return mix;
    }

    /// <summary>The platform's prefab of a proxy: "BalanceWeb" or "BalanceMobile", by type and location folder, then the level's name.</summary>
    public static GameObject ProxiedPrefab(string path)
    {
        GameObject prefab = Engine.CreatePrefab(path);
        Engine.AddResource(path, prefab);
        return prefab;
    }

    /// <summary>The battle setup's scroll of owned mechanisms, and a row of three items scaled by their distance to its middle.</summary>
    public static (ScrollRectPreparingBattle scroll, Transform[] items) SetupScrolls()
    {
        GameObject scroll = Inactive("ScrollMechanisms", Vector3.zero);
        var snap = scroll.AddComponent<ScrollRectPreparingBattle>();
        GameObject content = Child("Content", scroll.transform);
        snap.content = content.AddComponent<RectTransform>();
        Add<ScrollRectContentScaleFilter>(content, "maxScale", 1f, "minScale", 0.5f, "maxDistance", 2f);
        var items = new Transform[3];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = Child("Item" + i, content.transform).transform;
            items[i].position = new Vector3(i, 0, 0);
        }
        scroll.SetActive(true);
        return (snap, items);
    }

    /// <summary>A boss as the registry sees it, with the part that takes its hits.</summary>
    public static DamageRecerver BossForTip()
    {
        GameObject boss = Inactive("Boss", Vector3.zero);
        Set(boss.AddComponent<Torvalio.RegistrGameObjects.RegistryBoss>(), "type", TypeBehaviourBoss.Boss_1);
        DamageRecerver damage = Add<DamageRecerver>(Child("Body", boss.transform), "OnGetHeal", new UnityEvent(), "OnGetHit", new UnityEvent(), "OnDeath", new UnityEvent());
        boss.SetActive(true);
        return damage;
    }
}
