using System;
using Torvalio;
using UnityEngine;

public class UILevelLoader : UIWindowDialog, IProgress                          // экран загрузки 
{
    public Action OnCompleteShow, OnCompleteHide;                               // действие на события

    [HideInInspector]
    public IProgress sourceProgress;                                            // источник для корректировки отображения - предоставляет прогресс
    private float timeStartLoading;                                             // время когда начали загружать                    
    private float timeEndLoading;                                               // время когда загрузили    

    private float progress;                                                     // прогресс выполнения (0-1)
    private Action onProgressMax;                                               // действие при окончании прогресса максимальное


    [SerializeField] private float minTimeLoading = 2;                          // минимльное время сколько отоборажать круг загрузки в секундах

    protected override void Awake() {
        base.Awake();
        // Loading is timed from this Awake to OnLevelWasLoaded. Both values feed the
        // minimum-display calculation in OnCompleteBuildScene.
        timeStartLoading = Time.time;
    }

    /// <summary>
    /// Unity calls this after a new scene loads. The end time is taken here, before any scene
    /// builder finishes, so build time is not counted.
    /// </summary>
    private void OnLevelWasLoaded() {
        timeEndLoading = Time.time;
        MoveMeToCamOfScene();

        GameObject sceneLoader = GameObject.FindGameObjectWithTag("SceneBuilder"); // нашли обьект загрузчик уровня
        if (sceneLoader != null) {
            IProgress progress = sceneLoader.GetInterface<IProgress>();
            if(progress != null) {
                sourceProgress = progress;
                // Completion is deferred: OnCompleteBuildScene now runs through the builder's
                // OnProgressMax instead of immediately.
                sourceProgress.OnProgressMax = OnCompleteBuildScene;
            }
            else {
                // The builder exposes no progress, so there is nothing to wait for.
                OnCompleteBuildScene();
            }
        }
        else {
            // No tagged builder in the scene, so the loader completes at once.
            OnCompleteBuildScene();
        }
    }

    private void OnCompleteBuildScene() {                                       // действие после окончания загрузки сцены
        float timeLoading = timeEndLoading - timeStartLoading;                  // определяем сколько время ушло на загрузку
        // With minTimeLoading 2: a 0.5 s load gives dif 1.5, so hiding waits 1.5 s. A 3 s load
        // gives dif -1, so hiding starts now.
        float dif = minTimeLoading - timeLoading;                               // определяем разницу как время скрытия

        if (dif > 0) {
            // Invoke looks the method up by name, so renaming OnCompleteWork breaks this without a
            // compile error.
            Invoke("OnCompleteWork", dif);                                      // вызываем скрытие с задержкой
        }
        else {
            OnCompleteWork();                                                   // скрываем
        }
    }

    private void OnCompleteWork() {                                             // завершилась работа - прогресс равен - 1
        StartHideWindow();
    }

    protected override void OnChangeState(UIDialogState _state) {               // отлавливаем переключение состояний параметр равен новому состоянию
        base.OnChangeState(_state);
        if (_state == UIDialogState.loop && OnCompleteShow != null) {
            OnCompleteShow();
        }
        if (_state == UIDialogState.Complete && OnCompleteHide != null) {
            OnCompleteHide();
        }
    }

    protected override void Update() {
        base.Update();
        if (sourceProgress != null) {
            // Passing the value through the setter is what fires OnProgressMax when the source
            // reaches 1.
            Progress = sourceProgress.Progress;                                 // если задан обьект источник отображения - то задаем его значение прогресса - это значимо для обновления UI
        }
    }

    #region IProgress
    public float Progress {
        get { 
            // The getter reports the source, not the local field. The field only remembers the
            // last value for edge detection below.
            if(sourceProgress != null) {
                return sourceProgress.Progress;
            }
            else {
                return 0;
            }
        }
        set { 
            // Fires only on an upward crossing, from below 1 to 1 or more. Repeated values at or
            // above 1 do not fire again; dropping below 1 re-arms it.
            if(progress != value && OnProgressMax != null && progress < 1f && value >= 1f) {
                OnProgressMax();
            }
            progress = value;
        }
    }

    public Action OnProgressMax
    {
        get {
            return onProgressMax;
        }
        set {
            onProgressMax = value;
        }
    }
    #endregion IProgress
}
