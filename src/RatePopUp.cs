/*
 * Drives the rating pop-up. Show plays its animation, records the attempt and logs analytics, then
 * grows the five stars in one after another, all lit. The player can then pick 1 to 5 stars with
 * SelectStar, and Rate sends the chosen count in an analytics event before handing off to
 * MobileFeatures. The unlit color is star1's color read in Start; the lit color comes from
 * ColorsManager.
 */
using DG.Tweening;
using GameAnalyticsSDK;
using SVGImporter;
using System.Collections;
using UnityEngine;

public class RatePopUp : MonoBehaviour
{
    public static RatePopUp INSTANCE;

    #region Variables

    private Color baseColor;
    private Color goldenColor;
    [SerializeField] private SVGImage star1;
    [SerializeField] private SVGImage star2;
    [SerializeField] private SVGImage star3;
    [SerializeField] private SVGImage star4;
    [SerializeField] private SVGImage star5;
    [HideInInspector]
    public bool isOn;

    /// <summary>
    /// numberOfStars is kept as text because it is appended to the Rate event name. It is null
    /// until StarsDisplay finishes or SelectStar is called, and on a later Show it keeps the
    /// previous pick until the animation sets it back to "5".
    /// </summary>
    private string numberOfStars;

    public int hoursInBetweenPopUps = 24;

    #endregion

    #region Unity Methods
    void Awake()
    {
        INSTANCE = this;
        
    }
    // Use this for initialization
    void Start()
    {
        // Reading star1's color here, before any star has been recolored, makes its starting color
        // the unlit color for all five.
        baseColor = star1.color;
        goldenColor = ColorsManager.INSTANCE.matchedColor;
    }

    #endregion

    #region Public Methods

    public void Show()
    {
        GetComponent<DOTweenAnimation>().DORestart(false);
        isOn = true;
        GameData.INSTANCE.TriedRate();
        GameAnalytics.NewDesignEvent("RatePopUp:Shown");
        StartCoroutine(StarsDisplay());
    }

    public void Hide()
    {
        GetComponent<DOTweenAnimation>().DOPlayBackwards();
        isOn = false;
        // Every Hide sends the Refused event, including after Rate.
        GameAnalytics.NewDesignEvent("RatePopUp:Refused");
    }

    public void Rate()
    {
        GameAnalytics.NewDesignEvent("RatePopUp:Rated:"+numberOfStars);
        MobileFeatures.INSTANCE.Rate();
    }

    private IEnumerator StarsDisplay()
    {
        // All stars shrink to zero first, so a repeated Show replays the entrance from nothing.
        star1.transform.localScale = Vector3.zero;
        star2.transform.localScale = Vector3.zero;
        star3.transform.localScale = Vector3.zero;
        star4.transform.localScale = Vector3.zero;
        star5.transform.localScale = Vector3.zero;
        // Timing: after 0.5 s each star grows over 0.3 s with an overshoot ease, 0.1 s apart. The
        // fifth starts at 0.9 s and settles at 1.2 s. Each star turns golden as it starts, so the
        // default selection is five.
        yield return new WaitForSeconds(.5f);
        star1.transform.DOScale(new Vector3(1, 1, 1), .3f).SetEase(Ease.OutBack);
        star1.color = goldenColor;
        yield return new WaitForSeconds(.1f);
        star2.transform.DOScale(new Vector3(1, 1, 1), .3f).SetEase(Ease.OutBack);
        star2.color = goldenColor;
        yield return new WaitForSeconds(.1f);
        star3.transform.DOScale(new Vector3(1, 1, 1), .3f).SetEase(Ease.OutBack);
        star3.color = goldenColor;
        yield return new WaitForSeconds(.1f);
        star4.transform.DOScale(new Vector3(1, 1, 1), .3f).SetEase(Ease.OutBack);
        star4.color = goldenColor;
        yield return new WaitForSeconds(.1f);
        star5.transform.DOScale(new Vector3(1, 1, 1), .3f).SetEase(Ease.OutBack);
        star5.color = goldenColor;
        numberOfStars = "5";
    }

    public void SelectStar(int starNo)
    {
        // Stars 1 through starNo turn golden and the rest return to the base color; for example, 3
        // lights stars 1 to 3 and dims 4 and 5. Any value outside 1 to 5 changes neither the
        // colors nor numberOfStars.
        switch (starNo)
        {
            case 1:
                star1.color = goldenColor;
                star2.color = baseColor;
                star3.color = baseColor;
                star4.color = baseColor;
                star5.color = baseColor;
                numberOfStars = "1";
                break;
            case 2:
                star1.color = goldenColor;
                star2.color = goldenColor;
                star3.color = baseColor;
                star4.color = baseColor;
                star5.color = baseColor;
                numberOfStars = "2";
                break;
            case 3:
                star1.color = goldenColor;
                star2.color = goldenColor;
                star3.color = goldenColor;
                star4.color = baseColor;
                star5.color = baseColor;
                numberOfStars = "3";
                break;
            case 4:

                star1.color = goldenColor;
                star2.color = goldenColor;
                star3.color = goldenColor;
                star4.color = goldenColor;
                star5.color = baseColor;
                numberOfStars = "4";
                break;
            case 5:
                star1.color = goldenColor;
                star2.color = goldenColor;
                star3.color = goldenColor;
                star4.color = goldenColor;
                star5.color = goldenColor;
                numberOfStars = "5";
                break;
            default:
                break;
        }
    }

    #endregion
}
