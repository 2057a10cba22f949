/*
 * Defines the base for one ad network adapter, with default members that load nothing and show
 * nothing. `show`, `isLoaded` and `request` switch on the ad type and call protected virtual
 * per-type methods, which subclasses override. A subclass's show override calls the base show
 * method, which stores the caller's callback and sets `isShowing`. The subclass's completion
 * handler then calls `runCallBack` and `clearCallBack`, so each show reports at most one result to
 * its caller.
 */
using System;
using UnityEngine;

public class AdCom : MonoBehaviour
{
    public enum eCallBackResult
    {
        Done,
        Fail,
        Stop,
    }

    public enum eAdCom
    {
        None,
        AdMob,
        AdColony,
        AdYeahmobi,
        AdUnityAds,
    }

    public enum eAdType
    {
        Image,
        Video,
        Reward,
    }

    /// <summary>
    /// Holds the callback of the show in progress, from the base show method until `clearCallBack`
    /// or the next show replaces it.
    /// </summary>
    private Action<eCallBackResult, eAdCom> m_callBack;
    private bool m_isShowing;
    protected bool m_isRecvedReward;

    public bool isShowing { get { return m_isShowing; } set { m_isShowing = value; } }
    public virtual eAdCom adCom { get { return eAdCom.None; } }

    public virtual void initialize()
    {
    }

    /// <summary>
    /// The three base show methods only record the callback and mark the ad as showing, then return
    /// false. Subclasses call them before starting their own display, and return true themselves
    /// when they have actually started it.
    /// </summary>
    protected virtual bool showReward(Action<eCallBackResult, eAdCom> callback)
    {
        this.m_callBack = callback;
        isShowing = true;
        return false;
    }

    protected virtual bool showImage(Action<eCallBackResult, eAdCom> callback)
    {
        this.m_callBack = callback;
        isShowing = true;
        return false;
    }

    protected virtual bool showVideo(Action<eCallBackResult, eAdCom> callback)
    {
        this.m_callBack = callback;
        isShowing = true;
        return false;
    }

    /// <summary>
    /// Returns false for any type not matched below. Otherwise it returns what the per-type method
    /// returns: true only when a subclass started an ad.
    /// </summary>
    public virtual bool show(eAdType adType, Action<eCallBackResult, eAdCom> callback)
    {
        if (adType == eAdType.Image)
        {
            return showImage(callback);
        }
        else if (adType == eAdType.Video)
        {
            return showVideo(callback);
        }
        else if (adType == eAdType.Reward)
        {
            return showReward(callback);
        }

        return false;
    }

    public virtual void showBanner()
    {
    }

    public virtual void hideBanner()
    {
    }

    public void clearCallBack()
    {
        this.m_callBack = null;
    }

    /// <summary>
    /// Clears `isShowing` even when no callback is set, so a completion event that arrives after
    /// `clearCallBack` still ends the showing state.
    /// </summary>
    protected void runCallBack(eCallBackResult result, eAdCom adCom)
    {
        if (null != m_callBack)
        {
            m_callBack(result, adCom);
        }

        isShowing = false;
    }

    protected virtual bool isLoadedImage()
    {
        return false;
    }

    protected virtual bool isLoadedVideo()
    {
        return false;
    }

    protected virtual bool isLoadedReward()
    {
        return false;
    }

    /// <summary>
    /// With the base defaults this is false for every type, so an adapter that overrides none of
    /// these methods is never reported as ready.
    /// </summary>
    public bool isLoaded(eAdType adType)
    {
        if (adType == eAdType.Image)
        {
            return isLoadedImage();
        }
        else if (adType == eAdType.Video)
        {
            return isLoadedVideo();
        }
        else if (adType == eAdType.Reward)
        {
            return isLoadedReward();
        }

        return false;
    }

    /// <summary>
    /// An unknown type requests nothing.
    /// </summary>
    public void request(eAdType adType)
    {
        if (adType == eAdType.Image)
        {
            requestImage();
        }
        else if (adType == eAdType.Video)
        {
            requestVideo();
        }
        else if (adType == eAdType.Reward)
        {
            requestReward();
        }
    }

    protected virtual void requestImage()
    {
    }

    protected virtual void requestVideo()
    {
    }

    protected virtual void requestReward()
    {
    }
}
