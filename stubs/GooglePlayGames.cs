// Plain stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi). There is no
// account here: every request prints what was asked, and every callback answers false.
using System;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform s_instance = new PlayGamesPlatform();

        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance { get { return s_instance; } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Debug.Log("PlayGamesPlatform.InitializeInstance");
        }

        public static PlayGamesPlatform Activate()
        {
            Debug.Log("PlayGamesPlatform.Activate");
            return s_instance;
        }

        public void SignOut()
        {
            Debug.Log("PlayGamesPlatform.SignOut");
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Debug.Log("PlayGamesPlatform.ReportProgress: " + achievementId + " " + progress);
            Answer(callback);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("PlayGamesPlatform.ShowAchievementsUI");
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("PlayGamesPlatform.ShowLeaderboardUI");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("PlayGamesPlatform.ReportScore: " + score + " to " + board);
            Answer(callback);
        }

        /// <summary>
        /// Every callback here gets false at once, before the call returns, so each report looks
        /// refused; Google Play Games answers once the service has replied, with true when the
        /// request succeeds.
        /// </summary>
        private static void Answer(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
