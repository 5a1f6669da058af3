using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// Ad complete event.
/// </summary>
public class AdCompleteEvent : BaseEvent
{
    public ShowResult result;

    /// <summary>
    /// Initializes a new instance of the <see cref="AdCompleteEvent"/> class.
    /// </summary>
    /// <param name="result">Result.</param>
	public AdCompleteEvent(ShowResult result) : base() 
	{
        this.result = result;
    }
}

/// <summary>
/// Ad controller.
/// </summary>
public class AdController : MonoBehaviour 
{
    /// <summary>
    /// Singleton instance.
    /// </summary>
	public static AdController Instance;

    /// <summary>
    /// Video ID for default.
    /// </summary>
    private const string VIDEO_ID = "defaultZone";
    /// <summary>
    /// Video ID for rewarded.
    /// </summary>
    private const string VIDEO_REWARD_ID = "rewardedVideoZone";

    /// <summary>
    /// Min number of ad plys till show <c>VIDEO_ID</c>
    /// </summary>
    private const int PLAYS_PER_VIDEO_AD = 3;
    /// <summary>
    /// Min number of ad plys till show <c>VIDEO_REWARD_ID</c>
    /// </summary>
    private const int PLAYS_PER_REWARD_AD = 5;

    /// <summary>
    /// The plays since last ad.
    /// </summary>
    private int playsSinceLastAd;
    /// <summary>
    /// The plays since last reward ad. Two ad tipes to not push too many back to back video ads.
    /// </summary>
    private int playsSinceLastRewardAd;

    /// <summary>
    /// The ad options.
    /// </summary>
    private ShowOptions adOptions;

    /// <summary>
    /// Awake instance initialization.
    /// </summary>
	private void Awake() 
	{
        // Each Awake overwrites Instance, so the most recently awakened controller is the one
        // other scripts reach.
        Instance                = this;
        playsSinceLastAd        = 0;
        playsSinceLastRewardAd  = 0;
        // One options object serves both zones, so regular and rewarded ads both report through
        // OnAdComplete.
        adOptions               = new ShowOptions { resultCallback = OnAdComplete };
	}

    /// <summary>
    /// Check if video ad is avilable.
    /// </summary>
    public void ShowVideo()
    {
        // Every call counts toward the rewarded threshold, whether or not an ad shows, so after
        // five calls IsRewardedAdAvailable can return true.
        playsSinceLastRewardAd++;

        // The counter starts at 0 and rises only on skipped calls, so the fourth call is the first
        // that can show an ad, given the zone is ready.
        if(playsSinceLastAd >= PLAYS_PER_VIDEO_AD && Advertisement.IsReady(VIDEO_ID))
        {
            playsSinceLastAd = 0;
            Advertisement.Show(VIDEO_ID, adOptions);
            Analytics.CustomEvent("showAd", new Dictionary<string, object>
                                    {
                                        { "coins", CoreController.Instance.UserDataManager.CoinCount}
                                    });
        }
        else
        {
            playsSinceLastAd++;
            // A skipped ad still dispatches AdCompleteEvent with Failed, so listeners waiting for
            // the event always carry on.
            OnAdComplete(ShowResult.Failed);
        }
    }

    /// <summary>
    /// Checks if rewarded ad is available.
    /// </summary>
    /// <returns><c>true</c>, if rewarded ad available was ised, <c>false</c> otherwise.</returns>
    public bool IsRewardedAdAvailable()
    {
        if (playsSinceLastRewardAd >= PLAYS_PER_REWARD_AD && Advertisement.IsReady(VIDEO_REWARD_ID))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shows the video reward.
    /// </summary>
    public void ShowRewardedVideo()
    {
        // Logged before the readiness check, so requests that end in Failed are counted too.
        Analytics.CustomEvent("showRewardAd", new Dictionary<string, object>
                                    {
                                        { "coins", CoreController.Instance.UserDataManager.CoinCount}
                                    });

        if (Advertisement.IsReady(VIDEO_REWARD_ID))
        {
            // The counter resets only when the rewarded ad is actually shown.
            playsSinceLastRewardAd = 0;
            Advertisement.Show(VIDEO_REWARD_ID, adOptions);
        }
        else
        {
            OnAdComplete(ShowResult.Failed);
        }
    }

    /// <summary>
    /// Raises the ad complete event.
    /// </summary>
    /// <param name="result">Result.</param>
    private void OnAdComplete(ShowResult result)
    {
        CoreController.Instance.EventManager.DispatchEvent(new AdCompleteEvent(result));
    }
}
