/*
 * Adapts the Google Mobile Ads SDK to `AdCom` for banners, interstitials (the Video type) and
 * rewarded videos (the Reward type). `initialize` starts the SDK, wires the shared rewarded-video
 * instance's events, and begins loading all three formats. SDK events are turned into
 * `runCallBack` results followed by `clearCallBack`. A closed interstitial or rewarded video
 * triggers a reload right away, so the next show can be ready.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobClient : AdCom
{
    public override eAdCom adCom { get { return eAdCom.AdMob; } }
    /// <summary>
    /// Null until `initialize` runs, so the banner, show and loaded checks treat null as "nothing
    /// to do".
    /// </summary>
    BannerView m_bannerView;
    InterstitialAd m_video;
    /// <summary>
    /// Set only in `initialize`. `requestReward` uses it without a null check, so it must not run
    /// before `initialize`.
    /// </summary>
    RewardBasedVideoAd m_reward;

    const string m_googleAppId = "YOUR_ADMOB_APP_ID";
    const string m_googleBannerUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
    const string m_googleVideoUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    const string m_googleRewardUnitId = "YOUR_ADMOB_REWARD_UNIT_ID";

    public override void initialize()
    {
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(m_googleAppId);

        // The rewarded ad is a single shared instance. Its handlers are attached only here, unlike
        // the banner and interstitial, whose handlers are attached on every new instance.
        m_reward = RewardBasedVideoAd.Instance;
        m_reward.OnAdLoaded += this.HandleRewardLoaded;
        m_reward.OnAdFailedToLoad += this.HandleRewardFailedToLoad;
        m_reward.OnAdOpening += this.HandleRewardOpened;
        m_reward.OnAdStarted += this.HandleRewardStarted;
        m_reward.OnAdRewarded += this.HandleRewardRewarded;
        m_reward.OnAdClosed += this.HandleRewardClosed;
        m_reward.OnAdLeavingApplication += this.HandleRewardLeftApplication;

        requestBanner();
        requestVideo();
        requestReward();
    }

    /// <summary>
    /// Only starts when the SDK reports the ad as loaded. The base call stores the callback before
    /// `Show`, so closing and reward events can find it.
    /// </summary>
    protected override bool showReward(Action<AdCom.eCallBackResult, AdCom.eAdCom> callback)
    {
        if (isLoadedReward())
        {
            base.showReward(callback);
            m_reward.Show();
            return true;
        }
        else
        {
            MonoBehaviour.print("Reward based video ad is not ready yet");
            return false;
        }
    }

    /// <summary>
    /// The Video type is served by an interstitial. The callback is stored by the base call before
    /// `Show` for the same reason as for rewarded ads.
    /// </summary>
    protected override bool showVideo(Action<AdCom.eCallBackResult, AdCom.eAdCom> callback)
    {
        if (isLoadedVideo())
        {
            base.showVideo(callback);
            m_video.Show();
            return true;
        }
        else
        {
            MonoBehaviour.print("video is not ready yet");
            return false;
        }
    }

    public override void showBanner()
    {
        if (m_bannerView == null)
            return;

        m_bannerView.Show();
    }

    public override void hideBanner()
    {
        if (m_bannerView == null)
            return;

        m_bannerView.Hide();
    }

    /// <summary>
    /// Each request lists the emulator and one device ID as test devices.
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        // Create an empty ad request.
        return new AdRequest.Builder()
                .AddTestDevice("SIMULATOR")
                .AddTestDevice("YOUR_TEST_DEVICE_ID")
                .Build();
    }

    /// <summary>
    /// Destroys any previous banner before creating a new one, so only one banner view exists at a
    /// time.
    /// </summary>
    private void requestBanner()
    {
        if (m_bannerView != null)
        {
            m_bannerView.Destroy();
        }

        // Create a full-width banner at the bottom of the screen.
        m_bannerView = new BannerView(m_googleBannerUnitId, new AdSize(AdSize.FullWidth, 50), AdPosition.Bottom);
        // Register for ad events.
        m_bannerView.OnAdLoaded += this.HandleAdLoaded;
        m_bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        m_bannerView.OnAdOpening += this.HandleAdOpened;
        m_bannerView.OnAdClosed += this.HandleAdClosed;
        m_bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

        // Load a banner ad.
        m_bannerView.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// Replaces the interstitial with a new instance on every call, destroying the old one.
    /// Handlers are registered on the new instance because they were attached to the destroyed one.
    /// </summary>
    protected override void requestVideo()
    {
        if (m_video != null)
        {
            m_video.Destroy();
        }

        // Create an interstitial.
        m_video = new InterstitialAd(m_googleVideoUnitId);
        // Register for ad events.
        m_video.OnAdLoaded += this.HandleVideoLoaded;
        m_video.OnAdFailedToLoad += this.HandleVideoFailedToLoad;
        m_video.OnAdOpening += this.HandleVideoOpened;
        m_video.OnAdClosed += this.HandleVideoClosed;
        m_video.OnAdLeavingApplication += this.HandleVideoLeftApplication;

        // Load an interstitial ad.
        m_video.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// Resets the reward flag for the next viewing. The flag is set by `HandleRewardRewarded` and
    /// read when the ad closes.
    /// </summary>
    protected override void requestReward()
    {
        m_reward.LoadAd(CreateAdRequest(), m_googleRewardUnitId);
        m_isRecvedReward = false;
    }

    protected override bool isLoadedVideo()
    {
        if (null == m_video)
        {
            return false;
        }
        return m_video.IsLoaded();
    }

    protected override bool isLoadedReward()
    {
        if (null == m_reward)
        {
            return false;
        }
        return m_reward.IsLoaded();
    }

    #region banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }

    #endregion

    #region HandleVideo

    public void HandleVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleVideoLoaded event received");
    }

    /// <summary>
    /// A failed load reports Fail to any pending callback, then detaches it. No reload is started
    /// here.
    /// </summary>
    public void HandleVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleVideoFailedToLoad event received with message: " + args.Message);
        runCallBack(eCallBackResult.Fail, adCom);
        clearCallBack();
    }

    public void HandleVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleVideoOpened event received");
    }

    /// <summary>
    /// Reports Done, detaches the caller, then loads a fresh interstitial. The callback is cleared
    /// before the reload so that later events cannot reach the finished show.
    /// </summary>
    public void HandleVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleVideoClosed event received");
        runCallBack(eCallBackResult.Done, adCom);
        clearCallBack();
        requestVideo();
    }

    public void HandleVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleVideoLeftApplication event received");
    }

    #endregion
    #region HandleReward

    public void HandleRewardLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardLoaded event received");
    }

    /// <summary>
    /// As with interstitials, a failed load reports Fail and does not retry.
    /// </summary>
    public void HandleRewardFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardFailedToLoad event received with message: " + args.Message);
        runCallBack(eCallBackResult.Fail, adCom);
        clearCallBack();
    }

    public void HandleRewardOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardOpened event received");
    }

    public void HandleRewardStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardStarted event received");
    }

    /// <summary>
    /// Done is reported only if the reward event came before closing. A user who closes early gets
    /// Stop. After that the next rewarded ad is loaded, which also resets the flag.
    /// </summary>
    public void HandleRewardClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardClosed event received");
        var result = m_isRecvedReward ? eCallBackResult.Done : eCallBackResult.Stop;
        runCallBack(result, adCom);
        clearCallBack();
        requestReward();
    }

    /// <summary>
    /// Marks the viewing as earned. The type and amount are only logged.
    /// </summary>
    public void HandleRewardRewarded(object sender, Reward args)
    {
        m_isRecvedReward = true;
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);
    }

    public void HandleRewardLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion
}
