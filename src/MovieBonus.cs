/*
 * Runs a timed bonus marker that, in normal play, appears beside a random board row or column,
 * stays for a while, and can be clicked to request a rewarded ad. A coroutine started in Start
 * advances a shared timer every frame; the first threshold triggers placement, the second hides an
 * unclicked marker. PositionCo picks a line, moves the marker there and calls Show. CollectReward
 * animates the chosen row or column and sets taken, which freezes the timer for a cooldown before
 * the cycle starts again.
 */
using DG.Tweening;
using System.Collections;
using GameAnalyticsSDK;
using UnityEngine;

public class MovieBonus : MonoBehaviour
{
    #region Private Variables

    /// <summary>
    /// rowOrColumn is 0 for a row and 1 for a column; line is 0 to 8, picked in PositionCo and read
    /// again in CollectReward, so both must stay unchanged while the marker is up.
    /// </summary>
    private int rowOrColumn, line;

    /// <summary>
    /// All three timers are in seconds and are compared against sums of Time.deltaTime.
    /// </summary>
    [SerializeField] private float firstAppearanceTimer=30;
    [SerializeField] private float presenceTimer=60;
    [SerializeField] private float afterTakenTimer = 90;
    private float timer;
    private bool shown;
    private bool taken;

    private float takenTimer;

    public static MovieBonus INSTANCE;
    #endregion;

    private void Awake()
    {
        INSTANCE = this;
    }

    // Use this for initialization
    void Start()
    {
        if(GamePlayManager.INSTANCE.playStyle == GameType.Normal)
            StartCoroutine(ShowMovieClipTimersCo());
    }

    private IEnumerator ShowMovieClipTimersCo()
    {
        timer = 0;
        takenTimer = 0;
        // While taken, timer does not advance. Only takenTimer counts, and reaching
        // afterTakenTimer (90 s by default) clears taken and restarts the appearance count from
        // zero.
        while (Application.isPlaying)
        {
            if (taken)
            {
                takenTimer+=Time.deltaTime;
                if(takenTimer>=afterTakenTimer)
                {
                    taken = false;
                    takenTimer = 0;
                    timer = 0;
                }
            }
            else
            {
                timer += Time.deltaTime;
            }

            if (timer >= firstAppearanceTimer && !shown)
            {
                // The reset happens even when no rewarded ad is ready or Position places nothing,
                // so the next attempt waits another full firstAppearanceTimer.
                timer = 0;
                if (AdsManager.INSTANCE.RewardedReady())
                    Position();
            }
            // With the defaults, the marker stays visible for 60 s counted from when PositionCo
            // called Hide, because Hide also zeroes timer.
            if (timer >= presenceTimer && shown)
            {
                timer = 0;
				GameAnalytics.NewDesignEvent("BonusClip:End");
                Hide();
            }
            yield return null;
        }
    }

    private void OnMouseDown()
    {
        if (UIManager.INSTANCE.gameOverOn || UIManager.INSTANCE.mainMenuOn || UIManager.INSTANCE.optionsScreenOn ||
            UIManager.INSTANCE.continuePopUpOn||UIManager.INSTANCE.goldShopOn)
            return;
        
        if (!shown)
            return;

        AdsManager.INSTANCE.ShowRewarded(AdOrigin.MovieMultiplier);
    }

    private void Position()
    {
        // The search only starts when at least one of the row or column bonus sets is not at its
        // maximum.
        if(!BonusMultipliersManager.INSTANCE.RowBonusesAtMax() || !BonusMultipliersManager.INSTANCE.ColumnBonusesAtMax())
            StartCoroutine(PositionCo());
    }

    public void CollectReward()
    {
        GetComponent<Collider2D>().enabled = false;
        // The board animation runs in the tween's OnComplete, so it starts 0.5 s after the click.
        // Hide below already runs at once.
        transform.DOPunchScale(new Vector3(.4f, .4f, 0), .5f, 3, 1).OnComplete(()=> {
            if (rowOrColumn == 0)
            {
                BoardManager.INSTANCE.AnimateRow(8-line,true);
            }
            else
            {
                BoardManager.INSTANCE.AnimateColumn(8-line,true);
            }
        });
        GameAnalytics.NewDesignEvent("BonusClip:Clicked");
        taken = true;
        Hide();
    }

    #region Private Methods

    private IEnumerator PositionCo()
    {
        Hide();

        while (true)
        {
            yield return null;
            GetComponent<Collider2D>().enabled = true;
            rowOrColumn = Random.Range(0, 2);
            line = Random.Range(0, 9);
            if (rowOrColumn == 0)
            {
                transform.position = new Vector3(5, 4-line, 0);
                if (BonusMultipliersManager.INSTANCE.ReturnRowBonus(9-line) < 9)
                    break;
            }
            else
            {
                transform.position = new Vector3(4-line, -5, 0);
                if (BonusMultipliersManager.INSTANCE.ReturnColumnBonus(9-line) < 9)
                    break;
            }
        }
        Show();
    }

    #endregion Private Methods

    #region Public Methods

    public void Show()
    {
		GameAnalytics.NewDesignEvent("BonusClip:Start");
		shown = true;
        // Child 0 holds the marker's visuals. Toggling it, together with the collider, shows or
        // hides the marker without disabling this object, so the coroutine keeps running.
        transform.GetChild(0).gameObject.SetActive(true);
        GetComponent<Collider2D>().enabled = true;
        transform.DOPunchScale(new Vector3(.3f, .3f, 0), .5f, 5, 1);
    }

    public void Hide()
    {
        // Zeroing timer here makes presence and the next appearance count from the moment of
        // hiding.
        timer = 0;
        shown = false;
        transform.GetChild(0).gameObject.SetActive(false);
        GetComponent<Collider2D>().enabled = false;
    }

    public void IncreaseARandomBonus()
    {
		
    }

    #endregion Public Methods
}
