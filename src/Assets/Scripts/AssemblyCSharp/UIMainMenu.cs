/*
 * Main menu window. The play button sends the player either to a battle or to the level map,
 * depending on a tutorial check. The settings button opens the options dialog while the menu is
 * disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenu : UIWindowDialog
{
    /// <summary>
    /// Button to start the game
    /// </summary>
    [SerializeField] Button buttonPlay;

    /// <summary>
    /// Buttom to start shop
    /// </summary>
    [SerializeField] Button buttonShop;

    /// <summary>
    /// Кнопка открытия настроек
    /// </summary>
    [SerializeField] Button buttonOpenSetting;

    /// <summary>
    /// Ссылка для магазина
    /// </summary>
    [SerializeField] string urlShop;

    protected override void Awake()
    {
        base.Awake();

        buttonPlay.onClick.AddListener(OnClickPlay);
        buttonOpenSetting.onClick.AddListener(OnClickSetting);
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(ProgrammPlayAnim());
    }

    IEnumerator ProgrammPlayAnim()
    {
        yield return new WaitForSeconds(0.8f);
    }

    void OnClickShop()
    {
    }

    void OnClickPlay()
    {
        LaunchGameProcess();
    }

    /// <summary>
    /// Static so it can be called from outside the menu. When CheckFactNotCompleteBasicTutorial
    /// returns true the selected battle loads, otherwise the level map loads.
    /// </summary>
    public static void LaunchGameProcess()
    {
        if (GameDataManager.CheckFactNotCompleteBasicTutorial())
            LevelLoader.LoadSelectedBattle();
        else
            LevelLoader.LoadLevelsMap();
    }

    static void OnCloseComics()
    {
        LevelLoader.LoadSelectedBattle();
    }

    void OnClickSetting()
    {
        // The menu is disabled before the options dialog opens and is re-enabled by
        // OnCloseSetting, which is passed to the dialog as its callback.
        Interactable = false;
        OpenDialog<UIWindowOptions>(OnCloseSetting);
    }

    void OnCloseSetting()
    {
        Interactable = true;
    }
}
