/*
 * Drives the lobby's bottom menu bar, where a start button and five toggles choose which lobby
 * panels are shown and where the camera goes. m_curMenuType records the current menu, and
 * m_ActivePanelList holds the panels opened for it. Each menu switch hides that list, clears it,
 * adds the new menu's panels and moves the camera. While already in the Start menu, pressing start
 * again finishes the side and 3D panels and begins the race.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LobbyBottomPanel : UIBase
{
    [SerializeField] UIPanel m_panel;
    [SerializeField] UIButton m_btnStart;
    [SerializeField] UIToggle m_toggleStart;
    [SerializeField] UIToggle m_toggleOption;
    [SerializeField] UIToggle m_toggleVehicle;
    [SerializeField] UIToggle m_toggleThema;
    [SerializeField] UIToggle m_toggleRecord;
    [SerializeField] Animator m_ani;

    /// <summary>
    /// Every toggle handler and the start button compare against this before switching; only the
    /// start button sets it back to Start.
    /// </summary>
    public LobbyMenuType m_curMenuType;

    /// <summary>
    /// Panels shown for the current menu, emptied by DisableActiveList before the next menu's
    /// panels are added.
    /// </summary>
    List<UIBase> m_ActivePanelList = new List<UIBase>();

    /// <summary>
    /// Cached 1.5 second wait, reused by every run of CoNonTouchInActive.
    /// </summary>
    WaitForSeconds m_nonTouchWFS = new WaitForSeconds(1.5f);

    public override string Name { get { return gameObject.name; } }
    public override int Depth
    {
        get { return m_panel.depth; }
        set
        {
            m_panel.depth = value;
        }
    }

    private void Start()
    {
        // Each enable reopens the Start menu's side and 3D panels and tracks them, blocking touch
        // for 1.5 seconds while the OnEnable animation plays.
        OnEnableEvent += () =>
        {
            StartCoroutine("CoNonTouchInActive");
            m_ani.Play("OnEnable");
            m_ActivePanelList.Add(PanelManager.Instance.GetPanel<LobbyRPanel>(true));
            m_ActivePanelList.Add(PanelManager.Instance.GetPanel<Lobby3DPanel>(true));
        };

        OnFinishedEvent += () =>
        {
            // Each menu toggle turns the animator off, so it is switched back on here before the
            // closing animation can play.
            m_ani.enabled = true;
            m_ani.Play("OnDisable");
        };

        m_btnStart.onClick.Add(new EventDelegate(() =>
        {
            SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);

            // A press made while already in the Start menu starts the race; from any other menu
            // the first press only returns to the Start menu.
            if (m_curMenuType == LobbyMenuType.Start)
            {
                PanelManager.Instance.GetPanel<LobbyRPanel>().RunFinishAndInactive();
                PanelManager.Instance.GetPanel<Lobby3DPanel>().RunFinishAndInactive();

                GameManager.Instance.StartRace();
            }
            else
            {
                m_curMenuType = LobbyMenuType.Start;

                DisableActiveList();

                m_ActivePanelList.Add(PanelManager.Instance.GetPanel<LobbyRPanel>(true));
                m_ActivePanelList.Add(PanelManager.Instance.GetPanel<Lobby3DPanel>(true));
                GameManager.Instance.m_cameraMan.MoveLobbyStartPanel();
            }
        }));

        // This toggle only fades itself between full and half opacity; switching back to the Start
        // menu goes through m_btnStart.
        m_toggleStart.onChange.Add(new EventDelegate(() =>
        {
            if (m_toggleStart.value == true)
            {
                TweenAlpha.Begin(m_toggleStart.gameObject, 0.2f, 1f, 0);
            }
            else
            {
                TweenAlpha.Begin(m_toggleStart.gameObject, 0.2f, 0.5f, 0);
            }
        }));

        m_toggleThema.onChange.Add(new EventDelegate(() =>
        {
            SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);

            // onChange fires on both check and uncheck; if Thema is still the recorded menu, the
            // toggle only dims to half opacity.
            if (m_curMenuType == LobbyMenuType.Thema)
            {
                TweenAlpha.Begin(m_toggleThema.gameObject, 0.2f, 0.5f, 0);
                return;
            }

            // Unchecking a toggle that is not the current menu needs no work.
            if (m_toggleThema.value == false)
            {
                return;
            }

            // Switching menus: the animator is stopped, the toggle is brightened, the menu is
            // recorded, the old panels are hidden at once, and the theme panel is opened and
            // tracked while the camera moves.
            m_ani.enabled = false;
            TweenAlpha.Begin(m_toggleThema.gameObject, 0.2f, 1f, 0);
            m_curMenuType = LobbyMenuType.Thema;

            DisableActiveList();
            m_ActivePanelList.Add(PanelManager.Instance.GetPanel<ThemaPanel>(true));
            GameManager.Instance.m_cameraMan.MoveLobbyThemaPanel();
        }));
        // Same steps as the Thema toggle, for the vehicle menu.
        m_toggleVehicle.onChange.Add(new EventDelegate(() =>
        {
            SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);

            if (m_curMenuType == LobbyMenuType.Vehicle)
            {
                TweenAlpha.Begin(m_toggleVehicle.gameObject, 0.2f, 0.5f, 0);
                return;
            }

            if (m_toggleVehicle.value == false)
            {
                return;
            }
            m_ani.enabled = false;
            TweenAlpha.Begin(m_toggleVehicle.gameObject, 0.2f, 1f, 0);
            m_curMenuType = LobbyMenuType.Vehicle;

            DisableActiveList();
            m_ActivePanelList.Add(PanelManager.Instance.GetPanel<VehiclePanel>(true));
            GameManager.Instance.m_cameraMan.MoveLobbyVehiclePanel();
        }));
        // Same steps again, for the record menu.
        m_toggleRecord.onChange.Add(new EventDelegate(() =>
        {
            SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);

            if (m_curMenuType == LobbyMenuType.Record)
            {
                TweenAlpha.Begin(m_toggleRecord.gameObject, 0.2f, 0.5f, 0);
                return;
            }

            if (m_toggleRecord.value == false)
            {
                return;
            }
            m_ani.enabled = false;
            TweenAlpha.Begin(m_toggleRecord.gameObject, 0.2f, 1f, 0);
            m_curMenuType = LobbyMenuType.Record;

            DisableActiveList();
            m_ActivePanelList.Add(PanelManager.Instance.GetPanel<RecordPanel>(true));
            GameManager.Instance.m_cameraMan.MoveLobbyRecordPanel();
        }));
        // Same steps again, for the option menu.
        m_toggleOption.onChange.Add(new EventDelegate(() =>
        {
            SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);

            if (m_curMenuType == LobbyMenuType.Option)
            {
                TweenAlpha.Begin(m_toggleOption.gameObject, 0.2f, 0.5f, 0);
                return;
            }

            if (m_toggleOption.value == false)
            {
                return;
            }
            m_ani.enabled = false;
            TweenAlpha.Begin(m_toggleOption.gameObject, 0.2f, 1f, 0);
            m_curMenuType = LobbyMenuType.Option;

            DisableActiveList();
            m_ActivePanelList.Add(PanelManager.Instance.GetPanel<OptionPanel>(true));
            GameManager.Instance.m_cameraMan.MoveLobbyOptionPanel();
        }));
    }

    IEnumerator CoNonTouchInActive()
    {
        PanelManager.Instance.GetPanel<CommonPanel>().SetActiveNoneTouchArea(true);
        yield return m_nonTouchWFS;
        PanelManager.Instance.GetPanel<CommonPanel>().SetActiveNoneTouchArea(false);
    }

    /// <summary>
    /// Plays each tracked panel's finish sequence through RunFinishAndInactive, then forgets them
    /// all.
    /// </summary>
    private void FinshedActiveList()
    {
        if (m_ActivePanelList.Count > 0)
        {
            for (int i = 0; i < m_ActivePanelList.Count; i++)
            {
                m_ActivePanelList[i].RunFinishAndInactive();
            }
        }
        m_ActivePanelList.Clear();
    }

    /// <summary>
    /// Turns every tracked panel off at once, with no finish sequence, and clears the list.
    /// </summary>
    private void DisableActiveList()
    {
        if (m_ActivePanelList.Count > 0)
        {
            for (int i = 0; i < m_ActivePanelList.Count; i++)
            {
                m_ActivePanelList[i].SetActive(false);
            }
        }
        m_ActivePanelList.Clear();
    }
}
