using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StagePlayTests : Play
{
    /// <summary>
    /// Remaining star goal per colour, indexed by the ball type's value.
    /// </summary>
    int[] Goals(GameMaster game) { return Field<int[]>(game, "starGoalCounts"); }

    [Fact]
    public void AMoveLimitedStageIsPlayedToItsClear()
    {
        GameMaster game = StartStage(1, 2);
        int gold = PlayerInfoManager.getInstance.Gold;
        // The bound is the stage's 20 moves.
        for (int i = 0; i < 20 && !Field<bool>(game, "isStageClear"); i++)
        {
            // Chains of a colour that is still needed come first, five balls if possible so that
            // goals fall faster.
            Drag(Chain(game, 5, c => Goals(game)[(int)c] > 0) ?? Chain(game, 3, c => Goals(game)[(int)c] > 0));
            Engine.Run(1.5f);
        }
        // A first clear with moves to spare gives fever time; 80 balls popped in it pay 40 + 5 coins.
        Assert.True(Engine.RunUntil(() => Field<bool>(game, "isFeverTime"), 10f));
        SetField(game, "feverCount", 80);
        Assert.True(Engine.RunUntil(() => Obj("objGameClearFrame").activeSelf, 30f));
        // The key is stage times 100 plus step, so 1-2 is 102.
        int stars = PlayerPrefs.GetInt("Stage_102_Star", 0);
        Assert.InRange(stars, 1, 3);
        // A clear resets the fail count to zero.
        Assert.Equal(0, PlayerPrefs.GetInt("FailCount", -1));
        Assert.Equal("45", Field<UnityEngine.UI.Text>(UIManager.getInstance, "textGetFeverCoin").text);
        // The gold also holds the stars' 2, 3 and 5 coins.
        Assert.Equal(gold + 45 + new[] { 0, 2, 5, 10 }[stars], PlayerInfoManager.getInstance.Gold);

        Find<MenuManager>().OnClickStageEndButton();
        Engine.Run(3f);
        Assert.True(Obj("MainMenuUI").activeSelf);
        Assert.False(Obj("MainGame").activeSelf);
        SlotStage[] slots = Find<MenuManager>().slotStage;
        // The cleared slot shows stars, and the slot after it is unlocked.
        Assert.True(slots[1].StarCount > 0 && slots[2].IsUnlock);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void NextStagePauseAndRetryEachStartOrHoldTheBoardAsThePlayerAsks()
    {
        GameMaster game = StartStage(1, 2);
        while (!Field<bool>(game, "isStageClear"))
        {
            Drag(Chain(game, 5, c => Goals(game)[(int)c] > 0) ?? Chain(game, 3, c => Goals(game)[(int)c] > 0));
            Engine.Run(1.5f);
        }
        Assert.True(Engine.RunUntil(() => Obj("objGameClearFrame").activeSelf, 30f));
        game.OnClickedNextStageButton();
        Engine.Run(2f);
        // Next only moves the player to 1-3 and opens its info popup. Play starts from the popup's
        // start button.
        Assert.Equal((1, 3), (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum));
        Assert.True(Obj("objInfoPopup").activeSelf);
        PlayerInfoManager.getInstance.OnClickStageStartButton();
        Assert.True(Engine.RunUntil(() => Field<bool>(game, "isPlayable"), 15f));
        Assert.Equal(new[] { 0, 0, 12, 0, 0 }, Goals(game));
        // A fresh board has no score, 20 moves and 45 balls.
        Assert.Equal((0, 20, 45), (PlayerInfoManager.getInstance.Score, Field<int>(game, "leftTurn"), Field<List<Ball>>(game, "ballList").Count));

        game.OnClickedPauseButton();
        // Pausing stops time outright and blocks input until resume.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Field<bool>(game, "isPlayable"));
        game.OnClickedResumeButton();
        Assert.True(Field<bool>(game, "isPlayable"));

        Drag(Chain(game, 3));
        Engine.Run(1f);
        Assert.Equal(19, Field<int>(game, "leftTurn"));
        game.OnClickedRetryButton();
        Assert.True(Engine.RunUntil(() => Field<bool>(game, "isPlayable"), 15f));
        // Retry brings back the full move count and the board size after one move was spent.
        Assert.Equal((0, 20, 45), (PlayerInfoManager.getInstance.Score, Field<int>(game, "leftTurn"), Field<List<Ball>>(game, "ballList").Count));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    /// <summary>Next leaves the player on the next stage's ready popup; closing it steps back to the last step of the stage before.</summary>
    [Theory]
    [InlineData(2, 1, "objInfoPopup", 1, 4)]
    [InlineData(98, 1, "objRankGamePopup", 2, 8)]
    public void ClosingTheNextStagesReadyPopupStepsBackToTheStepBefore(int stage, int step, string popup, int backStage, int backStep)
    {
        StartStage(1, 2);
        // Setting the player to the target first matches where Next would leave them.
        PlayerInfoManager.getInstance.InitStageInfo(stage, step);
        Find<MenuManager>().OnClickPopupItemButton(stage, step);
        Assert.True(Obj(popup).activeSelf);
        PlayerInfoManager.getInstance.OnClickedCloseReadyInfoButton();
        Assert.Equal((backStage, backStep), (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum));
        Engine.Run(3f);
        Assert.True(Obj("MainMenuUI").activeSelf);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void AStageOutOfMovesOffersOneContinueForGoldThenEndsInGameOver()
    {
        // The jelly goal of 3-2 is only met by linking covered balls, so linking bare ones never clears it.
        GameMaster game = StartStage(3, 2);
        // Gold is set to exactly 1000, so the 500 that the continue costs leaves 500.
        PlayerInfoManager.getInstance.AddGold(1000 - PlayerInfoManager.getInstance.Gold);
        UseAllMoves(game);
        Assert.True(Engine.RunUntil(() => Obj("objGameContinueFrame").activeSelf, 10f));

        game.OnClickedContinueButton();
        Engine.Run(2f);
        Assert.Equal(500, PlayerInfoManager.getInstance.Gold);
        // The continue grants five extra moves.
        Assert.Equal(5, Field<int>(game, "leftTurn"));
        Assert.True(Field<bool>(game, "isPlayable"));

        // The continue is used up: out of moves again, the game is over.
        UseAllMoves(game);
        Assert.True(Engine.RunUntil(() => Obj("objGameOverFrame").activeSelf, 10f));
        Assert.False(Obj("objGameContinueFrame").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Stage_302_Star", 0));
        Assert.Equal(0, GameProgress.getInstance.GetData(3, 2));
        Assert.Equal(2, PlayerPrefs.GetInt("FailCount", 0));
    }

    [Fact]
    public void AFiveBallChainScoresTenTenTenTwentyThirty()
    {
        GameMaster game = StartStage(1, 2);
        Drag(Chain(game, 5));
        Engine.Run(1f);
        // The chain scores 10 + 10 + 10 + 20 + 30 = 80.
        Assert.Equal(80, PlayerInfoManager.getInstance.Score);
        Assert.Equal(19, Field<int>(game, "leftTurn"));
        // Popped balls are refilled, so the board stays at 45.
        Assert.Equal(45, Field<List<Ball>>(game, "ballList").Count);
    }

    [Fact]
    public void ASixBallChainMakesABombThatTakesTheBallsInItsArea()
    {
        GameMaster game = StartStage(1, 2);
        Drag(Chain(game, 6));
        Engine.Run(1f);
        Ball bomb = Field<List<Ball>>(game, "ballList").Single(b => b.BallType == DataMaster.BallType.Bomb);
        Assert.Equal(DataMaster.BombType.BombS, bomb.BombType);

        // The small bomb's area reaches 1.3 around it; each yellow and green ball in it counts for the goals.
        int[] goals = Goals(game).ToArray();
        // The mask 256 selects layer 8 only. Hp 0 leaves out covered balls.
        List<Ball> area = Physics2D.OverlapCircleAll(bomb.transform.position, 1.3f, 256).Select(c => c.GetComponent<Ball>())
            .Where(b => b != bomb && b.Hp == 0).ToList();
        int score = PlayerInfoManager.getInstance.Score;
        Drag(bomb);
        Engine.Run(2f);
        Assert.DoesNotContain(bomb, Field<List<Ball>>(game, "ballList"));
        // 10 a ball, and the blast raises the running combo to two: times 1.2.
        Assert.Equal(score + Convert.ToInt32(10 * area.Count * 1.2f), PlayerInfoManager.getInstance.Score);
        foreach (var colour in new[] { DataMaster.BallType.Yellow, DataMaster.BallType.Green })
            Assert.Equal(Math.Max(0, goals[(int)colour] - area.Count(b => b.BallType == colour)), Goals(game)[(int)colour]);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void AnItemIsRefilledForGoldAndUsed()
    {
        GameMaster game = StartStage(1, 2);
        PlayerInfoManager.getInstance.AddGold(2000 - PlayerInfoManager.getInstance.Gold);
        // With no item 1 in stock, the refill popup opens instead.
        game.OnClickedUseItemButton(0);
        Assert.True(Obj("objItemAddPopup").activeSelf);
        PlayerInfoManager.getInstance.OnClickedReChargeButton();
        // The refill grants three of item 1 for 1500 gold, taking 2000 down to 500.
        Assert.Equal(3, PlayerInfoManager.getInstance.Item1Count);
        Assert.Equal(500, PlayerInfoManager.getInstance.Gold);
        Engine.Run(1f);

        game.OnClickedUseItemButton(0);
        Ball target = Chain(game, 1)[0];
        Drag(target);
        Engine.Run(1f);
        Assert.Equal(2, PlayerInfoManager.getInstance.Item1Count);
        // The target may be marked dead, removed, or turned to End, depending on timing.
        Assert.True(target.IsDead || !Field<List<Ball>>(game, "ballList").Contains(target) || target.BallType == DataMaster.BallType.End);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    /// <summary>Three balls of the UFO's colour that a finger can draw, ending beside the UFO, and then the UFO.</summary>
    static Ball[] UfoChain(GameMaster game)
    {
        List<Ball> balls = Field<List<Ball>>(game, "ballList");
        // 1.3 is the distance at which two balls count as neighbours.
        Func<Ball, Ball, bool> near = (x, y) => Vector2.Distance(x.transform.localPosition, y.transform.localPosition) <= 1.3f;
        foreach (Ball ufo in balls.Where(b => b.BallType == DataMaster.BallType.UFO && !b.IsDead))
        {
            // Only uncovered, live balls of the UFO's colour that can be touched are usable.
            List<Ball> mates = balls.Where(b => b.BallType == ufo.UFOType && b.Hp == 0 && !b.IsDead && TouchPoint(b, ufo.UFOType) != null).ToList();
            foreach (Ball end in mates.Where(m => near(m, ufo)))
            {
                var path = new List<Ball> { end };
                // The path is built greedily outward from the ball beside the UFO, up to three
                // balls.
                for (Ball next; path.Count < 3 && (next = mates.FirstOrDefault(m => !path.Contains(m) && near(m, path.Last()))) != null; ) path.Add(next);
                // The far end is where the drag starts, so it must be touchable. Reversing puts
                // the ball beside the UFO last.
                if (path.Count == 3 && TouchPoint(path[2], null) != null)
                {
                    path.Reverse();
                    path.Add(ufo);
                    return path.ToArray();
                }
            }
        }
        // Null lets the caller fall back to plain chains.
        return null;
    }

    [Fact]
    public void LinksAloneTakeTheUFODownCountItsGoalAndClearTheStage()
    {
        // 7-2: one blue UFO of three hits; the map's slots end at 7-1, so it opens from its info popup.
        OpenMap(7, 2).OnClickPopupItemButton(7, 2);
        Engine.Run(1f);
        PlayerInfoManager.getInstance.OnClickStageStartButton();
        GameMaster game = Find<GameMaster>();
        Assert.True(Engine.RunUntil(() => Field<bool>(game, "isPlayable"), 15f));
        UnityEngine.UI.Text ufoGoal = Field<UnityEngine.UI.Text>(UIManager.getInstance, "targetUFOCount");
        GameObject ufoClear = Field<GameObject>(UIManager.getInstance, "objUFOClearIcon");
        Assert.Equal("1", ufoGoal.text);
        // The UFO flies in after the board is ready.
        Assert.True(Engine.RunUntil(() => Field<List<Ball>>(game, "ballList").Any(b => b.BallType == DataMaster.BallType.UFO), 5f));

        // The cap keeps a board with no UFO chain from looping forever.
        for (int i = 0; i < 30 && !Field<bool>(game, "isStageClear"); i++)
        {
            Drag(UfoChain(game) ?? Chain(game, 5) ?? Chain(game, 3));
            Engine.Run(1.5f);
        }
        Assert.Equal(0, Field<int>(game, "leftUFO"));
        Assert.True(Field<bool>(game, "isClearUFOGoal"));
        // A met UFO goal blanks its count and shows the clear icon.
        Assert.Equal("", ufoGoal.text);
        Assert.True(ufoClear.activeSelf);
        Assert.True(Engine.RunUntil(() => Obj("objGameClearFrame").activeSelf, 30f));
        Assert.InRange(PlayerPrefs.GetInt("Stage_702_Star", 0), 1, 3);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
