// The host's part for the tutorials: the message dialog, step and activator objects, and the candy, jelly and
// factories the steps work on, built in code from the game's own classes. No game logic lives here.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>The tutorial message dialog with its start button, at Resources "UITutorialMessage".</summary>
    public static void TutorialMessage()
    {
        GameObject prefab = Dialog<UITutorialMessage>("UITutorialMessage");
        GameObject button = Engine.CreatePrefab("ButtonStart");
        button.transform.SetParent(prefab.transform);
        Set(prefab.GetComponent<UITutorialMessage>(), "buttonStart", button.AddComponent<Button>());
        Engine.AddResource("UITutorialMessage", prefab);
    }

    /// <summary>A step controller prefab; extra components beside it (e.g. the tutorial pointer).</summary>
    public static T TutorialStep<T>(params System.Type[] beside) where T : TutorialController
    {
        GameObject prefab = Engine.CreatePrefab(typeof(T).Name);
        foreach (System.Type type in beside)
        {
            prefab.AddComponent(type);
        }
        return prefab.AddComponent<T>();
    }

    /// <summary>A point of a step controller prefab (a child transform), set to its serialised field.</summary>
    public static void TutorialPoint(Component controller, string field, Vector3 position)
    {
        GameObject point = Engine.CreatePrefab(field);
        point.transform.SetParent(controller.transform);
        point.transform.position = position;
        Set(controller, field, point.transform);
    }

    /// <summary>An inactive activator object with its id and steps (controller, description); the caller sets the rest and activates it.</summary>
    public static T TutorialActivator<T>(int id, params (TutorialController controller, GameObject content)[] steps) where T : TutorialActivatorBase
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T activator = go.AddComponent<T>();
        Set(activator, "idTutorial", id);
        Set(activator, "tutorials", steps.Select(s => new TutorialActivatorBase.TutorialStep { controllerPrefab = s.controller, descriptionContent = s.content }).ToArray());
        return activator;
    }

    /// <summary>The candy and detail prefabs at Resources "TypeBehaviourItem/Candy" and "TypeBehaviourItem/Detail".</summary>
    public static void TutorialItems()
    {
        GameObject candy = Engine.CreatePrefab("Candy");
        candy.AddComponent<Rigidbody>().useGravity = false;
        candy.AddComponent<Candy>();
        Engine.AddResource("TypeBehaviourItem/Candy", candy);
        GameObject detail = Engine.CreatePrefab("Detail");
        detail.AddComponent<Rigidbody>().useGravity = false;
        detail.AddComponent<Detail>();
        Engine.AddResource("TypeBehaviourItem/Detail", detail);
    }

    /// <summary>The small jelly at Resources "TypeBehaviourJelly/JellySmall" (kept still: the steps follow its states), and two factories left and right.</summary>
    public static FactoryItems[] TutorialJellyAndFactories()
    {
        GameObject jelly = Engine.CreatePrefab("JellySmall");
        jelly.AddComponent<Rigidbody>().isKinematic = true;
        JellyNormal normal = jelly.AddComponent<JellyNormal>();
        MoveTask move = jelly.AddComponent<MoveTask>();
        Set(normal, "_renderer", jelly.AddComponent<SpriteRenderer>());
        Set(normal, "transformBehaviour", move);
        Set(normal, "behaviourInMoveState", move);
        Engine.AddResource("TypeBehaviourJelly/JellySmall", jelly);
        return new[] { 3f, -3f }.Select(x =>
        {
            var factory = new GameObject("Factory").AddComponent<FactoryItems>();
            factory.transform.position = new Vector3(x, 0, 0);
            return factory;
        }).ToArray();
    }

    /// <summary>Jelly and factory colours red, yellow, blue for the current battle's options (for the battle's JellyColorSpawnList).</summary>
    public static void TutorialJellyColors()
    {
        var colors = ScriptableObject.CreateInstance<JellyColorsOptions>();
        colors.availableColorsJelly = colors.availableColorsFactory = new[] { JellyColor.red, JellyColor.yellow, JellyColor.blue };
        Set(GameDataManager.GetBattleOptions(), "jellyColors", colors);
    }

    /// <summary>The event tutorials kept across scenes: a prefab for each id the game shows (each with the tutorial pointer).</summary>
    public static TutorialActivatorFromEvents TutorialsFromEvents()
    {
        var go = new GameObject("TutorialsFromEvents");
        go.SetActive(false);
        var events = go.AddComponent<TutorialActivatorFromEvents>();
        Set(events, "tutors", new[] { 0, 1, 2, 3, 4, 5, 6, 7, 9, 10, 11, 12 }.Select(id =>
        {
            GameObject prefab = Engine.CreatePrefab("Tutor" + id);
            prefab.AddComponent<TutorialPointerToTarget>();
            return new TutorialActivatorFromEvents.Tutorial { idTutorial = id, prefabTutor = prefab };
        }).ToArray());
        Object.DontDestroyOnLoad(go);
        go.SetActive(true);
        return events;
    }

    /// <summary>
    /// What the battle's energy and input steps stand on beside the HUD: the energy manager with its bar, a wall the player's
    /// rays hit (layer 0), the tap weapon and the electric line drawn by dragging (the PC's electricity).
    /// </summary>
    public static void TutorialBattleInput()
    {
        var energy = new GameObject("EnergyManager");
        energy.SetActive(false);
        Set(energy.AddComponent<EnergyManager>(), "sourceProgress", Bar("EnergyBar"));
        energy.SetActive(true);
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        var wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0, 0, 10);
        wall.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
        var tap = new GameObject("StunWeapon");
        tap.AddComponent<Impacts.SourceImpactStun>();
        Set(tap.AddComponent<TapWeapon>(), "mask", (LayerMask)1);
        Set(new GameObject("Electrisity_PC").AddComponent<PathFromDrag>(), "mask", (LayerMask)1);
    }

    /// <summary>
    /// The tap steps' gnome and candy: the candy thief at Resources "TypeBehaviourGnomes/Gnome_Simple_Normal" and a candy lying on the
    /// location (registered) at "TypeBehaviourItem/Candy", on the gnomes' location; the player's tap weapon (the battle's) and energy.
    /// </summary>
    public static void TutorialGnomes()
    {
        GnomeLocation();
        Engine.AddResource("TypeBehaviourGnomes/Gnome_Simple_Normal", GnomeThiefPrefab());
        GameObject candy = Engine.CreatePrefab("Candy");
        candy.AddComponent<SphereCollider>().radius = 0.25f;
        candy.AddComponent<Rigidbody>();
        candy.AddComponent<Candy>();
        Set(candy.AddComponent<Torvalio.RegistrGameObjects.RegistryItem>(), "type", TypeBehaviourItem.Candy);
        Engine.AddResource("TypeBehaviourItem/Candy", candy);
        BattleScenes();
        var player = new GameObject("Player");
        player.SetActive(false);
        Set(player.AddComponent<WeaponsManager>(), "Stun", true);
        Set(player.AddComponent<EnergyManager>(), "sourceProgress", Bar("EnergyBar"));
        player.SetActive(true);
    }
}

