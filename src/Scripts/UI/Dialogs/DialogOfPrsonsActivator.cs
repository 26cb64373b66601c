/*
 * Waits timeDeley seconds, then either makes a story dialog replace the battle's after-victory
 * action or destroys itself if the dialog with this id was already shown. When the dialog window
 * closes, the game is unpaused, the battle UI returns, the dialog is recorded as shown, the
 * original after-victory action runs and this object is destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DialogOfPrsonsActivator : MonoBehaviour
{
    [SerializeField] private byte id;
    [SerializeField] private float timeDeley = 5f;
    [SerializeField] private string pathToDialogs = "DialogsOfStory";

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(timeDeley);
        if (!GameDataManager.CheackFactShownStoryDialog(id))
        {
            BattleControllerBase.i.OverrideActionAfterVictory(this.ShowDialog);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void ShowDialog()
    {
        UIBattle.i.visableUI = false;
        PauseManager.IsPaused = true;
        var window = UIWindowDialog.OpenDialog<UIDialogOfPersons>(OnCloseWindow);
        DialogOptions dialogOptions = Resources.Load<DialogOptions>(pathToDialogs);
        window.Init(dialogOptions);
    }

    private void OnCloseWindow()
    {
        PauseManager.IsPaused = false;
        UIBattle.i.visableUI = true;
        GameDataManager.SetFactShowStoryDialog(id);
        BattleControllerBase.i.originActionAfterVictory();
        Destroy(gameObject);
    }
}
