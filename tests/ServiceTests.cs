using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>Ads, billing, Google Play and analytics, each through its stand-in, from the menu.</summary>
public class ServiceTests : Play, IDisposable
{
    /// <summary>
    /// Each test gets its own file, so cloud saves never carry over between tests.
    /// </summary>
    readonly string saveFile = Path.Combine(Path.GetTempPath(), "gpg-" + Guid.NewGuid().ToString("N") + ".json");
    /// <summary>
    /// The caller's value is kept so Dispose can put it back.
    /// </summary>
    readonly string savedFile = Environment.GetEnvironmentVariable("GPG_SAVE_FILE");
    static readonly string[] shopButtons = { "Button_Buy1", "Button_Buy2", "Button_Buy3", "Button_Buy4", "Button_Buy5", "Button_RemoveAds" };

    public ServiceTests()
    {
        // This is set before any game starts, so this test's cloud saves go to its file.
        Environment.SetEnvironmentVariable("GPG_SAVE_FILE", saveFile);
        // These services keep static state, which is reset so shown counts, receipts and sign-in
        // start from zero.
        MobileAds.ResetForTest();
        CodelessIAPStoreListener.ResetForTest();
        PlayGamesPlatform.ResetForTest();
        GoogleAnalyticsV4.Sent.Clear();
    }

    void IDisposable.Dispose()
    {
        // The base teardown runs first; only then are the save file and the variable cleaned up.
        Dispose();
        File.Delete(saveFile);
        Environment.SetEnvironmentVariable("GPG_SAVE_FILE", savedFile);
    }

    /// <summary>Starts the game and touches the title, which loads the ads; the menu's stage list shows.</summary>
    MenuManager OpenMenu()
    {
        StartMenu();
        MenuManager menu = Find<MenuManager>();
        menu.OnClickTitleButton();
        Engine.Run(3f);
        return menu;
    }

    /// <summary>
    /// Each menu creates its own banner, so the newest one of banner size is the one on screen.
    /// </summary>
    static BannerView MenuBanner { get { return BannerView.Created.Last(b => b.Size == AdSize.Banner); } }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheBannerShowsInTheMenuAndAnInterstitialOnARetryUnlessAdsAreRemoved(bool removed)
    {
        // This is set before the start, so the game reads it at launch.
        if (removed) PlayerPrefs.SetInt("RemoveAds", 1);
        GameMaster game = StartStage(2, 1);
        Assert.False(MenuBanner.IsShowing);

        game.OnClickedRetryButton();
        Engine.Run(1f);
        Assert.Equal(removed ? 0 : 1, InterstitialAd.ShownCount);

        MenuManager menu = Find<MenuManager>();
        menu.OnClickStageEndButton();
        Engine.Run(2f);
        Assert.Equal(!removed, MenuBanner.IsShowing);
        menu.ShowExitGamePopup();
        // The quit prompt shows its own medium-rectangle ad, which removing ads also hides.
        Assert.Equal(!removed, BannerView.Created.Last(b => b.Size == AdSize.MediumRectangle).IsShowing);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void TheRewardVideoInTheShopGivesTwoHundredGold()
    {
        MenuManager menu = OpenMenu();
        PlayerInfoManager player = PlayerInfoManager.getInstance;
        int gold = player.Gold;
        menu.ShowChargePopup();
        player.OnClickedRewardToGoldButton();
        Assert.True(player.IsActivedRewardStepPopup());

        // The popup's watch button.
        Find<AdManager>().LoadRewardAD();
        Engine.Run(3f);
        Assert.Equal(1, RewardBasedVideoAd.Instance.ShownCount);
        Assert.Equal(gold + 200, player.Gold);
        Assert.Equal(gold + 200, PlayerPrefs.GetInt("Gold"));
        Assert.False(player.IsActivedRewardStepPopup() || player.IsActivedChargePopup() || Obj("objTouchBlockBlack").activeSelf);
    }

    [Fact]
    public void TheRewardVideoAtTheContinuePopupGivesFiveMoreMoves()
    {
        // The jelly goal of 3-2 is only met by linking covered balls, so linking bare ones uses up the moves.
        GameMaster game = StartStage(3, 2);
        UseAllMoves(game);
        Assert.True(Engine.RunUntil(() => Obj("objGameContinueFrame").activeSelf, 10f));

        PlayerInfoManager.getInstance.OnClickedRewardToContinueButton();
        Find<AdManager>().LoadRewardAD();
        Engine.Run(4f);
        Assert.Equal(1, RewardBasedVideoAd.Instance.ShownCount);
        // Every move was used before the continue, so the video leaves exactly its five.
        Assert.Equal(5, Field<int>(game, "leftTurn"));
        Assert.True(Field<bool>(game, "isPlayable"));
        Assert.False(Obj("objGameContinueFrame").activeSelf || PlayerInfoManager.getInstance.IsActivedRewardStepPopup());
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void PurchasesAndRestoreFindNothingPaidAndChangeNothing()
    {
        MenuManager menu = OpenMenu();
        PlayerInfoManager player = PlayerInfoManager.getInstance;
        int gold = player.Gold;
        menu.ShowChargePopup();
        Assert.True(Obj("ChargePopup").activeSelf);

        // No receipt is granted, so every button, the remove-ads one included, changes nothing.
        foreach (string button in shopButtons) Obj(button).GetComponent<IAPButton>().Purchase();
        player.OnClickedRestoreBuyButton();
        Assert.Equal(gold, player.Gold);
        Assert.Equal(gold, PlayerPrefs.GetInt("Gold"));
        Assert.False(player.IsRemovedAds);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds", 0));
        Assert.False(player.IsActivedErrorPopup());
        Assert.True(MenuBanner.IsShowing);
    }

    [Fact]
    public void OnlyAReceiptThatATestGrantsReachesTheGrants()
    {
        MenuManager menu = OpenMenu();
        PlayerInfoManager player = PlayerInfoManager.getInstance;
        int gold = player.Gold;
        menu.ShowChargePopup();
        // Only these two products have receipts; Button_Buy3 buys gold_03.
        CodelessIAPStoreListener.Instance.GrantReceiptForTest("gold_03");
        CodelessIAPStoreListener.Instance.GrantReceiptForTest("remove_ads");

        Obj("Button_Buy3").GetComponent<IAPButton>().Purchase();
        // gold_03 adds 12000 gold.
        Assert.Equal(gold + 12000, player.Gold);
        player.OnClickedRestoreBuyButton();
        Assert.True(player.IsActivedErrorPopup());
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds", 0));
        Assert.False(MenuBanner.IsShowing);
        Assert.Equal(1800f, Obj("Button_RemoveAds").transform.localPosition.y);
    }

    [Fact]
    public void SignInAtTheStartThenOutAndInAgainFromTheOptions()
    {
        MenuManager menu = OpenMenu();
        PlayGamesPlatform gpg = PlayGamesPlatform.Instance;
        Image login = Field<Image>(menu, "ImageOptionLogin");
        // Sign-in happens at the start with no button, and LoginLog records it as 1.
        Assert.True(gpg.IsAuthenticated);
        Assert.Equal(1, PlayerPrefs.GetInt("LoginLog"));
        menu.OnClickedOptionButton();
        Assert.Same(ResourceManager.getInstance.LogoutSprite, login.sprite);
        menu.OnClickShowLeaderBoardButton();
        Assert.Equal("leaderboards", gpg.LastUIShown);
        menu.OnClickShowAchievementsButton();
        Assert.Equal("achievements", gpg.LastUIShown);

        menu.OnClickedLoginButton();
        Assert.False(gpg.IsAuthenticated);
        Assert.Equal(0, PlayerPrefs.GetInt("LoginLog"));
        Assert.Same(ResourceManager.getInstance.LoginSprite, login.sprite);
        // While signed out the leaderboard does not open, so the last UI shown stays
        // "achievements".
        menu.OnClickShowLeaderBoardButton();
        Assert.Equal("achievements", gpg.LastUIShown);

        menu.OnClickedLoginButton();
        // Signing in again finishes only after the game runs a moment.
        Engine.Run(0.1f);
        Assert.True(gpg.IsAuthenticated);
        Assert.Equal(1, PlayerPrefs.GetInt("LoginLog"));
        Assert.Same(ResourceManager.getInstance.LogoutSprite, login.sprite);
    }

    [Fact]
    public void AStageClearSendsItsAchievementScoreAndProgress()
    {
        GameMaster game = StartStage(1, 4);
        for (int i = 0; i < 20 && !Field<bool>(game, "isStageClear"); i++)
        {
            int[] goals = Field<int[]>(game, "starGoalCounts");
            // Only chains of colours still owed by the goals are linked, longest first, so every
            // drag moves toward the clear.
            Drag(Chain(game, 5, c => goals[(int)c] > 0) ?? Chain(game, 4, c => goals[(int)c] > 0) ?? Chain(game, 3, c => goals[(int)c] > 0));
            Engine.Run(1.5f);
        }
        Engine.Run(20f);
        PlayGamesPlatform gpg = PlayGamesPlatform.Instance;
        Assert.Contains("achievement_1", gpg.UnlockedAchievements);
        Assert.Equal(new long[] { 1 }, gpg.Scores["leaderboard_rank_stage"]);

        game.OnClickedNextStageButton();
        Engine.Run(5f);
        Assert.Equal(10, gpg.AchievementSteps["achievement_progress"]);
    }

    [Fact]
    public void ACloudSaveLoadedIntoAFreshInstallRestoresTheProgress()
    {
        PlayerPrefs.SetInt("Stage_101_Star", 3);
        PlayerPrefs.SetInt("Stage_102_Star", 2);
        PlayerPrefs.SetInt("Gold", 4321);
        PlayerPrefs.SetInt("Item1", 2);
        PlayerPrefs.SetInt("StarReward", 7);
        PlayerPrefs.Save();
        StartMenu();
        Engine.Run(1f);
        MenuManager menu = Find<MenuManager>();
        menu.OnClickSaveGameButton();
        Engine.Step();
        // A save stamps the day and the time into PlayerPrefs and into the option texts.
        Assert.NotEqual("", PlayerPrefs.GetString("LastSaveDay", ""));
        Assert.Equal(PlayerPrefs.GetString("LastSaveDay", ""), Field<Text>(menu, "textLastSaveDay").text);
        Assert.Equal(PlayerPrefs.GetString("LastSaveTime", ""), Field<Text>(menu, "textLastSaveTime").text);

        // The same account on a fresh install: no PlayerPrefs.
        Engine.Reset();
        File.Delete(PlayerPrefs.FilePath);
        StartMenu();
        Engine.Run(1f);
        menu = Find<MenuManager>();
        Assert.Equal(0, menu.slotStage[0].StarCount);
        menu.OnClickLoadGameButton();
        Engine.Step();
        Assert.Equal(new[] { 3, 2, 0 }, menu.slotStage.Take(3).Select(s => s.StarCount));
        Assert.Equal(3, PlayerPrefs.GetInt("Stage_101_Star"));
        Assert.Equal(4321, PlayerInfoManager.getInstance.Gold);
        Assert.Equal(4321, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(2, PlayerInfoManager.getInstance.Item1Count);
        Assert.Equal(7, PlayerPrefs.GetInt("StarReward"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void TheSessionAndTheScreensReachAnalytics()
    {
        StartStage(1, 2);
        // The session start comes first, then an event and a screen for each step, in the order
        // they happen.
        Assert.Equal(new[] { "Analytics: session start", "Analytics: event Login/Login/Login 1", "Analytics: screen Login",
            "Analytics: event 1_2startbutton/1_2startbutton/1_2startbutton 1", "Analytics: screen 1_2startbutton",
            "Analytics: event 1_2missionstart/1_2missionstart/1_2missionstart 1", "Analytics: screen 1_2missionstart" }, GoogleAnalyticsV4.Sent);
        // Quitting sends the session stop as the last hit.
        Engine.Quit();
        Assert.Equal("Analytics: session stop", GoogleAnalyticsV4.Sent.Last());
    }
}
