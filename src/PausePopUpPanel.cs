/*
 * Pause popup: enabling it sets the pause state, pauses the race timer and sets time scale to 0;
 * Resume reverses all three and hides the popup, and Home ends the race.
 */
using UnityEngine;

public class PausePopUpPanel : UIBase
{
    [SerializeField] UIPanel m_panel;

    [SerializeField] UIButton m_btnHome;
    [SerializeField] UIButton m_btnResume;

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
        m_btnHome.onClick.Add(new EventDelegate(ClickBtnHome));
        m_btnResume.onClick.Add(new EventDelegate(() =>
        {
            SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);
            GameManager.Instance.m_gameState = GameState.GamePlay;
            GameManager.Instance.Timer.ResumeTimer();
            // Restores the time scale of 1 that the enable handler set to 0.
            Time.timeScale = 1;
            gameObject.SetActive(false);
        }));

        OnEnableEvent += () =>
        {
            GameManager.Instance.m_gameState = GameState.Pause;
            GameManager.Instance.Timer.PauseTimer();
            Time.timeScale = 0;
        };
    }

    public void ClickBtnHome()
    {
        SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);
        GameManager.Instance.EndRace(EndRaceType.HOME);
    }
}
