// Plain stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api). No ad network is reachable
// here: every load fails through OnAdFailedToLoad with a message that says so, nothing is ever
// loaded, and Show, Hide and Destroy only print.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
    }

    public class AdSize
    {
        public const int FullWidth = -1;

        /// <summary>
        /// Width and height are ignored in this stub; the real AdSize keeps them for the banner.
        /// </summary>
        public AdSize(int width, int height)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is dropped here, while the real builder adds it to the request it
            /// builds.
            /// </summary>
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("MobileAds.Initialize: " + appId);
        }
    }

    /// <summary>
    /// What banners, interstitials and rewarded videos share: a load that fails, and the ad events.
    /// </summary>
    public class AdView
    {
        protected readonly string m_unitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected AdView(string unitId)
        {
            m_unitId = unitId;
        }

        /// <summary>
        /// The failure is raised at once, inside the LoadAd call, whereas the real SDK reports load
        /// results later, after its network request.
        /// </summary>
        protected void Fail(string unitId)
        {
            Debug.Log(GetType().Name + ".LoadAd: " + unitId);
            if (OnAdFailedToLoad != null)
            {
                OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad network is reachable from this device" });
            }
        }

        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
            Debug.Log(GetType().Name + ".Show: " + m_unitId);
        }

        public void Destroy()
        {
            Debug.Log(GetType().Name + ".Destroy: " + m_unitId);
        }
    }

    public class BannerView : AdView
    {
        public BannerView(string unitId, AdSize size, AdPosition position) : base(unitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Fail(m_unitId);
        }

        public void Hide()
        {
            Debug.Log("BannerView.Hide: " + m_unitId);
        }
    }

    public class InterstitialAd : AdView
    {
        public InterstitialAd(string unitId) : base(unitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Fail(m_unitId);
        }
    }

    public class RewardBasedVideoAd : AdView
    {
        private static RewardBasedVideoAd s_instance;

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        static RewardBasedVideoAd()
        {
            Host.s_resetting += () => s_instance = null;
        }

        private RewardBasedVideoAd() : base("")
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new RewardBasedVideoAd();
                }
                return s_instance;
            }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Fail(adUnitId);
        }
    }
}
