using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the stage records DBManager loads and how it answers for keys it has and keys it lacks.
/// </summary>
public class StageDataTests : Play
{
    readonly DBManager db;

    public StageDataTests()
    {
        db = new GameObject("DB").AddComponent<DBManager>();
        // One step lets the new component start up, so the shipped data is loaded before any test
        // reads it.
        Engine.Step();
    }

    static string Record(string stage, string step, string limit)
    {
        // Fields are joined by '?', with stage, step and limit first and 54 zero fields after, 57
        // in all. Records are joined by '!' in the callers.
        return stage + "?" + step + "?" + limit + string.Concat(Enumerable.Repeat("?0", 54));
    }

    void Check(string text)
    {
        // Clearing the log first lets each case assert on its own messages only.
        Engine.Log.Clear();
        typeof(DBManager).GetMethod("CheckDBData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(db, new object[] { text });
    }

    [Fact]
    public void StartLoadsTheShippedDataWithoutErrors()
    {
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
        Assert.Equal(DataMaster.LimitType.Move, db.GetLimitType(1, 1, 0));
        Assert.Equal(20, db.GetLimitValue(1, 1, 0));
        Assert.Equal(new[] { DataMaster.GoalType.Star }, db.GetGoalType(1, 1, 0));
        Assert.Equal(new[] { 10, 0, 0, 0, 0 }, db.GetStarGoalList(1, 1, 0));
        Assert.Equal(new[] { 250, 250, 250, 250, 0 }, db.GetStarPerList(1, 1, 0));
        Assert.Equal(DataMaster.LimitType.Time, db.GetLimitType(2, 4, 0));
        Assert.Equal(60, db.GetLimitValue(2, 4, 0));
        Assert.Equal(1, db.GetBossCount(3, 4, 0));
        Assert.Equal(300, db.GetBossHp(3, 4, 0));
    }

    [Fact]
    public void EveryStageAndStepThatTheGameWalksHasARecord()
    {
        PlayerInfoManager player = new GameObject("Player").AddComponent<PlayerInfoManager>();
        player.InitStageInfo(1, 1);
        int count = 0;
        // Walking on from 1-1 covers stages 1 to 50 and then 98, 491 records in all. Stage 99 is
        // never reached this way, so its four steps are checked by key.
        while (player.StageNum <= 50 || player.StageNum == 98)
        {
            Assert.True(db.IsContainStageData(player.StageNum, player.StepNum, 0), player.StageNum + "-" + player.StepNum);
            player.SetNextStageInit();
            count++;
        }
        Assert.Equal(491, count);
        for (int step = 1; step <= 4; step++)
        {
            Assert.True(db.IsContainStageData(99, step, 0));
        }
    }

    [Fact]
    public void ARepeatedKeyGivesTheSecondAndThirdMissionSteps()
    {
        // 4-3 appears three times, which gives two extra mission steps, read with the third
        // argument 1 and 2. A key that appears once, like 1-1, has none.
        Assert.Equal(2, db.GetStepCount(4, 3));
        Assert.Equal(new[] { DataMaster.GoalType.Score }, db.GetGoalType(4, 3, 1));
        Assert.Equal(1000, db.GetGoalScore(4, 3, 1));
        Assert.Equal(new[] { DataMaster.GoalType.Combo }, db.GetGoalType(4, 3, 2));
        Assert.Equal(3, db.GetComboGoalCount(4, 3, 2));

        Assert.Equal(1, db.GetStepCount(10, 10));
        // Past the last mission step, the lookup answers like a missing stage.
        Assert.Equal(DataMaster.LimitType.End, db.GetLimitType(10, 10, 2));
        Assert.Equal(0, db.GetStepCount(1, 1));
    }

    [Fact]
    public void AnUnknownStageGivesEndMinusOneOrNull()
    {
        Assert.Equal(DataMaster.LimitType.End, db.GetLimitType(51, 1, 0));
        Assert.Equal(-1, db.GetLimitValue(51, 1, 0));
        Assert.Equal(-1, db.GetMaxScore(51, 1, 0));
        Assert.Null(db.GetGoalType(51, 1, 0));
        Assert.Null(db.GetStarGoalList(51, 1, 0));
        Assert.Equal(' ', db.GetBossType(51, 1, 0));
        Assert.Equal(-1, db.GetLimitValue(1, 1, 1));
        Assert.False(db.IsContainStageData(51, 1, 0));
    }

    [Fact]
    public void CheckDBDataReportsAShortRecordAnEmptyFieldAKeyThatGoesDownAndAnUnknownLimit()
    {
        // A repeated key and a key that goes up are both accepted.
        Check(Record("1", "1", "M") + "!" + Record("1", "1", "M") + "!" + Record("1", "2", "T"));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));

        Check(Record("1", "1", "M") + "!1?2?M?20");
        // The 4-field record is reported with its length and its index 1.
        Assert.Equal(new[] { "Error: InputDB Error, elements Length: 4 - 1" }, Engine.Log);

        Check(Record("1", "1", "M") + "!" + Record("1", "2", ""));
        // elements:2 points at the empty limit field.
        Assert.Equal(new[] { "Error: InputDB Error, key:1_1 elements:2" }, Engine.Log);

        Check(Record("2", "1", "M") + "!" + Record("1", "2", "M"));
        // The key going down from 2-1 to 1-2 is reported at elements:0.
        Assert.Equal(new[] { "Error: InputDB Error, key:1_2 elements:0" }, Engine.Log);

        Check(Record("1", "1", "X"));
        Assert.Equal(new[] { "Error: InputDB Error, key:1_1 elements:2" }, Engine.Log);
    }
}
