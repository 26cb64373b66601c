/*
 * Level map window that scrolls to the player's progress and walks the player marker to the
 * furthest location reached. Static fields keep the scroll value and marker position between
 * openings. The first opening places the marker directly. Later openings restore the old spot,
 * wait, and move the marker through taskMovePlayer if the target changed. A pending location award
 * is then shown with an icon animation and the award dialog, and OnCompleteInit saves the end
 * state so the next opening starts there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Torvalio.Localization;

public class UILevelMap : UIWindowDialog
{
    /// <summary>
    /// объект игрока которого двигаем по сцене
    /// </summary>
    [SerializeField] GameObject player;


    /// <summary>
    /// -1 marks that no scroll position has been saved yet.
    /// </summary>
    static float lastScrollPosition = -1f;
    /// <summary>
    /// Vector3.zero marks that no marker position has been saved. ResetData returns both fields to
    /// these markers.
    /// </summary>
    static Vector3 lastPlayerPosition = Vector3.zero;


    Vector3 PlayerPosition
    {
        get
        {
            return player.transform.position;
        }
        set
        {
            // Only a real change is stored and animated. The marker is not moved here but by the
            // move task started in OnChangePlayerPosition.
            if (player.transform.position != value)
            {
                lastPlayerPosition = value;
                OnChangePlayerPosition(value);

                Debug.Log("new pos " + value);
            }
        }
    }





    /// <summary>
    /// Each entry must implement IProgress, and also I_Path for entries used to place the marker.
    /// The array index is the location index.
    /// </summary>
    [SerializeField] Behaviour[] sourcesProgress;
    [SerializeField] Transform startingPivot;


    [SerializeField] Button buttonExit;
    [SerializeField] Button buttonGameShop;
    [SerializeField] Button buttonPlayGame;

    [SerializeField] GameObject[] awardIcons;


    int indexLocationByLevel;

    [SerializeField] MoveTaskBase taskMovePlayer;


    [SerializeField] ScrollRect scroll;

    /// <summary>
    /// Also turns the scroll rect on or off, so the map cannot be dragged while input is blocked.
    /// </summary>
    public override bool Interactable
    {
        get
        {
            return base.Interactable;
        }

        set
        {
            base.Interactable = value;

            scroll.enabled = value;
        }
    }


    protected override void Start()
    {
        base.Start();
        StartCoroutine( ProgrammInit());
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // The scroll is reset to the level-based value before saving, so the next opening starts
        // there rather than where the player left it.
        scroll.horizontalNormalizedPosition = GetProgressGame();
        lastScrollPosition = scroll.horizontalNormalizedPosition;
        lastPlayerPosition = player.transform.localPosition;
    }

    public static void ResetData()
    {
        lastPlayerPosition = Vector3.zero;
        lastScrollPosition = -1f;
    }

    IEnumerator ProgrammInit()
    {

        indexLocationByLevel = GameDataManager.GetPlayerProgress().GetIndexLocationFromLevelPlayer();

        // The first opening scrolls to the level-based progress; later openings reuse the saved
        // value.
        if (lastScrollPosition == -1f)
            scroll.horizontalNormalizedPosition = GetProgressGame();
        else
            scroll.horizontalNormalizedPosition = lastScrollPosition;

        yield return new WaitForEndOfFrame();

        buttonGameShop.onClick.AddListener(OnClickGameShop);
        buttonExit.onClick.AddListener(OnClickExit);
        buttonPlayGame.onClick.AddListener(OnClickPlayGame);

        for (int i = 0; i < awardIcons.Length; i++)
        {
            // Each location's award icon is shown while that location's progress is below 0.5.
            CalculateInteractibleAwardsOfLocation(i);
        }

        // позиция игрока еще не сохранялась
        if (lastPlayerPosition == Vector3.zero)
        {
            // First opening: the marker jumps straight to the current location and the scroll is
            // saved, with no move animation.
            Vector3 curPos = GetCurrentPlayerPosition();

            player.transform.position = curPos;
            lastScrollPosition = scroll.horizontalNormalizedPosition;
        }
        else
        {
            // Later openings restore the marker to where the last opening ended, then animate from
            // there.
            player.transform.localPosition = lastPlayerPosition;

            if (GiveAwardOfLocationController.CheckAwardReceived())
            {
                awardIcons[indexLocationByLevel].SetActive(true);
            }


            // Input stays off through the two-second wait and the move; OnCompleteMove or
            // OnCompleteGivePresent turns it back on.
            Interactable = false;
          
            yield return new WaitForSeconds(2);


            Vector3 newPosition = GetCurrentPlayerPosition();
            // With no position change no move runs, so interaction is restored here instead.
            if (PlayerPosition != newPosition)
            {
                PlayerPosition = GetCurrentPlayerPosition();
            }
            else
                Interactable = true;

            // The present sequence runs alongside any move, and OnCompleteMove leaves interaction
            // to it while an award is pending.
            if (GiveAwardOfLocationController.CheckAwardReceived())
            {
                StartCoroutine(ProgrammGivePresent());
            }

        }
    }

    static float GetProgressGame()
    {
        // Example: level 20 gives 0.4, and level 50 or higher clamps to 1, the far right of the
        // scroll.
        float lvl = ((float)GameDataManager.LevelPlayer) / 50f;
        lvl = Mathf.Clamp01(lvl);

        return lvl;
    }


    IEnumerator ProgrammGivePresent()
    {
        yield return new WaitForSeconds(1f);


        // indexLocationByLevel selects the icon, so it must be within awardIcons, and the icon
        // needs an Animator with a "give present" trigger.
        GameObject award = awardIcons[indexLocationByLevel];
        Animator anim = award.GetComponent<Animator>();
        anim.SetTrigger("give present");
         
        yield return new WaitForSeconds(1f);

        // TryGiveAward shows the award dialog, or calls back at once if the award has already been
        // cleared.
        GiveAwardOfLocationController.TryGiveAward(OnCompleteGivePresent);
    }

    void OnCompleteGivePresent()
    {
        Interactable = true;
        OnCompleteInit();
    }

    /// <summary>
    /// Same calculation as GetCurrentPlayerPosition, but it assigns the result through
    /// PlayerPosition, which starts the move animation.
    /// </summary>
    void TryChangePlayerPosition()
    {
        int lastIndex = 0;
        for (int i = 0; i < sourcesProgress.Length; i++)
        {
            IProgress info = sourcesProgress[i] as IProgress;
            if (info.Progress > 0f)
            {
                lastIndex = i;
            }
        }

        IProgress progress = sourcesProgress[lastIndex] as IProgress;
        I_Path path = sourcesProgress[lastIndex] as I_Path;

        Vector3[] points = path.PointsPath;
        var indexPoint = (int)(points.Length * progress.Progress);
        Vector3 targetPoint = points[Mathf.Max(indexPoint - 1, 0)];
        PlayerPosition = targetPoint;
    }





    Vector3 GetCurrentPlayerPosition()
    {
        int lastIndex = GetIndexLastLocation();
        Vector3 position = GetPositionDotLocation(lastIndex);
        return position;
    }

    int GetIndexLastLocation()
    {
        // Picks the last location with any progress, or 0 when none has started.
        int lastIndex = 0;
        for (int i = 0; i < sourcesProgress.Length; i++)
        {
            IProgress info = sourcesProgress[i] as IProgress;
            if (info.Progress > 0f)
            {
                lastIndex = i;
            }
        }

        return lastIndex;
    }

    Vector3 GetPositionDotLocation(int indexLocation)
    {
        IProgress progress = sourcesProgress[indexLocation] as IProgress;
        I_Path path = sourcesProgress[indexLocation] as I_Path;

        Vector3[] points = path.PointsPath;
        // Example: 10 points and progress 0.35 give index 3 and point 2. Progress 1 gives point 9,
        // and progress 0 clamps to point 0.
        var indexPoint = (int)(points.Length * progress.Progress);
        Vector3 targetPoint = points[Mathf.Max(indexPoint - 1, 0)];
        return targetPoint;

    }


    void CalculateInteractibleAwardsOfLocation(int indexLocation)
    {
        GameObject icon = awardIcons[indexLocation];
        float progress = GameDataManager.GetProgressLocation(indexLocation);

        icon.SetActive(progress < 0.5f);

    }



    void OnChangePlayerPosition(Vector3 position)
    {
        StartCoroutine(ProgrammMovePlayer(position));
    }

    IEnumerator ProgrammMovePlayer(Vector3 position)
    {
        // Waits to the end of the frame, then hands the target to the move task with
        // OnCompleteMove as its completion callback.
        yield return new WaitForEndOfFrame();

        taskMovePlayer.Setup(position, OnCompleteMove);
    }

    void OnCompleteMove()
    {
        if(!GiveAwardOfLocationController.CheckAwardReceived())
        { 
            Interactable = true;

            OnCompleteInit();
        }
    }



    void OnCompleteInit()
    {
        // Saving both values here makes the next opening restore this state and skip the move when
        // nothing changed.
        lastScrollPosition = scroll.horizontalNormalizedPosition;
        lastPlayerPosition = player.transform.localPosition;
    }

    void OnClickPlayGame()
    {
        // Stores the chosen location in LevelLoader before loading the setup for it.
        LevelLoader.indexSelectedLocation = indexLocationByLevel;

        LevelLoader.LoadSetupForBattleLevel(indexLocationByLevel);
    }


    void OnClickExit()
    {
        LevelLoader.LoadMenu();
    }

    void OnClickGameShop()
    {
        LevelLoader.LoadShopUnlocks();
    }

    void OnCloseDonateShop()
    {
    }



}
