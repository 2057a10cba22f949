/*
 * Boots the game and drives the lobby through the console command runner, then checks panels,
 * labels, the camera and sound by what the scene holds afterwards. Each case starts from a reset
 * engine. Values are planted in DataManager after Boot but before the lobby shows, so the panels
 * read them when they are built. Host.Errors, Host.OpenedUrls and the captured console output show
 * effects that leave no object behind.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void TheLogoLeadsToTheLobby()
    {
        Game.Boot();
        // At 3.5 seconds the logo is still up; one second later it has handed over to the four
        // lobby panels.
        Host.RunSeconds(3.5f);
        Assert.True(Game.Active<LogoPanel>());
        Host.RunSeconds(1);
        Assert.False(Game.Active<LogoPanel>());
        Assert.True(Game.Active<LobbyTopPanel>() && Game.Active<LobbyBottomPanel>());
        Assert.True(Game.Active<LobbyRPanel>() && Game.Active<Lobby3DPanel>());
        Assert.Equal("1", Game.Label("m_labelLevel"));
        // A new save starts at level 1 and needs 80 to reach level 2, the same value RuleTests
        // expects from LvToExp(1).
        Assert.Equal("0 / 80", Game.Label("m_labelExp"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MenuTogglesSwapThePanelAndMoveTheCamera()
    {
        Game.ToLobby();
        Transform camera = Game.Find<CameraMan>().transform;

        Game.Command("click m_toggleOption");
        Assert.True(Game.Active<OptionPanel>());
        Assert.False(Game.Active<LobbyRPanel>() || Game.Active<Lobby3DPanel>());
        // Each menu has its own anchor object, and the camera is expected to stand exactly on it
        // right after the click, with no move spread over frames.
        Assert.Equal(GameObject.Find("m_optionAnchor").transform.position, camera.position);

        Game.Command("click m_toggleRecord");
        Assert.True(Game.Active<RecordPanel>());
        Assert.False(Game.Active<OptionPanel>());
        Assert.Equal(GameObject.Find("m_recordAnchor").transform.position, camera.position);

        // From the record menu this button brings back the start menu rather than starting a race.
        Game.Command("click m_btnStart");
        Assert.False(Game.Active<RecordPanel>());
        Assert.True(Game.Active<LobbyRPanel>() && Game.Active<Lobby3DPanel>());
        Assert.Equal(GameObject.Find("m_startAnchor").transform.position, camera.position);
        Assert.Equal(GameState.Lobby, GameManager.Instance.m_gameState);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TouchIsBlockedForAMomentWhenTheLobbyShows()
    {
        Game.Boot();
        // 4.2 seconds is just after the lobby appears; the blocking area is already there, so the
        // click reaches no toggle, and 1.5 seconds later the area has gone.
        Host.RunSeconds(4.2f);
        Assert.NotNull(GameObject.Find("m_noneTouchArea"));
        Game.Command("click m_toggleOption");
        Assert.False(Game.Active<OptionPanel>());
        Host.RunSeconds(1.5f);
        Assert.Null(GameObject.Find("m_noneTouchArea"));
    }

    [Fact]
    public void LobbyRecordsShowSavedValuesInWholeSeconds()
    {
        Game.Boot();
        GamePlayData data = DataManager.Instance.m_gamePlayData;
        data.m_bestScore = 300;
        data.m_lastScore = 120;
        // Rounding would turn 12.9 into 13, but the labels expect 12 and 7, so the drive times are
        // cut to whole seconds.
        data.m_bestDriveTime = 12.9f;
        data.m_lastDriveTime = 7.2f;
        Host.RunSeconds(6);

        Assert.Equal("300", Game.Label("m_bestScore"));
        Assert.Equal("120", Game.Label("m_lastScore"));
        Assert.Equal("12 sec", Game.Label("m_bestDriveTime"));
        Assert.Equal("7 sec", Game.Label("m_lastDriveTime"));

        Game.Command("click m_btnMFSequnce");
        // The button opens one store link and nothing else.
        Assert.Equal(new[] { "market://details?id=com.example.othergame" }, Host.OpenedUrls);
    }

    [Fact]
    public void OptionSwitchesFlipTheSavedFlagsAndTheSoundHolders()
    {
        Game.ToLobby();
        GamePlayData data = DataManager.Instance.m_gamePlayData;
        Game.Command("click m_toggleOption");

        // The On button turns the music off: its flag clears and the "Bgm" holder object is
        // removed; the Off button restores both.
        Game.Command("click m_btnBgmOn");
        Assert.False(data.m_isBGM);
        Assert.Null(GameObject.Find("Bgm"));
        Game.Command("click m_btnBgmOff");
        Assert.True(data.m_isBGM);
        Assert.NotNull(GameObject.Find("Bgm"));

        Game.Command("click m_btnSoundOn");
        Assert.False(data.m_isSE);
        Assert.Null(GameObject.Find("SE"));
        Game.Command("click m_btnSoundOff");
        Assert.True(data.m_isSE);
        // With sound effects back on, the switch's own click sound is playing.
        Assert.Contains(Host.FindAll<AudioSource>(), s => s.isPlaying && s.clip.name == "nomal_click");

        Game.Command("click m_btnMoreGame");
        Game.Command("click m_btnFaceBook");
        // Each of these two buttons opens exactly one link.
        Assert.Equal(2, Host.OpenedUrls.Count);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RecordPanelCountsUnlocksAndReachesTheSocialPlatform()
    {
        Game.Boot();
        DataManager data = DataManager.Instance;
        data.m_gamePlayData.m_gamePlayCount = 7;
        data.m_gamePlayData.m_totalScore = 900;
        data.m_gamePlayData.m_bestDriveTime = 61.5f;
        data.m_ThemaDataList[1].m_isGetThema = true;
        Host.RunSeconds(6);

        Game.Command("click m_toggleRecord");
        Assert.Equal("7", Game.Label("m_playCount"));
        Assert.Equal("900", Game.Label("m_totalScore"));
        Assert.Equal("61 sec", Game.Label("m_bestDriveTime"));
        // The level-1 theme and theme 1 set above give 2 of 4, while vehicles stay at the single
        // default one.
        Assert.Equal("2 / 4", Game.Label("m_themaCount"));
        Assert.Equal("1 / 4", Game.Label("m_vehicleCount"));

        string output = Game.Output(() =>
        {
            Game.Command("click m_btnAchivement");
            Game.Command("click m_btnLeaderBoard");
        });
        // No account here: sign-in is asked for and fails, so neither screen is requested.
        Assert.Contains("Social.localUser.Authenticate", output);
        Assert.DoesNotContain("PlayGamesPlatform.ShowAchievementsUI", output);
        Assert.DoesNotContain("PlayGamesPlatform.ShowLeaderboardUI", output);
    }

    [Fact]
    public void TheRandomBgmChangesToAnotherClipThanTheLastOne()
    {
        Game.ToLobby();
        AudioSource bgm = GameObject.Find("Bgm_Speaker").GetComponent<AudioSource>();
        // The lobby music starts on BGM_1.
        Assert.Equal("BGM_1", bgm.clip.name);
        Assert.True(bgm.isPlaying);

        // A change fades the clip out to silence, swaps it and fades the next one in.
        List<string> changes = new List<string>();
        // 720 frames, twelve seconds at 60 per second, are enough for at least three changes.
        for (int frame = 0; frame < 60 * 12; frame++)
        {
            Host.RunFrames(1);
            // A frame at volume exactly zero marks a swap; if the silence lasted two frames the
            // same clip would be added twice and the inequality check below would fail.
            if (bgm.volume == 0)
            {
                changes.Add(bgm.clip.name);
                Assert.True(bgm.isPlaying);
            }
        }
        Assert.True(changes.Count >= 3, string.Join(",", changes));
        for (int i = 1; i < changes.Count; i++)
        {
            Assert.NotEqual(changes[i - 1], changes[i]);
        }

        // Stopping and then playing a named clip puts it on the same speaker at once.
        SoundManager.Instance.Stop(SoundType.Bgm);
        SoundManager.Instance.Play("BGM_2", SoundType.Bgm, SoundPlayType.Full);
        Assert.True(bgm.isPlaying);
        Assert.Equal("BGM_2", bgm.clip.name);
    }
}
