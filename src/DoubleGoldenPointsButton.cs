/*
 * Lets the player double golden points for a fixed time, normally by watching a rewarded ad.
 * StartVideoAd asks AdsManager for the ad on mobile, or runs the doubling at once elsewhere. The
 * doubling coroutine turns on GoldManager's doubleUp flag, shows a countdown and locks the button
 * until the time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DoubleGoldenPointsButton : MonoBehaviour
{
    public static DoubleGoldenPointsButton INSTANCE;

    private TextMeshProUGUI timerText;
    private Button btn;

    [SerializeField] private float doubleTimer = 180;

    private void Awake()
    {
        INSTANCE = this;
    }

    private void Start()
    {
        timerText = GetComponentInChildren<TextMeshProUGUI>();
        timerText.gameObject.SetActive(false);

        btn = GetComponent<Button>();
    }

    public void StartVideoAd()
    {
        // On mobile with no rewarded ad ready, nothing happens.
        if (Application.isMobilePlatform && AdsManager.INSTANCE.RewardedReady())
        {
            AdsManager.INSTANCE.ShowRewarded(AdOrigin.DoubleGoldenPoints);
        }

        if (!Application.isMobilePlatform)
        {
            DoubleThePoints();
        }
    }

    public void DoubleThePoints()
    {
        StartCoroutine(DoubleThePointsCo());
    }

    private IEnumerator DoubleThePointsCo()
    {

        btn.interactable = false;
        float timer = doubleTimer;

        GoldManager.INSTANCE.doubleUp = true;
        timerText.gameObject.SetActive(true);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Video:Doubler");
        while (timer > 0)
        {
            yield return new WaitForSeconds(1);
            timer--;
            // Shows minutes and remaining seconds; with the default of 180, the first update after
            // one second reads 2:59.
            timerText.text = "Golden points are doubled ! " + Mathf.FloorToInt(timer / 60).ToString() + ":" + (timer - (Mathf.FloorToInt(timer / 60) * 60)).ToString();
        }
        timerText.gameObject.SetActive(false);

        GoldManager.INSTANCE.doubleUp = false;

        btn.interactable = true;
    }
}
