using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RankTests : Play
{
    [Fact]
    public void TheRankSelectPopupShowsAModeForEachOpenSpecialStage()
    {
        // Up to 4-1: the special stages after stages 2 and 3 are open.
        MenuManager menu = OpenMap(4, 1);
        menu.OnClickedOpenRankGameSelectPopup();
        Assert.Equal(new[] { true, true, false, false, false }, Field<GameObject[]>(menu, "objRankGameButtons").Select(b => b.activeSelf));
        // The first four frames are on exactly where the buttons are off.
        Assert.Equal(new[] { false, false, true, true }, Field<GameObject[]>(menu, "objRankGameFrames").Take(4).Select(f => f.activeSelf));
    }

    [Theory]
    [InlineData(1, "RankTurnMaxScore", "textRankGameTurnBest")]
    [InlineData(2, "RankTimeMaxScore", "textRankGameTimeBest")]
    [InlineData(3, "RankSurviveMaxLevel", "textRankGameLevelBest")]
    [InlineData(4, "RankComboMaxScore", "textRankGameComboBest")]
    public void EachRankModeIsPlayedToItsResultAndKeepsItsBest(int step, string key, string bestText)
    {
        // Every slot of the map and the four special stages cleared: every mode is open.
        MenuManager menu = OpenMap(8, 1);
        GameMaster game = Find<GameMaster>();
        menu.OnClickedOpenRankGameSelectPopup();
        Assert.Equal(new[] { true, true, true, true, false }, Field<GameObject[]>(menu, "objRankGameButtons").Select(b => b.activeSelf));
        // The order matches step: Turn, Time, Survive and Combo.
        Action[] modes = { menu.OnClickRankTurnGameButton, menu.OnClickRankTimeGameButton, menu.OnClickRankSurviveGameButton, menu.OnClickRankComboGameButton };
        modes[step - 1]();
        menu.OnClickStartRankGame();
        Assert.True(Engine.RunUntil(() => Field<bool>(game, "isPlayable"), 15f));
        Assert.Equal((DataMaster.RankGameType)Enum.Parse(typeof(DataMaster.RankGameType), new[] { "Turn", "Time", "Survive", "Combo" }[step - 1]), game.GetRankGameType());

        // Moves or the clock run out as the player links chains.
        while (Field<bool>(game, "isPlayable"))
        {
            Drag(Chain(game, 5) ?? Chain(game, 3));
            Engine.Run(1f);
        }
        Assert.True(Engine.RunUntil(() => Obj("objRankGameClearFrame").activeSelf, 10f));
        Engine.Run(1f);
        // Survive keeps a level; the other modes keep a score.
        int best = step == 3 ? PlayerInfoManager.getInstance.RankGameSurviveLevel : PlayerInfoManager.getInstance.Score;
        Assert.True(step == 3 ? best > 1 : best > 0);
        Assert.Equal(best, PlayerPrefs.GetInt(key, 0));
        // Rank bests are kept under stage 99, with the mode as the step.
        Assert.Equal(best, GameProgress.getInstance.GetData(99, step));

        // After a restart the menu reads the best back from its key into the same (99, step).
        Restart();
        menu = Find<MenuManager>();
        Assert.Equal(best, GameProgress.getInstance.GetData(99, step));
        menu.OnClickTitleButton();
        Engine.Run(3f);
        menu.OnClickedOpenRankGameSelectPopup();
        // These are bound again because the menu after Restart is a new object, and the old
        // delegates point at the one before it.
        modes = new Action[] { menu.OnClickRankTurnGameButton, menu.OnClickRankTimeGameButton, menu.OnClickRankSurviveGameButton, menu.OnClickRankComboGameButton };
        modes[step - 1]();
        Assert.Equal(best.ToString(), Field<Text>(menu, bestText).text);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
