/*
 * Runs a multi-step tutorial. Init freezes the chosen game systems, opens a tutorial message
 * dialog and shows the first step's description. When the dialog reports that the player started
 * the step, a fresh controller is spawned from the step's prefab and its result callback is wired
 * back here. A success moves indexTutor to the next step and a failure restarts the dialog for the
 * same step. After the last step the completion fact is saved, the frozen systems are released and
 * this component removes itself.
 */
using UnityEngine;

public class TutorialActivatorBase : MonoBehaviour
{
    [SerializeField] private bool isBasicTutorial = default;
    [SerializeField] private bool avtoSaveShowFact = true;
    [SerializeField] private bool pauseControl = true;
    [SerializeField] private bool functionalControl = true;
    [SerializeField] private int idTutorial = default;
    [SerializeField] private Object prefabUITutorial = default;
    [SerializeField] private TutorialStep[] tutorials = default;
    [SerializeField] protected TutorialStep currentTutorialStep = default;
    [SerializeField] bool battleProcessControll = default;

    private int indexTutor = 0;
    private bool savedFactComplete;
    public GameObject contentSuccessTutorial;
    private UITutorialMessage tutorMessageInstance;

    /// <summary>
    /// Basic tutorials use one shared fact. Others are keyed by idTutorial, so two activators with
    /// the same id share completion.
    /// </summary>
    virtual public bool needShow
    {
        get
        {
            if (isBasicTutorial)
            {
                return GameDataManager.CheckFactNotCompleteBasicTutorial();            // true, пока базовый туториал не пройден
            }
            return !GameDataManager.CheckFactCompleteTutorial(idTutorial);
        }
    }

    /// <summary>
    /// These are write-only switches. Each forwards to its global system only when the matching
    /// Inspector flag is set, so an activator leaves unchecked systems untouched.
    /// </summary>
    bool isPause
    {
        set
        {
            if (pauseControl)
            {
                PauseManager.IsPaused = value;
            }
        }
    }

    bool lockFunctional
    {
        set
        {
            if (functionalControl)
            {
                BattleFunctionalGroups.LockCurrentFunctional = value;
            }
        }
    }

    bool lockCamRotate
    {
        set
        {

        }
    }

    bool pauseBattleProcess
    {
        set
        {
            if (battleProcessControll)
            {
                BattleProcessed.i.isPause = value;
            }
        }
    }

    [System.Serializable]
    public class TutorialStep
    {
        public TutorialController controllerPrefab;
        [HideInInspector]
         public TutorialController controllerInstance;
        public GameObject descriptionContent;
        public GameObject descriptionSuccess;

        /// <summary>
        /// Forwards to the live controller, so it can only be used after Instantiate has created
        /// controllerInstance.
        /// </summary>
        public System.Action<bool> callBack
        {
            get
            {
                return controllerInstance.callBack;
            }
            set
            {
                controllerInstance.callBack = value;
            }
        }

        /// <summary>
        /// Destroys any controller left from an earlier failed attempt before spawning a new one,
        /// so a restarted step never has two controllers running.
        /// </summary>
        internal void Instantiate()
        {
            if(controllerInstance != null)
            {
                Destroy(controllerInstance.gameObject);
            }
            controllerInstance = Object.Instantiate(controllerPrefab);
        }
    }

    public void Init()
    {
        isPause = true;
        lockFunctional = true;
        lockCamRotate = true;
        pauseBattleProcess = true;
        // tutorials must hold at least one step, because indexTutor starts at zero.
        currentTutorialStep = tutorials[indexTutor];
        tutorMessageInstance = UIWindowDialog.OpenDialog<UITutorialMessage>(OnCloseTutorialMessage);
        tutorMessageInstance.Show(currentTutorialStep.descriptionContent);
        tutorMessageInstance.OnTutorWasStarted += OnTutorWasStarted;

        if (contentSuccessTutorial != null)
        { tutorMessageInstance.contentSuccessTutorial = contentSuccessTutorial; }
    }

    void OnTutorWasStarted()
    {
        // Unsubscribing first keeps a single start event from spawning several controllers.
        // NextStep and the failure branch subscribe again.
        tutorMessageInstance.OnTutorWasStarted -= OnTutorWasStarted;
        InstanceUI();
    }

    void OnCloseTutorialMessage()
    {
        Debug.Log("OnCloseTutorialMessage");
    }

    virtual public void InstanceUI()
    {
        currentTutorialStep.Instantiate();
        currentTutorialStep.callBack = OnTutorialStepWasCompleted;
    }

    void OnTutorialStepWasCompleted(bool success)
    {
        if (success)
        {
            indexTutor++;
            TryNextStep();
        }
        else
        {
            // A failed controller is not destroyed by TutorialController. It is replaced when the
            // restarted dialog fires OnTutorWasStarted again.
            tutorMessageInstance.Restart();
            tutorMessageInstance.OnTutorWasStarted += OnTutorWasStarted;
        }
    }

    void TryNextStep()
    {
        // Example with three steps: after the third success indexTutor is 3, which is not below 3,
        // so the work completes.
        if (indexTutor < tutorials.Length)
        {
            currentTutorialStep = tutorials[indexTutor];
            NextStep();
        } else
        {
            OnCompleteWork();
        }
    }

    void NextStep()
    {
        tutorMessageInstance.Next(currentTutorialStep.descriptionContent);
        tutorMessageInstance.OnTutorWasStarted += OnTutorWasStarted;
    }

    virtual protected void OnCompleteWork()
    {
        // Guards against a second completion, which would save the fact and exit the dialog twice.
        if(savedFactComplete)
        {
            return;
        }
        savedFactComplete = true;
        SaveFactCompleteTutor();
        tutorMessageInstance.Exit();
        isPause = false;
        lockFunctional = false;
        lockCamRotate = false;
        pauseBattleProcess = false;
        // Destroys only this component; the GameObject and any other components on it stay.
        Destroy(this);
    }

    void SaveFactCompleteTutor()
    {
        if (isBasicTutorial)
        {
            GameDataManager.SetFactCompleteBasicTutorial();
        } else
        {
            GameDataManager.SetFactCompleteTutorial(idTutorial);
        }
    }
}
