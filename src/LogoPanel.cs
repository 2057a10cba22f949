/*
 * Shows the logo at full opacity, fades it out once enabled, then starts the intro scene and hides
 * itself.
 */
using UnityEngine;

public class LogoPanel : UIBase
{
    [SerializeField] UIPanel m_panel;

    public override string Name { get { return gameObject.name; } }
    public override int Depth
    {
        get { return m_panel.depth; }
        set
        {
            m_panel.depth = value;
        }
    }

    private void Awake()
    {
        // Without an assigned panel, no fade or scene change is set up.
        if (!m_panel)
        {
            return;
        }

        m_panel.alpha = 1;

        OnEnableEvent +=()=>
        {
            // Alpha goes from its current value to 0 over 1 second, starting after a 3 second
            // delay.
            var tweenAlpha = TweenAlpha.Begin(gameObject, 1, 0, 3);
            tweenAlpha.method = UITweener.Method.EaseOut;
            // Runs once the fade ends; the scene change is requested before the panel turns itself
            // off.
            tweenAlpha.SetOnFinished(new EventDelegate(()=>
            {
                CustomSceneManager.Instance.StartScene(E_Scene.Intro);
                SetActive(false);
            }));
        };
    }
}
