/*
 * ScriptableObject that owns the player's progress and stores it as XML in PlayerPrefs under one
 * key. TryLoad loads when the key exists; otherwise it copies the defaults, sets the best language
 * and saves. The reset, tutorial and location-unlock methods change playerProgress and save right
 * away. Every access to xmlSaver creates a fresh saver for the same key.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "UserSavesManeger", menuName = "SettingFiles/UserSavesManeger")]
public class UserSavesManeger : ScriptableObject {
    public PlayerProgress playerProgress;
    [SerializeField] PlayerProgress defautPlayerProgress;



    const string keySave = "KeySavePlayerData";


    private static XMLSaverToPlayerPrefs<PlayerProgress> xmlSaver {
        get {
            return new XMLSaverToPlayerPrefs<PlayerProgress>(keySave);
        }
    }


    private void InitDefautValues() {
        // Runs on the current progress before RevertToDefautValues replaces it with a copy of the
        // defaults.
        playerProgress.InitDefautValueEndSave();

        RevertToDefautValues();
        playerProgress.SetLanguage(LocalizationFacade.GetBestLanguage());
    }

    [ContextMenu("RevertToDefautValues")]
    public void RevertToDefautValues() {
        playerProgress = defautPlayerProgress.CopyMe();
        playerProgress.SetLanguage(LocalizationFacade.GetBestLanguage());
        Save();
    }

    [ContextMenu("Execute all tutors")]
    public void Execute_all_tutors() {
        playerProgress.SetFactCompleteBasicTutorial();
        playerProgress.SetFactCompleteBasicTutorial();

        // Marks tutorial indices 0 through 19 as complete.
        var list = Enumerable.Range(0, 20);
        for(int i = 0; i < list.Count(); i++) {
            playerProgress.SetFactCompleteTutorial(list.ElementAt(i));
        }
        Save();
    }

    [ContextMenu("ResetSaves")]
    public void ResetSaves() {
        // Unlike RevertToDefautValues, keeps the language the player already chose.
        var lang = playerProgress.language;
        playerProgress = defautPlayerProgress.CopyMe();
        playerProgress.SetLanguage(lang);
        Save();
    }

    [ContextMenu("Test upgrade to 1 version")]
    public void TestUpgradeTo1Version() {
       
        // Runs the format upgrade as if no prior version existed (-1), without saving.
        playerProgress.UpgradeFormatData(-1, 1);
    }

    public bool CheakExistSave() {
        return PlayerPrefs.HasKey(keySave);
    }



    [ContextMenu("Load")]
    public void TryLoad() {
        if(PlayerPrefs.HasKey(keySave)) {
            Load();
        } else {
            Debug.Log("Сохранений не найдено, создано новое сохранение с дефолтными значениями");
            InitDefautValues();
        }
    }

    public void Load() {

        // Replaces the whole progress object with the loaded one; nothing is saved here.
        playerProgress = xmlSaver.Load();
    }

    [ContextMenu("Save")]
    public void Save() {
        xmlSaver.Save(playerProgress);
    }

    internal void OpenLockLocation(TypeLocation type) {
        // Saves immediately so the unlock persists.
        playerProgress.OpenLockLocation(type);
        Save();
    }
}
