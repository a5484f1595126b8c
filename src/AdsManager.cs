/*
 * Wraps the Chartboost SDK. Awake publishes the instance and creates the SDK only when it isn't
 * already initialized. The completion handler is subscribed only while the component is enabled.
 * ShowRewarded stores the origin in rewardedOrigin, and the completion event later reads it to
 * decide which reward to grant.
 */
using ChartboostSDK;
using UnityEngine;

/// <summary>
/// Shows the ad network's interstitials and rewarded videos; a finished rewarded video grants the
/// reward of the place it was asked from.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager INSTANCE;

    private AdOrigin rewardedOrigin;

    #region Unity Methods

    private void Awake()
    {
        INSTANCE = this;
        if (!Chartboost.isInitialized())
            Chartboost.Create();
    }

    private void OnEnable()
    {
        Chartboost.didCompleteRewardedVideo += OnRewardedVideoCompleted;
    }

    private void OnDisable()
    {
        Chartboost.didCompleteRewardedVideo -= OnRewardedVideoCompleted;
    }

    #endregion Unity Methods

    #region Public Methods

    public void ShowInterstitial()
    {
        Chartboost.showInterstitial(CBLocation.Default);
    }

    public void ShowTestSuite()
    {
        Chartboost.showTestSuite();
    }

    public bool RewardedReady()
    {
        return Chartboost.hasRewardedVideo(CBLocation.Default);
    }

    public void ShowRewarded(AdOrigin origin)
    {
        // Only the latest origin is kept, so a second request before the first video completes
        // redirects that video's reward.
        rewardedOrigin = origin;
        Chartboost.showRewardedVideo(CBLocation.Default);
    }

    #endregion Public Methods

    #region Private Methods

    private void OnRewardedVideoCompleted(CBLocation location, int reward)
    {
        // The location and reward amount are ignored; an origin other than these two grants
        // nothing.
        switch (rewardedOrigin)
        {
            case AdOrigin.MovieMultiplier:
                MovieBonus.INSTANCE.CollectReward();
                break;
            case AdOrigin.DoubleGoldenPoints:
                DoubleGoldenPointsButton.INSTANCE.DoubleThePoints();
                break;
        }
    }

    #endregion Private Methods
}
