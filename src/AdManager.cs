/*
 * Holds one adapter per network and, for each full-screen ad type, an ordered list of networks
 * that is used round-robin. `Start` finds or creates the adapter components. `initialize` must be
 * called after that, because it builds the lists and initializes only the adapters already
 * registered. `showPackage` tries each network in the list at most once. A network that is not
 * ready is asked to load and is skipped. The first ready network shows the ad, and the list then
 * moves on so the next show starts with a different network.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdManager : MonoSingleton<AdManager>
{
    public enum eResult
    {
        Show,
        Exhausted,
        InternetNotRechable,
    }

    private bool m_isSystemPause = false;

    /// <summary>
    /// Filled by `createAdComs`, at most one adapter per network, because `Dictionary.Add` throws
    /// on a repeated key.
    /// </summary>
    private Dictionary<AdCom.eAdCom, AdCom> m_adComs = new Dictionary<AdCom.eAdCom, AdCom>();
    /// <summary>
    /// Only Video and Reward get a package in `initPackages`, so callers must pass one of those two
    /// types to `showPackage`.
    /// </summary>
    private Dictionary<AdCom.eAdType, AdPackage> m_adPackages = new Dictionary<AdCom.eAdType, AdPackage>();
    private AdCom.eAdCom m_lastShowAdCom;

    private bool m_isPauseStatus = false;
    private bool m_isShowPauseStatusAd = false;

    // call back
    private Action<AdCom.eCallBackResult, AdCom.eAdCom> m_callback;

    public bool isSystemPause { get { return m_isSystemPause; } set { m_isSystemPause = value; } }

    /// <summary>
    /// Keeps a fixed network order and a cursor into it. The list must not be empty before
    /// `getCurAdCom` is called.
    /// </summary>
    private class AdPackage
    {
        private int m_curAdComIndex = 0;
        private List<AdCom.eAdCom> m_adComs = new List<AdCom.eAdCom>();

        public AdPackage()
        {
        }

        public void addAdCom(AdCom.eAdCom adCom)
        {
            m_adComs.Add(adCom);
        }

        public AdCom.eAdCom getCurAdCom()
        {
            return m_adComs[m_curAdComIndex];
        }

        /// <summary>
        /// Wraps around. For example, with two networks the index goes 0, 1, 0, 1 as this is
        /// called.
        /// </summary>
        public void setNextAdComIndex()
        {
            m_curAdComIndex++;
            if (m_adComs.Count <= m_curAdComIndex)
            {
                m_curAdComIndex = 0;
            }
        }

        public int curAdComIndex { get { return m_curAdComIndex; } }
        public int adComCount { get { return m_adComs.Count; } }
    }

    private void Start()
    {
        createAdComs();
    }

    private void createAdComs()
    {
        addAdInChild<AdMobClient>(AdCom.eAdCom.AdMob);
        addAdInChild<AdUnityAds>(AdCom.eAdCom.AdUnityAds);
    }

    public void initialize()
    {
        initAdPackages();
        initAdComs();
    }

    private void initAdComs()
    {
        foreach (var item in m_adComs)
        {
            item.Value.initialize();
        }
    }

    private void initAdPackages()
    {
        // `Add` throws if a key is already present, so `initialize` can only succeed once.
        m_adPackages.Add(AdCom.eAdType.Video, new AdPackage());
        m_adPackages[AdCom.eAdType.Video].addAdCom(AdCom.eAdCom.AdMob);
        m_adPackages[AdCom.eAdType.Video].addAdCom(AdCom.eAdCom.AdUnityAds);

        m_adPackages.Add(AdCom.eAdType.Reward, new AdPackage());
        m_adPackages[AdCom.eAdType.Reward].addAdCom(AdCom.eAdCom.AdMob);
        m_adPackages[AdCom.eAdType.Reward].addAdCom(AdCom.eAdCom.AdUnityAds);
    }


    /// <summary>
    /// Reuses an adapter already placed under this object. Otherwise it creates a child GameObject
    /// at the local origin, adds the component, and names the child after the component's type.
    /// </summary>
    private void addAdInChild<T>(AdCom.eAdCom type) where T : AdCom
    {
        var comp = GetComponentInChildren<T>();
        if (null != comp)
        {
            m_adComs.Add(type, comp);
            return;
        }

        var child = new GameObject();
        child.transform.parent = transform;
        child.transform.localPosition = Vector3.zero;

        comp = child.AddComponent<T>();
        child.name = comp.GetType().Name;
        m_adComs.Add(type, comp);
    }

    private AdCom getAdCom(AdCom.eAdCom type)
    {
        AdCom adCom = null;
        if (!m_adComs.TryGetValue(type, out adCom))
        {
            return null;
        }

        return adCom;
    }

    /// <summary>
    /// Detaches the caller's callback both from each adapter and from this manager, so a late ad
    /// event reaches no one.
    /// </summary>
    private void clearCallBack()
    {
        foreach (var item in m_adComs)
        {
            item.Value.clearCallBack();
        }

        m_callback = null;
    }

    public void showBanner()
    {
        // Banners are handled by the AdMob adapter alone.
        var banner = getAdCom(AdCom.eAdCom.AdMob);
        if (null == banner)
        {
            return;
        }

        banner.showBanner();
    }

    public void hideBanner()
    {
        var banner = getAdCom(AdCom.eAdCom.AdMob);
        if (null == banner)
        {
            return;
        }

        banner.hideBanner();
    }

    /// <summary>
    /// When the current network is not loaded, it starts a load and returns false without moving
    /// the cursor. When the network is loaded, the ad is shown with this manager's `runCallBack` as
    /// the adapter callback. This lets the manager hide the block overlay before it hands the
    /// result to the caller. The cursor then advances, so the next show begins with the other
    /// network.
    /// </summary>
    private bool showCurAdPackage(AdCom.eAdType adType, Action<AdCom.eCallBackResult, AdCom.eAdCom> callback)
    {
        AdCom.eAdCom curAdComType = m_adPackages[adType].getCurAdCom();
        AdCom curAdCom = getAdCom(curAdComType);

        if (!curAdCom.isLoaded(adType))
        {
            curAdCom.request(adType);
            Debug.LogFormat("show Ad not ready, adType {0}, adCom {1}, index {2}",
                adType, curAdCom, m_adPackages[adType].curAdComIndex);
            return false;
        }

        Debug.LogFormat("show Ad, adType {0}, adCom {1}, index {2}", adType, curAdCom, m_adPackages[adType].curAdComIndex);
        m_callback = callback;
        curAdCom.show(adType, runCallBack);
        m_adPackages[adType].setNextAdComIndex();
        m_lastShowAdCom = curAdComType;
        setActiveBlock(true);
        showAnalystics(adType);
        return true;
    }


    /// <summary>
    /// Loops once per network. On a miss the cursor advances here, and on a hit it advances inside
    /// `showCurAdPackage`. Example with Reward and AdMob current: AdMob is not loaded, so it is
    /// requested and the cursor moves to UnityAds. If UnityAds is loaded, the ad shows and the
    /// cursor wraps back to AdMob. If neither is loaded, the cursor makes a full circle and
    /// Exhausted is returned.
    /// </summary>
    public eResult showPackage(AdCom.eAdType adType, Action<AdCom.eCallBackResult, AdCom.eAdCom> callback)
    {
        if (!AppController.Instance.IsInternetReachable())
        {
            return eResult.InternetNotRechable;
        }

        for (int i = 0; i < m_adPackages[adType].adComCount; i++)
        {
            if (showCurAdPackage(adType, callback))
            {
                return eResult.Show;
            }

            m_adPackages[adType].setNextAdComIndex();
        }

        return eResult.Exhausted;
    }

    /// <summary>
    /// Quits after the video ad finishes, whatever its result, or quits at once if no ad could be
    /// shown.
    /// </summary>
    public void showApplicationQuit()
    {
        if (eResult.Show != showPackage(AdCom.eAdType.Video,
            (result, adCom) =>
            {
                Application.Quit();
            }))
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Receives every adapter result, forwards it to the caller's callback, and removes the block
    /// overlay that `showCurAdPackage` activated.
    /// </summary>
    private void runCallBack(AdCom.eCallBackResult result, AdCom.eAdCom adCom)
    {
        if (null != m_callback)
        {
            m_callback(result, adCom);
        }

        setActiveBlock(false);
    }

    public void showRewardAnalystics(string itemType, long count)
    {
    }

    private void showAnalystics(AdCom.eAdType adType)
    {
    }

    public void destroyContents()
    {
        clearCallBack();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
    }

    private bool isShowing()
    {
        return true;
    }

    /// <summary>
    /// Looks up the overlay by its exact name and does nothing if no such object exists.
    /// </summary>
    private void setActiveBlock(bool active)
    {
        var adBlock = GameObject.Find("Sprite(AdBlock)");
        if (null == adBlock)
        {
            return;
        }

        adBlock.SetActive(active);
    }
}
