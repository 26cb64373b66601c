/*
 * Runs the mechanism shop window, where the player browses mechanisms grouped into toggle-switched
 * sections and spends candies to buy or upgrade them. Awake creates one button for each entry that
 * is not yet upgraded, drops entries without a button and sorts each section by cost. Init then
 * opens a section, and every later selection goes through ChangeSelectionContent, which refreshes
 * the stats panel, the looping video preview and the buy button. Most methods read the shared
 * lastIndexSelectionSection and that section's indexSelectedContent. The static tutorial methods
 * reach the instance through the static field i and dim everything except the objects the tutorial
 * needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torvalio.Localization;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;

public class UIMechanismShop : MonoBehaviour
{
    [SerializeField]
    private TranslatableStringSelector textGoToStoreHelper;
    
    [SerializeField]
    private MediaPlayer mediaPlayer;
    [SerializeField]
    private GameObject videoTexture;
    [SerializeField]
    private SpriteRenderer spriteLoading;
    
    [SerializeField]
    private Toggle toogleUpgrade;
    [SerializeField]
    private GameObject iconUpgrade;

    [SerializeField]
    private UIDetailsBase UIDetailsCraft;

    [SerializeField]
    private BalanceMechanismsOptions mechanismOption;

    [SerializeField]
    private UIContentButton prefabButtonContent;

    [SerializeField]
    private Button button_CloseWindow;

    [SerializeField]
    private Button buttonBuySelectionContent;

    [SerializeField]
    private Button buttonSelectPreview;

    [SerializeField]
    private Button buttonSelectNext;

    [SerializeField]
    public SectionData[] sectionData;

    [SerializeField]
    private ContentDataGameStore contentDefaut; 
    
    [SerializeField]
    private Image progressBarPower;
   
    [SerializeField]
    private Image progressBarPowerUpgrade;

    [SerializeField]
    private Text textNameSelectedContent;
    
    [SerializeField]
    private Text textCostSelectedContent;

    /// <summary>
    /// Backing field for StrCostSelectedContent. It starts null, so the first cost string assigned
    /// always passes the change check.
    /// </summary>
    private string strCostSelectedContent;

    /// <summary>
    /// Keeps the exact delegate added to each section toggle, so OnDisable can remove it; a newly
    /// built lambda would not match the one that was added.
    /// </summary>
    private UnityEngine.Events.UnityAction<bool>[] actionsToggle;

    [SerializeField]
    private GameObject icon_upgrade;
 
    [SerializeField]
    private Sprite defautIconButtonContent;

    /// <summary>
    /// Stores a -1 section index back as 0. When the section has no entries it returns
    /// contentDefaut, so callers never index into an empty list.
    /// </summary>
    private ContentDataGameStore currentContent
    {
        get
        {
            lastIndexSelectionSection = lastIndexSelectionSection == -1 ? 0 : lastIndexSelectionSection;
            if (sectionData[lastIndexSelectionSection].contentData.Count > 0)
            {
                return sectionData[lastIndexSelectionSection].currentContent;
            }
            return contentDefaut;
        }
    }

    /// <summary>
    /// The label is set and OnChangeSelected is invoked only when the text differs. For example,
    /// moving between two mechanisms that both cost 100 raises no event.
    /// </summary>
    public string StrCostSelectedContent
    {
        get
        {
            return strCostSelectedContent;
        }
        set
        {
            if (strCostSelectedContent != value)
            {
                strCostSelectedContent = value;
                textCostSelectedContent.text = value;
                OnChangeSelected.Invoke();
            }
        }
    }

    /// <summary>
    /// Index into sectionData of the section on screen. As a field it starts at 0, and
    /// ConvertTypeMechanismToIndexes may point it at another section during Awake.
    /// </summary>
    private int lastIndexSelectionSection;

    private bool interactable = true;

    public static TypeBehaviourMechanism selectionContent; // подсвечиваемый механизм

    [SerializeField]
    private UnityEngine.Events.UnityEvent OnChangeSelected;
    

    /// <summary>
    /// Raised once at the end of Start, after Init has chosen the opening section.
    /// </summary>
    public static event Action OnEnter;
    /// <summary>
    /// Hides the loading sprite when playback starts and shows it again when the player closes.
    /// Other event types are ignored.
    /// </summary>
    private void OnMediaPlayerEvent(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
    {
        if (eventType == MediaPlayerEvent.EventType.Started)
        {
            spriteLoading.enabled = false;
        }
        else if (eventType == MediaPlayerEvent.EventType.Closing)
        {
            spriteLoading.enabled = true;
        }
    }
    

    [Tooltip("Обьекты которые нужно оставить без затемнения в режиме 9 обучения о покупке механизма")]
    [SerializeField]
    private GameObject[] objectsTutor9;

    private static GUIColorEffect effect;
    private static System.Action tutorCallBack;

    [Tooltip("Обьекты которые нужно оставить без затемнения в режиме 17 обучения о покупке механизма")]
    [SerializeField]
    private GameObject[] objectsTutor17;

    /// <summary>
    /// The setter acts only on a real change. It uses GetComponentsInChildren without
    /// includeInactive, so Selectables under inactive objects keep their current state.
    /// </summary>
    public virtual bool Interactable
    {
        get
        {
            return interactable;
        }

        set
        {
            if (interactable != value)
            {
                var listSelectable = GetComponentsInChildren<Selectable>();
                if (listSelectable != null)
                    foreach (var selectable in listSelectable)
                    {
                        selectable.interactable = value;
                    }
                interactable = value;
            }
        }
    }
    private bool interactibleUI
    {
        set
        {
            button_CloseWindow.interactable = value;
            buttonBuySelectionContent.interactable = value;
        }
    }

    /// <summary>
    /// i is assigned first because ContentDataGameStore.locked and Cost read the balance options
    /// through it. The loop below already uses both.
    /// </summary>
    public void Awake()
    {
        i = this;
        mediaPlayer.Events.AddListener(OnMediaPlayerEvent);
        foreach (var item in sectionData)
        {
            var currentMechs = GameDataManager.GetAvilableMechanism();
            foreach (var content in item.contentData)
            {
                // A button is made for an entry that is either unlocked, or locked but already
                // owned, and in both cases still at upgrade level 0. Any upgraded mechanism gets
                // no button.
                if ((!content.locked && GameDataManager.GetPlayerProgress().GetUpgradeMechanism(content.typeMechanism) == 0) ||
                       (content.locked && GameDataManager.GetPlayerProgress().CheackExistMechanism(content.typeMechanism) && GameDataManager.GetPlayerProgress().GetUpgradeMechanism(content.typeMechanism) == 0) )
                {
                    InstanceContent(item, content);
                }
            }
            // Entries that were left without a button reference are dropped, so each contentData
            // holds only the items on show.
            item.contentData.RemoveAll((a => a.content == null));
            item.toggle.interactable = item.contentData.Count > 0;
            // Sorting has to come after RemoveAll, because it reads Root through each entry's
            // button and would throw on an entry without one.
            item.SortContentsByCost();
        }
        // Every ScrollRect in the window is moved back to its start and hidden.
        ScrollRect[] scrollRects = GetComponentsInChildren<ScrollRect>();
        foreach (var scroll in scrollRects)
        {
            scroll.horizontalNormalizedPosition = 0;
            scroll.gameObject.SetActive(false);
        }

        // Moves the opening selection to the static selectionContent if any section contains it.
        ConvertTypeMechanismToIndexes();
    }

    /// <summary>
    /// Finds the last section that holds selectionContent, then the last matching position within
    /// it. Example: with sections {A, B} and {C} and selectionContent C, the section index becomes
    /// 1 and that section's indexSelectedContent becomes 0. If no section matches, it only logs a
    /// warning and keeps the current indices.
    /// </summary>
    public void ConvertTypeMechanismToIndexes()
    {
        if (sectionData.Any((a => a.contentData.Any((a1 => a1.typeMechanism == selectionContent)))))
        {
            lastIndexSelectionSection = sectionData.ToList().FindLastIndex((a => a.contentData.Any((a1 => a1.typeMechanism == selectionContent))));
            sectionData[lastIndexSelectionSection].indexSelectedContent = sectionData[lastIndexSelectionSection].contentData.ToList().FindLastIndex((a => a.typeMechanism == selectionContent));
        }
        else
        {
            Debug.LogWarning("Внимание! невозможно выделить механизм он отсутствует в списке, возможно его уже купили или он заблокирован");
        }
        
    }

    /// <summary>
    /// The button is created at the group's position and then parented to the group. Its icon falls
    /// back to defautIconButtonContent when no sprite loads for the type.
    /// </summary>
    private void InstanceContent(SectionData section, ContentDataGameStore content)
    {
        var newButtonContent = Instantiate(prefabButtonContent, section.parentButtonsGroup.position,
            section.parentButtonsGroup.rotation);
        content.content = newButtonContent;
        newButtonContent.transform.SetParent(section.parentButtonsGroup);
        // SetParent keeps world scale by default, so the local scale is set back to one under the
        // group.
        newButtonContent.transform.localScale = Vector3.one;
        newButtonContent.image.sprite = content.icon == null ? defautIconButtonContent : content.icon;
        content.UpdateUI();
    }

    /// <summary>
    /// Each subscription made here is undone one by one in OnDisable.
    /// </summary>
    private void OnEnable()
    {
        button_CloseWindow.onClick.AddListener(OnClickExitToMenu);
        buttonBuySelectionContent.onClick.AddListener(TryBuySelectionContent);
        buttonSelectPreview.onClick.AddListener(OnClickSelectPreview);
        buttonSelectNext.onClick.AddListener(OnClickSelectNext);
        actionsToggle = new UnityEngine.Events.UnityAction<bool>[sectionData.Length];
        for (int i = 0; i < sectionData.Length; i++)
        {
            // A per-iteration copy is needed because a for-loop variable is shared by all lambdas;
            // without it every toggle would report sectionData.Length.
            var index = i;
            UnityEngine.Events.UnityAction<bool> actionToggle = (onToggle) => OnChangeToggleValue(index, onToggle);
            sectionData[i].toggle.onValueChanged.AddListener(actionToggle);
            actionsToggle[i] = actionToggle;
        }
        // Each change in the candy balance re-evaluates which items can be afforded.
        GameDataManager.OnChangeCountCandys += UpdateInteractableButtonBuy;

    }
    private void OnDisable()
    {
        button_CloseWindow.onClick.RemoveListener(OnClickExitToMenu);
        buttonBuySelectionContent.onClick.RemoveListener(TryBuySelectionContent);
        buttonSelectPreview.onClick.RemoveListener(OnClickSelectPreview);
        buttonSelectNext.onClick.RemoveListener(OnClickSelectNext);
        for (int i = 0; i < sectionData.Length; i++)
        {
            sectionData[i].toggle.onValueChanged.RemoveListener(actionsToggle[i]);
        }
        GameDataManager.OnChangeCountCandys -= UpdateInteractableButtonBuy;
    }

    /// <summary>
    /// Runs after Awake and OnEnable, so the buttons, the sorted lists and the toggle listeners all
    /// exist before Init selects a section.
    /// </summary>
    public void Start()
    {
        Init();
        if (OnEnter != null)
            OnEnter.Invoke();
    }

    /// <summary>
    /// Each frame with a non-zero wheel axis moves the selection by one item: wheel up goes back,
    /// wheel down goes forward.
    /// </summary>
    private void Update()
    {
        float InputScroll = Input.GetAxis("Mouse ScrollWheel");
        if (InputScroll > 0f) // С.Колесо вверх
        {
            TrySelectPreviewMechanism();
        }
        else if (InputScroll < 0f ) // С.Колесо вниз
        {
            TrySelectNextMechanism();
        }
    }
    
    private void OnClickSelectNext()
    {
        TrySelectNextMechanism();
    }

    /// <summary>
    /// Steps inside the current section only; TryChangeSelectContent clamps the result.
    /// </summary>
    private void TrySelectNextMechanism()
    {
        int newIndex = sectionData[lastIndexSelectionSection].indexSelectedContent + 1;
        TryChangeSelectContent(newIndex);
    }

    private void OnClickSelectPreview()
    {
        TrySelectPreviewMechanism();
    }

    private void TrySelectPreviewMechanism()
    {
        int newIndex = sectionData[lastIndexSelectionSection].indexSelectedContent - 1;       
        TryChangeSelectContent(newIndex);
    }

    /// <summary>
    /// Example: with 3 items and index 2 selected, a step forward gives 3, which is clamped to 2
    /// and equals the current index, so nothing changes.
    /// </summary>
    private void TryChangeSelectContent(int newIndex)
    {
        var section = sectionData[lastIndexSelectionSection];
        int lastIndex = section.indexSelectedContent;
        int maxIndex = section.contentData.Count - 1;
        newIndex = Mathf.Clamp(newIndex, 0, maxIndex);
        if (newIndex != lastIndex)
        {
            ChangeSelectionContent(newIndex);
            section.SelectContent(newIndex);
            section.indexSelectedContent = newIndex;
        }
    }

    /// <summary>
    /// Evaluates the current section against zero candies. An item costing 50 turns grey, while one
    /// costing 0 stays white.
    /// </summary>
    private void LockAllUI()
    {
        UpdateInteractableButtonBuy(0);
    }

    /// <summary>
    /// Affordability is checked again at click time because the balance may have changed since the
    /// button was last updated.
    /// </summary>
    private void TryBuySelectionContent()
    {
        if (IsEnoughMoneyCurrentContent())
        {
            BuySelectionContent();
        }
    }

    /// <summary>
    /// Ownership decides the path: a mechanism already listed in the player's progress is upgraded,
    /// any other is bought.
    /// </summary>
    private void BuySelectionContent()
    {
        bool existMechanism = GameDataManager.GetPlayerProgress().mechanisms.Any((a => a.type == currentContent.typeMechanism));

        if (existMechanism) // апгрейд механизма
        {
            OnUpgradeWasPurchased();
        }
        else // покупка механизма
        {
            OnMechanismWasPurchased();
        }
    }

    /// <summary>
    /// Takes the current entry before anything changes, charges its Cost, sets upgrade level 1 and
    /// saves, then opens the award dialog. The upgraded entry is removed because the shop shows
    /// only mechanisms that are not upgraded, which matches the filter in Awake.
    /// </summary>
    private void OnUpgradeWasPurchased()
    {
        Debug.Log("upgrade mechanism - " + currentContent.NameMechanims);
        ContentDataGameStore purchasedContent = currentContent;
        GameDataManager.CountCandys -= purchasedContent.Cost;
        currentContent.OnSuccessUpgrade();// событие улучшения
        UIWindowDialog dialog = UIWindowDialog.OpenDialog(OnCloseWindowAward, UIDialogType.UIWindowShowPurchasedMechUp);
        UIShowAward window = dialog as UIShowAward;
        window.Init(BuilderFromResources.LoadSpriteByType(purchasedContent.typeMechanism));
        
        ContentDataGameStore selected = currentContent;
        sectionData[lastIndexSelectionSection].contentData.Remove(selected);
        SectionData section = sectionData[lastIndexSelectionSection];           // выбранный убран из списка: индекс не дальше последнего
        // Example: with 3 items and index 2 removed, 2 remain, so the index becomes 1. If the list
        // becomes empty, Min(2, -1) gives -1 and Max raises it to 0.
        section.indexSelectedContent = Mathf.Max(0, Mathf.Min(section.indexSelectedContent, section.contentData.Count - 1));
        Destroy(selected.Root.gameObject);
        // May switch to another non-empty section, or grey out the UI when none remain, before the
        // selection is refreshed below.
        ToFirstAvailableSection();
        ChangeSelectionContent(sectionData[lastIndexSelectionSection].indexSelectedContent); // the buttons after the removed one take their new indices
    }

    /// <summary>
    /// Raises OnPurchaseMechanism before the candies are taken, then charges the cost, registers
    /// the mechanism and shows the award dialog. The entry stays in the list; once owned, the next
    /// buy click on it takes the upgrade path.
    /// </summary>
    private void OnMechanismWasPurchased()
    {
        Debug.Log("purchased mechanism - " + currentContent.NameMechanims);

        if (OnPurchaseMechanism != null)
        {
            OnPurchaseMechanism.Invoke(
                currentContent
                    .typeMechanism);
        }
        

        ContentDataGameStore selected = currentContent;
        GameDataManager.CountCandys -= selected.Cost;
        selected.OnSuccessPurchase();// событие покупки
        UIWindowDialog dialog = UIWindowDialog.OpenDialog(OnCloseWindowAward, UIDialogType.UIWindowShowPurchasedMech);
        UIShowAward window = dialog as UIShowAward;
        window.Init(BuilderFromResources.LoadSpriteByType(selected.typeMechanism));

        UpdateUI();
    }

    private void OnCloseWindowAward()
    {
        Debug.Log("On close window show purchased content");
    }

    /// <summary>
    /// Runs act after WaitForEndOfFrame, so it only has an effect when started with StartCoroutine.
    /// </summary>
    IEnumerator CallInNextFrame(System.Action act)
    {
        yield return new WaitForEndOfFrame();
        act();
    }

    /// <summary>
    /// Turning a toggle on raises its onValueChanged, and OnChangeToggleValue then switches
    /// sections. Afterwards each section toggle can be used only if its section has items.
    /// </summary>
    private void ToFirstAvailableSection()
    {
        var valuePair = TryFindFirstAvailableSection();
        if (valuePair.result)
        {
            // Unity's Toggle raises onValueChanged only on a real change, so a toggle that is
            // already on does not switch again here.
            valuePair.value.toggle.isOn = true;
        }
        else
        {
            LockAllUI();
        }

        UpdateInteractibleSections();
    }

    private void UpdateInteractibleSections()
    {
        foreach (var section in sectionData)
        {
            section.UpdateInteractible();
        }
    }

    /// <summary>
    /// First is called only after Any has succeeded, so it cannot throw, and the value it returns
    /// is never null at that point.
    /// </summary>
    private BoolValuePair<SectionData> TryFindFirstAvailableSection()
    {
        if (sectionData.Any(a => a.ChekAvailableSelect()))
        {
            var value = sectionData.First(a => a.ChekAvailableSelect());
            return new BoolValuePair<SectionData>(value, value != null);
        }
        else
        {
            return new BoolValuePair<SectionData>(null, false);
        }
    }

    /// <summary>
    /// Returns false and changes nothing when the target section is empty. Otherwise the previous
    /// toggle is disabled, the new one is enabled and turned on, and the section is switched
    /// explicitly.
    /// </summary>
    private BoolValuePair<int> TrySelectSection(int indexSection)
    {
        if (sectionData[indexSection].contentData.Count > 0)
        {
            sectionData[lastIndexSelectionSection].toggle.interactable = false;
            sectionData[indexSection].toggle.interactable = true;
            sectionData[indexSection].toggle.isOn = true;
            ChangeSelectionSection(indexSection);
            return new BoolValuePair<int>(indexSection, true);
        }
        return new BoolValuePair<int>(indexSection, false);
    }

    private void OnClickExitToMenu()
    {
        LevelLoader.LoadPreviousLevel();
    }

    /// <summary>
    /// The order matters: Interactable = true enables every toggle, and the call after it disables
    /// the toggles of empty sections again.
    /// </summary>
    private void OnCloseDonateShop()
    {
        Interactable = true;
        UpdateInteractibleSections();
    }

    /// <summary>
    /// In a toggle group both the toggle turning off and the one turning on fire; only the one
    /// turning on switches the section.
    /// </summary>
    private void OnChangeToggleValue(int index, bool isOn)
    {
        if (isOn) ChangeSelectionSection(index);
    }

    /// <summary>
    /// The old scroll is unsubscribed and hidden only when the section really changes. Then the new
    /// section is shown, listened to and scrolled to its stored selection.
    /// </summary>
    private void ChangeSelectionSection(int indexSelectionSection)
    {
        if (lastIndexSelectionSection != indexSelectionSection)
        {
            sectionData[lastIndexSelectionSection].scroll.OnStartSelectElement -= OnAvtoSelectElement;
            sectionData[lastIndexSelectionSection].SetActive(false); 
        }
        lastIndexSelectionSection = indexSelectionSection;
        SectionData section = sectionData[indexSelectionSection];
        section.SetActive(true);
        sectionData[indexSelectionSection].scroll.OnStartSelectElement += OnAvtoSelectElement;
        section.scroll.horizontalNormalizedPosition = 0f;
        int index = sectionData[lastIndexSelectionSection].indexSelectedContent;
        sectionData[lastIndexSelectionSection].SelectContent(index);
        ChangeSelectionContent(index);
    }

    /// <summary>
    /// Stores the index, scrolls to the item and refreshes the panel. A new video is opened only
    /// when the path differs from the one last opened, so choosing the same mechanism again does
    /// not restart playback.
    /// </summary>
    private void ChangeSelectionContent(int indexContent)
    {
        Debug.Log("select content index " + indexContent);
        sectionData[lastIndexSelectionSection].indexSelectedContent = indexContent;
        sectionData[lastIndexSelectionSection].SelectContent(indexContent);

        UpdateUI();
        string currentPath = MechanismVideoURL.GetPathToFile(currentContent.typeMechanism);
        if(lastVideoPreviewMech != currentPath)
            TryPlayVideo(currentPath);
        for (int i = 0; i < sectionData[lastIndexSelectionSection].contentData.Count; i++)
        {
            var index = i;
            UnityEngine.Events.UnityAction action = () => OnClickToContent(index);
            Button lastButton = sectionData[lastIndexSelectionSection].contentData[i].button;
            if (lastButton != null)
            {
                // Clearing first stops a button from also firing with the position it was bound to
                // on an earlier pass.
                lastButton.onClick.RemoveAllListeners();
                lastButton.onClick.AddListener(action);
            }
        }
    }

    /// <summary>
    /// Path of the last video opened; ChangeSelectionContent compares against it.
    /// </summary>
    private string lastVideoPreviewMech = string.Empty;

    /// <summary>
    /// Reads the current entry, or contentDefaut when the section is empty.
    /// </summary>
    private void UpdateUI()
    {
        ContentDataGameStore content = currentContent;
        bool exist = GameDataManager.GetPlayerProgress().CheackExistMechanism(content.typeMechanism);
        bool upgrade = GameDataManager.GetPlayerProgress().GetUpgradeMechanism(content.typeMechanism) >= 1;
        // Example: with power 0.5 and powerUpgrade 0.8, a mechanism that is owned but not upgraded
        // shows 0.5 and 0.8, while one that is not owned shows 0.5 and 0.
        progressBarPower.fillAmount = upgrade ? content.powerUpgrade : content.power;
        progressBarPowerUpgrade.fillAmount = exist ? content.powerUpgrade : 0;
        textNameSelectedContent.text = content.NameMechanims;
        // A cost of -1 marks an item that is not for sale and is shown as "none".
        StrCostSelectedContent = content.Cost == -1 ? "none" : content.Cost.ToString();
        icon_upgrade.SetActive(exist || upgrade);
        UpdateInteractableButtonBuy(GameDataManager.CountCandys);
        BalanceMechanism mechanism = mechanismOption.GetMechanismByTypeBehaviour(content.typeMechanism);
        UIDetailsCraft.SetCountDetailByType(mechanism.countDetailsForShopItem);
    }
    
    /// <summary>
    /// Opens the file from the StreamingAssets folder with looping turned on. The final true
    /// argument starts playback as soon as it loads.
    /// </summary>
    private void TryPlayVideo(string urlVideo)
    {
        mediaPlayer.m_Loop = true;
        mediaPlayer.m_VideoPath = urlVideo;
        mediaPlayer.OpenVideoFromFile(
            MediaPlayer.FileLocation.RelativeToStreamingAssetsFolder,
            mediaPlayer.m_VideoPath, true);
        lastVideoPreviewMech = urlVideo;
    }
    
    /// <summary>
    /// When every section is empty, only the greying is applied. Otherwise it keeps the section
    /// chosen in Awake if that section has items, or falls back to the first non-empty one.
    /// </summary>
    private void Init()
    {
        if (sectionData.All(a => a.ChekAvailableSelect() == false))
        {
            LockAllUI();
        }
        else
        {
            SectionData selectionSection = sectionData[lastIndexSelectionSection];
            if (selectionSection.ChekAvailableSelect())
            {
                ChangeSelectionSection(lastIndexSelectionSection);
            }
            else
            {
                ToFirstAvailableSection();
            }
        }
    }

   
    private void OnClickToContent(int index)
    {
        
        ChangeSelectionContent(index);
        sectionData[lastIndexSelectionSection].SelectContent(index); 

    }

    /// <summary>
    /// Scrolls back to the stored item without refreshing the panel or the video.
    /// </summary>
    public void UpdateSelect()
    {
        sectionData[lastIndexSelectionSection].SelectContent(sectionData[lastIndexSelectionSection].indexSelectedContent);
    }
    /// <summary>
    /// Also runs from the candy-change event with the new balance. Items are greyed against
    /// countCandys, but the buy button checks the live GameDataManager.CountCandys. The upgrade
    /// toggle and icon appear only for owned mechanisms.
    /// </summary>
    private void UpdateInteractableButtonBuy(int countCandys)
    {
        foreach (ContentDataGameStore content in sectionData[lastIndexSelectionSection].contentData)
        {
            content.enableImageAvailable = IsEnoughMoney(content, countCandys);
        }
        foreach (ContentDataGameStore content in sectionData[lastIndexSelectionSection].contentData)
        {
            // Items the player cannot afford are tinted 70% grey.
            content.Color = IsEnoughMoney(content, countCandys) ? Color.white : new Color(0.7f, 0.7f, 0.7f);
        }
        int upgradeLevel = GameDataManager.GetPlayerProgress().GetUpgradeMechanism(currentContent.typeMechanism);
        bool upgrade = upgradeLevel >= 1;
        bool exist = GameDataManager.GetPlayerProgress().CheackExistMechanism(currentContent.typeMechanism);
        toogleUpgrade.isOn = upgrade;
        iconUpgrade.SetActive(exist);
        toogleUpgrade.gameObject.SetActive(exist);
        currentContent.UpdateUI();
        // Turning the buy button on here would undo the tutorial's dimming, which is why the
        // Revert methods call this method only after restoring interactivity.
        buttonBuySelectionContent.interactable = !upgrade && IsEnoughMoneyCurrentContent();
    }

    /// <summary>
    /// Example: cost 100 with 100 candies gives true. Cost -1 with 5 candies passes the balance
    /// test, but -1 means not for sale, so the result is false.
    /// </summary>
    private bool IsEnoughMoney(ContentDataGameStore contentData, int countCandys)
    {
        int cost = contentData.Cost;
        bool enoughCandys = countCandys >= cost;
        bool locked = cost == -1;
        return enoughCandys && !locked;
    }

    private bool IsEnoughMoneyCurrentContent()
    {
        int cost = currentContent.Cost;
        bool enoughCandys = GameDataManager.CountCandys >= cost;
        bool locked = cost == -1;
        return enoughCandys && !locked;
    }

    /// <summary>
    /// Only the active section's scroll is subscribed, so a snap reported here always belongs to
    /// the section on screen.
    /// </summary>
    private void OnAvtoSelectElement(int index)
    {
        ChangeSelectionContent(index);
    }


    /// <summary>
    /// One shop entry: serialized settings plus the runtime button in content. Properties that read
    /// content throw until InstanceContent has assigned it. locked and Cost read through
    /// UIMechanismShop.i, so they need the shop's Awake to have run first.
    /// </summary>
    [System.Serializable]
    public class ContentDataGameStore
    {
        [SerializeField]
        private TranslatableStringSelector translatableNameMechanims;
        public UIContentButton content;
        public TypeBehaviourMechanism typeMechanism;
        public int idContentForShow = 0;
        [SerializeField]
        private string name = "defaut name";
        public float power = .5f;
        public float powerUpgrade = .5f;

        /// <summary>
        /// Returns the translated text when a selector is assigned. The setter writes only the
        /// plain name, which is ignored while a selector exists.
        /// </summary>
        public string NameMechanims
        {
            get
            {
                if (translatableNameMechanims != null)
                {
                    return translatableNameMechanims.GetText();
                }
                else
                {
                    return name;
                }
            }
            set
            {
                name = value;
            }
        }

        public RectTransform Root
        {
            get
            {
                return content.root;
            }
            set
            {
                content.root = value;
            }
        }

        public Button button
        {
            get
            {
                return content.button;
            }
        }

        public bool enableImageAvailable
        {
            get
            {
                return content.enableAvailable;
            }
            set
            {
                content.enableAvailable = value;
            }
        }

        public bool locked
        {
            get
            {
                return UIMechanismShop.i.mechanismOption.GetMechanismByTypeBehaviour(typeMechanism).locked;
            }
        }

        public int Cost
        {
            get
            {
                return UIMechanismShop.i.mechanismOption.GetMechanismByTypeBehaviour(typeMechanism).CostCandys;
            }
        }

        public Sprite icon
        {
            get
            {
                return BuilderFromResources.LoadSpriteByType(typeMechanism);
            }
        }

        /// <summary>
        /// Uses the same choice as the power bar: powerUpgrade from upgrade level 1 onward.
        /// </summary>
        public float Power
        {
            get
            {
                int upgradeLevel = GameDataManager.GetPlayerProgress().GetUpgradeMechanism(typeMechanism);
                bool upgrade = upgradeLevel >= 1;
                return upgrade ? powerUpgrade : power;
            }
        }

        public Color Color
        {
            set
            {
                content.Color = value;
            }
        }

        /// <summary>
        /// The button shows its upgrade mark as reached from level 1 onward, and shows it at all
        /// only for owned mechanisms.
        /// </summary>
        public void UpdateUI()
        {
            int upgradeLevel = GameDataManager.GetPlayerProgress().GetUpgradeMechanism(typeMechanism);
            bool upgrade = upgradeLevel >= 1;
            content.SetEnableUpgrade(upgrade);
            bool exist = GameDataManager.GetPlayerProgress().CheackExistMechanism(typeMechanism);
            content.SetVisableUpgrade(exist);
        }

        public void OnSuccessPurchase()
        {
            GameDataManager.AddAvilableMechanism(typeMechanism);
        }

        /// <summary>
        /// Always sets the level to exactly 1 and saves the progress straight away.
        /// </summary>
        public void OnSuccessUpgrade()
        {
            GameDataManager.GetPlayerProgress().SetUpgradeMechanism(typeMechanism, 1);
            GameDataManager.SaveUserData();
        }
    }

    /// <summary>
    /// One tab of the shop: its toggle, its snapping scroll, its item list and the parent that
    /// holds the item buttons.
    /// </summary>
    [System.Serializable]
    public class SectionData
    {
        public int indexSelectedContent;
        public List<ContentDataGameStore> contentData;
        public ScrollRectSnap scroll;
        public Toggle toggle;
        public GameObject objectActiveOnlySectionActive;
        public RectTransform parentButtonsGroup;
        public string name = "SectionData";

        /// <summary>
        /// Throws when the list is empty; the shop's currentContent checks Count before calling it.
        /// </summary>
        public ContentDataGameStore currentContent
        {
            get
            {
                return contentData[indexSelectedContent];
            }
        }

        public void UpdateInteractible()
        {
            toggle.interactable = ChekAvailableSelect();
        }

        public bool ChekAvailableSelect()
        {
            return contentData.Count > 0;
        }

        public void SelectContent(int index)
        {
            scroll.SelectContent(index);
        }

        public void SetActive(bool isActive)
        {
            objectActiveOnlySectionActive.SetActive(isActive);
        }

        /// <summary>
        /// OrderBy is a stable ascending sort. Example: costs [300, 100, -1] become [-1, 100, 300],
        /// so items that are not for sale come first.
        /// </summary>
        public void SortContentsByCost()
        {
            contentData = contentData.OrderBy(a => a.Cost).ToList();
            // Detaching every button first and then re-attaching them appends each one as the last
            // child, so the sibling order ends up matching the sorted list.
            foreach (ContentDataGameStore content in contentData)
            {
                content.Root.SetParent(null, true);
            }
            foreach (ContentDataGameStore content in contentData)
            {
                content.Root.SetParent(parentButtonsGroup);
                content.Root.localPosition = Vector3.zero;
            }
        }
    }

    #region Tutorial Controller

    /// <summary>
    /// Set in Awake; the static tutorial methods and ContentDataGameStore depend on it.
    /// </summary>
    private static UIMechanismShop i = null;

    /// <summary>
    /// Saves the callback, selects index 0 of the current section, locks the window and dims
    /// everything except the first item of section 0, the buy button, objectsTutor9 and ingoreList.
    /// Tutor9_Revert undoes all of this.
    /// </summary>
    public static void Tutor9_Mod(GameObject[] ingoreList, System.Action callBack)
    {
        tutorCallBack = callBack;
        i.ChangeSelectionContent(0);
        i.Interactable = false;
        i.sectionData[0].scroll.enabled = false;

        // Has to come after Interactable = false, which would otherwise leave the buy button
        // disabled.
        i.buttonBuySelectionContent.interactable = true;
        // Added next to the TryBuySelectionContent listener from OnEnable, so a click both buys
        // and reports to the tutorial.
        i.buttonBuySelectionContent.onClick.AddListener(OnClickButtonBuy);

        effect = new GUIColorEffect();
        List<GameObject> listModGameObject = new List<GameObject>();
        i.sectionData[0].scroll.horizontalNormalizedPosition = 0;
        listModGameObject.Add(i.sectionData[0].contentData[0].content.image.gameObject);
        listModGameObject.Add(i.sectionData[0].contentData[0].content.imageAvailable.gameObject);
        listModGameObject.Add(i.sectionData[0].contentData[0].content.button.gameObject);
        listModGameObject.Add(i.buttonBuySelectionContent.gameObject);
        listModGameObject.AddRange(i.objectsTutor9);
        listModGameObject.AddRange(ingoreList);
        effect.ApplyModColor(listModGameObject.ToArray());
    }

    /// <summary>
    /// Runs the callback stored by the last Tutor*_Mod call.
    /// </summary>
    private static void OnClickButtonBuy()
    {
        tutorCallBack.Invoke();
    }

    public static void Tutor9_Revert()
    {
        i.buttonBuySelectionContent.onClick.RemoveListener(OnClickButtonBuy);

        i.Interactable = true;
        i.sectionData[0].scroll.enabled = true;
        effect.RevertModColor();
        // Interactable = true enabled the buy button whatever the balance, so its state is
        // computed again.
        i.UpdateInteractableButtonBuy(GameDataManager.CountCandys);
    }

    /// <summary>
    /// Like Tutor9_Mod, but it targets the first owned mechanism still at upgrade level 0 that is
    /// unlocked and whose upgrade cost fits the current balance. It also keeps the upgrade icon and
    /// toggle undimmed.
    /// </summary>
    public static void Tutor17_Mod(GameObject[] ingoreList, System.Action callBack)
    {
        tutorCallBack = callBack;
        // First throws InvalidOperationException when no owned mechanism meets all three
        // conditions.
        selectionContent = GameDataManager.GetPlayerProgress().mechanisms.First(a => a.upgrade == 0 && GameDataManager.GetMechanismByTypeBehaviour(a.type).locked == false &&
                                                     GameDataManager.GetMechanismByTypeBehaviour(a.type).costCandysUpgrade <= GameDataManager.CountCandys).type;
        // Sets only the indices; UpdateSelect then scrolls to the item without switching the
        // visible section or refreshing the panel.
        i.ConvertTypeMechanismToIndexes();
        i.UpdateSelect();
        var current = i.currentContent;

        i.Interactable = false;

        i.buttonBuySelectionContent.interactable = true;
        i.sectionData[i.lastIndexSelectionSection].scroll.enabled = false;
        i.buttonBuySelectionContent.onClick.AddListener(OnClickButtonBuy);
        
        List<GameObject> listModGameObject = new List<GameObject>();
        i.sectionData[i.lastIndexSelectionSection].scroll.horizontalNormalizedPosition = 0;
        listModGameObject.Add(current.content.image.gameObject);
        listModGameObject.Add(current.content.imageAvailable.gameObject);
        listModGameObject.Add(current.content.button.gameObject);
        listModGameObject.Add(i.buttonBuySelectionContent.gameObject);
        listModGameObject.Add(i.iconUpgrade);
        listModGameObject.Add(i.toogleUpgrade.gameObject);
        listModGameObject.AddRange(i.objectsTutor17);
        listModGameObject.AddRange(ingoreList);
        effect = new GUIColorEffect();
        effect.ApplyModColor(listModGameObject.ToArray());
        
    }

    public static void Tutor17_Revert()
    {
        i.sectionData[i.lastIndexSelectionSection].scroll.enabled = true;
        i.buttonBuySelectionContent.onClick.RemoveListener(OnClickButtonBuy);
        i.Interactable = true;
        effect.RevertModColor();
        // Interactable = true enabled the buy button whatever the balance, so its state is
        // computed again.
        i.UpdateInteractableButtonBuy(GameDataManager.CountCandys);
    }
    #endregion
    
    /// <summary>
    /// Raised with the mechanism's type only for a first purchase, never for an upgrade.
    /// </summary>
    public static event System.Action<TypeBehaviourMechanism> OnPurchaseMechanism;
}
