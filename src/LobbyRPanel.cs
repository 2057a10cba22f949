/*
 * Shows the player's best and last score and drive time beside the lobby, refreshing them from
 * DataManager's play data each time the panel is enabled, and opens a store page from one button.
 */
using UnityEngine;

public class LobbyRPanel : UIBase
{
    [SerializeField] UIPanel m_panel;
    [SerializeField] UILabel m_bestDriveTime;
    [SerializeField] UILabel m_bestScore;
    [SerializeField] UILabel m_lastDriveTime;
    [SerializeField] UILabel m_lastScore;
    [SerializeField] Animator m_ani;
    DataManager m_DM;

    [SerializeField] UISpriteAnimation m_sequenceMF;
    [SerializeField] UIButton m_btnMFSequnce;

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
        // If any of the four labels is unassigned, Awake returns before caching DataManager or
        // wiring the button and the enable and finish handlers, so the panel does nothing.
        if (m_bestDriveTime == null)
        {
            return;
        }
        if (m_lastDriveTime == null)
        {
            return;
        }
        if (m_bestScore == null)
        {
            return;
        }
        if (m_lastScore == null)
        {
            return;
        }

        m_DM = DataManager.Instance;

        m_btnMFSequnce.onClick.Add(new EventDelegate(() =>
        {
            SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);
            Application.OpenURL("market://details?id=com.example.othergame");
        }));


        OnEnableEvent += () =>
        {
            // The sprite sequence and the OnEnable animation restart on every enable.
            m_sequenceMF.Play();
            m_ani.enabled = true;
            m_ani.Play("OnEnable");
            m_bestScore.text = m_DM.m_gamePlayData.m_bestScore.ToString();
            m_lastScore.text = m_DM.m_gamePlayData.m_lastScore.ToString();

            float sec = m_DM.m_gamePlayData.m_bestDriveTime;
            // The int cast truncates, so 83.9 seconds is shown as "83 sec".
            m_bestDriveTime.text = string.Format("{0} sec", (int)sec);

            sec = m_DM.m_gamePlayData.m_lastDriveTime;
            m_lastDriveTime.text = string.Format("{0} sec", (int)sec);
        };

        OnFinishedEvent += () =>
        {
            m_ani.Play("OnDisable");
        };
    }
}
