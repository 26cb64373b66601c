/*
 * Pause menu for a battle. On creation it caches mechanism data from the scene and wires four
 * buttons. Continue and restart close it through StartHideWindow, which returns the battle
 * controls and lifts the pause. Exit loads the menu and destroys the window outright.
 */
using UnityEngine;
using UnityEngine.UI;
using Torvalio.Localization;

/// <summary>
/// Окно меню паузы игры
/// </summary>
public class UIBattleMenu : UIWindowDialog
{
    public Button buttonContinue;
    public Button buttonRestart;
    public Button buttonExit;
    public Button buttonSetting;

    protected override void Awake()
    {
        base.Awake();
        GameDataManager.WriteCacheMechanismInfoFromScene();

        buttonContinue.onClick.AddListener(OnClickContinue);
        buttonRestart.onClick.AddListener(OnClickRestart);
        buttonExit.onClick.AddListener(OnClickExit);
        buttonSetting.onClick.AddListener(OnClickSetting);
    }

    protected override void StartHideWindow()
    {
        base.StartHideWindow();
        // Hiding undoes the pause state the menu relies on: battle functionality is switched back
        // on and the pause flag is cleared.
        BattleFunctionalGroups.ChangeActiveFunctional(TypeBattleFunctional.Battle, 0f);
        PauseManager.IsPaused = false;
    }

    private void OnClickContinue()
    {
        Debug.Log("OnClickContinue");
        StartHideWindow();
    }

    void OnClickRestart()
    {
        Debug.Log("OnClickRestart");
        LevelLoader.ReloadSetupForBattleLevel();
        StartHideWindow();
    }

    void OnClickExit()
    {
        Debug.Log("OnClickExit");
        LevelLoader.LoadMenu();
        // Destroys the window directly, so StartHideWindow and its unpause step do not run on this
        // path.
        Destroy(gameObject);
    }

    void OnClickSetting()
    {
        OpenDialog<UIWindowOptions>(OnCloseWindowSetting);
        // The menu stays disabled and hidden while options are open. OnCloseWindowSetting, handed
        // to the dialog as its callback, restores both.
        Interactable = false;
        visable = false;
    }

    void OnCloseWindowSetting()
    {
        Interactable = true;
        visable = true;
    }
}
