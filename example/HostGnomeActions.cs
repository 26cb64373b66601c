// The host's part for the last gnome actions, death actions and kinds: summoners, throwers, jumpers, fishers,
// the chameleon's meshes, built from the game's own classes. No game logic lives here.
using UnityEngine;

public static partial class Host
{
    /// <summary>
    /// A summon (Resources "TypeBehaviourGnomes/Gnome_Invisable_Painter"): its impacts are its first behaviour, it has hp
    /// and a magnet to the ground on a child.
    /// </summary>
    public static GameObject SummonPrefab()
    {
        GameObject prefab = Engine.CreatePrefab("Summon");
        prefab.AddComponent<BoxCollider>();
        prefab.AddComponent<Impacts.ImpactReceived>();
        Add<DamageRecerver>(prefab, "HP", 10, "OnGetHeal", new UnityEngine.Events.UnityEvent(), "OnGetHit", new UnityEngine.Events.UnityEvent(), "OnDeath", new UnityEngine.Events.UnityEvent());
        Child(prefab, "Magnet").AddComponent<MagnetToGround>();
        Engine.AddResource("TypeBehaviourGnomes/" + TypeBehaviourGnomes.Gnome_Invisable_Painter, prefab);
        return prefab;
    }

    /// <summary>An action of <typeparamref name="T"/> (a SpawnBase) on a child of a summoner at x, its pivot 2 ahead, summoning <paramref name="type"/>.</summary>
    public static T Summoner<T>(Vector3 position, TypeBehaviourGnomes type, params object[] fields) where T : GameAction.SpawnBase
    {
        GameObject summoner = Inactive("Summoner", position);
        GameObject obj = Child(summoner, "Action");
        GameObject pivot = Child(summoner, "PivotSummon");
        pivot.transform.localPosition = new Vector3(0, 0, 2);
        var selector = obj.AddComponent<SelectorGameContent>();
        selector.typeContent = TypeGameContent.GnomeEnemy;
        selector.selectedType = (int)type;
        T action = Action<T>(obj, fields);
        Set(action, "pivotSummon", pivot.transform);
        Set(action, "summonType", selector);
        summoner.SetActive(true);
        return action;
    }

    /// <summary>The thief as a summon to be thrown (Resources "TypeBehaviourGnomes/Gnome_Simple_Normal"), carrying a controller applying damage to the victim.</summary>
    public static GameObject ThrownGnomePrefab(GameObject victim)
    {
        GameObject prefab = GnomeThiefPrefab();
        GameObject damage = Child(prefab, "Damage");
        var generator = Add<InitiativeSourceGenerator>(damage, "actionsPerSecond", 1f);
        Add<ApplyImpactsController>(damage, "initiative", generator, "strategySearchTargets", Add<CustomTargets>(damage, "objects", new[] { victim }));
        Engine.AddResource("TypeBehaviourGnomes/" + TypeBehaviourGnomes.Gnome_Simple_Normal, prefab);
        return prefab;
    }

    /// <summary>
    /// The chameleon killer: a Mechanism-seeking brain that takes its skin (Resources "Meshes/TypeBehaviourGnomes/...") and its weapon
    /// (Resources "Meshes/TypeWeaponInHand/Hammer" and "Broom") at its start.
    /// </summary>
    public static GnomeChameleonKiller ChameleonPrefab()
    {
        GameObject skin = Engine.CreatePrefab("SkinMesh");
        skin.AddComponent<Animator>();
        Engine.AddResource("Meshes/TypeBehaviourGnomes/" + TypeBehaviourGnomes.Gnome_Simple_Normal, skin);
        Engine.AddResource("Meshes/TypeWeaponInHand/" + TypeWeaponInHand.Hammer, Engine.CreatePrefab("HammerMesh"));
        Engine.AddResource("Meshes/TypeWeaponInHand/" + TypeWeaponInHand.Broom, Engine.CreatePrefab("BroomMesh"));
        var gnome = GnomeBody<GnomeChameleonKiller>("Chameleon");
        var anim = Add<Torvalio.AnimatorsController.AnimationBySetInteger>(gnome.gameObject, "animators", new Animator[0], "sourceBehaviour", gnome);
        Set(gnome, "anim", anim);
        Set(gnome, "slotForWeapon", Child(gnome.gameObject, "Hand").transform);
        Set(gnome, "characterAnimatorController", Resources.Load<RuntimeAnimatorController>("ChameleonController"));
        Set(gnome, "strategySearchTargets", SearchTags(gnome.gameObject, TypeTags.Mechanism));
        Set(gnome, "characterAction", Action<GameAction.ApplyImpact>(gnome.gameObject, "sourceImpact", Add<Impacts.SourceImpactsDamage>(gnome.gameObject, "valueChangeHp", -2f), "timeAction", 0.2f));
        return gnome;
    }
}
