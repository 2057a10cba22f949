/*
 * Lets the player switch background music and sound effects on and off, and opens external pages.
 * Each setting has an on button and an off button, and only one of the two is shown. Any click
 * flips the flag in the play data, passes it to SoundManager and swaps which button is visible.
 * Awake sets the visible buttons from the stored flags.
 */
using UnityEngine;

public class OptionPanel : UIBase
{
    [SerializeField] UIPanel m_panel;

    [SerializeField] UIButton m_btnBgmOn;
    [SerializeField] UIButton m_btnBgmOff;

    [SerializeField] UIButton m_btnSoundOn;
    [SerializeField] UIButton m_btnSoundOff;

    [SerializeField] UIButton m_btnMoreGame;
    [SerializeField] UIButton m_btnFaceBook;

    /// <summary>
    /// Play data fetched once in Awake; the two sound flags are read from it and written back to
    /// it.
    /// </summary>
    GamePlayData m_playdata;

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
        m_playdata = DataManager.Instance.m_gamePlayData;

        SetActiveBgmBtn(m_playdata.m_isBGM);
        SetActiveSEBtn(m_playdata.m_isSE);

        // Both buttons of a pair run the same flip, because only the one matching the current
        // state is visible. With BGM on, only the on button shows, and clicking it turns BGM off
        // and shows the off button.
        m_btnBgmOn.onClick.Add(new EventDelegate(() =>
        {
            SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);

            m_playdata.m_isBGM = !m_playdata.m_isBGM;
            SoundManager.Instance.SetActiveBgm(m_playdata.m_isBGM);
            SetActiveBgmBtn(m_playdata.m_isBGM);
        }));
        m_btnSoundOn.onClick.Add(new EventDelegate(() =>
        {
            SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);

            m_playdata.m_isSE = !m_playdata.m_isSE;
            SoundManager.Instance.SetActiveSE(m_playdata.m_isSE);
            SetActiveSEBtn(m_playdata.m_isSE);
        }));
        m_btnBgmOff.onClick.Add(new EventDelegate(() =>
        {
            SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);

            m_playdata.m_isBGM = !m_playdata.m_isBGM;
            SoundManager.Instance.SetActiveBgm(m_playdata.m_isBGM);
            SetActiveBgmBtn(m_playdata.m_isBGM);
        }));
        m_btnSoundOff.onClick.Add(new EventDelegate(() =>
        {
            m_playdata.m_isSE = !m_playdata.m_isSE;
            SoundManager.Instance.SetActiveSE(m_playdata.m_isSE);
            SetActiveSEBtn(m_playdata.m_isSE);




            SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);
        }));

        // The last two buttons play the click and open fixed external links.
        m_btnMoreGame.onClick.Add(new EventDelegate(() =>
        {
            SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);
            Application.OpenURL("http://play.google.com/store/apps/dev?id=0000000000000000000");
        }));

        m_btnFaceBook.onClick.Add(new EventDelegate(() =>
        {
            SoundManager.Instance.Play("nomal_click", SoundType.SE, SoundPlayType.Cut, 1, 1);
            Application.OpenURL("https://www.facebook.com/ExampleStudioGames/");
        }));
    }

    /// <summary>
    /// Shows the on button when active is true and the off button otherwise, never both.
    /// </summary>
    void SetActiveBgmBtn(bool active)
    {
        if (active)
        {
            m_btnBgmOn.gameObject.SetActive(true);
            m_btnBgmOff.gameObject.SetActive(false);
        }
        else
        {
            m_btnBgmOn.gameObject.SetActive(false);
            m_btnBgmOff.gameObject.SetActive(true);
        }
    }

    void SetActiveSEBtn(bool active)
    {
        if (active)
        {
            m_btnSoundOn.gameObject.SetActive(true);
            m_btnSoundOff.gameObject.SetActive(false);
        }
        else
        {
            m_btnSoundOn.gameObject.SetActive(false);
            m_btnSoundOff.gameObject.SetActive(true);
        }
    }
}
