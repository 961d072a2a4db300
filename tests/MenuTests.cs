/*
 * Drives the menu scene through its public click handlers and the engine clock, then reads private
 * fields through Field to check popups, texts and saved PlayerPrefs. Before StartMenu, the helpers
 * seed prefs: Stars writes clear records, and TodaysRewardTaken stamps today's date so that
 * ToStageMap lands on the bare map. PlayAndClear plays a real stage through the game scene and
 * returns to the map. Every test ends by asserting that Engine.ExceptionCount is zero.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Xunit;

/// <summary>The menu's jobs outside stage play, from the title touch to their result.</summary>
public class MenuTests : Play
{
    /// <summary>
    /// Looked up again on each access rather than cached, so code after Restart uses whatever Find
    /// returns at that point.
    /// </summary>
    static MenuManager Menu { get { return Find<MenuManager>(); } }
    static PlayerInfoManager Player { get { return Find<PlayerInfoManager>(); } }

    static GameObject MenuObj(string field) { return Field<GameObject>(Menu, field); }
    static string MenuText(string field) { return Field<Text>(Menu, field).text; }

    static void Stars(int stars, params (int stage, int step)[] slots)
    {
        // The step is padded to two digits: stage 1, step 2 gives "Stage_102_Star", and stage 98,
        // step 1 gives "Stage_9801_Star".
        foreach (var s in slots) PlayerPrefs.SetInt(string.Format("Stage_{0}{1:d2}_Star", s.stage, s.step), stars);
        PlayerPrefs.Save();
    }

    /// <summary>Touches the title and waits on the stage map (today's reward taken, so no popup shows).</summary>
    static void ToStageMap()
    {
        Menu.OnClickTitleButton();
        // Three seconds lets the title-to-map change finish before the caller checks the map.
        Engine.Run(3f);
    }

    static void BackKey()
    {
        // The key is down for exactly one engine step and then released, so it counts as one
        // press; the 0.6 s run afterwards comes before the caller checks what closed.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Input.SetKey(KeyCode.Escape, false);
        Engine.Run(0.6f);
    }

    /// <summary>Opens the slot's info popup, plays the stage with chains of four until it is cleared, and goes back to the map.</summary>
    static void PlayAndClear(int stage, int step)
    {
        // Single throws unless exactly one slot has this stage and step.
        Menu.slotStage.Single(s => s.StageNum == stage && s.StepNum == step).OnClickedOpenPopupInfoButton();
        Player.OnClickStageStartButton();
        Engine.Run(8f);
        GameMaster game = Find<GameMaster>();
        // At most 25 moves. The loop stops as soon as the clear frame shows.
        for (int i = 0; i < 25 && !Obj("objGameClearFrame").activeSelf; i++)
        {
            // Chain can return null when no chain of four is found; that turn then only waits a
            // second.
            Ball[] chain = Chain(game, 4);
            if (chain != null) Drag(chain);
            Engine.Run(1f);
        }
        // The ten seconds let the clear sequence end before StageEnd returns to the menu.
        Engine.Run(10f);
        Menu.OnClickStageEndButton();
        Engine.Run(3f);
    }

    /// <summary>
    /// Today's date as an eight-digit yyyyMMdd number, the same form that DailyRewardTime is saved
    /// and compared in.
    /// </summary>
    static int Today { get { return Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd")); } }

    static void TodaysRewardTaken()
    {
        PlayerPrefs.SetInt("DailyRewardTime", Today);
        PlayerPrefs.Save();
    }

    [Fact]
    public void TheStageListShowsTheSavedStarsAndOpensTheNextSlotAndTheSpecialOne()
    {
        TodaysRewardTaken();
        Stars(3, (1, 1));
        StartMenu();
        ToStageMap();
        SlotStage[] slots = Menu.slotStage;
        // Slot 0 is 1-1, so its three stars open 1-2 (slot 1) and nothing after it.
        Assert.True(slots[1].IsUnlock && !slots[2].IsUnlock);
        PlayAndClear(1, 2);
        Assert.True(slots[1].StarCount > 0 && slots[2].IsUnlock && !slots[3].IsUnlock);
        // The current-step mark sits 15 units above the newly opened 1-3 slot, compared in world
        // positions.
        Assert.Equal(slots[2].transform.position, Field<Image>(Menu, "imageCurrentStepMark").transform.position - Vector3.up * 15f);

        // Gives two stars to each of the first twelve slots, then restarts so the menu rebuilds
        // from prefs.
        Stars(2, Scenes.StageSlots.Take(12).ToArray());
        Restart();
        slots = Menu.slotStage;
        // 2-8 is the last step cleared: 3-1 waits for the special slot 98-1, which is open and ready.
        Assert.All(slots.Take(12), s => Assert.Equal(2, s.StarCount));
        SlotStage special = Field<SlotStage[]>(Menu, "slotSpecialStage")[0];
        Assert.True(special.gameObject.activeSelf && special.IsUnlock);
        // Slot 12 is 3-1, kept locked, and the second special slot stays hidden.
        Assert.False(slots[12].IsUnlock || Field<SlotStage[]>(Menu, "slotSpecialStage")[1].gameObject.activeSelf);

        // Once 98-1 is cleared the next start opens 3-1, and nothing past it.
        Stars(1, (98, 1));
        Restart();
        // Slot 13 stays locked because only 98-1 was added.
        Assert.True(Menu.slotStage[12].IsUnlock && !Menu.slotStage[13].IsUnlock);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void TheStageInfoPopupShowsTheGoalsLimitAndStarScoresOfEachMissionStep()
    {
        TodaysRewardTaken();
        // With two stars on 4-3, the first two of the three score stars show lit.
        Stars(2, (4, 3));
        StartMenu();
        ToStageMap();
        SlotStage slot = Menu.slotStage.Single(s => s.StageNum == 4 && s.StepNum == 3);
        slot.OnClickedOpenPopupInfoButton();
        Assert.True(MenuObj("objInfoPopup").activeSelf);
        Assert.Equal(new[] { "264", "528", "800" }, Field<Text[]>(Menu, "textScoreStar").Select(t => t.text));
        Assert.Equal(new[] { true, true, false }, Field<GameObject[]>(Menu, "objScoreStar").Select(o => o.activeSelf));
        Assert.True(MenuObj("objInfoLimitTurn").activeSelf && !MenuObj("objInfoLimitTime").activeSelf);
        Assert.Equal("20", MenuText("textLimitTurnCount"));
        // Mission step 1: ten yellow and ten green balls.
        Assert.True(MenuObj("objInfoGoalStars").activeSelf && !MenuObj("objInfoGoalScore").activeSelf);
        Assert.Equal(new[] { "10", "10" }, Field<Text[]>(Menu, "textGoalStarsCount").Take(2).Select(t => t.text));
        // Of the goal-colour slots, only the first two are shown, one for each colour goal.
        Assert.Equal(new[] { true, true, false, false, false }, Field<RectTransform[]>(Menu, "transSlotGoalStars").Take(5).Select(t => t.gameObject.activeSelf));

        // Steps 2 and 3: a score of 1000, then a combo of 3.
        Menu.OnClickedMissionInfoStepButton(1);
        Assert.True(MenuObj("objInfoGoalScore").activeSelf && !MenuObj("objInfoGoalStars").activeSelf);
        Assert.Equal("1000", MenuText("textGoalScoreCount"));
        Assert.Equal(new[] { false, true, false }, Field<GameObject[]>(Menu, "objMissionInfoStepMark").Select(o => o.activeSelf));
        Menu.OnClickedMissionInfoStepButton(2);
        Assert.True(MenuObj("objInfoGoalCombo").activeSelf && !MenuObj("objInfoGoalScore").activeSelf);
        Assert.Equal("comboCountSprites3", Field<Image>(Menu, "imageGoalComboCountTen").sprite.name);

        // A locked slot opens nothing.
        Menu.OnClickClosePopupButton();
        Menu.slotStage.Single(s => s.StageNum == 4 && s.StepNum == 4).OnClickedOpenPopupInfoButton();
        Assert.False(MenuObj("objInfoPopup").activeSelf);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void AnAllColoursClearGoalTakesItsOwnSlotBesideABossInTheStageAndMissionInfo()
    {
        // 3-6 read from a record whose goals are every colour cleared and a boss.
        MenuManager menu = OpenMap(3, 6);
        DBManager db = DBManager.getInstance;
        // The cached 306 entry is dropped so that the record parsed by InputDBData next takes its
        // place.
        Field<System.Collections.IDictionary>(db, "stageInfos").Remove(306);
        typeof(DBManager).GetMethod("InputDBData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(db, new object[] { "3?6?M?30" + string.Concat(Enumerable.Repeat("?200", 5)) + string.Concat(Enumerable.Repeat("?0", 27))
                + "?1?300" + string.Concat(Enumerable.Repeat("?0", 12)) + string.Concat(Enumerable.Repeat("?1", 5)) + "?0?1200" });
        // The goal types are sorted before comparison, so the order GetGoalType returns them in
        // does not matter.
        Assert.Equal(new[] { DataMaster.GoalType.Boss, DataMaster.GoalType.ClearAllStar }, db.GetGoalType(3, 6, 0).OrderBy(g => g));

        menu.OnClickPopupItemButton(3, 6);
        RectTransform[] slots = Field<RectTransform[]>(menu, "transSlotGoalStars");
        // Only the sixth slot, the all-colours one, is shown; the five single-colour slots stay
        // hidden.
        Assert.Equal(new[] { false, false, false, false, false, true }, slots.Select(t => t.gameObject.activeSelf));
        Assert.Equal((-75f, 75f), (slots[5].localPosition.x, Field<RectTransform>(menu, "transSlotGoalBoss").localPosition.x));

        menu.OnClickedStartGame();
        // Waits up to 15 seconds for the game scene to become playable before reading its goal
        // icons.
        Assert.True(Engine.RunUntil(() => Field<bool>(Find<GameMaster>(), "isPlayable"), 15f));
        Image[] icons = Field<Image[]>(UIManager.getInstance, "imageGoalInfoStars");
        Assert.Equal((-50f, 50f), (icons[5].rectTransform.localPosition.x, Field<Image>(UIManager.getInstance, "imageGoalInfoBoss").rectTransform.localPosition.x));
        Engine.Run(3f);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void TheDailyRewardGivesTheDaysPrizeOnceADayAndTheNextOneTheNextDay()
    {
        // No DailyRewardTime is saved, so touching the title raises the reward popup within a
        // second and its result two seconds later.
        StartMenu();
        Menu.OnClickTitleButton();
        Engine.Run(1f);
        Assert.True(MenuObj("objDailyRewardPopup").activeSelf);
        Engine.Run(2f);
        Assert.True(MenuObj("objDailyRewardResultPopup").activeSelf);
        Assert.Equal("400", MenuText("textDailyReward"));
        Assert.Equal(400, Player.Gold);
        // The claim count goes from 0 to 1, and the first prize is 400 gold.
        Assert.Equal(1, PlayerPrefs.GetInt("DailyRewardNum", 0));
        Menu.OnClickedCloseRewardButton();

        // The same day gives nothing more.
        Restart();
        ToStageMap();
        Assert.False(MenuObj("objDailyRewardPopup").activeSelf || MenuObj("objDailyRewardResultPopup").activeSelf);
        Assert.Equal(400, Player.Gold);

        // The next day (the third claim) gives a hammer.
        PlayerPrefs.SetInt("DailyRewardNum", 2);
        PlayerPrefs.SetInt("DailyRewardTime", Convert.ToInt32(DateTime.Now.AddDays(-1).ToString("yyyyMMdd")));
        Restart();
        ToStageMap();
        Assert.Equal("x1", MenuText("textDailyReward"));
        Assert.Equal(1, Player.Item1Count);
        Assert.Equal(400, Player.Gold);
        // The marks for the three claimed days are on, and the fourth is off.
        Assert.Equal(new[] { true, true, true, false }, Field<GameObject[]>(Menu, "objGetDailyRewardMarks").Take(4).Select(o => o.activeSelf));
        Assert.Equal(Today, PlayerPrefs.GetInt("DailyRewardTime", 0));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void TheStarRewardBoxSpendsTheTargetGivesTwoPrizesAndRaisesTheTier()
    {
        TodaysRewardTaken();
        Stars(3, (1, 1));
        // Four stars are saved in the box against a target of 5, shown as "4 /5".
        PlayerPrefs.SetInt("StarReward", 4);
        PlayerPrefs.Save();
        StartMenu();
        ToStageMap();
        Text main = Field<Text>(Player, "textstarRewardMain");
        Assert.Equal("4 /5", main.text);
        // 1-2 cleared with three stars.
        PlayAndClear(1, 2);
        Assert.Equal(3, PlayerPrefs.GetInt("Stage_102_Star", 0));
        // Clearing 1-2 with three stars adds 3 to the box, giving 7 against 5, which lights the
        // icon mark.
        Assert.Equal("7 /5", main.text);
        Assert.True(Field<GameObject>(Player, "objStarRewardIconMark").activeSelf);

        Player.OnClickedGetStarReward();
        Engine.Run(0.6f);
        Assert.True(Player.IsActivedStarRewardPopup() && Field<GameObject>(Player, "objStarRewardOKButton").activeSelf);
        // A seed whose two draws both give the rarest prize: the second card turns to 200 coins.
        int gold = Player.Gold;
        Random.InitState(2175);
        Player.OnClickedOpenStarReward();
        // Opening spends the target of 5 from 7, leaving 2, and the next target is 15.
        // StarRewardNum counts the opening as tier 1.
        Assert.Equal("2 /15", main.text);
        Assert.Equal(2, PlayerPrefs.GetInt("StarReward", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("StarRewardNum", 0));
        Assert.Equal(1, Player.Item4Count);
        Assert.Equal(gold + 200, Player.Gold);
        Engine.Run(2f);
        // Two seconds after opening, every card image is shown along with the close button.
        Assert.True(Field<Image[]>(Player, "imageStarRewardCards").All(c => c.gameObject.activeSelf));
        Assert.True(Field<GameObject>(Player, "objStarRewardCloseButton").activeSelf);
        Player.OnClickedCloseStarReward();

        // 2 of the next 15 stars open nothing.
        Player.OnClickedGetStarReward();
        Engine.Run(0.6f);
        // Two stars against a target of 15 cannot open the box, so no popup shows.
        Assert.False(Player.IsActivedStarRewardPopup());
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void OptionsSaveTheSoundTogglesAndTheLanguageAndApplyThemAtOnceAndAfterARestart()
    {
        TodaysRewardTaken();
        StartMenu();
        // No saved language: the device's (English) is taken and saved.
        Assert.Equal(0, PlayerPrefs.GetInt("Language", -1));
        Assert.Equal("newRankModeOpenTextEN", Field<Image>(Menu, "imageMultiLangNewMode").sprite.name);
        Assert.Equal(("Play", "New item now available"), (MenuText("textPlay"), MenuText("textNewItem")));
        ToStageMap();
        Menu.OnClickedOptionButton();
        GameObject option = MenuObj("objOptionPopup");
        Assert.True(option.activeSelf && MenuObj("objBackgroundBlack").activeSelf);

        Menu.OnClickedOptionMusicButton();
        Menu.OnClickedOptionSEButton();
        AudioSource bgm = Field<AudioSource>(AudioManager.getInstance, "bgmSource");
        // The music toggle sets the bgm volume to 0. Both toggles save 0 as floats under MusicOn
        // and SEOn.
        Assert.Equal(0f, bgm.volume);
        Assert.False(AudioManager.getInstance.IsSEOn);
        Assert.Equal("bgmOffSprite", Field<Image>(Menu, "ImageOptionMusic").sprite.name);
        Assert.Equal(0f, PlayerPrefs.GetFloat("MusicOn", 1f));
        Assert.Equal(0f, PlayerPrefs.GetFloat("SEOn", 1f));

        Menu.OnClickedOpenLangPopup();
        Image[] marks = Field<Image[]>(Menu, "imageLangCheckMarks");
        Assert.True(MenuObj("objOptionLangPopup").activeSelf && marks[0].gameObject.activeSelf);
        // The language handlers take the enum value as an int. Each switch rewrites the menu texts
        // at once.
        Menu.OnClickedChangeLang((int)DataMaster.LanguageType.ChineseSm);
        Assert.Equal("可以使用新的道具", MenuText("textNewItem"));
        Menu.OnClickedChangeLang((int)DataMaster.LanguageType.Korean);
        Assert.Equal("플레이", MenuText("textPlay"));
        // Check mark 1 goes with Korean, and only the chosen language's mark is on.
        Assert.True(marks[1].gameObject.activeSelf && !marks[0].gameObject.activeSelf);
        // One back press from the language popup leaves the option popup closed as well.
        BackKey();
        Assert.False(option.activeSelf);

        // After a restart (terms accepted): the menu texts in Korean from the first frame they show, the sound still off.
        PlayerPrefs.SetInt("Agreement", 1);
        Restart();
        Assert.Equal(1, PlayerPrefs.GetInt("Language", -1));
        Assert.Equal("플레이", MenuText("textPlay"));
        Assert.Equal("newRankModeOpenTextKR", Field<Image>(Menu, "imageMultiLangNewMode").sprite.name);
        Assert.Equal(0f, Field<AudioSource>(AudioManager.getInstance, "bgmSource").volume);
        Assert.False(AudioManager.getInstance.IsMusicOn || AudioManager.getInstance.IsSEOn);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void TheReviewPopupShowsOnTheNamedStagesAndRateMoreShareAndMailLeaveTheGame()
    {
        TodaysRewardTaken();
        StartMenu();
        ToStageMap();
        GameObject review = MenuObj("objEventPopup");
        // What a stage clear calls: 2-1 is not a review stage, 3-1 is, once.
        foreach (var (stage, step) in new[] { (2, 1), (3, 2), (3, 1) })
        {
            Player.InitStageInfo(stage, step);
            Menu.ShowReviewPopup();
            Engine.Run(0.6f);
            // Only 3-1 raises the review popup. 2-1 and 3-2 leave it hidden.
            Assert.Equal(stage == 3 && step == 1, review.activeSelf);
        }
        Assert.Equal(1, PlayerPrefs.GetInt("ReviewCheck_3", 0));
        // The list is cleared so that only the three URLs opened below are counted: the review OK
        // button opens the market page, then More Games the developer page, then Mail a mailto
        // link.
        Application.OpenedUrls.Clear();
        Menu.OnClickedReviewOKButton();
        Menu.OnClickedCloseReviewPopup();
        // Pressing OK saves ReviewCheckTotal as 1, after which the review stage 12-1 no longer
        // asks.
        Assert.Equal(1, PlayerPrefs.GetInt("ReviewCheckTotal", 0));
        // Once rated, no stage asks again.
        Player.InitStageInfo(12, 1);
        Menu.ShowReviewPopup();
        Engine.Run(0.6f);
        Assert.False(review.activeSelf);

        Menu.OnClickedMoreGameButton();
        Menu.OnClickedMailButton();
        Assert.Collection(Application.OpenedUrls,
            u => Assert.StartsWith("market://details?id=", u),
            u => Assert.StartsWith("https://play.google.com/store/apps/dev?id=", u),
            u => Assert.StartsWith("mailto:", u));
        Menu.OnClickedSharedButton();
        // The log is read after one engine step, where the Android share intent's putExtra and
        // createChooser calls are expected.
        Engine.Step();
        Assert.Contains(Engine.Log, l => l.StartsWith("Android android.content.Intent.putExtra(android.content.Intent.EXTRA_TEXT, ") && l.Contains("https://play.google.com/store/apps/details?id="));
        Assert.Contains("Android com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent.createChooser)", Engine.Log);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void TheBackKeyClosesTheTopPopupFirstAndOnTheBareMenuAsksToQuit()
    {
        TodaysRewardTaken();
        // Five stars meet the first target, so the star box can open later in this test.
        PlayerPrefs.SetInt("StarReward", 5);
        StartMenu();
        ToStageMap();
        GameObject info = MenuObj("objInfoPopup"), exit = MenuObj("objExitGamePopup");
        Menu.OnClickPopupItemButton(1, 1);
        // The charge popup is opened over the info popup, and each back press closes only the
        // topmost popup.
        Menu.ShowChargePopup();
        BackKey();
        Assert.False(Player.IsActivedChargePopup());
        Assert.True(info.activeSelf);
        BackKey();
        Assert.False(info.activeSelf);

        // The star box stays until its button shows.
        Player.OnClickedGetStarReward();
        // The first press comes before the box's button has shown and does nothing. The second
        // press, after BackKey's 0.6 s wait, closes the box.
        BackKey();
        Assert.True(Player.IsActivedStarRewardPopup());
        BackKey();
        Assert.False(Player.IsActivedStarRewardPopup());

        // With no popup left, back opens the quit prompt, and a second press closes it again.
        BackKey();
        Assert.True(exit.activeSelf);
        BackKey();
        Assert.False(exit.activeSelf);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
