/// <summary>
/// A social backend: sign-in, achievements and the leaderboard.
/// </summary>
public interface ISocialPlatform
{
    void Init();
    void SignIn();
    void SignOut();
    void UnlockAchievement();
    void ShowAchievementUI();
    void ShowLeaderBoardUI();
    void ReportScore(long score);
}

/// <summary>
/// A backend that has achievements for reaching a level.
/// </summary>
public interface IUnlockAcheivement
{
    void UnlockLevelAchievement(int lv);
}
