// The host's part for the gnome kinds, their actions, effects and death actions: a location with a candy and
// the parts their prefabs carry, built from the game's own classes. No game logic lives here.
using System;
using UnityEngine;

public static partial class Host
{
    /// <summary>The gnome location in a loaded scene with a candy lying at <paramref name="candyAt"/> and every FX prefab handed in.</summary>
    public static Candy GnomeKindsScene(Vector3 candyAt)
    {
        Build();
        Engine.LoadScene("1 PentHouse");
        GnomeLocation();
        foreach (TypeParticleSystem type in Enum.GetValues(typeof(TypeParticleSystem)))
        {
            GameObject fx = Engine.CreatePrefab(type.ToString());
            FxGroup group = fx.AddComponent<FxGroup>();
            Set(group, "fx", new ParticleSystem[0]);
            Set(group, "componentsOfWorkFx", new Behaviour[0]);
            Set(group, "audios", new AudioSource[0]);
            Set(group, "renders", new Renderer[0]);
            Set(group, "animators", new Animator[0]);
            Engine.AddResource("TypeParticleSystem/" + type, fx);
        }
        Candy candy = CandyAt(candyAt);
        Engine.Step(0.02f);
        return candy;
    }

    /// <summary>Spawns <paramref name="prefab"/> as the game spawns a gnome (Resources "TypeBehaviourGnomes/Gnome_Simple_Normal").</summary>
    public static GameObject SpawnGnome(GameObject prefab, Vector3 position)
    {
        Engine.AddResource("TypeBehaviourGnomes/Gnome_Simple_Normal", prefab);
        return BuilderFromResources.MakePrefabByType(TypeBehaviourGnomes.Gnome_Simple_Normal, position, Quaternion.identity);
    }

    /// <summary>The thief with its effect states: caramel as a replaced mesh, a pig, speeds by its state.</summary>
    public static GameObject GnomeThiefWithStates()
    {
        GameObject prefab = GnomeThiefPrefab();
        var gnome = prefab.GetComponent<GnomeWithInventory>();
        GameObject mesh = prefab.transform.Find("Mesh").gameObject;
        var caramel = Add<ReplaceMeshState>(prefab, "currentObject", mesh, "prefab", Engine.CreatePrefab("CaramelMesh"));
        caramel.enabled = false;
        Set(gnome, "caramelState", caramel);
        var pigMove = Add<MoveTask>(prefab, "speed", 1f);
        pigMove.enabled = false;
        var pig = Add<EnemyPigState>(prefab, "mesh", mesh, "transformTask", pigMove, "prefabPig", Engine.CreatePrefab("Pig"));
        pig.enabled = false;
        Set(gnome, "pigState", pig);
        Set(prefab.GetComponentInChildren<EnemyFlyState>(), "behaviourDisabled", prefab.GetComponent<MagnetToGround>());
        Add<CharacterSpeedFromState>(prefab, "move", Get(gnome, "TransformBehaviour"), "enemy", gnome, "speedNormal", 4f, "speedWithItem", 2f);
        return prefab;
    }
}
