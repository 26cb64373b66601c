/*
 * Drives the battle HUD: the tips and pause buttons, the Escape key, the energy bar, the
 * enemy-spawn progress indicator and a hint animation on boss levels. It registers itself as the
 * static instance and starts disabled with its images hidden. It enables itself once the level
 * loader reports that the level was entered. Interactable gates both buttons and Escape, and
 * opening either dialog clears it so only one opens at a time. On boss levels a coroutine waits
 * for the boss, then plays a focus animation on a timer until the boss is first hit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Torvalio;
using Torvalio.RegistrGameObjects;

public class UIBattle : MonoBehaviour
{
    public static UIBattle i;

    [SerializeField]
    private GameObject energyProgressBar;

    [SerializeField]
    public Button buttonTips;

    [SerializeField]
    public Button buttonPause;

    [SerializeField]
    private Animator animProgressIcon;

    /// <summary>
    /// Serialized as a MonoBehaviour because the inspector cannot hold an interface; Awake resolves
    /// the IProgress from its GameObject.
    /// </summary>
    [SerializeField]
    private MonoBehaviour sourceIProgressProgrammSpawnEnemy;
    private IProgress iprogressProgrammSpawnEnemy;

    public GameObject[] objectsProgressEnergyGroup;

    /// <summary>
    /// Game-time seconds the boss hint waits before its first focus animation.
    /// </summary>
    private const float timeOffLatePressed = 6;

    private const string triggerFocus = "Focus 2";
    private float deleyVasableUI = 1;

    private bool interactable = true;

    private Image[] childrensImage;

    /// <summary>
    /// The wait the boss hint coroutine is currently in, kept so OnDisable and OnEnable can pause
    /// and resume it.
    /// </summary>
    private MyYield myYield;

    public bool Interactable
    {
        get
        {
            return interactable;
        }

        set
        {
            buttonTips.interactable = value;
            buttonPause.interactable = value;
            this.interactable = value;
        }
    }

    public bool visableUI
    {
        set
        {
            // Child Images are collected on the first set and reused, so images added later are
            // not affected; destroyed ones are skipped.
            if (childrensImage == null)
            {
                childrensImage = this.GetComponentsInChildren<Image>();
            }
            foreach (Image item in childrensImage)
            {
                if (item != null)
                {
                    item.enabled = value;
                }
            }
        }
    }

    private void OnEnable()
    {
        buttonTips.interactable = true;
        buttonPause.interactable = true;
        buttonTips.onClick.AddListener(OnClickTips);
        buttonPause.onClick.AddListener(this.ClickPause);
        if (myYield != null)
        {
            myYield.isPause = false;
        }
    }

    private void OnDisable()
    {
        buttonTips.interactable = false;
        buttonPause.interactable = false;
        buttonTips.onClick.RemoveListener(this.OnClickTips);
        buttonPause.onClick.RemoveListener(this.ClickPause);
        if (myYield != null)
        {
            myYield.isPause = true;
        }
    }

    private void Awake()
    {
        // Disabled until TryEnableMe, so Update, the button listeners and Escape handling stay off
        // during level entry.
        this.enabled = false;
        this.visableUI = false;
        i = this;

        this.iprogressProgrammSpawnEnemy = sourceIProgressProgrammSpawnEnemy.gameObject.GetInterface<IProgress>();

        LevelLoader.OnCompleteEnterToLevel += OnCompleteEnterToLevel;

        // In the Editor the HUD also enables itself after 2 game-time seconds; TryEnableMe ignores
        // whichever call comes second.
        if (Application.isEditor)
        {
            StartCoroutine(ProgrammWaitEnterToScene());
        }
    }


    private void Start()
    {
        if (GameDataManager.isBosssLevel)
        {
            StartCoroutine(this.ProgrammActiveTipForBoss());
        }

        // The energy bar is shown only if a mobile or PC electricity weapon has been created.
        bool activeElectrisityMobile = WeaponsManager.i.dictCreatedWeapons.ContainsKey(TypeWeaponsOfPlayer.Electrisity_Mobile);
        bool activeElectrisityPC = WeaponsManager.i.dictCreatedWeapons.ContainsKey(TypeWeaponsOfPlayer.Electrisity_PC);
        bool isActiveElectrisity = (activeElectrisityMobile || activeElectrisityPC);

        this.energyProgressBar.SetActive(isActiveElectrisity);
    }

    private void OnDestroy()
    {
        LevelLoader.OnCompleteEnterToLevel -= OnCompleteEnterToLevel;
    }

    IEnumerator ProgrammActiveTipForBoss()
    {
        ObjectInfo[] objects = ObjectsOfScene.GetObjectsByType(TypeGameContent.Boss, false);
        // Polls for a boss every 2 game-time seconds until one is registered.
        while (objects.Length == 0)
        {
            myYield = new MyYield(2, TypeTime.GameTime);
            yield return myYield;
            objects = ObjectsOfScene.GetObjectsByType(TypeGameContent.Boss, false);
        }

        GameObject bossObj = objects[0].obj;
        DamageRecerver[] bossDamageReceived = bossObj.GetComponentsInChildren<DamageRecerver>();

        // A hit on any boss damage receiver stops the hint through OnBosGetHit.
        for (int i = 0; i < bossDamageReceived.Length; i++)
        {
            bossDamageReceived[i].OnGetHit.AddListener(OnBosGetHit);
        }

        float timeWaitingUserAction = timeOffLatePressed;


        myYield = new MyYield(timeWaitingUserAction, TypeTime.GameTime);
        yield return myYield;

        // Repeats the focus animation every 4 game-time seconds until stopped.
        while (true)
        {
            this.PlayAnimFocus();
            myYield = new MyYield(4, TypeTime.GameTime);
            yield return myYield;
        }
    }

    private void OnBosGetHit()
    {
        // Stops every coroutine on this component, including the Editor enable wait if it is still
        // pending.
        this.StopAllCoroutines();
    }

    private void PlayAnimFocus()
    {
        // Uses the first Animator found on this object or its children.
        Animator anim = GetComponentInChildren<Animator>();
        anim.SetTrigger(triggerFocus);
    }

    private IEnumerator ProgrammWaitEnterToScene()
    {
        yield return new MyYield(2, TypeTime.GameTime);
        OnCompleteEnterToLevel();
    }

    private void OnCompleteEnterToLevel()
    {
        TryEnableMe();
    }

    private void TryEnableMe()
    {
        if (!this.enabled)
        {
            this.enabled = true;
            this.visableUI = true;
        }
    }

    private void Update()
    {

        if (Interactable)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape opens the pause menu only while no UIBuildMechanisms instance is open.
                if (UIBuildMechanisms.singeToneObject == null)
                {
                    ClickPause();
                }
            }
        }

        // The progress icon animator is enabled once level progress exceeds 0 and is not disabled
        // here.
        if (!this.animProgressIcon.enabled)
        {
            if (BattleProcessed.i != null && BattleProcessed.i.GetProgressProgressLevel() > 0)
            {
                this.animProgressIcon.enabled = true;
            }
        }

        // Pushes level progress to the spawn indicator every frame; without BattleProcessed.i, a
        // warning is logged every frame instead.
        if (BattleProcessed.i != null)
        {
            this.iprogressProgrammSpawnEnemy.Progress = BattleProcessed.i.GetProgressProgressLevel();
        }
        else
        {
            Debug.LogWarning("отключен процесс генерации игрового процесса");
        }
    }

    private void OnClickTips()
    {
        if (Interactable)
        {
            // Cleared before opening so a second click cannot open another tip window;
            // OnCloseWindowTip sets it back and unpauses.
            Interactable = false;
            this.OpenWindowTip();
        }
    }

    private void ClickPause()
    {
        if (Interactable)
        {
            Interactable = false;
            this.OpenPauseFunctional();
        }
    }

    private void OpenPauseFunctional()
    {
        PauseManager.IsPaused = true;
        BattleFunctionalGroups.ChangeActiveFunctional(TypeBattleFunctional.BattleUIMenu);
    }

    private void OpenWindowTip()
    {
        PauseManager.IsPaused = true;
        UIWindowDialog windowdialog = UIWindowDialog.OpenDialog(
            OnCloseWindowTip
            , UIDialogType.UIWindowTip);
    }

    private void OnCloseWindowTip()
    {
        Interactable = true;
        PauseManager.IsPaused = false;
    }

    private void onCompleteMoveGameMenu()
    {
        Debug.Log("камера на месте обзора 3д меню");
    }

    private void onCompleteMoveWorkShop()
    {
        Debug.Log("камера на месте обзора мастерской");
    }

}
