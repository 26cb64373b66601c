/*
 * Keeps a game clock that stops while paused. Update sets TimeOfGame to Time.time minus the total
 * paused time, or freezes it at the moment the pause began. Pausing records Time.time, and
 * unpausing adds the paused span to timeInPaused. OnLevelWasLoaded resets the counters, and
 * LevelLoader's completion event marks when play on the level started. Static helpers read
 * durations and times in application, game or real time.
 */
using Torvalio;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseManager : MonoBehaviour {
  public static event Action OnPauseTime;
  public static event Action OnPlayTime;
  [SerializeField] private bool onStart = true;
  private static float timeCompleteEnterToLevel = 0f;
  public static float TimeOfGame {
    get {
      return timeOfGame;
    }
    set {
      // Each set saves the old value, so deltaTime is the change between the last two sets, one
      // per Update.
      timePreviewFrame = timeOfGame;
      timeOfGame = value;
    }
  }
  private static float timeOfGame = 0;
  public static float timeOnPause;
  public static float timeOffPause;
  public static float timeInPaused;
  private static float timeEnterLocation = 0f;
  public static float timeOnLevel {
    get {
      return TimeOfGame - timeEnterLocation;
    }
  }
  public static float TimePlayLevel {
    get {
      if (LevelLoader.isChangeActiveScene)
        return 0f;
      // Returns 0 during a scene transition, and never a negative value before the level-entry
      // time is stamped.
      return Mathf.Clamp(TimeOfGame - timeCompleteEnterToLevel, 0f, Mathf.Infinity);
    }
  }
  private static bool isPaused = false;
  private static float timePreviewFrame = 0f;
  public static float deltaTime {
    get {
      return TimeOfGame - timePreviewFrame;
    }
  }
  public static bool IsPaused {
    get {
      return isPaused;
    }
    set {
      // Setting the current value again is ignored, so the events do not fire twice and a pause
      // span is not counted twice.
      if (value == isPaused) return;
      isPaused = value;
      if (value == true) {
        if (OnPauseTime != null)
          OnPauseTime();
        timeOnPause = Time.time;
      }
      else {
        if (OnPlayTime != null)
          OnPlayTime();
        timeOffPause = Time.time;
        // For example, pausing at 10 s and resuming at 13 s adds 3 s.
        timeInPaused += timeOffPause - timeOnPause;
        timeOnPause = 0f;
      }
    }
  }
  private void OnEnable() {
    LevelLoader.OnCompleteEnterToLevel += OnCompleteLoadingEvent;
    SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
  }
  private void OnLevelWasLoaded() {
    timeCompleteEnterToLevel = 0f;
    timePreviewFrame = 0f;
    // Counting starts from the load, so a level that opens paused accumulates its pause from this
    // moment.
    timeOnPause = Time.time;
    timeInPaused = 0f;
    timeEnterLocation = TimeOfGame;
    // With onStart true, the level starts unpaused.
    IsPaused = !onStart;
  }

  private void SceneManager_activeSceneChanged(Scene arg0, Scene arg1) {
  }

  private void OnCompleteLoadingEvent() {
    timeCompleteEnterToLevel = TimeOfGame;
  }
  private void OnDisable() {
    LevelLoader.OnCompleteEnterToLevel -= OnCompleteLoadingEvent;
    SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
  }
  private void Update() {
    // For example, Time.time 20 with 3 s paused gives 17. If the pause began at 15, the clock
    // stays at 12 until play resumes.
    TimeOfGame = IsPaused ? timeOnPause - timeInPaused : Time.time - timeInPaused;
  }
  public static IEnumerator WaitForSeconds(float sec, TypeTime typeTime = TypeTime.ApplicationTime) {
    switch (typeTime) {
      case TypeTime.ApplicationTime:
        yield return new WaitForSeconds(sec);
        yield break;
      case TypeTime.GameTime:
        float timeProcess = 0;
        // Waits one frame at a time, and only adds the scaled Time.deltaTime while unpaused.
        while (timeProcess < sec) {
          yield return new WaitForEndOfFrame();
          if (IsPaused == false) {
            timeProcess += Time.deltaTime;
          }
        }
        yield break;
      case TypeTime.RealTime:
        float timeProcessReal = 0;
        while (timeProcessReal < sec) {
          yield return new WaitForEndOfFrame();
          // Counts unscaled time, ignoring both timeScale and the pause flag.
          timeProcessReal += Time.unscaledDeltaTime;
        }
        yield break;
      // Any other type finishes at once. DeltaTime returns 0 for such a type, and GetTime falls
      // back to Time.time.
      default:
        yield break;
    }

  }
  public static float DeltaTime(TypeTime _type = TypeTime.ApplicationTime) {
    float result = 0;
    switch (_type) {
      case TypeTime.ApplicationTime:
        result = Time.deltaTime;
        break;
      case TypeTime.GameTime:
        result = PauseManager.deltaTime;
        break;
      case TypeTime.RealTime:
        result = Time.unscaledDeltaTime;
        break;
    }
    return result;
  }
  public static float GetTime(TypeTime type) {
    switch (type) {
      case TypeTime.ApplicationTime:
        return Time.time;
      case TypeTime.GameTime:
        return PauseManager.TimeOfGame;
      case TypeTime.RealTime:
        return Time.unscaledTime;
      default:
        return Time.time;
    }
  }
}
