/*
 * Adapts the Unity Ads `Advertisement` API to `AdCom` for video and rewarded-video placements.
 * Readiness is asked from the SDK by placement ID, and there is no explicit load step. Each show
 * passes a result callback that turns the SDK's outcome into an `AdCom` result, then detaches the
 * caller.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Does not override `adCom`, so the results it reports carry `eAdCom.None`.
/// </summary>
public class AdUnityAds : AdCom
{
    const string m_androidGameId = "YOUR_UNITY_ADS_GAME_ID";

    /// <summary>
    /// Placement IDs passed to `IsReady` and `Show`. Video and Reward use different placements.
    /// </summary>
    const string m_videoId = "video";
    const string m_rewardVideo = "rewardedVideo";

    public override void initialize()
    {
        Advertisement.Initialize(m_androidGameId);
    }

    protected override bool isLoadedReward()
    {
        return Advertisement.IsReady(m_rewardVideo);
    }

    protected override bool isLoadedVideo()
    {
        return Advertisement.IsReady(m_videoId);
    }

    /// <summary>
    /// The base call records the callback before `Advertisement.Show`, because the result handler
    /// reads it.
    /// </summary>
    protected override bool showVideo(Action<AdCom.eCallBackResult, AdCom.eAdCom> callback)
    {
        if (isLoadedVideo())
        {
            base.showVideo(callback);
            var options = new ShowOptions { resultCallback = HandleVideoResult };
            Advertisement.Show(m_videoId, options);
            return true;
        }
        else
        {
            MonoBehaviour.print("unityAds video ad is not ready yet");
            return false;
        }
    }

    protected override bool showReward(Action<AdCom.eCallBackResult, AdCom.eAdCom> callback)
    {
        if (isLoadedReward())
        {
            base.showReward(callback);
            var options = new ShowOptions { resultCallback = HandleRewardVideoResult };
            Advertisement.Show(m_rewardVideo, options);
            return true;
        }
        else
        {
            MonoBehaviour.print("unityAds reward video ad is not ready yet");
            return false;
        }
    }

    /// <summary>
    /// Maps Finished to Done, Skipped to Stop and Failed to Fail. Any other value reports nothing
    /// and leaves the callback in place.
    /// </summary>
    private void HandleVideoResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                runCallBack(AdCom.eCallBackResult.Done, adCom);
                clearCallBack();
                break;

            case ShowResult.Skipped:
                runCallBack(AdCom.eCallBackResult.Stop, adCom);
                clearCallBack();
                break;

            case ShowResult.Failed:
                runCallBack(AdCom.eCallBackResult.Fail, adCom);
                clearCallBack();
                break;
        }
    }

    /// <summary>
    /// Uses the same mapping as plain video. A skipped rewarded ad gives Stop, which callers can
    /// read as "no reward".
    /// </summary>
    private void HandleRewardVideoResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                runCallBack(AdCom.eCallBackResult.Done, adCom);
                clearCallBack();
                break;

            case ShowResult.Skipped:
                runCallBack(AdCom.eCallBackResult.Stop, adCom);
                clearCallBack();
                break;

            case ShowResult.Failed:
                runCallBack(AdCom.eCallBackResult.Fail, adCom);
                clearCallBack();
                break;
        }
    }
}
