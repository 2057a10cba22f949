/*
 * Connects Unity's Social API to the ISocialPlatform interface for Game Center. SignIn
 * authenticates the local user. The achievement and leaderboard calls first authenticate if needed
 * and open the native UI only after that succeeds; if sign-in fails, nothing is shown.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
public class SocialAppleGameCenter : ISocialPlatform
{
    public void Init()
    {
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

    }

    public void UnlockAchievement()
    {

    }

    public void ShowAchievementUI()
    {
        // When the user is not signed in, the UI is requested from the callback once sign-in
        // succeeds.
        if(!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if(success)
                {
                    Social.ShowAchievementsUI();
                }
            });
            return;
        }
        Social.ShowAchievementsUI();
    }

    public void ShowLeaderBoardUI()
    {
        // Follows the same pattern as ShowAchievementUI: when the user is not authenticated,
        // sign-in is requested and the leaderboard opens from its callback only if sign-in
        // succeeds.
        if(!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if(success)
                {
                    Social.ShowLeaderboardUI();
                }
            });
            return;
        }
        Social.ShowLeaderboardUI();
    }

    public void ReportScore(long score)
    {
    }
}
