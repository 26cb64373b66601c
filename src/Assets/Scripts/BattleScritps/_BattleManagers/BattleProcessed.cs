/*
 * Battle coordinator kept as a static singleton. Once the level is entered, it instantiates the GM
 * prefab, the jelly-spawner prefab and the extra prefabs from battle options, and wraps the first
 * two in ProgressProcess. It then reports level progress from one of three sources. Init runs at
 * most once, triggered by LevelLoader.OnCompleteEnterToLevel or, in the editor, also by a
 * two-second game-time delay. isPause and GetProgressProgressLevel dereference the ProgressProcess
 * fields, so they need Init to have run first.
 */
using System.Collections;
using Torvalio;
using UnityEngine;
public class BattleProcessed : MonoBehaviour {
    /// <summary>
    /// Overwritten by whichever instance ran Awake last.
    /// </summary>
    public static BattleProcessed i;

    public ProgressProcess processWorkGM;
    public ProgressProcess processSpawnJelly;

    /// <summary>
    /// Write-only; forwards the same pause flag to both processes.
    /// </summary>
    public bool isPause {
        set {
            processWorkGM.isPause = value;
            processSpawnJelly.isPause = value;
        }
    }

    bool progressLevelByJellySpawn;
    bool isBosssLevel;
    float lastProgress = 0;
    bool isCompleteInit = false;

    private GameObject PrefabGM {
        get {
            return GameDataManager.GetBattleOptions().prefabGM;
        }
        set {
            GameDataManager.GetBattleOptions().prefabGM = value;
        }
    }

    private GameObject PrefabSpawnerJelly {
        get {
            return GameDataManager.GetBattleOptions().prefabSpawnerJelly;
        }
        set {
            GameDataManager.GetBattleOptions().prefabSpawnerJelly = value;

        }
    }

    private void Awake() {
        i = this;
        LevelLoader.OnCompleteEnterToLevel += OnCompleteEnterToLevel;
    }

    void Start()
    {
        // In the editor a delayed call also initialises the level; TryInit turns whichever trigger
        // arrives second into a no-op.
        if (Application.isEditor)
            StartCoroutine(ProgrammWaitEnterToScene());
    }

    IEnumerator ProgrammWaitEnterToScene() {

        yield return new MyYield(2, TypeTime.GameTime );
        OnCompleteEnterToLevel();
    }

    private void OnDestroy() {
        LevelLoader.OnCompleteEnterToLevel -= OnCompleteEnterToLevel;
    }

    void OnCompleteEnterToLevel() {
        TryInit();
    }

    private void TryInit() {

        if(!isCompleteInit)
            Init();
        

    }

    void Init() {
        // Set before any work, so a re-entrant trigger during instantiation cannot initialise
        // twice.
        isCompleteInit = true;
        isBosssLevel = GameDataManager.isBosssLevel;
        progressLevelByJellySpawn =GameDataManager.CheckJellyBaseTutorLevel();

        InstanceProcessedOfWork();
    }

    void InstanceProcessedOfWork() {
        var process     = Instantiate(PrefabGM);
        var spawnJelly  = Instantiate(PrefabSpawnerJelly);

        var others = GameDataManager.GetBattleOptions().otherPrefabs;
        for (int i = 0; i < others.Length; i++)
            Instantiate(others[i]);

        processWorkGM   = new ProgressProcess(process);
        processSpawnJelly = new ProgressProcess(spawnJelly);
    }

    /// <summary>
    /// Priority: levels that use the jelly-based tutorial read spawner progress, boss levels read
    /// the boss controller, and all others read GM progress. When no boss controller exists, the
    /// last read boss value is returned; it starts at 0.
    /// </summary>
    public float GetProgressProgressLevel() {
        if(progressLevelByJellySpawn)
            return processSpawnJelly.Progress.Progress;
        else if(isBosssLevel) {
            if(BossOfSceneControllerBase.i != null) {
                lastProgress = BossOfSceneControllerBase.i.Progress;
                return lastProgress;
            } else {
                return lastProgress;
            }
        }

        return processWorkGM.Progress.Progress;
    }

    public class ProgressProcess {
        MonoBehaviour       behaviour;
        private IProgress progress;
        private IRecipientChangePause changePause;

        /// <summary>
        /// Enable toggles the first MonoBehaviour on the object returned by GetComponent; progress
        /// and the pause receiver come from GetInterface.
        /// </summary>
        public ProgressProcess( GameObject obj) {
            behaviour = obj.GetComponent<MonoBehaviour>();
            progress = obj.GetInterface<IProgress>();
            changePause = obj.GetInterface<IRecipientChangePause>();
        }

        public bool Enable {
            get { return behaviour.enabled; }
            set { behaviour.enabled = value; }
        }

        public IProgress Progress {
            get {
                return progress;
            }

            set {
                progress = value;
            }
        }

        /// <summary>
        /// Write-only; true calls OnPauseTime and false calls OnPlayTime on the receiver.
        /// </summary>
        public bool isPause {
            set {
                if(value)
                    changePause.OnPauseTime();
                else
                    changePause.OnPlayTime();
            }
        }
    }

}
