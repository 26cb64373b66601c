/*
 * Routes scene changes and classifies the active scene by name or build index. Build index 0 is
 * not a battle, and battle scenes follow it in location order; dictCountPreviousLevels gives each
 * location's offset among the battles. Every load goes through LoadAsyncProgramm. It records where
 * to return to, sets isChangeActiveScene and opens a UILevelLoader dialog that is kept across
 * loads. When the dialog has finished showing, the scene loads. When it has finished hiding, the
 * flag clears, the pause is lifted and OnCompleteEnterToLevel fires. indexSelectedLocation is set
 * by LoadSetupForBattleLevel or by GameDataManager's new-location event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class LevelLoader {
  #region Constants names
  private const string nameLevelMap = "LevelMapNew";
  private const string nameMainMenu = "MainMenu";
  private const string nameEndScene = "FinalScene";
  private const string nameDemoBattle = "battle room demo";
  private const string nameMetaGameLocation = "MetaGameLocation";
  private const string nameShopUnlocks = "ShopUnlocks";
  private const string nameSetupForBattle = "SetupForBattle";
  private const string nameLocation_5 = "5 Castle";
  private const string nameLocation_6 = "6 Caves";
  #endregion
  public const int countNotBattleLevels = 1;
  public const int countBAttleLevels = 6;
  public static event Action OnCompleteEnterToLevel;
  public static Dictionary<TypeLocation, int> dictCountBattleLevels = new Dictionary<TypeLocation, int>() {
    { TypeLocation.PentHouse, 1 },
    { TypeLocation.Forest, 1 },
    { TypeLocation.IceCanvas, 1 },
    { TypeLocation.Town, 1 },
    { TypeLocation.Castle, 1 },
    { TypeLocation.Caves, 1 },
  };
  private static UILevelLoader uiLevelLoader;
  /// <summary>
  /// Each value is the number of battle levels before that location, so with one level each, Town's
  /// battles start at battle index 3, which is build index 4.
  /// </summary>
  private static Dictionary<TypeLocation, int> dictCountPreviousLevels = new Dictionary<TypeLocation, int>() {
    { TypeLocation.PentHouse, 0 },
    { TypeLocation.Forest, 1 },
    { TypeLocation.IceCanvas, 2 },
    { TypeLocation.Town, 3 },
    { TypeLocation.Castle, 4 },
    { TypeLocation.Caves, 5 }
    ,
  };
  public static int indexSelectedLocation = 0;
  public static bool previousIsBattleLevel;
  #region Level Types

  private static int buildIndexSelectedLevel {
    get {
      // With one level per location, location 2 maps to build index 3.
      return indexSelectedLocation + 1;
    }
  }

  public static int buildIndexLoadedScene {
    get {
      return SceneManager.GetActiveScene().buildIndex;
    }
  }
  public static string loadedSceneName {
    get {
      return SceneManager.GetActiveScene().name;
    }
  }
  public static TypeLocation currentTypeLocation {
    get {
      return GetTypeLocationFromIndexLevel(currentBattleLevel);
    }
  }

  public static bool isLevelMap {
    get {
      return loadedSceneName == nameLevelMap;
    }
  }

  public static bool isMainMenu {
    get {
      return loadedSceneName == nameMainMenu;
    }
  }

  public static bool isBattleLevel {
    get {
      string scName = SceneManager.GetActiveScene().name;
      // Build indices 1 to 4 count as battles by index, and the fifth and sixth locations count by
      // scene name.
      return ((buildIndexLoadedScene >= 1) && (buildIndexLoadedScene < 5)) || scName == nameLocation_5 || scName == nameLocation_6;
    }
  }

  public static bool isDemoBattleLevel {
    get {
      return loadedSceneName == nameDemoBattle;
    }
  }

  public static bool isUnknowLevel {
    get {
      string pathLoadedScene = SceneManager.GetActiveScene().path;
      // Compares the active scene's path against the paths of the scenes that SceneManager
      // reports.
      string[] allScenesPath = SceneManager.GetAllScenes().Select((a)=>a.path).ToArray();
      bool isUnknow = allScenesPath.Contains(pathLoadedScene) == false;
      return isUnknow;
    }
  }
  public static bool isMetaGameLocation {
    get {
      return loadedSceneName == nameMetaGameLocation;
    }
  }
  public static bool isShopUnlocks {
    get {
      return loadedSceneName == nameShopUnlocks;
    }
  }
  public static bool isSetupForBattle {
    get {
      return loadedSceneName == nameSetupForBattle;
    }
  }
  #endregion

  private static int currentBattleLevel {
    get {      
      int buildIndex = (buildIndexLoadedScene - 1);
      // Out-of-range values become 0. For example, the main menu at build index 0 gives -1, which
      // is reported as battle 0.
      return (buildIndex > indexLastBattleLevel) || (buildIndex < 0) ? 0 : buildIndex;
    }
  }
  public static int currentBattleLevelOnLocation {
    get {
      // The offset comes from the active scene's location, but the upper bound comes from
      // GameDataManager's last playing location. For example, Town at build index 4 gives battle 3
      // minus offset 3, which is 0.
      int buildIndex = currentBattleLevel - dictCountPreviousLevels[currentTypeLocation];
      return (buildIndex > indexLastLevelOnLocation) || (buildIndex < 0) ? 0 : buildIndex;
    }
  }
  private static int indexLastBattleLevel {
    get {
      // With six locations of one level each, this is 6 - 1 = 5.
      return dictCountBattleLevels.Values.Sum() - 1;
    }
  }
  public static int indexLastLevelOnLocation {
    get {
      // For Castle with one level, this gives 1 - 1 + 4 = 4.
      return dictCountBattleLevels[GameDataManager.TypeLastPlayningLocation] - 1 + dictCountPreviousLevels[GameDataManager.TypeLastPlayningLocation];
    }
  }
  /// <summary>
  /// (buildIndex>=1)&&(buildIndex<7)
  /// </summary>
  /// <param name="buildIndex"></param>
  /// <returns></returns>
  private static bool CheckIndexIsBAttle(int buildIndex) {
    return (buildIndex >= 1) && (buildIndex < 7);
  }
  private static TypeLocation GetTypeLocationFromIndexLevel(int index) {
    // Takes the last entry, in enumeration order, whose offset is at most the index. For example,
    // index 3 matches PentHouse through Town and yields Town. Last throws if no entry matches.
    return dictCountPreviousLevels.Last((a) => index >= a.Value).Key;
  }
  private static void OnOpenNewLocation(TypeLocation type) {
    // Stores the enum's numeric value as the selected location.
    indexSelectedLocation = (int)type;
  }
  public static int indexPreviousScene = 0;
  private static string namePreviousScene = string.Empty;
  /// <summary>
  /// Runs once, the first time the class is used, so the subscription is never repeated.
  /// </summary>
  static LevelLoader() {
    GameDataManager.OnOpenNewLocation += OnOpenNewLocation;
  }
  private static void TryLoadBattle(int number) {
    // A negative number falls back to the first PentHouse battle. A number past the last battle's
    // build index, 7 with six battles, loads the end scene instead.
    if (number < 0) {
      Debug.LogWarning("такого уровня не существует");
      LoadBattle(0, TypeLocation.PentHouse);
    }
    else if (number > (indexLastBattleLevel + 1)) {
      Debug.Log("попытка загрузить уровень выше последнего, соответственно загружаем конечный уровень");
      Load(nameEndScene);
    }
    else {
      Load(number);
    }
  }
  private static void Load(int number) {
    LoadAsyncProgramm(() => SceneManager.LoadScene(number));
  }
  private static void Load(string name) {
    LoadAsyncProgramm(() => SceneManager.LoadScene(name));
  }
  public static bool isChangeActiveScene;
  private static void LoadAsyncProgramm(Action loadSceneMetod) {
    isChangeActiveScene = true;
    // When leaving a battle scene (build index 1 to 6), going back returns to the setup scene.
    // Otherwise it returns to the current build index.
    if (CheckIndexIsBAttle(buildIndexLoadedScene))
    {
      namePreviousScene = nameSetupForBattle;
    }
    else
    {
      namePreviousScene = string.Empty;
      indexPreviousScene = buildIndexLoadedScene;
    }
    int loadedSceneBuildIndex = buildIndexLoadedScene;
    previousIsBattleLevel = isBattleLevel;

    uiLevelLoader = UIWindowDialog.OpenDialog<UILevelLoader>(() => OnStartHide(loadSceneMetod));
    uiLevelLoader.OnCompleteHide += () => OnCompleteHide(loadSceneMetod);
    // Keeps the dialog alive through the scene change so it can play its hide animation in the new
    // scene.
    UnityEngine.Object.DontDestroyOnLoad(uiLevelLoader.gameObject);
    // The load is deferred until the dialog has finished showing, so the switch happens behind it.
    uiLevelLoader.OnCompleteShow = () => {
      loadSceneMetod.Invoke();
    };
  }
  static void OnStartHide(Action loadSceneMetod) {

  }
  static void OnCompleteHide(Action loadSceneMetod) {
    uiLevelLoader.OnCompleteHide -= () => OnCompleteHide(loadSceneMetod);
    isChangeActiveScene = false;
    OnCompleteEnterToLocation();
  }

  private static void OnCompleteLoading() {
    PauseManager.IsPaused = true;
  }
  private static void OnCompleteEnterToLocation() {
    PauseManager.IsPaused = false;
    if (OnCompleteEnterToLevel != null)
      OnCompleteEnterToLevel();
    Debug.Log("OnCompleteEnterToLocation");
  }
  private static void LoadBattle(int number, TypeLocation typeLocation = TypeLocation.PentHouse) {
    // Converts a level within a location into a build index: level 0 of Castle gives 0 + 1 + 4 =
    // 5.
    TryLoadBattle(number + 1 + dictCountPreviousLevels[typeLocation]);
  }
  public static void LoadNextBattleLevel() {
    // While this check returns true, the setup scene is skipped and the selected battle loads
    // directly.
    if (GameDataManager.CheckFactNotCompleteBasicTutorial()) {
      LoadSelectedBattle();
    }
    else {
      LoadSetupForBattleLevel(indexSelectedLocation);
    }
  }
  public static void ReloadCurrentScene() {
    Load(buildIndexLoadedScene);
  }
  public static void LoadLevelsMap() {
    Load(nameLevelMap);
  }
  public static void LoadMenu() {
    Load(nameMainMenu);
  }
  public static void LoadMetaGameLocation() {
    Load(nameMetaGameLocation);
  }
  public static void LoadCurrentBattleLevel() {
  }
  public static void LoadShopUnlocks() {
    Load(nameShopUnlocks);
  }
  public static void LoadPreviousLevel() {
    // An empty name means going back by build index. Otherwise it loads the recorded setup scene
    // by name.
    if (namePreviousScene == string.Empty)
      Load(indexPreviousScene);
    else
      Load(namePreviousScene);
  }

  public static void LoadSetupForBattleLevel(int indexLevel) {
    indexSelectedLocation = indexLevel;   
    Load(nameSetupForBattle);
  }
  public static void ReloadSetupForBattleLevel() {
    if (GameDataManager.CheckFactNotCompleteBasicTutorial()) {
      LoadSelectedBattle();
    }
    else {
      LoadSetupForBattleLevel(indexSelectedLocation);
    }
  }
  public static void LoadSelectedBattle() {
    // Loads by build index directly, without the range checks that TryLoadBattle applies.
    Load(buildIndexSelectedLevel);
  }
}
