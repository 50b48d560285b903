/*
 * Tests for the ad and game-service wrappers: AppLovin, AdMob, Unity Ads, Vungle, Play Games and
 * local notifications. Each test drives the game with command strings through Play's Start and
 * Run, then reads the controllers' singletons and callback results. Offline switches reachability
 * to NotReachable for the length of one action, so the same test can check both the loaded path
 * and the failure path.
 */
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using Pine.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsAndServicesTests : Play
{
    /// <summary>
    /// The finally block restores the stub's starting reachability even when an assertion inside
    /// throws, so a failing offline check cannot leave later tests without a network.
    /// </summary>
    static void Offline(System.Action action)
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        try { action(); }
        finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    [Fact]
    public void AnAppLovinRewardedAdIsReadyAfterALoadAndReportsItsRewardOnHide()
    {
        Start("frames 1");
        TestADSManager test = Find<TestADSManager>();
        Assert.Equal("True", test.BtnTxt.text);
        // The first click leaves CallbackAds empty. The reward text reads "True" only after a
        // mouse press and release have been run, followed by a second click.
        Run("call TestADSManager OnShowAdsClick");
        Assert.Equal("", test.CallbackAds.text);
        Run("mouse down 10 10", "mouse up 10 10", "call TestADSManager OnShowAdsClick");
        Assert.Equal("True", test.CallbackAds.text);

        // When offline, the button shows "False", and ShowAds fires neither its reward callback
        // nor its failure callback, so result stays null.
        Offline(() =>
        {
            Start("frames 1");
            Assert.Equal("False", Find<TestADSManager>().BtnTxt.text);
            bool? result = null;
            ApplovinController.Instance.ShowAds(ok => result = ok, () => result = false);
            Assert.Null(result);
        });
    }

    [Fact]
    public void AnAdMobInterstitialLoadsOnStartShowsAndLoadsAFreshOneAfterClose()
    {
        // Run's returned text holds what the frame logged, so the load message can be found in it.
        Assert.Contains("Loaded successfully", Run_Start());
        bool shown = false;
        AdmobController._This.ShowInterstitialAds(() => shown = true, () => Assert.Fail("not loaded"));
        Assert.True(shown);
        // A second show straight after the first must not fail, which proves that closing the
        // first interstitial loaded a fresh one.
        bool failed = false;
        AdmobController._This.ShowInterstitialAds(() => { }, () => failed = true);
        Assert.False(failed);

        Offline(() =>
        {
            // The failure callback sets failed inside Offline, but the assertion comes after it,
            // once reachability is back to normal.
            Assert.Contains("On Interstitial Failed ###===<>: Network Error", Run_Start());
            AdmobController._This.ShowInterstitialAds(() => Assert.Fail("shown"), () => failed = true);
        });
        Assert.True(failed);
    }

    string Run_Start()
    {
        Scene.Build();
        return Run("frames 1");
    }

    [Fact]
    public void UnityAdsAreReadyOnlyAfterInitAndReportTheShownAdsResult()
    {
        Start();
        // Run returns the call's printed result, and Trim strips the whitespace around it before
        // comparing with "False" or "True".
        Assert.Equal("False", Run("call UnityAdsController IsHaveAds rewardedVideo").Trim());
        Run("call UnityAdsController InitUnityAds");
        Assert.Equal("True", Run("call UnityAdsController IsHaveAds rewardedVideo").Trim());
        ShowResult? result = null;
        // The callback is expected to fire before ShowAds returns, because result is checked on
        // the next line.
        UnityAdsController._this.ShowAds("rewardedVideo", r => result = r, () => Assert.Fail("not ready"));
        Assert.Equal(ShowResult.Finished, result);
    }

    [Fact]
    public void VungleIsReadyOnlyAfterInitAndReportsTheReward()
    {
        Start();
        Assert.Equal("False", Run("call VungleAdsController IsHaveAds").Trim());
        Run("call VungleAdsController Initialize");
        Assert.Equal("True", Run("call VungleAdsController IsHaveAds").Trim());
        bool? rewarded = null;
        VungleAdsController.Instance.ShowAds(ok => rewarded = ok, () => Assert.Fail("not available"));
        Assert.True(rewarded);
    }

    [Fact]
    public void PlayGamesSignsInSilentlyAndKeepsScoresAchievementsAndSavedGames()
    {
        Start();
        GoogleService service = GoogleService._this;
        bool? progress = null;
        // Before Init, reporting an achievement gives false.
        service.ReportAchivement("first_run", 100, ok => progress = ok);
        Assert.False(progress);

        bool? signedIn = null;
        service.Init(ok => signedIn = ok, true);
        Assert.True(signedIn);
        Assert.True(service.IsAuthenticated());

        service.ReportScore(1200, "best_score");
        service.LoadScore("best_score");
        Assert.Equal("#1", HudManager._this.TextRanking.text);
        service.ReportAchivement("first_run", 100, ok => progress = ok);
        Assert.True(progress);
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements["first_run"]);

        ISavedGameMetadata opened = null;
        service.CheckDataFromCloud((status, meta) => { Assert.Equal(SavedGameRequestStatus.Success, status); opened = meta; });
        service.SynDataToCloud(opened, Encoding.UTF8.GetBytes("coins=200"), (status, meta) => Assert.Equal(SavedGameRequestStatus.Success, status));
        for (int i = 0; i < 60; i++) service.SynDataToCloud(opened, Encoding.UTF8.GetBytes("coins=200"), (status, meta) => { });
        // One write plus sixty more makes 61 calls, and each call is expected to add one minute to
        // TotalTimePlayed.
        Assert.Equal(System.TimeSpan.FromMinutes(61), opened.TotalTimePlayed);
        byte[] read = null;
        // ReadDataFromCloud is called inside the open callback, so it gets the metadata that this
        // open returned.
        service.CheckDataFromCloud((status, meta) => service.ReadDataFromCloud(meta, (s, data) => read = data));
        Assert.Equal("coins=200", Encoding.UTF8.GetString(read));
    }

    [Fact]
    public void LocalNotificationsStayANoOp()
    {
        var push = new PushLocalNotification();
        push.EnableLocalNotification();
        push.AddNotification("Come back", System.TimeSpan.FromHours(1));
        Assert.False(push.isCanPush);
    }
}
