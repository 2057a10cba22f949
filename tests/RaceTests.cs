/*
 * Plays races through GameManager and checks what they leave behind: elapsed time that skips
 * pauses, level and score totals, unlocks, reports to the social platform and the encrypted save
 * file. Obstacle placement is checked against the road's spline. The achievement classes are
 * driven directly with a callback that records each result and value. Races start either from the
 * start button or from StartRace, and EndRace with HOME closes them and writes the results.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using RushBike_Library.Crypto;
using UnityEngine;
using Xunit;

public class RaceTests
{
    [Fact]
    public void ARaceWithAPauseIsTimedAndSavedAndTheLobbyComesBack()
    {
        string path = Game.NewDataPath();
        Game.ToLobby(path);
        GameManager game = GameManager.Instance;

        Game.Command("click m_btnStart");
        Assert.Equal(GameState.GamePlay, game.m_gameState);
        Assert.False(Game.Active<LobbyTopPanel>() || Game.Active<LobbyBottomPanel>());
        // Three seconds are driven before the pause.
        Host.RunSeconds(3);

        Game.Command("back");
        Assert.True(Game.Active<PausePopUpPanel>());
        // Pausing sets the time scale to zero, so the timer's elapsed time must stand still
        // through the two paused seconds.
        Assert.Equal(0f, Time.timeScale);
        float paused = game.Timer.ElapsedTime;
        Host.RunSeconds(2);
        Assert.Equal(paused, game.Timer.ElapsedTime);

        Game.Command("click m_btnResume");
        Assert.Equal(1f, Time.timeScale);
        Host.RunSeconds(2);
        Game.Command("back");
        Game.Command("click m_btnHome");

        Assert.Equal(GameState.Lobby, game.m_gameState);
        Assert.False(Game.Active<PausePopUpPanel>() || Game.Active<Road>());
        Assert.True(Game.Active<LobbyTopPanel>() && Game.Active<LobbyBottomPanel>() && Game.Active<LobbyRPanel>());
        GamePlayData data = DataManager.Instance.m_gamePlayData;
        Assert.Equal(1, data.m_gamePlayCount);
        // 3 seconds before the pause plus 2 after it make 5, with the paused 2 left out; precision
        // 0 allows for the frame steps.
        Assert.Equal(5f, data.m_lastDriveTime, 0);
        Assert.Equal("5 sec", Game.Label("m_lastDriveTime"));

        AES256 aes = new AES256 { key = "YOUR_AES_KEY_HERE" };
        // The save is read back the way the game writes it: the bytes of D_001.dat are decrypted
        // with AES256 and then parsed as JSON into SaveData.
        string json = Encoding.UTF8.GetString(aes.AESDecrypt(File.ReadAllBytes(Path.Combine(path, "D_001.dat"))));
        SaveData saved = JsonConvert.DeserializeObject<SaveData>(json);
        Assert.Equal(1, saved.m_gamePlayData.m_gamePlayCount);
        Assert.Equal(data.m_lastDriveTime, saved.m_gamePlayData.m_lastDriveTime);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ObstaclesLieOnTheLanesOfTheRoadAndARangeIsCleared()
    {
        Game.ToLobby();
        GameManager.Instance.StartRace();
        RoadManager roads = RoadManager.Instance;
        Spline spline = roads.CurRoad.Spline;

        List<Obstacle> placed = Host.FindAll<Obstacle>();
        Assert.True(placed.Count > 30);
        Assert.Contains(placed, o => o.m_obstacleType == ObstacleType.Score);
        foreach (Obstacle obstacle in placed)
        {
            // Spline positions run from 0.0001 to 1, and every obstacle sits 1.5 units to the side
            // of its spline point except a down fence, which lies on the centre line.
            Assert.InRange(obstacle.m_splinePos, 0.0001f, 1f);
            float side = Vector3.Distance(obstacle.transform.position, spline.GetPoint(obstacle.m_splinePos));
            Assert.Equal(obstacle.m_obstacleType == ObstacleType.DownFence ? 0f : 1.5f, side, 3);
        }

        // Only obstacles strictly between 0.2 and 0.9 are expected to survive, so a range ending
        // at 1.2 also takes those up to 0.2, as if it ran on past the end of the road.
        int middle = placed.Count(o => o.m_splinePos > 0.2f && o.m_splinePos < 0.9f);
        roads.RemovePoolRange(0.9f, 1.2f);
        List<Obstacle> left = Host.FindAll<Obstacle>();
        Assert.Equal(middle, left.Count);
        Assert.All(left, o => Assert.InRange(o.m_splinePos, 0.2f, 0.9f));

        // Resetting the pool removes every remaining obstacle from the scene.
        roads.ResetObstaclePool();
        Assert.Empty(Host.FindAll<Obstacle>());
    }

    [Fact]
    public void RaceResultsRaiseTheLevelKeepTheBestAndUnlockByLevel()
    {
        Game.ToLobby();
        GameManager game = GameManager.Instance;
        DataManager data = DataManager.Instance;

        game.StartRace();
        game.m_IngameScore = 200;
        string first = Game.Output(() => game.EndRace(EndRaceType.HOME));
        GamePlayData play = data.m_gamePlayData;
        // A gain of 200 from level 1: 80 reaches level 2, 86 more reach level 3, and 34 of 92 are
        // left.
        Assert.Equal(new[] { 3, 34, 92 }, new[] { play.m_level, play.m_curExp, play.m_levelExp });
        Assert.Equal(new[] { 200, 200, 200 }, new[] { play.m_bestScore, play.m_lastScore, play.m_totalScore });
        Assert.Contains("PlayGamesPlatform.ReportScore: 200", first);
        Assert.Contains("ACHIEVEMENT_ID_LEVEL_3", first);
        // Theme level conditions are 1, 2, 3 and 5, so level 3 opens the first three; vehicles are
        // expected to follow the same pattern.
        Assert.Equal(new[] { true, true, true, false }, data.m_ThemaDataList.Select(t => t.m_isGetThema));
        Assert.Equal(new[] { true, true, true, false }, data.m_VehicleDataList.Select(v => v.m_isGetVehicle));

        game.StartRace();
        game.m_IngameScore = 50;
        string second = Game.Output(() => game.EndRace(EndRaceType.HOME));
        // The best stays at 200, the last score is 50, and the total adds up to 250.
        Assert.Equal(new[] { 200, 50, 250 }, new[] { play.m_bestScore, play.m_lastScore, play.m_totalScore });
        // The platform is sent the best score, not the last one.
        Assert.Contains("PlayGamesPlatform.ReportScore: 200", second);
        Assert.Equal(2, play.m_gamePlayCount);
    }

    [Fact]
    public void TheLevelBarCountsTheGainUpThroughALevel()
    {
        Game.ToLobby();
        LobbyTopPanel top = PanelManager.Instance.GetPanel<LobbyTopPanel>();
        // 70 of 80 at level 1 plus a gain of 20 makes 90; counting up crosses 80 into level 2 and
        // leaves 10 of 86.
        top.SetExp(1, 70, 80, 20);
        Assert.Equal("70 / 80", Game.Label("m_labelExp"));
        top.StartCoUpdateExp();
        // Two seconds are enough for the counting coroutine to finish.
        Host.RunSeconds(2);
        Assert.Equal("2", Game.Label("m_labelLevel"));
        Assert.Equal("10 / 86", Game.Label("m_labelExp"));
    }

    [Fact]
    public void AchievementsReportTheHighestThresholdReachedOnce()
    {
        Game.Boot();
        List<string> results = new List<string>();

        OverScoreAchievement score = new OverScoreAchievement();
        score.Init();
        // Each achievement reports the highest threshold reached that has not been reported yet:
        // 250 first reports 200, the same 250 again reports the next one down, 150, and a value
        // under every threshold gives Fail with 0.
        score.CheckAchievement(250, (result, value) => results.Add(result + " " + value));
        score.CheckAchievement(250, (result, value) => results.Add(result + " " + value));
        score.CheckAchievement(20, (result, value) => results.Add(result + " " + value));
        Assert.Equal(new[] { "Success 200", "Success 150", "Fail 0" }, results);

        results.Clear();
        OverTimeAchievement time = new OverTimeAchievement();
        time.Init();
        time.CheckAchievement(250f, (result, value) => results.Add(result + " " + value));
        time.CheckAchievement(250f, (result, value) => results.Add(result + " " + value));
        // Time thresholds follow the same rule: 250 reports 180 and then 120.
        Assert.Equal(new[] { "Success 180", "Success 120" }, results);

        results.Clear();
        RoadAchievement road = new RoadAchievement();
        road.Init();
        road.CheckAchievement(3, (result, value) => results.Add(result + " " + value));
        road.CheckAchievement(3, (result, value) => results.Add(result + " " + value));
        Assert.Equal(new[] { "Success 3", "Success 2" }, results);

        results.Clear();
        VehicleAchievement vehicle = new VehicleAchievement();
        vehicle.Init();
        // A vehicle count of 0 reaches no threshold.
        vehicle.CheckAchievement(2, (result, value) => results.Add(result + " " + value));
        vehicle.CheckAchievement(0, (result, value) => results.Add(result + " " + value));
        Assert.Equal(new[] { "Success 2", "Fail 0" }, results);
    }
}
