using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : Play
{
    /// <summary>The tutorial page on screen, if any.</summary>
    static string Page()
    {
        Sprite page = Obj("imageTutorialText").GetComponent<Image>().sprite;
        return Obj("objGameTutorialFrame").activeSelf && page ? page.name : null;
    }

    static bool Tutorial(GameMaster game) { return Field<bool>(game, "isTuturialMission"); }

    [Fact]
    public void TheFirstStageRunsFromItsFirstTutorialPageToItsClear()
    {
        GameMaster game = StartStage(1, 1);
        Assert.True(Tutorial(game));

        // Link three, then six: the sixth makes a bomb, and touching it ends the lesson.
        Assert.True(Engine.RunUntil(() => Page() == "tutotialImage0" && Chain(game, 3) != null, 5f));
        Drag(Chain(game, 3));
        Assert.True(Engine.RunUntil(() => Page() == "tutotialImage1" && Chain(game, 6) != null, 10f));
        Drag(Chain(game, 6));
        Assert.True(Engine.RunUntil(() => Page() == "tutotialImage2", 5f));
        Ball bomb = Field<List<Ball>>(game, "ballList").Single(b => b.BallType == DataMaster.BallType.Bomb);
        Drag(bomb);

        // The stage's own board comes, and two focus boxes point out the goal and the moves.
        foreach (int box in new[] { 1, 2 })
        {
            Assert.True(Engine.RunUntil(() => Obj("objTutoboxButton").activeSelf, 10f), "focus box " + box);
            Assert.True(Obj("transTutorialFocusBox").activeSelf);
            game.OnClickedFocusBoxButton();
        }
        Engine.Run(1f);
        Assert.False(Tutorial(game));
        Assert.False(Obj("transTutorialFocusBox").activeSelf);
        Assert.True(Field<bool>(game, "isPlayable"));
        // The stage's 45, and the lesson's last three balls, which keep coming after it hands over.
        Assert.Equal(48, Field<List<Ball>>(game, "ballList").Count);
        Assert.Equal(20, Field<int>(game, "leftTurn"));

        // Ten yellow balls clear it; the first stage always ends in fever time with its page.
        int[] goals = Field<int[]>(game, "starGoalCounts");
        for (int i = 0; i < 15 && !Field<bool>(game, "isStageClear"); i++)
        {
            Drag(Chain(game, 5, c => goals[(int)c] > 0) ?? Chain(game, 3, c => goals[(int)c] > 0) ?? Chain(game, 3));
            Engine.Run(1.5f);
        }
        Assert.True(Engine.RunUntil(() => Page() == "tutotialImage8", 10f));
        Assert.True(Engine.RunUntil(() => Obj("objGameClearFrame").activeSelf, 30f));
        Assert.InRange(PlayerPrefs.GetInt("Stage_101_Star", 0), 1, 3);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void TheHammerLessonOf2_1BringsItsBallsTenYellowThenTenBlue()
    {
        OpenMap(2, 1).OnClickPopupItemButton(2, 1);
        Engine.Run(1f);
        PlayerInfoManager.getInstance.OnClickStageStartButton();
        List<Ball> balls = Field<List<Ball>>(Find<GameMaster>(), "ballList");
        Func<DataMaster.BallType, int> count = c => balls.Count(b => b.BallType == c);
        // The stage's own 45 come first, with no blue among them.
        Assert.True(Engine.RunUntil(() => balls.Count == 45, 10f));
        int yellow = count(DataMaster.BallType.Yellow);
        Assert.True(Engine.RunUntil(() => balls.Count == 65, 20f));
        Assert.Equal((yellow + 10, 10), (count(DataMaster.BallType.Yellow), count(DataMaster.BallType.Blue)));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    /// <summary>
    /// The tutorial of each later tutorial stage, as a player follows it: 2-7 teaches the rainbow
    /// item on its own board and hands over to the stage; 3-4 teaches bombs against the boss and
    /// ends in its clear; the UFO and drop stages show their help page over the stage.
    /// </summary>
    [Theory]
    [InlineData(2, 7, null)]
    [InlineData(3, 4, null)]
    [InlineData(7, 1, "tutotialImage14")]
    [InlineData(11, 1, "tutotialImage11")]
    [InlineData(15, 1, "tutotialImage23")]
    public void EachLaterTutorialStageReachesItsPlay(int stage, int step, string helpPage)
    {
        // The map's slots end at 7-1: these stages start from their info popup.
        OpenMap(stage, step).OnClickPopupItemButton(stage, step);
        Engine.Run(1f);
        PlayerInfoManager.getInstance.OnClickStageStartButton();
        GameMaster game = Find<GameMaster>();
        Func<DataMaster.BallType, bool> blue = c => c == DataMaster.BallType.Blue;
        List<Ball> balls = Field<List<Ball>>(game, "ballList");

        if (stage == 2)
        {
            // Page 90 shares its picture with page 13.
            Assert.True(Engine.RunUntil(() => Page() == "tutotialImage13" && Obj("transTutorialFocusBox").activeSelf, 5f));
            game.OnClickedUseItemButton(1);
            Assert.True(Engine.RunUntil(() => Chain(game, 1, blue) != null, 20f));
            Drag(Chain(game, 1, blue));
            Assert.Contains(balls, b => b.BallType == DataMaster.BallType.Link);
            Assert.True(Engine.RunUntil(() => Chain(game, 6, blue) != null, 10f));
            Drag(Chain(game, 6, blue));
            Assert.True(Engine.RunUntil(() => !Tutorial(game), 10f));
            Assert.Equal(1, PlayerInfoManager.getInstance.Item2Count);
        }
        else if (stage == 3)
        {
            Assert.True(Engine.RunUntil(() => Chain(game, 7) != null, 10f));
            Drag(Chain(game, 7));
            // Three rounds of three bombs, each round under page 7; each blast moves the lesson on.
            for (int lesson = 10; lesson < 19; lesson++)
            {
                Assert.True(Engine.RunUntil(() => Field<int>(game, "tutorialStep") == lesson && Page() == "tutotialImage7" && !Field<bool>(game, "isBombPlaying"), 5f));
                Engine.Run(0.3f); // a new bomb takes no touch for its first quarter second
                Drag(balls.First(b => b.BallType == DataMaster.BallType.Bomb && !b.IsDead));
            }
            Assert.True(Engine.RunUntil(() => Obj("objGameClearFrame").activeSelf, 20f));
            Assert.InRange(PlayerPrefs.GetInt("Stage_304_Star", 0), 1, 3);
        }
        else
        {
            Assert.True(Engine.RunUntil(() => Page() == helpPage && Obj("objTutoFrameButton").activeSelf, 5f));
            game.OnClickedTutoFrameButton();
        }
        if (stage != 3)
        {
            Assert.True(Engine.RunUntil(() => Field<bool>(game, "isPlayable") && Field<bool>(game, "isGameMode"), 10f));
            Engine.Run(1f);
            Assert.False(Tutorial(game));
            Assert.Equal(stage == 2 ? "tutotialSmallImage0" : null, Page());
            // The stage's 45; the rainbow lesson makes its 80 balls on after it hands over, six by now.
            Assert.Equal(stage == 2 ? 51 : 45, balls.Count(b => (int)b.BallType < 5));
        }
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
