/*
 * Plays the lines of a DialogOptions asset one after another in a window, then starts hiding the
 * window. Init must run before Start, which launches the coroutine that walks dialogs.dialogs.
 * Each line is shown, waited on for its time or until a skip, then hidden. Update blocks skipping
 * for a delay after opening and after every skip; a tap or click outside that delay sets the flag
 * that ends the current wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIDialogOfPersons : UIWindowDialog
{
    private DialogOptions dialogs;

    [SerializeField] private GameObject leftBG, rightBG;
    [SerializeField] private Transform leftContainerOfText, rightContainerOfText;
    [SerializeField] private Image imageLeftPeson, imageRightPeson;
    [SerializeField] private Text textPeson;

    bool triggerNextFrameOfDialog;

    [SerializeField]
    private float deleySkip = 1f;
    /// <summary>
    /// Starting at -2 makes the first lock last 2 + deleySkip seconds, 3 by default; later locks
    /// start from 0 and last deleySkip.
    /// </summary>
    private float timeDeleyPassed = -2;
    private bool isWaitDeleySkip = true;

    protected override void Awake() {
        base.Awake();
        imageLeftPeson.enabled = false;
        imageRightPeson.enabled = false;
        rightBG.SetActive(false);
        leftBG.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(ProgrammForeachDialogs());
    }

    protected override void Update()
    {
        base.Update();

        if(isWaitDeleySkip == true) {
            timeDeleyPassed += Time.deltaTime;
            if (timeDeleyPassed >= deleySkip) {
                isWaitDeleySkip = false;
                timeDeleyPassed = 0;
            }
        }
        else {
            // && binds tighter than ||, so either the first touch just beginning or a left mouse
            // press triggers a skip.
            if (Input.touches.Length >= 1 && Input.touches[0].phase == TouchPhase.Began || Input.GetMouseButtonDown(0))
                SkipCurrentFrame();
        }
    }

    public void Init(DialogOptions _dialogs) {
        dialogs = _dialogs;
        for (int i = 0; i < dialogs.dialogs.Length; i++) {
            // Indexing the array writes Init's results into each stored element; calling it on a
            // copy would lose them.
            dialogs.dialogs[i].Init(imageLeftPeson, imageRightPeson, textPeson, leftBG, rightBG, leftContainerOfText, rightContainerOfText);
        }
    }

    private IEnumerator ProgrammForeachDialogs() {
        foreach (var dialog in dialogs.dialogs) {
            dialog.Show();
            yield return StartCoroutine(WaitEndFrameOfDialog(dialog.time));
            dialog.Hide();
        }
        StartHideWindow();
    }

    private IEnumerator WaitEndFrameOfDialog(float time) {
        float timer = 0;
        while(timer < time) {
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            // The flag is checked after each frame wait and then cleared, so a skip ends only the
            // current line's wait.
            if (triggerNextFrameOfDialog) {
                triggerNextFrameOfDialog = false;
                break;
            }
        }
    }

    public void SkipCurrentFrame() {
        triggerNextFrameOfDialog = true;
        isWaitDeleySkip = true;
    }
}
