/*
 * Runs the workshop screen where mechanisms are built. Awake reads the selected mechanism types
 * from GameDataManager and spawns one clickable workshop object per type into the matching slot.
 * Start then pauses the game, hides the battle UI and deactivates every FactoryItems in the scene.
 * Clicking an object disables all colliders and runs that mechanism's Execute, and the result
 * comes back through the static OnCompleteBuildMechanism event. A successful build removes the
 * type from the pending list; once the list is empty, Update destroys the screen and OnDestroy
 * restores pause, UI and factories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Torvalio.Localization;

public class UIBuildMechanisms : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awoken instance.
    /// </summary>
    public static UIBuildMechanisms singeToneObject;

    public static event Action OnEnter;

    [SerializeField] BalanceMechanismsOptions mechanismOptions;
    [SerializeField] CraftOptions craftOptions;

    [SerializeField] DataMechanismOfWorkshop[] currentMechanisms;

    [SerializeField] Transform[] slotsPosition;
    [SerializeField] DataMechanismOfWorkshopInstanceScene[] dataMechanism;


    /// <summary>
    /// Types still waiting to be built; emptying this list is what ends the screen.
    /// </summary>
    List<TypeBehaviourMechanism> selectionMechanisms = new List<TypeBehaviourMechanism>();
    TypeBehaviourMechanism[] defautSelectionMechanisms = new TypeBehaviourMechanism[] { };


    [SerializeField] UnityEngine.Events.UnityEvent OnBanCraftMechanism;


    Collider[] colliders;

    /// <summary>
    /// Setting the value rescans the children and enables or disables each collider, which blocks
    /// clicks on the workshop objects during a build. The getter returns true regardless.
    /// </summary>
    public bool Interactable
    {
        get
        {
            return true;
        }
        set
        {
            colliders = GetComponentsInChildren<Collider>();
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = value;
            }
        }
    }

    protected void Awake()
    {
        singeToneObject = this;
        UpdateCountParts();

        selectionMechanisms = new List<TypeBehaviourMechanism>();
         // A null selection from GameDataManager falls back to an empty list, which makes Update
         // destroy the screen on its first frame.
         selectionMechanisms = GameDataManager.SelectionTypesMechanisms != null ? GameDataManager.SelectionTypesMechanisms.ToList()
            : defautSelectionMechanisms.ToList();

        InitMechanisms();

    }

    protected void OnEnable()
    {
        GameDataManager.OnChangeCountPartMechanism += OnChangeCountPartMechanism;
    }

    protected void OnDisable()
    {
        GameDataManager.OnChangeCountPartMechanism -= OnChangeCountPartMechanism;
    }


    public static event Action OnSelectMechanism;

    FactoryItems[] factorys;

    protected void Start()
    {
        // OnEnter fires from Start, after Awake has already spawned the workshop objects.
        if (OnEnter != null)
            OnEnter();

        // Factories are collected only once, here; objects created later are not toggled by
        // SetActiveOfFactorys.
        factorys = FindObjectsOfType<FactoryItems>();

        SetActiveOfFactorys(false);

        UIBattle.i.visableUI = false;
        PauseManager.IsPaused = true;

        // Static subscription, removed in OnDestroy so a destroyed screen stops receiving build
        // results.
        DataMechanismOfWorkshop.OnCompleteBuildMechanism += OnMechanismBuildCompleted;
    }


    protected void Update()
    {
        if (selectionMechanisms.Count == 0)
            Destroy(gameObject);
    }

    /// <summary>
    /// Undoes what Start set up: the pause, the event subscription, the hidden battle UI and the
    /// deactivated factories.
    /// </summary>
    public void OnDestroy()
    {
        PauseManager.IsPaused = false;
        DataMechanismOfWorkshop.OnCompleteBuildMechanism -= OnMechanismBuildCompleted;
        UIBattle.i.visableUI = true;
        SetActiveOfFactorys(true);
    }

    void SetActiveOfFactorys(bool isOn)
    {
        for (int i = 0; i < factorys.Length; i++)
        {
            factorys[i].gameObject.SetActive(isOn);
        }
    }

    /// <summary>
    /// Инстантим объекты согласно массиву объектов
    /// и пихаем их на заранее расположенный слот
    /// </summary>
    void InitMechanisms()
    {
        // Preconditions: slotsPosition needs at least as many entries as there are selected types,
        // and craftOptions must return an entry for every type.
        currentMechanisms = new DataMechanismOfWorkshop[selectionMechanisms.Count];

        for (int i = 0; i < currentMechanisms.Length; i++)
        {
            TypeBehaviourMechanism selectionMechanism = selectionMechanisms[i];

            // Each entry is a new object built from the craftOptions template, so per-screen state
            // such as the spawned object lives on the copy rather than on the template.
            currentMechanisms[i] = new DataMechanismOfWorkshopInstanceScene(craftOptions.GetMechanismByType(selectionMechanism));
            // Copied into a local so each click handler captures its own mechanism rather than the
            // shared loop variable.
            DataMechanismOfWorkshop mech = currentMechanisms[i];

            currentMechanisms[i].Instantiate(slotsPosition[i]);

            TypeBehaviourMechanism mechanismType = currentMechanisms[i].typeMechanism;
            currentMechanisms[i].OnSelect += delegate ()
            {
                StartBuildMechanism(mech);
            };

            currentMechanisms[i].Init(mechanismOptions);

            // Reads the number of parts needed to craft this type from the balance options.
            currentMechanisms[i].UpdateUIDetails(mechanismOptions.GetMechanismByTypeBehaviour(mechanismType).countDetailsForCraft);
        }
    }

    void OnChangeCountPartMechanism(int count)
    {
    }

    DataMechanismOfWorkshop GetMechanismByType(TypeBehaviourMechanism type)
    {
        return craftOptions.GetMechanismByType(type);
    }


    void UpdateCountParts()
    {

    }

    /// <summary>
    /// Colliders stay off until OnMechanismBuildCompleted turns them back on, so no other workshop
    /// object can be clicked while this build runs.
    /// </summary>
    void StartBuildMechanism(DataMechanismOfWorkshop mech)
    {
        Interactable = false;

        mech.Execute();

        if (OnSelectMechanism != null)
            OnSelectMechanism();
    }

    void OnMechanismBuildCompleted(bool success, TypeBehaviourMechanism type)
    {
        // Re-applies the pause that the workshop screen keeps while it is open.
        PauseManager.IsPaused = true;
        Interactable = true;

        if (success)
        {
            // A failed build leaves the type in the list so it can be tried again. List.Remove
            // drops only the first match if a type appears twice.
            selectionMechanisms.Remove(type);
        }
    }

}

/// <summary>
/// Данные необходимые для создания механизма
/// </summary>
[System.Serializable]
public class DataMechanismOfWorkshop
{
    /// <summary>
    /// Static event shared by every mechanism instance. UIBuildMechanisms listens to it to learn
    /// which type finished and whether the build succeeded.
    /// </summary>
    public static event Action<bool, TypeBehaviourMechanism> OnCompleteBuildMechanism;

    /// <summary>
    /// Имя механизма
    /// </summary>
    [SerializeField] public string name;



    /// <summary>
    /// Слушатель результата строительства
    /// </summary>
    public Action<bool> callBack;

    /// <summary>
    /// Тип механизма
    /// </summary>
    public TypeBehaviourMechanism typeMechanism;

    /// <summary>
    /// Объект помощник работает 
    /// </summary>
    public UIWorkshopContent prefabContentWorkshop;

    /// <summary>
    /// сам объект помощника здесь доступен будет всегда
    /// </summary>
    protected UIWorkshopContent instanceObj;

    /// <summary>
    /// База параметров механизмов сделанная для удобства
    /// </summary>
    protected BalanceMechanismsOptions mechanismOptions;

    protected static void CallEventCompleteMakeMechanism(bool success, TypeBehaviourMechanism type)
    {
        if (OnCompleteBuildMechanism != null)
            OnCompleteBuildMechanism(success, type);
    }

    /// <summary>
    /// The position is copied before parenting, and SetParent keeps the world position, so the
    /// object lands on the slot.
    /// </summary>
    public void Instantiate(Transform parent)
    {
        instanceObj = GameObject.Instantiate(prefabContentWorkshop);
        instanceObj.transform.position = parent.position;
        instanceObj.transform.SetParent(parent);
    }


    public void UpdateUIDetails(DataParts data)
    {
    }

    public void Init(BalanceMechanismsOptions _mechanismOptions)
    {
        mechanismOptions = _mechanismOptions;
    }


    /// <summary>
    /// Holds only the wrapper from the most recent OnSelect subscription.
    /// </summary>
    private UnityEngine.Events.UnityAction unityAction;

    private UIButton3D ButtonActivate
    {
        get
        {
            return instanceObj.buttonActivate;
        }

        set
        {
            instanceObj.buttonActivate = value;
        }
    }

    /// <summary>
    /// Forwards OnSelect to the 3D button's onClick through a UnityAction wrapper. Instantiate must
    /// run first because the button lives on the spawned object. Removing a handler detaches the
    /// last stored wrapper, whatever handler is passed.
    /// </summary>
    public event Action OnSelect
    {
        add
        {
            unityAction = new UnityEngine.Events.UnityAction(() => { value(); });
            ButtonActivate.onClick.AddListener(unityAction);
        }
        remove
        {
            if (unityAction != null)
                ButtonActivate.onClick.RemoveListener(unityAction);
        }
    }

    public virtual void Execute()
    {
    }



}


/// <summary>
/// Расширение данных ассетов для постановки их на сцене мастерской
/// </summary>
[System.Serializable]
public class DataMechanismOfWorkshopInstanceScene : DataMechanismOfWorkshop
{
    /// <summary>
    /// Ассет временного меша механизма
    /// </summary>
    public UnityEngine.Object prefabTemporaryMesh;

    /// <summary>
    /// хост сцены системы строительства
    /// </summary>
    [SerializeField] SystemBuildMechanism defautBuildOnGRidSystemPrefab;




    /// <summary>
    /// Copies five fields from the template. name and callBack keep their defaults and no spawned
    /// object is shared, so Instantiate must be called on the copy.
    /// </summary>
    public DataMechanismOfWorkshopInstanceScene(DataMechanismOfWorkshopInstanceScene source)
    {
        mechanismOptions = source.mechanismOptions;
        prefabTemporaryMesh = source.prefabTemporaryMesh;
        defautBuildOnGRidSystemPrefab = source.defautBuildOnGRidSystemPrefab;
        typeMechanism = source.typeMechanism;
        prefabContentWorkshop = source.prefabContentWorkshop;
    }


    public DataMechanismOfWorkshopInstanceScene CloneMe()
    {
        // MemberwiseClone makes a shallow copy, so the clone shares prefabs, options and any
        // spawned instance with this object.
        return MemberwiseClone() as DataMechanismOfWorkshopInstanceScene;

    }


    /// <summary>
    /// Spawns a build system for this type and waits for its result; each call creates a new build
    /// system and a new subscription.
    /// </summary>
    public override void Execute()
    {
        base.Execute();

        SystemBuildMechanism buildSystemInstance = GameObject.Instantiate(defautBuildOnGRidSystemPrefab);
        buildSystemInstance.Setup(typeMechanism, prefabTemporaryMesh);

        buildSystemInstance.OnReceirvedResult += delegate (bool result)
        {
            // The crafting parts are looked up when the result arrives, using the options passed
            // to Init.
            OnReceirvedResult(result, mechanismOptions.GetMechanismByTypeBehaviour(typeMechanism).countDetailsForCraft);
        };
    }

    void OnReceirvedResult(bool result, DataParts subtractParts)
    {
        if (callBack != null)
            callBack(result);

        // On success the workshop object for this mechanism is destroyed; on failure it stays
        // clickable.
        if (result)
        {
            GameObject.Destroy(instanceObj.gameObject);
        }

        // Raised last, so callBack and the destroy have already happened when UIBuildMechanisms
        // updates its list.
        DataMechanismOfWorkshop.CallEventCompleteMakeMechanism(result, typeMechanism);
    }





}
