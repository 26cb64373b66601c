/*
 * Wave that spawns a list of enemy types from this object's position, spaced evenly over
 * timeProgrammSpawn. The list is either filled by hand or, with useRandomFormation, rolled in
 * Awake from availableMonsters.
 */
using UnityEngine;

[AddComponentMenu("Torvalio/SpawnSystem/Waves/Chain")]
public class WavePointChain : WaveForPointBase {
    [SerializeField]
    public TypeBehaviourGnomes[] monstersTypes;
    [SerializeField]
    public TypeBehaviourGnomes[] availableMonsters = new TypeBehaviourGnomes[0];
    public int countMonsters = 5;
    [SerializeField]
    public float timeProgrammSpawn = 20;
    [SerializeField]
    bool useRandomFormation = true;

    public float timeDelaySpawn {
        get {
            // E.g. 20 s over 5 monsters gives 4 s between spawns.
            return timeProgrammSpawn / countMonsters;
        }
    }


    protected override float TimeProgrammSpawn {
        get {
            return timeProgrammSpawn;
        }
        set {
            base.TimeProgrammSpawn = value;
        }
    }

    protected override int countElements {
        get {
            return monstersTypes.Length;
        }
    }
    protected override float currentTimeLateDeley {
        get {
            return timeDelaySpawn;
        }
    }

    protected override TypeBehaviourGnomes currentTypeEnemy {
        get {
            return monstersTypes[indexCurrentElement];
        }
    }

    /// <summary>
    /// Rolling here, when the component awakes, sets the list before the wave can launch from
    /// Start.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        if (useRandomFormation) {
            Formation();
        }
    }

    /// <summary>
    /// With no candidates the existing list is kept; with one every slot gets it; otherwise each
    /// slot is drawn uniformly, so a type listed twice is twice as likely, e.g. [A, A, B] picks A
    /// two thirds of the time.
    /// </summary>
    [ContextMenu("Formation")]
    public void Formation() {
        if (availableMonsters.Length == 0)
            return;
        else if (availableMonsters.Length == 1) {
            monstersTypes = new TypeBehaviourGnomes[countMonsters];
            for (int i = 0; i < countMonsters; i++) {
                monstersTypes[i] = availableMonsters[0];
            }
            return;
        }
        monstersTypes = new TypeBehaviourGnomes[countMonsters];
        for (int i = 0; i < countMonsters; i++) {
            int randIndex = Random.Range(0, availableMonsters.Length);
            monstersTypes[i] = availableMonsters[randIndex];
        }
    }
}
