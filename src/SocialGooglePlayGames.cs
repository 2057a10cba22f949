/*
 * Connects Google Play Games to ISocialPlatform and IUnlockAcheivement. Init must run first: it
 * registers a default client configuration, turns on debug logging and activates Play Games. After
 * that, the Social.localUser calls in this class go through Play Games. The UI and score calls
 * return silently without internet, as reported by AppController, and sign in on demand before
 * opening the Play Games UI.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
public class SocialGooglePlayGames : ISocialPlatform, IUnlockAcheivement
{
    public void Init()
    {
        //구글플레이 게임 설정
        //로컬ID, 서버ID 등.
        PlayGamesClientConfiguration config
            = new PlayGamesClientConfiguration.Builder()
            .Build();
        PlayGamesPlatform.InitializeInstance(config);
        //디버깅 키고 끄기 설정.
        PlayGamesPlatform.DebugLogEnabled = true;
        // 실제 GPGS 실행.
        PlayGamesPlatform.Activate();
    }
    public void SignIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
            }
        });
    }
    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    public void UnlockAchievement()
    {
    }

    /// <summary>
    /// Reports 100 percent progress, which fully unlocks the achievement for levels 2 to 6. Any
    /// other level does nothing.
    /// </summary>
    public void UnlockLevelAchievement(int lv)
    {
        if (lv == 2)
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_LEVEL_2", 100, null);
        else if (lv == 3)
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_LEVEL_3", 100, null);
        else if (lv == 4)
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_LEVEL_4", 100, null);
        else if (lv == 5)
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_LEVEL_5", 100, null);
        else if (lv == 6)
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_LEVEL_6", 100, null);
    }

    public void ShowAchievementUI()
    {
        // When offline, the call returns without trying to sign in.
        if(!AppController.Instance.IsInternetReachable())
        {
            return;
        }

        if(!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if(success)
                {
                    PlayGamesPlatform.Instance.ShowAchievementsUI();
                }
            });
            return;
        }
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    public void ShowLeaderBoardUI()
    {
        if (!AppController.Instance.IsInternetReachable())
        {
            return;
        }

        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    PlayGamesPlatform.Instance.ShowLeaderboardUI();
                }
            });
            return;
        }
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    public void ReportScore(long score)
    {
        if (!AppController.Instance.IsInternetReachable())
        {
            return;
        }

        // Reports the score to one fixed leaderboard id. The callback receives the result.
        PlayGamesPlatform.Instance.ReportScore(score, "LEADERBOARD_ID", (bool success) =>
        {
            if(success)
            {
            }
        });
    }
}
