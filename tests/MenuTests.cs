using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 9 to 13 and 15 to 17: the menu, its panels, the spin timer, the leaderboard, ads and analytics.</summary>
public class MenuTests : Harness
{
    /// <summary>
    /// Goes from the opening to the menu without entering a level; the two-second wait lets the
    /// menu show before the next tap.
    /// </summary>
    private void ToMenu()
    {
        Start(Scenes.Game);
        Run("tap Start", "wait 2");
    }

    [Fact]
    public void SwitchedOnTogglesMuteTheirSources()
    {
        ToMenu();
        Run("tap SFX", "tap BGM", "tap Play", "wait 2", "key P");
        Assert.False(Get<AudioSource>("BGM Source").enabled);
        Assert.False(Get<AudioSource>("SFXManager").enabled);
        Assert.False(Logged("Sound: Button"));
        Run("tap Back", "wait 2", "tap SFX", "tap Play", "wait 2", "key I");
        Assert.True(Logged("Sound: Button"));
    }

    [Fact]
    public void ResetClearsTheSavedKeysAndStartsOver()
    {
        // A saved level and a last spin time give Reset something to clear.
        PlayerPrefs.SetInt("LevelData", 3);
        PlayerPrefs.SetString("LastSpin", DateTime.Now.ToString("o"));
        ToMenu();
        Run("tap Reset");
        Assert.Equal(0, MainScript.Instance.level);
        Assert.Equal(15, MainScript.Instance.coins);
        Assert.False(PlayerPrefs.HasKey("LastSpin"));
        Assert.Equal(15, PlayerPrefs.GetInt("CoinData"));
        // Running ResetData directly after the menu's Reset leaves the same saved values: 15 coins
        // and level 0.
        Run("call MagicScript ResetData");
        Assert.Equal(15, PlayerPrefs.GetInt("CoinData"));
        Assert.Equal(0, PlayerPrefs.GetInt("LevelData"));
    }

    [Fact]
    public void CookbookCreditsAndSpinPanelsOpen()
    {
        ToMenu();
        Run("tap Cookbook");
        Assert.True(Shown("CookbookPanel"));
        Assert.True(Logged("GameAnalytics: cookbookOpened"));
        Run("tap Cookbook Close", "tap Credits", "wait 2");
        Assert.True(Shown("CreditsPanel"));
        Assert.False(Shown("Menu"));
        Assert.Equal("TransitionTrigger", Trigger("MenuButtons"));
        Run("tap Credits Back", "wait 2");
        Assert.True(Shown("Menu"));
        Assert.False(Shown("CreditsPanel"));
    }

    [Fact]
    public void WithoutTheNetworkTheSpinIsBlocked()
    {
        ToMenu();
        // No StartWeb here, so the harness has left http_proxy unset and the time page never
        // answers.
        Run("wait 0.1");
        Assert.Equal("Check your Internet Connection", Text("Timer"));
        Assert.False(Get<Button>("Spin").enabled);
    }

    [Fact]
    public void SpinTimerCountsDownFromTheLastSpinAndFreesTheSpinAfterADay()
    {
        StartWeb();
        ToMenu();
        // With no LastSpin saved, the timer first reads Spin Available.
        WaitFor(() => Text("Timer") == "Spin Available");
        Assert.True(Shown("SpinNotif"));

        PlayerPrefs.SetInt("AdsWatched", 3);
        // A spin 115.5 minutes ago leaves 1440 − 115.5 = 1324.5 minutes of the day, that is 22 h
        // 4.5 min, which the test expects shown as 22:05 with the spin button off.
        PlayerPrefs.SetString("LastSpin", DateTime.Now.AddMinutes(-115.5).ToString("o"));
        WaitFor(() => Text("Timer") != "Spin Available");
        Assert.Equal("22:05", Text("Timer"));
        Assert.False(Get<Button>("Spin").enabled);

        // Moving the last spin 25 hours back passes the full day, so the spin is freed and the
        // saved AdsWatched count of 3 goes back to 0.
        PlayerPrefs.SetString("LastSpin", DateTime.Now.AddHours(-25).ToString("o"));
        WaitFor(() => Text("Timer") == "Spin Available");
        Assert.Equal(0, PlayerPrefs.GetInt("AdsWatched"));
        Run("tap Spin", "wait 2");
        Assert.True(Shown("SpinPanel"));
        // The test expects the 50 passed to the pointer's trigger handler to become its winnings.
        Run("call Pointer OnTriggerEnter2D 50");
        Assert.Equal(50, PointerScript.Instance.winnings);
    }

    [Fact]
    public void TheLeaderboardShowsTheSignedInPlayersScore()
    {
        StartWeb();
        // A signed-in player with no middle name, so the leaderboard row should read Ada Cook.
        SignIn(null);
        ToMenu();
        FacebookManager.Instance.LoadUserProfile();
        Run("key A");
        WaitFor(() => Logged("Upload Successful to Dreamlo"));
        Run("tap Leaderboard");
        WaitFor(() => Find("Content").transform.childCount == 1);
        Assert.Equal("1.Ada Cook", Text("Name"));
        Assert.Equal("2", Text("Score"));
        Assert.NotNull(Get<Image>("Picture").sprite);
        Assert.True(Logged("USER is in the leaderboards"));
    }

    [Fact]
    public void TheLeaderboardListsTheBestScoresFirst()
    {
        StartWeb();
        ToMenu();
        LeaderboardManager.Instance.AddScore("7", 3, 40, "Bo Li");
        LeaderboardManager.Instance.AddScore("8", 9, 12, "Cy Ng");
        LeaderboardManager.Instance.AddScore("7", 1, 5, "Bo Li");
        // All three uploads log success, because the add route answers OK even when it keeps the
        // old score.
        WaitFor(() => EngineHost.Log.Count(l => l == "Upload Successful to Dreamlo") == 3);
        Run("tap Leaderboard");
        WaitFor(() => Find("Content").transform.childCount == 2);
        Transform content = Find("Content").transform;
        Assert.Equal(new[] { "1.Cy Ng", "2.Bo Li" }, content.Cast<Transform>().Select(e => e.Find("Name").GetComponent<Text>().text));
        Assert.Equal(new[] { "9", "3" }, content.Cast<Transform>().Select(e => e.Find("Score").GetComponent<Text>().text));
    }

    [Fact]
    public void AFailedDownloadIsLogged()
    {
        ToMenu();
        Run("tap Leaderboard", "wait 0.1");
        Assert.True(Logged("FAILED TO DOWNLOAD HIGHSCORE"));
        Assert.Equal(0, Find("Content").transform.childCount);
    }

    [Fact]
    public void TheMenuShowsAnInterstitialAndAFinishedRewardedAdAddsFiveCoins()
    {
        ToMenu();
        Assert.True(Logged("Unity Ads: showing video"));
        Run("tap Play", "wait 2", "tap Free Coins");
        Assert.True(Logged("Unity Ads: showing rewardedVideo"));
        Assert.Equal("15", Text("Coins"));
        Assert.True(Logged("GameAnalytics: freeCoinTapped"));
    }

    [Fact]
    public void TheRewardedAdCallsTheCallbackThatMatchesItsResult()
    {
        Start(Scenes.AdsTest);
        string called = null;
        foreach (ShowResult result in new[] { ShowResult.Finished, ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.result = result;
            UnityAdsManager.Instance.ShowRewardedAd(() => called = "finished", () => called = "skipped", () => called = "failed");
            Assert.Equal(result.ToString().ToLower(), called);
        }
        // The loop leaves the result at Failed, so with only a finish callback given, nothing
        // should be called.
        called = null;
        UnityAdsManager.Instance.ShowRewardedAd(() => called = "finished");
        Assert.Null(called);
    }

    [Fact]
    public void TheAdsTestScreenShowsWhatItShowed()
    {
        Start(Scenes.AdsTest);
        Run("key I", "gui ShowRewardedAd", "wait 0.02");
        Assert.True(Logged("Unity Ads: showing video") && Logged("Unity Ads: showing rewardedVideo"));
        Assert.Contains("[ShowAd]", EngineHost.GuiDrawn);
        Assert.Contains("\n SHOW AD KEY PRESSED\n SHOW REWARDED SUCCESS", EngineHost.GuiDrawn);
    }

    [Fact]
    public void AnalyticsLogsTheLaunchAndEachEventWithItsValue()
    {
        ToMenu();
        // The first analytics event starting with G must be the launch, so it comes before the
        // GameLevel event that Play sends.
        Assert.Equal("GameAnalytics: GameLaunched", EngineHost.Log.First(l => l.StartsWith("GameAnalytics: G")));
        Run("tap Play", "wait 2", "tap Back");
        Assert.True(Logged("GameAnalytics: GameLevel 1") && Logged("GameAnalytics: gameBacked"));
    }

    [Fact]
    public void SpaceSavesAScreenshot()
    {
        ToMenu();
        Run("key Space");
        Assert.True(Logged("Screenshotted"));
        // Folder is the PERSISTENT_DATA_PATH that the harness sets, so Single requires exactly one
        // PNG there; its first four bytes must be the PNG signature.
        byte[] png = System.IO.File.ReadAllBytes(System.IO.Directory.GetFiles(Folder, "*.png").Single());
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
    }
}
