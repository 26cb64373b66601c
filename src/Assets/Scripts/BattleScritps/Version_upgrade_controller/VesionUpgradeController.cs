/*
 * Compares the app version saved in PlayerPrefs with ApplicationConfigs.version on Start and
 * raises onChangeAppVersion for each one-step upgrade, or once with -1 on first launch. It then
 * stores the current version. The event is static and raised only during this Start, so
 * subscribers must register before it runs.
 */
using UnityEngine;

public class VesionUpgradeController : MonoBehaviour {
    const string keySaveVersion = "KeySaveAppVersion";

    public static event System.Action<int,int> onChangeAppVersion;


    private void Start() {
        CheackChangeVersion();
    }

    private void CheackChangeVersion() {

        bool isValidEnter = CheackPresencePreviewVersion();
        if(isValidEnter) {
            int previewVersion = GetPreviewAppVersion();
            int curentVersion = ApplicationConfigs.version;

            if(previewVersion < curentVersion) {
                // Example: saved 2 and current 5 raise (2,3), (3,4) and (4,5), so each subscriber
                // can migrate one step at a time.
                for(int i = previewVersion; i < curentVersion; i++ ) {
                    if(onChangeAppVersion != null) {
                        onChangeAppVersion(i , i + 1);
                    }

                }
            } else if(previewVersion == curentVersion ) {
                Debug.Log("версия осталась таже что и на последнем запуске");

            } else {
                Debug.LogWarning("Внимание! Предыдущая версия выше текущей");
            }
        } else {
            Debug.Log("это первый запуск приложения, преобразование версий не нужно");
            if(onChangeAppVersion != null) {
                onChangeAppVersion(-1, ApplicationConfigs.version);
            }

        }

        // Saved on every path, including a downgrade, so the next launch compares against this
        // build's version.
        Save();
    }

    private void Save() {
        PlayerPrefs.SetInt(keySaveVersion, ApplicationConfigs.version);
    }

    private int GetPreviewAppVersion() {
        return PlayerPrefs.GetInt(keySaveVersion);
    }

    private bool CheackPresencePreviewVersion() {
        return PlayerPrefs.HasKey(keySaveVersion);
    }
}
