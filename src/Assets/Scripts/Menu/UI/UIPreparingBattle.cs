/*
 * Builds one toggle per available mechanism and keeps the toggled mechanism types in
 * GameDataManager.SelectionTypesMechanisms. The shop and play buttons hand off to LevelLoader. The
 * static tutorial methods act through the instance stored in Awake. Each Tutor*_Mod call disables
 * some buttons, hooks the stored callback to the one control the step allows, and darkens the rest
 * through a GUIColorEffect. The matching RevertMod call unhooks the callback and restores colors.
 * Mod and RevertMod calls must pair up, because only one callback and one effect are kept at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Экран подготовки к бою: выбор механизмов игрока на бой, переход в магазин механизмов и запуск боя
/// </summary>
public class UIPreparingBattle : MonoBehaviour
{
    [SerializeField]
    private Button buttonShop;

    [SerializeField]
    private Button buttonPlay;

    /// <summary>
    /// Префаб переключателя одного механизма игрока
    /// </summary>
    [SerializeField]
    private Toggle prefabToggleMechanism;

    [SerializeField]
    private Transform parentToggles;

    private List<Toggle> toggles = new List<Toggle>();
    private List<TypeBehaviourMechanism> selectionMechanisms = new List<TypeBehaviourMechanism>();

    /// <summary>
    /// The last instance that ran Awake. Every static tutorial method dereferences it, so this
    /// screen must be loaded first.
    /// </summary>
    private static UIPreparingBattle i;
    private static GUIColorEffect effect;
    /// <summary>
    /// Shared by all tutorial steps. Each new Mod call replaces the previous step's callback.
    /// </summary>
    private static Action tutorCallBack;

    private void Awake()
    {
        i = this;
        buttonShop.onClick.AddListener(OnClickShop);
        buttonPlay.onClick.AddListener(OnClickPlay);
        // Toggles follow the order of the available mechanism list, so toggles[0] is the first
        // available mechanism, which step 10 relies on.
        foreach (TypeBehaviourMechanism type in GameDataManager.GetAvilableMechanism())
        {
            Toggle toggle = Instantiate(prefabToggleMechanism, parentToggles);
            toggle.image.sprite = BuilderFromResources.LoadSpriteByType(type);
            // The lambda captures this iteration's type, so each toggle reports its own mechanism.
            toggle.onValueChanged.AddListener(isOn => OnChangeToggleMechanism(type, isOn));
            toggles.Add(toggle);
        }
    }

    private void OnChangeToggleMechanism(TypeBehaviourMechanism type, bool isOn)
    {
        if (isOn)
        {
            // The list keeps the order in which toggles were turned on. Remove drops the first
            // matching entry.
            selectionMechanisms.Add(type);
        }
        else
        {
            selectionMechanisms.Remove(type);
        }
        // Written on every change, so the stored selection matches the toggles even before play is
        // pressed.
        GameDataManager.SelectionTypesMechanisms = selectionMechanisms.ToArray();
    }

    private void OnClickShop()
    {
        LevelLoader.LoadShopUnlocks();
    }

    private void OnClickPlay()
    {
        // Written again right before loading, so the battle gets the latest selection.
        GameDataManager.SelectionTypesMechanisms = selectionMechanisms.ToArray();
        LevelLoader.LoadSelectedBattle();
    }

    #region Tutorial Controller

    private static void ApplyMod(IEnumerable<GameObject> notDarkened, GameObject[] ingoreList)
    {
        // A new effect replaces the stored one, so only the latest applied effect can be reverted.
        effect = new GUIColorEffect();
        // The step's allowed controls and the caller's ignore list are passed together as one
        // array of objects to exclude from darkening.
        effect.ApplyModColor(notDarkened.Concat(ingoreList).ToArray());
    }

    private static void RevertMod()
    {
        if (effect != null)
        {
            // Does nothing if no step has applied an effect yet.
            effect.RevertModColor();
        }
    }

    private static void OnTutorAction()
    {
        tutorCallBack.Invoke();
    }

    private static void OnTutorSelectMechanism(bool isOn)
    {
        if (isOn)
        {
            // Only turning the toggle on finishes the step. Turning it off is ignored.
            tutorCallBack.Invoke();
        }
    }

    /// <summary>
    /// Обучение 8: затемнено все, кроме кнопки магазина
    /// </summary>
    public static void Tutor8_Mod(GameObject[] ingoreList, Action callBack)
    {
        tutorCallBack = callBack;
        i.buttonPlay.interactable = false;
        // Added next to the normal shop listener, so one click both reports the step and loads the
        // shop.
        i.buttonShop.onClick.AddListener(OnTutorAction);
        ApplyMod(new[] { i.buttonShop.gameObject }, ingoreList);
    }

    public static void Tutor8_RevertMod()
    {
        i.buttonPlay.interactable = true;
        i.buttonShop.onClick.RemoveListener(OnTutorAction);
        RevertMod();
    }

    /// <summary>
    /// Обучение 10: затемнено все, кроме первого механизма, выбор которого завершает шаг
    /// </summary>
    public static void Tutor10_Mod(GameObject[] ingoreList, Action callBack)
    {
        tutorCallBack = callBack;
        i.buttonPlay.interactable = false;
        i.buttonShop.interactable = false;
        // Needs at least one toggle. With no available mechanisms, indexing toggles[0] throws.
        i.toggles[0].onValueChanged.AddListener(OnTutorSelectMechanism);
        ApplyMod(new[] { i.toggles[0].gameObject }, ingoreList);
    }

    /// <summary>
    /// Обучение 10.1: затемнено все, кроме кнопки запуска боя
    /// </summary>
    public static void Tutor10_1_Mod(GameObject[] ingoreList, Action callBack)
    {
        tutorCallBack = callBack;
        i.buttonPlay.interactable = true;
        i.buttonShop.interactable = false;
        // The normal play listener stays attached, so the click also saves the selection and
        // starts the battle.
        i.buttonPlay.onClick.AddListener(OnTutorAction);
        ApplyMod(new[] { i.buttonPlay.gameObject }, ingoreList);
    }

    public static void Tutor10_RevertMod()
    {
        // One revert serves both step 10 and step 10.1, so it removes both hooks and re-enables
        // both buttons.
        i.toggles[0].onValueChanged.RemoveListener(OnTutorSelectMechanism);
        i.buttonPlay.onClick.RemoveListener(OnTutorAction);
        i.buttonPlay.interactable = true;
        i.buttonShop.interactable = true;
        RevertMod();
    }

    /// <summary>
    /// Обучение 16: информация об улучшении, затемнено все, кроме механизмов игрока
    /// </summary>
    public static void Tutor16_Mod(GameObject[] ingoreList)
    {
        i.buttonPlay.interactable = false;
        i.buttonShop.interactable = false;
        // Every mechanism toggle stays undarkened, but no callback is set. This step ends only
        // when the caller invokes Tutor16_RevertMod.
        ApplyMod(i.toggles.Select(a => a.gameObject), ingoreList);
    }

    public static void Tutor16_RevertMod()
    {
        i.buttonPlay.interactable = true;
        i.buttonShop.interactable = true;
        RevertMod();
    }

    #endregion
}
