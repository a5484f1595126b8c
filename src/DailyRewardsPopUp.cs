/*
 * Shows the daily reward pop-up and grants the reward for the current streak day. SetReward opens
 * the panel, tints every reward slot up to that day with ColorsManager's matched color, writes the
 * message, pays the reward and logs a design event. Show and Hide run one DOTweenAnimation forward
 * or backward and record that in isOn. Awake sets a static instance so other code can reach it.
 */
using UnityEngine;
using DG.Tweening;
using SVGImporter;
using TMPro;

public class DailyRewardsPopUp : MonoBehaviour
{
    /// <summary>
    /// Slots for streak days one to four; each has a TextMeshPro label among its children that is
    /// tinted along with the image.
    /// </summary>
    [SerializeField] private SVGImage reward1, reward2, reward3, reward4;


    [Header("Reward text")]
    [SerializeField] private TextMeshProUGUI rewardText;

    public static DailyRewardsPopUp INSTANCE;

    /// <summary>
    /// Set by Show and cleared by Hide, so it reflects the last call, not whether the tween has
    /// finished.
    /// </summary>
    public bool isOn = false;

    void Awake() => INSTANCE = this;

    public void Show()
    {
        // DORestart replays the tween from its start, so calling Show while already open plays the
        // opening again.
        GetComponent<DOTweenAnimation>().DORestart();
        isOn = true;
    }

    public void Hide()
    {
        GetComponent<DOTweenAnimation>().DOPlayBackwards();
        isOn = false;
    }

    /// <summary>
    /// Gold grows by 25 per day, so day 3 pays 75. Day 4 adds one golden point instead of gold. Any
    /// other value only opens the panel and leaves slots, text and rewards unchanged.
    /// </summary>
    public void SetReward(int days)
    {
        Show();

        switch (days)
        {
            case 1:
                reward1.color = ColorsManager.INSTANCE.matchedColor;
                reward1.GetComponentInChildren<TextMeshProUGUI>().color = ColorsManager.INSTANCE.matchedColor;
                rewardText.text = "You have received 25 gold coins for your 1st consecutive day !";
                GoldManager.INSTANCE.AddGold(25);
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("DailyGift:1");
                break;
            case 2:
                reward2.color = ColorsManager.INSTANCE.matchedColor;
                reward2.GetComponentInChildren<TextMeshProUGUI>().color = ColorsManager.INSTANCE.matchedColor;
                rewardText.text = "You have received 50 gold coins for your 2nd consecutive day !";

                reward1.color = ColorsManager.INSTANCE.matchedColor;
                reward1.GetComponentInChildren<TextMeshProUGUI>().color = ColorsManager.INSTANCE.matchedColor;

                GoldManager.INSTANCE.AddGold(50);
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("DailyGift:2");
                break;
            case 3:
                reward3.color = ColorsManager.INSTANCE.matchedColor;
                reward3.GetComponentInChildren<TextMeshProUGUI>().color = ColorsManager.INSTANCE.matchedColor;
                rewardText.text = "You have received 75 gold coins for your 3rd consecutive day !";

                reward1.color = ColorsManager.INSTANCE.matchedColor;
                reward1.GetComponentInChildren<TextMeshProUGUI>().color = ColorsManager.INSTANCE.matchedColor;

                reward2.color = ColorsManager.INSTANCE.matchedColor;
                reward2.GetComponentInChildren<TextMeshProUGUI>().color = ColorsManager.INSTANCE.matchedColor;

                GoldManager.INSTANCE.AddGold(75);
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("DailyGift:3");
                break;
            case 4:
                reward4.color = ColorsManager.INSTANCE.matchedColor;
                reward4.GetComponentInChildren<TextMeshProUGUI>().color = ColorsManager.INSTANCE.matchedColor;
                rewardText.text = "You have received a golden shape for your 4th consecutive day !";

                reward1.color = ColorsManager.INSTANCE.matchedColor;
                reward1.GetComponentInChildren<TextMeshProUGUI>().color = ColorsManager.INSTANCE.matchedColor;
                reward2.color = ColorsManager.INSTANCE.matchedColor;
                reward2.GetComponentInChildren<TextMeshProUGUI>().color = ColorsManager.INSTANCE.matchedColor;
                reward3.color = ColorsManager.INSTANCE.matchedColor;
                reward3.GetComponentInChildren<TextMeshProUGUI>().color = ColorsManager.INSTANCE.matchedColor;

                GoldManager.INSTANCE.goldenPoints++;
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("DailyGift:4");
                break;
            default: break;
        }
    }
}
