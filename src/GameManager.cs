/*
 * Drives the switch between lobby and race through m_gameState, which Update reads. Start sets the
 * Lobby state, readies the four achievement lists and shows the lobby. StartRace clears the race
 * counters, hides the lobby panels, resets the road and starts the timer. EndRace stops the timer,
 * turns the score into experience, saves, checks achievements and shows the lobby with the gain
 * counted up on the bar.
 */
using UnityEngine;

/// <summary>
/// Runs the lobby and the race: starts a race, ends it, saves its results and shows the lobby again.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    public int m_IngameScore;
    public float m_timeRecord;
    public int m_getExp;
    public GameState m_gameState;
    public CameraMan m_cameraMan;
    public PlayerGuide m_playerGuide;
    [SerializeField] Timer m_timer;
    public Timer Timer { get { return m_timer; } }

    OverScoreAchievement m_overScoreAchievement = new OverScoreAchievement();
    OverTimeAchievement m_overTimeAchievement = new OverTimeAchievement();
    RoadAchievement m_roadAchievement = new RoadAchievement();
    VehicleAchievement m_vehicleAchievement = new VehicleAchievement();

    void Start()
    {
        m_gameState = GameState.Lobby;
        m_overScoreAchievement.Init();
        m_overTimeAchievement.Init();
        m_roadAchievement.Init();
        m_vehicleAchievement.Init();

        // The panels placed in the scene are shown again through ShowLobby, so that their enable
        // handlers, registered by now, run.
        PanelManager.Instance.GetPanel<LobbyTopPanel>(false);
        PanelManager.Instance.GetPanel<LobbyBottomPanel>(false);
        ShowLobby();

        SoundManager.Instance.Play("BGM_1", SoundType.Bgm, SoundPlayType.Full);
        SoundManager.Instance.PlayRandomBgm();
    }

    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }

        // In the Pause state neither branch runs, so Escape does nothing while paused.
        if (m_gameState == GameState.GamePlay)
        {
            PanelManager.Instance.GetPanel<PausePopUpPanel>(true);
        }
        else if (m_gameState == GameState.Lobby)
        {
            AdManager.Instance.showApplicationQuit();
        }
    }

    void ShowLobby()
    {
        GamePlayData data = DataManager.Instance.m_gamePlayData;
        LobbyTopPanel topPanel = PanelManager.Instance.GetPanel<LobbyTopPanel>();
        // A gain of 0 is passed here; EndRace calls SetExp again with the pre-race values and the
        // race's gain.
        topPanel.SetExp(data.m_level, data.m_curExp, data.m_levelExp, 0);
        topPanel.SetActive(true);
        PanelManager.Instance.GetPanel<LobbyBottomPanel>(true);
        m_cameraMan.MoveLobbyStartPanel();
    }

    public void StartRace()
    {
        m_IngameScore = 0;
        m_timeRecord = 0;
        m_getExp = 0;
        m_gameState = GameState.GamePlay;

        PanelManager.Instance.GetPanel<LobbyTopPanel>().RunFinishAndInactive();
        PanelManager.Instance.GetPanel<LobbyBottomPanel>().RunFinishAndInactive();

        RoadManager.Instance.ResetRoad();
        RoadManager.Instance.CreateRoadObstacle(0, 1, 0);
        m_timer.StartTimer();
    }

    public void EndRace(EndRaceType type)
    {
        // The popup is closed and Time.timeScale put back to 1 first, so the lobby that follows
        // runs at normal speed even if time had been slowed or stopped.
        PanelManager.Instance.GetPanel<PausePopUpPanel>(false);
        Time.timeScale = 1;
        // ElapsedTime is read before StopTimer, so the record holds the race time whatever
        // StopTimer does to it.
        m_timeRecord = m_timer.ElapsedTime;
        m_timer.StopTimer();
        m_getExp = GameFormula.ScoreToExp(m_IngameScore);

        DataManager dataManager = DataManager.Instance;
        GamePlayData data = dataManager.m_gamePlayData;
        // Copies are taken before CollectSaveData and saving, for the bar animation at the end.
        int level = data.m_level;
        int curExp = data.m_curExp;
        int levelExp = data.m_levelExp;

        data.m_gamePlayCount += 1;
        dataManager.CollectSaveData();
        // This reads the level after CollectSaveData, not the copy in level.
        CheckAchievements(data.m_level);
        dataManager.SaveData();

        RoadManager.Instance.ResetRoad();
        // The current road is hidden while the lobby shows.
        RoadManager.Instance.CurRoad.gameObject.SetActive(false);

        m_gameState = GameState.Lobby;
        ShowLobby();

        // The bar starts from the values before the race and counts the gain up to the saved ones.
        LobbyTopPanel topPanel = PanelManager.Instance.GetPanel<LobbyTopPanel>();
        topPanel.SetExp(level, curExp, levelExp, m_getExp);
        topPanel.StartCoUpdateExp();
    }

    void CheckAchievements(int level)
    {
        ISocialPlatform social = SocialManager.Instance.m_social;
        // levelSocial is null when the backend has no level achievements; the level callbacks then
        // skip the unlock.
        IUnlockAcheivement levelSocial = social as IUnlockAcheivement;

        m_overScoreAchievement.CheckAchievement(m_IngameScore, (result, score) =>
        {
            if (result == AchievementResult.Success)
            {
                // UnlockAchievement takes no id, so the score and time achievements send the same
                // call.
                social.UnlockAchievement();
            }
        });
        m_overTimeAchievement.CheckAchievement(m_timeRecord, (result, time) =>
        {
            if (result == AchievementResult.Success)
            {
                social.UnlockAchievement();
            }
        });
        // Both level lists are checked against the level after the race, and the lv handed back is
        // the level sent for unlocking.
        m_roadAchievement.CheckAchievement(level, (result, lv) =>
        {
            if (result == AchievementResult.Success && levelSocial != null)
            {
                levelSocial.UnlockLevelAchievement(lv);
            }
        });
        m_vehicleAchievement.CheckAchievement(level, (result, lv) =>
        {
            if (result == AchievementResult.Success && levelSocial != null)
            {
                levelSocial.UnlockLevelAchievement(lv);
            }
        });
    }
}
