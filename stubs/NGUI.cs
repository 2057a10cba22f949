// Small working replacement for the NGUI kit: the widgets, buttons, toggles and the alpha tween the
// project uses. Written from the project's calls; not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback m_callback;

    public EventDelegate(Callback call)
    {
        m_callback = call;
    }

    public void Execute()
    {
        if (m_callback != null)
        {
            m_callback();
        }
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            del.Execute();
        }
    }
}

public class UIRect : MonoBehaviour
{
    public float alpha = 1;
    public int depth;
}

public class UIWidget : UIRect
{
    public int width = 100;
}

public class UIPanel : UIRect
{
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public float fillAmount = 1;

    public Transform cachedTransform { get { return transform; } }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    protected virtual void OnClick()
    {
        if (enabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

/// <summary>
/// A click switches the value; switching a grouped toggle on first switches the others of its group
/// off, and every change of value runs onChange.
/// </summary>
public class UIToggle : MonoBehaviour
{
    private static readonly List<UIToggle> s_active = new List<UIToggle>();

    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] bool m_value;

    public bool value
    {
        get { return m_value; }
        set
        {
            if (m_value == value)
            {
                return;
            }
            if (value && group != 0)
            {
                foreach (UIToggle other in s_active.ToArray())
                {
                    if (other != this && other && other.group == group)
                    {
                        other.value = false;
                    }
                }
            }
            m_value = value;
            EventDelegate.Execute(onChange);
        }
    }

    void OnEnable()
    {
        s_active.RemoveAll(t => !t);
        s_active.Add(this);
    }

    void OnDisable()
    {
        s_active.Remove(this);
    }

    void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    private bool m_playing;

    public bool isPlaying { get { return m_playing; } }

    /// <summary>
    /// Play only sets the flag: no sprite frames change, and isPlaying stays true from then on,
    /// where NGUI's animation steps through the frames and, when not looping, stops at the last
    /// one.
    /// </summary>
    public void Play()
    {
        m_playing = true;
    }
}

public class UIDragScrollView : MonoBehaviour
{
}

public class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public Method method;
    public float delay;
    public float duration = 1;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    protected float m_elapsed;

    public void SetOnFinished(EventDelegate del)
    {
        onFinished.Clear();
        onFinished.Add(del);
    }

    protected virtual void Sample(float factor)
    {
    }

    void Update()
    {
        m_elapsed += Time.deltaTime;
        if (m_elapsed < delay)
        {
            return;
        }
        // The method field is never read, so every tween runs linearly in time; NGUI eases the
        // factor for EaseIn, EaseOut and EaseInOut.
        float factor = duration > 0 ? Mathf.Clamp01((m_elapsed - delay) / duration) : 1;
        Sample(factor);
        if (factor >= 1)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1;
    public float to = 1;
    private UIRect m_rect;

    /// <summary>
    /// Waits delay, then moves the alpha of the UIRect on go, if any, from its current value to alpha
    /// over duration.
    /// </summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenAlpha>();
        }
        tween.m_rect = go.GetComponent<UIRect>();
        tween.from = tween.m_rect != null ? tween.m_rect.alpha : 1;
        tween.to = alpha;
        tween.duration = duration;
        tween.delay = delay;
        tween.m_elapsed = 0;
        tween.enabled = true;
        return tween;
    }

    protected override void Sample(float factor)
    {
        if (m_rect != null)
        {
            m_rect.alpha = Mathf.Lerp(from, to, factor);
        }
    }
}
