/*
 * Checks the outside services the game reaches at start and in play: ad clients under AdManager,
 * Unity Ads, sign-in to Google Play Games, the back key and the storage permission. With no ad
 * network present every ad load fails, and those failures are read from the console output. Host
 * settings such as reachability and the permission are set through the beforeBoot action, and a
 * new boot resets them.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void AdsAreSetUpAtStartAndTheirFailuresComeBack()
    {
        string output = Game.Output(() => Game.Boot());
        AdManager ads = AdManager.Instance;
        Assert.NotNull(ads.GetComponentInChildren<AdMobClient>());
        Assert.NotNull(ads.GetComponentInChildren<AdUnityAds>());
        Assert.Contains("MobileAds.Initialize: YOUR_ADMOB_APP_ID", output);
        // Each ad format reports its own load failure.
        Assert.Contains("HandleFailedToReceiveAd event received with message: No ad network", output);
        Assert.Contains("HandleVideoFailedToLoad event received with message: No ad network", output);
        Assert.Contains("HandleRewardFailedToLoad event received with message: No ad network", output);
        Assert.Equal("YOUR_UNITY_ADS_GAME_ID", Advertisement.gameId);
        Assert.Contains("Social.localUser.Authenticate", output);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnAdPackageTriesEachNetworkAndTheBannerShows()
    {
        Game.ToLobby();
        AdManager.eResult result = AdManager.eResult.Show;
        string output = Game.Output(() => result = AdManager.Instance.showPackage(AdCom.eAdType.Video, (r, adCom) => { }));
        // Every network is tried and none has an ad, so the package ends as Exhausted.
        Assert.Equal(AdManager.eResult.Exhausted, result);
        Assert.Contains("InterstitialAd.LoadAd", output);
        Assert.Contains("BannerView.Show", Game.Output(() => AdManager.Instance.showBanner()));

        Host.Reachability = NetworkReachability.NotReachable;
        // Without a network the result names the missing connection instead.
        Assert.Equal(AdManager.eResult.InternetNotRechable, AdManager.Instance.showPackage(AdCom.eAdType.Video, (r, adCom) => { }));
    }

    [Fact]
    public void TheBackKeyQuitsFromTheLobbyAndPausesARace()
    {
        Game.ToLobby();
        Game.Command("click m_btnStart");
        // In a race the back key opens the pause popup instead of quitting.
        Game.Command("back");
        Assert.True(Game.Active<PausePopUpPanel>());
        Assert.False(Host.QuitRequested);

        // A fresh boot clears the quit request, so it is the lobby's back key that sets it here.
        Game.ToLobby();
        Game.Command("back");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ADeniedStoragePermissionQuitsTheGame()
    {
        // The action runs after the reset and before the scenes load, so the denial is in place
        // when the game asks.
        Game.Boot(null, () => Host.PermissionGranted = false);
        Assert.True(Host.QuitRequested);

        Game.ToLobby();
        Assert.False(Host.QuitRequested);
    }

    [Fact]
    public void GooglePlayGamesIsAskedOnlyWhenTheNetworkIsReachable()
    {
        foreach (bool reachable in new[] { false, true })
        {
            // Reachability is set before boot so that the sign-in at start sees it too.
            Game.ToLobby(null, () => Host.Reachability = reachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
            DataManager.Instance.m_gamePlayData.m_bestScore = 100;
            Game.Command("click m_toggleRecord");
            string output = Game.Output(() =>
            {
                Game.Command("click m_btnAchivement");
                // The first start click leaves the record menu and the second starts the race;
                // ending it with a score of 50 reports the best, 100.
                Game.Command("click m_btnStart");
                Game.Command("click m_btnStart");
                GameManager.Instance.m_IngameScore = 50;
                GameManager.Instance.EndRace(EndRaceType.HOME);
            });
            // Sign-in and score reporting appear only when the network is reachable.
            Assert.Equal(reachable, output.Contains("Social.localUser.Authenticate"));
            Assert.Equal(reachable, output.Contains("PlayGamesPlatform.ReportScore: 100"));
        }

        SocialGooglePlayGames social = new SocialGooglePlayGames();
        Assert.Contains("ACHIEVEMENT_ID_LEVEL_4", Game.Output(() => social.UnlockLevelAchievement(4)));
        // Level 7 has no achievement, so nothing is printed.
        Assert.Equal("", Game.Output(() => social.UnlockLevelAchievement(7)));
    }
}
