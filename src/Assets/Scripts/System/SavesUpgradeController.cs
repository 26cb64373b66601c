/*
 * Subscribes to VesionUpgradeController.onChangeAppVersion in Awake and unsubscribes in OnDestroy.
 * When the previous version is -1 and a save exists, it forwards both versions to the saved
 * PlayerProgress.UpgradeFormatData. That method acts only on a change from -1 to 1.
 */
using UnityEngine;

/// <summary>
/// Контроллер апгрейда файлов сохлений
/// </summary>
public class SavesUpgradeController : MonoBehaviour
{
    void Awake()
    {
        VesionUpgradeController.onChangeAppVersion += VersionUpgradeController_onChangeAppVersion;
    }

    public void OnDestroy()
    {
        VesionUpgradeController.onChangeAppVersion -= VersionUpgradeController_onChangeAppVersion;
    }

    private void VersionUpgradeController_onChangeAppVersion(int previewVersion, int currentVersion)
    {
        Debug.Log("Версия изменилась c " + previewVersion + " на " + currentVersion);
        if (previewVersion == -1)
        {
            var balansOptions = GameDataManager.GetBalanceOptions();
            if (balansOptions.userSavesManeger.CheakExistSave())
            {
                balansOptions.userSavesManeger.playerProgress.UpgradeFormatData(previewVersion, currentVersion);
            }
        }
    }
}
