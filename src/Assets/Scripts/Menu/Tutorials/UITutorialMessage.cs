/*
 * Shows one tutorial step at a time and raises OnTutorWasStarted when the player presses start on
 * a step description. Show sets the first step. Next stores a new step and can first show the
 * success content for timeShowSuccess seconds. Restart shows the current step again, and Exit
 * hides the window. Each content prefab becomes a child instance that replaces the previous one,
 * and waitStart decides whether the start button does anything.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно сообщения туториала: показывает описание шага, по кнопке старта прячется и сообщает о начале шага;
/// после успешного шага показывает содержимое успеха, затем описание следующего шага
/// </summary>
public class UITutorialMessage : UIWindowDialog
{
    /// <summary>
    /// Raised at most once per shown description, only when start is pressed while the window
    /// accepts input.
    /// </summary>
    public event Action OnTutorWasStarted;
    public GameObject contentSuccessTutorial;                                   // показывается между шагами после успеха

    [SerializeField] private Button buttonStart = default;
    /// <summary>
    /// Seconds the success content stays up before the next description replaces it. WaitForSeconds
    /// counts them in scaled time.
    /// </summary>
    [SerializeField] private float timeShowSuccess = 1;

    private GameObject content;                                                 // описание текущего шага
    private GameObject contentInstance;
    private bool waitStart;                                                     // описание шага показано - ждем старта

    protected override void OnEnable()
    {
        base.OnEnable();
        buttonStart.onClick.AddListener(OnClickStart);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        buttonStart.onClick.RemoveListener(OnClickStart);
    }

    public void Show(GameObject content)
    {
        this.content = content;
        SetContent(content, true);
    }

    public void Next(GameObject content)
    {
        this.content = content;
        if (contentSuccessTutorial == null)
        {
            SetContent(content, true);
            return;
        }
        // The new step is stored first, so the coroutine shows it after the success pause.
        StartCoroutine(ProgrammShowSuccess());
    }

    public void Restart()
    {
        SetContent(content, true);
    }

    public void Exit()
    {
        // Stops a pending success pause, so it cannot show content again while the window hides.
        StopAllCoroutines();
        StartHideWindow();
    }

    IEnumerator ProgrammShowSuccess()
    {
        SetContent(contentSuccessTutorial, false);
        yield return new WaitForSeconds(timeShowSuccess);
        SetContent(content, true);
    }

    void SetContent(GameObject prefabContent, bool waitStart)
    {
        if (contentInstance != null)
        {
            Destroy(contentInstance);
        }
        // A null prefab leaves the window empty but still visible.
        contentInstance = prefabContent != null ? Instantiate(prefabContent, transform) : null;
        this.waitStart = waitStart;
        visable = true;
    }

    void OnClickStart()
    {
        // Interactable stays false until the base window reaches its loop state, so presses made
        // while it opens are ignored.
        if (!Interactable || !waitStart)
        {
            return;
        }
        waitStart = false;
        visable = false;                                                        // окно прячется на время шага
        if (OnTutorWasStarted != null)
        {
            OnTutorWasStarted();
        }
    }
}
