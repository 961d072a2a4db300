/*
 * Sets up a GameMaster round, runs its scripted tutorials and handles the in-game buttons.
 * InitVariable and the Reset methods clear the round's flags and counters. They then load each
 * goal's target from DBManager for the current stage, step and missionStep and push it to
 * UIManager. Each PlayTutorial coroutine turns play off, shows the page for the current
 * tutorialStep and polls one frame at a time until the step moves on, then shows the next page.
 * The step moves only through AddTutorialStep or a direct increment; in this file those are
 * reached from the force, focus-box, frame and item buttons. The CreateTutorial coroutines drop
 * balls into ballList one every 0.65 seconds while the pages wait, and the OnClicked handlers
 * check game mode, play state, checkList and fever time before acting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameMaster : MonoBehaviour
{
    /// <summary>
    /// Returns every round flag, reference and counter to its start value, then derives the goal
    /// flags and the combo time limit from the stage. isEnableRebornBall is the only flag in the
    /// first block set to true, and a ClearAllStar goal turns it off again below.
    /// </summary>
    void InitVariable()
    {
        isTouched = false;
        isPlayable = false;
        isGameMode = false;
        isStageClear = false;
        isBombPlaying = false;
        isDestroyPlaying = false;
        isWarning = false;
        isTargetBoss = false;
        isTargetUFO = false;
        isFeverTime = false;
        isEnableRebornBall = true;
        isWaitGameOver = false;
        isWaitTurnDelay = false;
        isUseItemMode = false;
        isOpenNextStage = false;
        touchBall = null;
        lastCheckBall = null;
        bossBall = null;

        SetGameLimitType();
        SetGameGoalTypeMode();

        SetBackground();

        if (goalTypes.Contains(DataMaster.GoalType.ClearAllStar))
        {
            isEnableRebornBall = false;
        }

        // Each goal flag is the inverse of membership: a goal type the stage doesn't list starts
        // already met, so only listed goals have to be finished. For a stage with goals Star and
        // Score, isClearStarGoal and isClearScoreGoal start false and the other nine start true.
        isClearStarGoal = !goalTypes.Contains(DataMaster.GoalType.Star);
        isClearSpecialGoal = !goalTypes.Contains(DataMaster.GoalType.Special);
        isClearScoreGoal = !goalTypes.Contains(DataMaster.GoalType.Score);
        isClearBossGoal = !goalTypes.Contains(DataMaster.GoalType.Boss);
        isClearRockGoal = !goalTypes.Contains(DataMaster.GoalType.Rock);
        isClearJellyGoal = !goalTypes.Contains(DataMaster.GoalType.Jelly);
        isClearDropGoal = !goalTypes.Contains(DataMaster.GoalType.Drop);
        isClearUFOGoal = !goalTypes.Contains(DataMaster.GoalType.UFO);
        isClearOverGoal = !goalTypes.Contains(DataMaster.GoalType.Over);
        isClearComboGoal = !goalTypes.Contains(DataMaster.GoalType.Combo);
        isClearAllStarGoal = !goalTypes.Contains(DataMaster.GoalType.ClearAllStar);
        // Combo mode is on for a ranked Combo game, or for a turn-limited game whose rankGameType
        // is End.
        isComboMode = ((limitType == DataMaster.LimitType.Turn && rankGameType == DataMaster.RankGameType.End)
                        || rankGameType == DataMaster.RankGameType.Combo);

        selectBomb = DataMaster.BombType.End;

        lastBallType = DataMaster.BallType.Yellow;

        itemType = DataMaster.ItemType.End;

        ballCreateCount = 1;
        ballTypePerSum = 0;
        retryCount = 0;
        rescueStarCount = 0;
        findMatchDelay = 20;
        seCount = 0;
        getCoin = 0;
        feverCount = 0;
        comboCount = 0;
        comboCountTemp = 0;
        comboTimeCounter = 0;

        // comboTimeMax falls as the stage rises: stages below 6 get 80, 6 to 10 get 70, 11 to 17
        // get 60, 18 to 24 get 50, and 25 on get 40.
        if (PlayerInfoManager.getInstance.StageNum >= 25)
        {
            comboTimeMax = 40;
        }
        else if (PlayerInfoManager.getInstance.StageNum >= 18 && PlayerInfoManager.getInstance.StageNum < 25)
        {
            comboTimeMax = 50;
        }
        else if (PlayerInfoManager.getInstance.StageNum >= 11 && PlayerInfoManager.getInstance.StageNum < 18)
        {
            comboTimeMax = 60;
        }
        else if (PlayerInfoManager.getInstance.StageNum >= 6 && PlayerInfoManager.getInstance.StageNum < 11)
        {
            comboTimeMax = 70;
        }
        else if (PlayerInfoManager.getInstance.StageNum < 6)
        {
            comboTimeMax = 80;
        }


        // Repeated failures add time: three fails add 10, four add 20, five or more add 30, and
        // fewer than three add nothing. The cap below holds the result at 80, so stage 20 with
        // four fails gets 50 + 20 = 70, but stage 3 with five fails gets 80 + 30, cut back to 80.
        if (failCount == 3)
        {
            comboTimeMax += 10;
        }
        else if (failCount == 4)
        {
            comboTimeMax += 20;
        }
        else if (failCount >= 5)
        {
            comboTimeMax += 30;
        }

        if (comboTimeMax > 80)
        {
            comboTimeMax = 80;
        }

        ResetFindMatchWaitTime();

        matchSuccessCount = 3;
    }

    /// <summary>
    /// Only score and turns left are drawn here; each goal counter is drawn by its own Reset
    /// method.
    /// </summary>
    void InitInfoUI()
    {
        UIManager.getInstance.DrawScore(PlayerInfoManager.getInstance.Score);
        UIManager.getInstance.DrawLeftTurn(leftTurn);
    }
    
    /// <summary>
    /// Loads this mission step's special goals, one count per bomb type, as both the remaining
    /// count and its maximum. The loop runs over bombGoalCounts.Length, so the list from DBManager
    /// must have at least that many entries. Index i is cast to BombType, so the arrays follow that
    /// enum's order.
    /// </summary>
    void ResetBombTargetCount()
    {
        int[] specialGoals = DBManager.getInstance.GetSpecialGoalList(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
        UIManager.getInstance.InitBombCountSlots(specialGoals);

        for (int i = 0; i < bombGoalCounts.Length; i++)
        {
            bombGoalCountsMax[i] = bombGoalCounts[i] = specialGoals[i];
            UIManager.getInstance.ChangeBombCount((DataMaster.BombType)i, bombGoalCounts[i]);
        }
    }
    
    void ResetRockTargetCount()
    {
        // Remaining and maximum both take the one loaded value, and the slots and the counter are
        // drawn from it.
        rockGoalCount = rockGoalCountMax = DBManager.getInstance.GetRockGoalCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);

        UIManager.getInstance.InitRockCountSlots(rockGoalCount);
        UIManager.getInstance.ChangeRockGoalCount(rockGoalCount);
    }

    void ResetJellyTargetCount()
    {
        jellyGoalCount = jellyGoalCountMax = DBManager.getInstance.GetJellyGoalCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);

        UIManager.getInstance.InitJellyCountSlots(jellyGoalCount);
        UIManager.getInstance.ChangeJellyGoalCount(jellyGoalCount);
    }

    void ResetDropTargetCount()
    {
        // Three fields start from one loaded count: remaining, total and maximum.
        dropGoalCount = dropGoalCountAll = dropGoalCountMax = DBManager.getInstance.GetDropGoalCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);

        UIManager.getInstance.InitDropCountSlots(dropGoalCount);
        UIManager.getInstance.ChangeDropGoalCount(dropGoalCount);
    }

    void ResetBossCount()
    {
        // Boss HP and the number of bosses come from separate DB calls; the slots are sized by the
        // boss count and the HP bar is drawn from bossHp.
        bossHp = DBManager.getInstance.GetBossHp(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
        leftBoss = DBManager.getInstance.GetBossCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);


        UIManager.getInstance.InitBossHpSlots(leftBoss);
        UIManager.getInstance.SetBosssGoalUI(leftBoss, bossHp);
        
        ChangeBossHpUI(bossHp);

    }

    void ResetUFOCount()
    {
        // leftUFOMax is the sum of the per-entry UFO goal counts, so a list of {2, 0, 3} gives 5,
        // and leftUFO and ufoCountAll both start at that total. An empty list gives 0.
        ufoHpMax = DBManager.getInstance.GetUFOHp(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
        ufoGoalCounts = DBManager.getInstance.GetUFOGoalList(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);

        leftUFOMax = 0;
        for (int i = 0; i < ufoGoalCounts.Length; i++)
        {
            leftUFOMax += ufoGoalCounts[i];
        }

        leftUFO = ufoCountAll = leftUFOMax;

        UIManager.getInstance.InitUFOCountSlots(leftUFO);
        UIManager.getInstance.ChangeUFOGoalCount(leftUFO);
    }

    void ResetOverCount()
    {
        // leftOver and overCountLine are loaded separately. The gauge is shown when an Over goal
        // remains or the ranked game is Over, and it starts at 0 out of overCountLine.
        leftOver = leftOverMax = DBManager.getInstance.GetOverGoal(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
        overCountLine = DBManager.getInstance.GetOverCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);

        UIManager.getInstance.InitOverCountSlots(leftOver, overCountLine);
        UIManager.getInstance.ChangeOverGoalCount(leftOver);
        UIManager.getInstance.SetActiveOverLinkGauge(leftOver > 0 || rankGameType == DataMaster.RankGameType.Over);
        UIManager.getInstance.SetOverLinkGauge(0, overCountLine);

        // The UI above already got the loaded line, even when it is 0; only the stored field is
        // raised to 99 afterwards, so later reads of a stage with no line see 99.
        if (overCountLine == 0)
        {
            overCountLine = 99;
        }
    }

    void ResetBestScoreCount()
    {
        // Survive shows the stored survive level and score; Turn, Time, Over and Combo clear the
        // best count to 0; any other rank type leaves the UI untouched.
        switch (rankGameType)
        {
            case DataMaster.RankGameType.Turn:
                UIManager.getInstance.ChangeBestScoreCount(0);
                break;

            case DataMaster.RankGameType.Time:
                UIManager.getInstance.ChangeBestScoreCount(0);
                break;

            case DataMaster.RankGameType.Survive:
                UIManager.getInstance.ChangeSurviveLevelCount(PlayerInfoManager.getInstance.RankGameSurviveLevel);
                UIManager.getInstance.ChangeSurviveScoreCount(PlayerInfoManager.getInstance.RankGameSurviveScore);
                break;

            case DataMaster.RankGameType.Over:
                UIManager.getInstance.ChangeBestScoreCount(0);
                break;

            case DataMaster.RankGameType.Combo:
                UIManager.getInstance.ChangeBestScoreCount(0);
                break;
        }
    }

    /// <summary>
    /// Item1 to Item4 counts map in order to Hammer, Rainbow, Pallette and Bomb, the same order as
    /// the item button indexes 0 to 3 in OnClickedUseItemButton.
    /// </summary>
    void ResetItemCountText()
    {
        UIManager.getInstance.SetItemCountText(DataMaster.ItemType.Hammer, PlayerInfoManager.getInstance.Item1Count);
        UIManager.getInstance.SetItemCountText(DataMaster.ItemType.Rainbow, PlayerInfoManager.getInstance.Item2Count);
        UIManager.getInstance.SetItemCountText(DataMaster.ItemType.Pallette, PlayerInfoManager.getInstance.Item3Count);
        UIManager.getInstance.SetItemCountText(DataMaster.ItemType.Bomb, PlayerInfoManager.getInstance.Item4Count);
    }
    
    void ResetScoreCountUI()
    {
        RefreshMaxScoreUI();
        RefreshTargetScoreUI();
    }

    /// <summary>
    /// Same pattern as the bomb targets: star goals fill both the remaining and maximum arrays, and
    /// the clear-star list is copied alongside. Index i is cast to BallType, and each list must be
    /// at least starGoalCounts.Length long.
    /// </summary>
    void ResetTargetCount()
    {
        int[] starGoals = DBManager.getInstance.GetStarGoalList(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
        int[] clearStars = DBManager.getInstance.GetClearStarList(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);

        UIManager.getInstance.InitBallCountSlots(starGoals, clearStars);
        for (int i = 0; i < starGoalCounts.Length; i++)
        {
            starGoalCountsMax[i] = starGoalCounts[i] = starGoals[i];
            clearStarGoalCounts[i] = clearStars[i];
            UIManager.getInstance.SetBallCount((DataMaster.BallType)i, starGoalCountsMax[i]);
        }
    }

    //모든 UFO HP 이미지 비활성화
    void ResetAllUFOHpUI()
    {
        // The count of 5 is fixed, so objImageUFOHps must hold at least five images; each one is
        // hidden and moved back under objectsParent.
        for (int i = 0; i < 5; i++)
        {
            objImageUFOHps[i].SetActive(false);
            objImageUFOHps[i].transform.SetParent(objectsParent.transform);
        }
    }

    //UFO 체력 1개에 해당되는 이미지 비활성화
    void ResetUFOHpUI(int index = 0)
    {
        // Indexes past the end of the array are ignored; the default of 0 resets the first image.
        if (index >= objImageUFOHps.Length)
        {
            return;
        }

        objImageUFOHps[index].SetActive(false);
        objImageUFOHps[index].transform.SetParent(objectsParent.transform);
    }

    void ResetBossHpUI()
    {
        // Hidden and re-parented under objectsParent, like the UFO HP images.
        objImageBossHp.SetActive(false);
        objImageBossHp.transform.SetParent(objectsParent.transform);
    }

    void ResetMissionStepUI()
    {
        // The other Reset methods pass missionStep to DBManager, so setting it to 0 first makes
        // them load the first mission step. missionStepMax is the step count for the current stage
        // and step.
        missionStep = 0;
        missionStepMax = DBManager.getInstance.GetStepCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);

        UIManager.getInstance.SetMissionStepUI(missionStep, missionStepMax);
    }

    public DataMaster.LimitType GetLimitType()
    {
        return limitType;
    }

    /// <summary>
    /// Pages for steps 1 to 4 are shown with play off, and each loop yields one frame until
    /// something moves tutorialStep past its value. After step 4 play turns on, the next page shows
    /// and eight tutorial balls start dropping, one every 0.65 seconds.
    /// </summary>
    IEnumerator PlayTutorial1()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 1)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 2)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 3)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 4)
        {
            yield return null;
        }

        isPlayable = true;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        StartCoroutine(CreateTutorialBalls(8));
    }

    /// <summary>
    /// Game time is stopped only while step 5 is up and runs again from step 6 on.
    /// </summary>
    IEnumerator PlayTutorial2()
    {
        isPlayable = false;

        SetGameTimePass(false);

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 5)
        {
            yield return null;
        }

        SetGameTimePass(true);

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 6)
        {
            yield return null;
        }

        // The black frame dims the board while this page is waiting for the force button, which
        // advances step 7; play is on so that the button answers.
        UIManager.getInstance.SetActiveAllBlackFrame(true);
        isPlayable = true;
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 7)
        {
            yield return null;
        }

        // Once the force button has moved the step past 7, the dimming is lifted and the next page
        // is shown.
        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        isPlayable = true;
    }

    /// <summary>
    /// One page is shown with play off, then a dimmed page while the player acts, then the frame is
    /// lifted and play returns. Here the waits are on steps 10 and 11.
    /// </summary>
    IEnumerator PlayTutorial3()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 10)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 11)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.ShowTutoObject(tutorialStep); 
        
        isPlayable = true;
    }

    /// <summary>
    /// Same shape as PlayTutorial3, with the waits on steps 13 and 14.
    /// </summary>
    IEnumerator PlayTutorial4()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 13)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 14)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        isPlayable = true;
    }

    /// <summary>
    /// Same shape again, with the waits on steps 16 and 17.
    /// </summary>
    IEnumerator PlayTutorial5()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 16)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 17)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        isPlayable = true;
    }

    /// <summary>
    /// Same shape again, with the waits on steps 18 and 19.
    /// </summary>
    IEnumerator PlayTutorial6()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 18)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 19)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        isPlayable = true;
    }

    /// <summary>
    /// Before the dimmed page, itemTutorialStep is cleared and an 80-ball Rainbow pattern starts
    /// dropping. Step 21 is released only by pressing item button 1, which OnClickedUseItemButton
    /// accepts in a tutorial at that step; after that the item highlight is hidden.
    /// </summary>
    IEnumerator PlayTutorial7()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 20)
        {
            yield return null;
        }

        itemTutorialStep = 0;
        StartCoroutine(CreateItemTutorialBalls((int)DataMaster.ItemType.Rainbow));

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 21)
        {
            yield return null;
        }

        UIManager.getInstance.HideItemEffect();
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        isPlayable = true;
    }

    /// <summary>
    /// Three waits on steps 23, 24 and 25; the black frame stays on across the last two pages and
    /// comes off after step 25.
    /// </summary>
    IEnumerator PlayTutorial8()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 23)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 24)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 25)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        isPlayable = true;
    }

    /// <summary>
    /// Twenty plain balls start dropping right away, so the board fills while the page for step 25
    /// is up.
    /// </summary>
    IEnumerator PlayTutorial9()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        StartCoroutine(CreateTutorialBalls(20));

        while (tutorialStep == 25)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 26)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        isPlayable = true;
    }

    /// <summary>
    /// Same two-page shape, with the waits on steps 27 and 28.
    /// </summary>
    IEnumerator PlayTutorial10()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 27)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 28)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        isPlayable = true;
    }

    /// <summary>
    /// After step 29, 50 plain balls and the UFO run start together, each dropping one ball every
    /// 0.65 seconds, while the dimmed page for step 30 waits.
    /// </summary>
    IEnumerator PlayTutorial11()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 29)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        StartCoroutine(CreateTutorialBalls(50));
        StartCoroutine(CreateTutorialUFONBalls(7));

        while (tutorialStep == 30)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        isPlayable = true;
    }

    /// <summary>
    /// Three page pairs, each a plain page followed by a dimmed one: the waits are on steps 31 and
    /// 32, then 35 and 38, then 39 and 40.
    /// </summary>
    IEnumerator PlayTutorial12()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 31)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 32)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 35)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 38)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 39)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 40)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        isPlayable = true;
    }

    /// <summary>
    /// Twenty balls drop while step 41 is up; after step 42 the tutorial box is hidden instead of
    /// showing a next page.
    /// </summary>
    IEnumerator PlayTutorial13()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);
        StartCoroutine(CreateTutorialBalls(20));

        while (tutorialStep == 41)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 42)
        {
            yield return null;
        }

        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.SetActiveAllBlackFrame(false);
        isPlayable = true;

    }

    /// <summary>
    /// itemIndex 0 to 3 picks Hammer, Rainbow, Pallette or Bomb and the pair of steps to wait on:
    /// 43 and 44, 46 and 47, 49 and 50, or 52 and 53. Each branch starts that item's 80-ball
    /// pattern and hides the item highlight after the first wait. Any other index skips every
    /// branch and goes straight to hiding the box and turning play on.
    /// </summary>
    IEnumerator PlayTutorial14(int itemIndex = 0)
    {
        isPlayable = false;

        if (itemIndex == 0)
        {
            itemTutorialStep = 0;
            StartCoroutine(CreateItemTutorialBalls((int)DataMaster.ItemType.Hammer));

            UIManager.getInstance.SetActiveAllBlackFrame(true);
            UIManager.getInstance.ShowTutoObject(tutorialStep);

            while (tutorialStep == 43)
            {
                yield return null;
            }

            UIManager.getInstance.HideItemEffect();
            UIManager.getInstance.ShowTutoObject(tutorialStep);

            while (tutorialStep == 44)
            {
                yield return null;
            }
        }

        else if (itemIndex == 1)
        {
            itemTutorialStep = 0;
            StartCoroutine(CreateItemTutorialBalls((int)DataMaster.ItemType.Rainbow));

            UIManager.getInstance.SetActiveAllBlackFrame(true);
            UIManager.getInstance.ShowTutoObject(tutorialStep);

            while (tutorialStep == 46)
            {
                yield return null;
            }

            UIManager.getInstance.HideItemEffect();
            UIManager.getInstance.ShowTutoObject(tutorialStep);

            while (tutorialStep == 47)
            {
                yield return null;
            }
        }

        else if (itemIndex == 2)
        {
            itemTutorialStep = 0;
            StartCoroutine(CreateItemTutorialBalls((int)DataMaster.ItemType.Pallette));

            UIManager.getInstance.SetActiveAllBlackFrame(true);
            UIManager.getInstance.ShowTutoObject(tutorialStep);

            while (tutorialStep == 49)
            {
                yield return null;
            }

            UIManager.getInstance.HideItemEffect();
            UIManager.getInstance.ShowTutoObject(tutorialStep);

            while (tutorialStep == 50)
            {
                yield return null;
            }
        }

        else if (itemIndex == 3)
        {
            itemTutorialStep = 0;
            StartCoroutine(CreateItemTutorialBalls((int)DataMaster.ItemType.Bomb));

            UIManager.getInstance.SetActiveAllBlackFrame(true);
            UIManager.getInstance.ShowTutoObject(tutorialStep);

            while (tutorialStep == 52)
            {
                yield return null;
            }

            UIManager.getInstance.HideItemEffect();
            UIManager.getInstance.ShowTutoObject(tutorialStep);

            while (tutorialStep == 53)
            {
                yield return null;
            }
        }

        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.SetActiveAllBlackFrame(false);
        isPlayable = true;
    }

    /// <summary>
    /// Three waits on steps 54, 55 and 56, with the black frame on throughout and twenty balls
    /// dropping from the start.
    /// </summary>
    IEnumerator PlayTutorial15()
    {
        isPlayable = false;

        StartCoroutine(CreateTutorialBalls(20));

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 54)
        {
            yield return null;
        }

        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 55)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 56)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.HideTutoObject();
        isPlayable = true;
    }

    /// <summary>
    /// A second batch of 16 balls starts after step 57. After step 58 the focus-box button is shown
    /// and the step is advanced here rather than by a press, and isPlayable is left false.
    /// </summary>
    IEnumerator PlayTutorial16()
    {
        isPlayable = false;

        StartCoroutine(CreateTutorialBalls(20));

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 57)
        {
            yield return null;
        }

        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.ShowTutoObject(tutorialStep);
        StartCoroutine(CreateTutorialBalls(16));

        while (tutorialStep == 58)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        objTutoboxButton.SetActive(true);
        tutorialStep++;
    }

    /// <summary>
    /// A wait loop only holds while tutorialStep equals its value, so a loop whose value doesn't
    /// match the current step falls through at once. The waits here are on steps 60, 63, 64 and 67,
    /// and the coroutine ends with the board dimmed, the box hidden and the focus-box button
    /// waiting for a press.
    /// </summary>
    IEnumerator PlayTutorial17()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 60)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 63)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 64)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 67)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.HideTutoObject();

        objTutoboxButton.SetActive(true);

        isPlayable = true;
    }

    /// <summary>
    /// Waits in turn on steps 69, 70, 73, 74 and 75 with play off, then turns play on.
    /// </summary>
    IEnumerator PlayTutorial18()
    {
        isPlayable = false;
        UIManager.getInstance.HideTutoObject();

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 69)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 70)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 73)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 74)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 75)
        {
            yield return null;
        }

        isPlayable = true;
    }

    /// <summary>
    /// The focus-box button is shown with the first page; after step 77 the step is advanced once
    /// more here before play returns.
    /// </summary>
    IEnumerator PlayTutorial19()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        objTutoboxButton.SetActive(true);

        while (tutorialStep == 76)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 77)
        {
            yield return null;
        }

        tutorialStep++;

        isPlayable = true;
    }

    /// <summary>
    /// Leaves isPlayable as it is. Game time is stopped during step 78 and restarted afterwards,
    /// and the page after step 81 is shown with nothing further.
    /// </summary>
    IEnumerator PlayTutorial20()
    {
        SetGameTimePass(false);

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 78)
        {
            yield return null;
        }

        SetGameTimePass(true);

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 81)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);
    }

    /// <summary>
    /// Hides the focus-box button first, then waits on steps 86, 89 and 90.
    /// </summary>
    IEnumerator PlayTutorial21()
    {
        isPlayable = false;

        objTutoboxButton.SetActive(false);

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 86)
        {
            yield return null;
        }
        
        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 89)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 90)
        {
            yield return null;
        }

        isPlayable = true;
    }

    /// <summary>
    /// Shows one page, waits out step 94 and shows the next, ending with isPlayable still false.
    /// </summary>
    IEnumerator PlayTutorial22()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 94)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);
    }

    /// <summary>
    /// Alternates game time and the dimming frame. The frame button is shown only during step 99,
    /// time runs again after step 102, time stops with the frame on after step 105, and both are
    /// restored after step 108.
    /// </summary>
    IEnumerator PlayTutorial23()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 98)
        {
            yield return null;
        }

        objTutoFrameButton.SetActive(true);

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 99)
        {
            yield return null;
        }
        
        objTutoFrameButton.SetActive(false);
        UIManager.getInstance.SetActiveAllBlackFrame(false);

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 102)
        {
            yield return null;
        }

        SetGameTimePass(true);

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 105)
        {
            yield return null;
        }
        
        UIManager.getInstance.SetActiveAllBlackFrame(true);
        SetGameTimePass(false);

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 108)
        {
            yield return null;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        SetGameTimePass(true);
    }

    /// <summary>
    /// smallTutoNum 0, 1 or 2 picks a single wait on step 109, 116 or 124; any other value only
    /// turns isPlayable off and back on.
    /// </summary>
    IEnumerator PlayTutorial24(int smallTutoNum = 0)
    {
        isPlayable = false;

        switch (smallTutoNum)
        {
            case 0:
                UIManager.getInstance.ShowTutoObject(tutorialStep);

                while (tutorialStep == 109)
                {
                    yield return null;
                }

                UIManager.getInstance.ShowTutoObject(tutorialStep);
                break;

            case 1:
                UIManager.getInstance.ShowTutoObject(tutorialStep);

                while (tutorialStep == 116)
                {
                    yield return null;
                }

                UIManager.getInstance.ShowTutoObject(tutorialStep);
                break;

            case 2:
                UIManager.getInstance.ShowTutoObject(tutorialStep);

                while (tutorialStep == 124)
                {
                    yield return null;
                }

                UIManager.getInstance.ShowTutoObject(tutorialStep);
                break;
        }

        isPlayable = true;
    }

    /// <summary>
    /// After step 138 a turn is spent directly, with the same move-minus effect and FinishTurn call
    /// that the paid force button uses.
    /// </summary>
    IEnumerator PlayTutorial26()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 138)
        {
            yield return null;
        }

        UIManager.getInstance.ShowMoveMinusEffect();
        FinishTurn();

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 149)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        isPlayable = true;
    }

    /// <summary>
    /// Waits on steps 157, 159 and 162; the last page is shown and hidden in the same frame, and
    /// isPlayable stays false.
    /// </summary>
    IEnumerator PlayTutorial27()
    {
        isPlayable = false;

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 157)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 159)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);

        while (tutorialStep == 162)
        {
            yield return null;
        }

        UIManager.getInstance.ShowTutoObject(tutorialStep);
        UIManager.getInstance.HideTutoObject();
    }

    /// <summary>
    /// The PlayTutorial coroutines poll tutorialStep each frame, so one call here releases the loop
    /// waiting on the current step at its next poll.
    /// </summary>
    void AddTutorialStep()
    {
        tutorialStep++;
    }

    // A tutorial ball takes the lowest free place of a pile on the floor, seven to a row, where
    // it settles in the bowl; the tutorial pages point their hand there.
    void SetTutorialBallPos(Ball ball)
    {
        // k runs until a free place is found. Place k is column k % 7 and row k / 7: x runs from
        // -2.4 to 2.4 in steps of 0.8, and y rises 0.7 per row from -2.45. For k = 9 that is
        // column 2, row 1, so (-0.8, -1.75). A place counts as taken if any other live ball is
        // within 0.4 of it; the ball being placed, destroyed entries and dead balls are skipped.
        for (int k = 0; ; k++)
        {
            Vector2 pos = new Vector2(0.8f * (k % 7) - 2.4f, -2.45f + 0.7f * (k / 7));

            if (!ballList.Exists(b => b && b != ball && !b.IsDead && Vector2.Distance(b.transform.localPosition, pos) < 0.4f))
            {
                ball.transform.localPosition = pos;
                return;
            }
        }
    }

    //튜토리얼용 공 생성 코루틴
    IEnumerator CreateTutorialBalls(int count)
    {
        //현재 공 체크하는 코루틴과 분리
        WaitForSeconds ballCheckDelayTuto = new WaitForSeconds(0.65f);
        // The parent is activated so that the balls parented under it are active too.
        objectsParent.SetActive(true);

        ballTypePerSum = 0;

        for (int i = 0; i < count; i++)
        {
            // The delay comes before each spawn, so the first ball appears 0.65 seconds in and n
            // balls take n × 0.65 seconds; eight take 5.2.
            yield return ballCheckDelayTuto;

            // The prefab is loaded by resource path for every ball, and the ball is placed before
            // it joins ballList.
            GameObject ballTemp = Instantiate(Resources.Load("Prefabs/Ball")) as GameObject;
            ballTemp.transform.SetParent(objectsParent.transform);

            // No ball type is set here, unlike the item pattern coroutine.
            Ball ball = ballTemp.GetComponent<Ball>();
            SetTutorialBallPos(ball);
            ballList.Add(ball);
        }
    }

    IEnumerator CreateTutorialUFONBalls(int count)
    {
        // segmentCountdown, dir and runLength control a spiral walk around the grid point (2,4).
        // dir 1 is right, 2 is down, 3 is left, 0 is up. Every second turn the run length grows by
        // one. x and y are tracked, but the balls made inside the spiral are not placed from them
        // or parented.
        int segmentCountdown = 2;
        int x = 2;
        int y = 4;
        int runLength = 1;
        // Five UFO balls come from the first loop. With the counters above, spiral segments run
        // only on the third and fifth pass, adding one ball moving right (runLength 1) and then
        // two moving down (runLength 2). With count 7 that makes 5 + 3 + 7 = 15 balls in all.
        int ufoBallCount = 5;
        int dir = 1;

        WaitForSeconds ballCheckDelayTuto = new WaitForSeconds(0.65f);
        objectsParent.SetActive(true);

        for (int i = 0; i < ufoBallCount; i++)
        {
            yield return ballCheckDelayTuto;

            GameObject ufoBallTemp = Instantiate(Resources.Load("Prefabs/Ball")) as GameObject;
            ufoBallTemp.transform.SetParent(objectsParent.transform);

            Ball ufoBall = ufoBallTemp.GetComponent<Ball>();
            // Each first-loop ball is set to the UFO type and parented; the segment balls keep the
            // type they are created with.
            ufoBall.ChangeBallType(DataMaster.BallType.UFO);

            ballList.Add(ufoBall);

            // A spiral segment runs on every third pass, when segmentCountdown has counted down
            // from 2 to 0.
            if (segmentCountdown <= 0)
            {
                int repeatCount = 0;

                while (repeatCount < runLength)
                {
                    //오른쪽으로 이동
                    if (dir == 1)
                    {
                        x++;

                        yield return ballCheckDelayTuto;

                        ufoBall = (Instantiate(Resources.Load("Prefabs/Ball")) as GameObject).GetComponent<Ball>();
                        ballList.Add(ufoBall);
                    }
                    else if (dir == 2)
                    {
                        //아래로 이동
                        y--;

                        yield return ballCheckDelayTuto;

                        ufoBall = (Instantiate(Resources.Load("Prefabs/Ball")) as GameObject).GetComponent<Ball>();
                        ballList.Add(ufoBall);
                    }
                    else if (dir == 3)
                    {
                        //왼쪽으로 이동
                        x--;

                        yield return ballCheckDelayTuto;

                        ufoBall = (Instantiate(Resources.Load("Prefabs/Ball")) as GameObject).GetComponent<Ball>();
                        ballList.Add(ufoBall);
                    }
                    else if (dir == 0)
                    {
                        //위로 이동
                        y++;

                        yield return ballCheckDelayTuto;

                        ufoBall = (Instantiate(Resources.Load("Prefabs/Ball")) as GameObject).GetComponent<Ball>();
                        ballList.Add(ufoBall);
                    }

                    repeatCount++;
                }

                // dir wraps from 3 back to 0. runLength grows when turning to down (2) or up (0),
                // so successive runs are 1, 2, 2, 3, 3, 4 and so on.
                dir++;

                dir = (dir == 4) ? 0 : dir;

                if (dir == 0 || dir == 2)
                {
                    runLength++;
                }

                segmentCountdown = 2;
            }

            segmentCountdown--;
        }

        ballTypePerSum = 0;

        for (int i = 0; i < count; i++)
        {
            yield return ballCheckDelayTuto;

            GameObject ballTemp = Instantiate(Resources.Load("Prefabs/Ball")) as GameObject;
            ballTemp.transform.SetParent(objectsParent.transform);

            Ball ball = ballTemp.GetComponent<Ball>();
            ballList.Add(ball);
        }
    }

    IEnumerator CreateItemTutorialBalls(int itemIndex = -1)
    {
        // Only the counter for the chosen item advances, so within its branch each counter equals
        // the loop index. At 0.65 seconds per ball the whole batch takes 52 seconds. A negative
        // index makes every ball Yellow, and an index matching none of the four items leaves each
        // ball's type untouched.
        int count1 = 0;
        int count2 = 0;
        int count3 = 0;
        int count4 = 0;
        ballTypePerSum = 0;

        objectsParent.SetActive(true);

        WaitForSeconds ballCheckDelayTuto = new WaitForSeconds(0.65f);

        // Always 80 balls. The item index picks the colour pattern by spawn order.
        for (int i = 0; i < 80; i++)
        {
            yield return ballCheckDelayTuto;

            GameObject ballTemp = Instantiate(Resources.Load("Prefabs/Ball")) as GameObject;
            ballTemp.transform.SetParent(objectsParent.transform);

            Ball ball = ballTemp.GetComponent<Ball>();

            if (itemIndex < 0)
            {
                ball.ChangeBallType(DataMaster.BallType.Yellow);
            }

            else if (itemIndex == (int)DataMaster.ItemType.Hammer)
            {
                // Hammer alternates runs of ten: 0 to 9 Yellow, 10 to 19 Blue, 20 to 29 Yellow,
                // and so on, ending with 70 to 79 Blue.
                if (count1 < 10 || (count1 > 19 && count1 < 30) || (count1 > 39 && count1 < 50) || (count1 > 59 && count1 < 70))
                {
                    ball.ChangeBallType(DataMaster.BallType.Yellow);
                }
                else
                {
                    ball.ChangeBallType(DataMaster.BallType.Blue);
                }

                count1++;
            }

            else if (itemIndex == (int)DataMaster.ItemType.Rainbow)
            {
                // In the rainbow pattern, index 0-18 is yellow. Indexes 19, 38-40, 58-59 and 78-79
                // fall through to Star; each blue run starts where a green one ends.
                if (count2 < 19)
                {
                    ball.ChangeBallType(DataMaster.BallType.Yellow);
                }
                else if ((count2 > 19 && count2 < 38) || (count2 > 41 && count2 < 58) || (count2 > 62 && count2 < 78))
                {
                    ball.ChangeBallType(DataMaster.BallType.Blue);
                }
                else if ((count2 > 40 && count2 < 42) || (count2 > 59 && count2 < 63))
                {
                    ball.ChangeBallType(DataMaster.BallType.Green);
                }
                else
                {
                    ball.ChangeBallType(DataMaster.BallType.Star);
                }

                count2++;
            }

            else if (itemIndex == (int)DataMaster.ItemType.Pallette)
            {
                // Pallette makes the first 40 balls Yellow and the last 40 Blue; the second test
                // is true whenever the first is false.
                if (count3 < 40)
                {
                    ball.ChangeBallType(DataMaster.BallType.Yellow);
                }
                else if (count3 > 39)
                {
                    ball.ChangeBallType(DataMaster.BallType.Blue);
                }

                count3++;
            }

            else if (itemIndex == (int)DataMaster.ItemType.Bomb)
            {
                // Bomb gives 0 to 2 Yellow, 3 to 5 Bomb2, 6 to 43 Yellow, 44 and 45 Bomb2, 46 to
                // 49 Yellow, 50 and 51 Bomb1, and 54 to 77 Blue. Counts 52, 53, 78 and 79 match no
                // branch, so those four balls keep the type they had on creation.
                if (count4 < 3)
                {
                    ball.ChangeBallType(DataMaster.BallType.Yellow);
                }
                else if (count4 > 2 && count4 < 6)
                {
                    ball.ChangeBallType(DataMaster.BallType.Bomb2);
                }
                else if (count4 > 5 && count4 < 44)
                {
                    ball.ChangeBallType(DataMaster.BallType.Yellow);
                }
                else if (count4 > 43 && count4 < 46)
                {
                    ball.ChangeBallType(DataMaster.BallType.Bomb2);
                }
                else if (count4 > 45 && count4 < 50)
                {
                    ball.ChangeBallType(DataMaster.BallType.Yellow);
                }
                else if (count4 > 49 && count4 < 52)
                {
                    ball.ChangeBallType(DataMaster.BallType.Bomb1);
                }
                else if (count4 > 53 && count4 < 78)
                {
                    ball.ChangeBallType(DataMaster.BallType.Blue);
                }

                count4++;
            }

            SetTutorialBallPos(ball);
            ballList.Add(ball);
        }
    }

    public void OnClickedPauseButton()
    {
        // Pause, resume and the tip handlers do nothing outside game mode.
        if (!isGameMode)
        {
            return;
        }

        Pause();
    }

    public void OnClickedResumeButton()
    {
        if (!isGameMode)
        {
            return;
        }

        Resume();
    }

    public void OnClickedShowTip()
    {
        if (!isGameMode)
        {
            return;
        }
        
        // The tip can't be opened during fever time. Opening it dims the board and stops game
        // time, and OnClickedCloseTip undoes both; changing the page leaves time stopped.
        if (isFeverTime)
        {
            return;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(true);
        UIManager.getInstance.SetActiveTipPopup(true);
        SetGameTimePass(false);
    }

    public void OnClickedChangeTip()
    {
        if (!isGameMode)
        {
            return;
        }

        UIManager.getInstance.ChangeTipFrame();
    }

    public void OnClickedCloseTip()
    {
        if (!isGameMode)
        {
            return;
        }

        UIManager.getInstance.SetActiveAllBlackFrame(false);
        UIManager.getInstance.SetActiveTipPopup(false);
        SetGameTimePass(true);
    }

    //튜토리얼 창 닫기
    public void OnClickCloseTutorialButton()
    {
        // Unlike the tip handlers, this one has no game-mode check. It restarts game time and
        // hides the tutorial box but leaves tutorialStep as it is.
        SetGameTimePass(true);
        UIManager.getInstance.HideTutoObject();
    }

    //돌발 버튼 (옆으로)
    public void OnClickedAddForceButton(bool isCost = false)
    {
        // Ignored unless play is on, the game is running, checkList is empty and fever time is
        // off.
        if (!isPlayable || !isGameMode || checkList.Count > 0 || isFeverTime)
        {
            return;
        }

        // Below stage 11 the push is always free, whatever the caller passed.
        if (PlayerInfoManager.getInstance.StageNum < 11)
        {
            isCost = false;
        }

        // A paid push spends a turn only in turn-limited games and not while the force button's
        // effect is showing; other limit types spend nothing here.
        if (limitType == DataMaster.LimitType.Turn)
        {
            if (isCost && !UIManager.getInstance.IsActivedForceButtonEffect())
            {
                UIManager.getInstance.ShowMoveMinusEffect();
                FinishTurn();
            }
        }

        ResetFindMatchWaitTime();
        HideAllGlowBall();

        UIManager.getInstance.SetActiveForceButtonEffect(false);

        foreach (Ball ball in ballList)
        {
            if (!ball)
            {
                continue;
            }

            Rigidbody2D ballRg = ball.GetComponent<Rigidbody2D>();

            if (ballRg)
            {
                // Each ball is pushed by (0.75, 1.5) times (3.5 minus its height), so lower balls
                // are pushed hardest. A ball at y = -2.45 gets 5.95 times, about (4.46, 8.93); one
                // at 3.5 gets nothing, and one above that is pushed down and left. Balls without a
                // Rigidbody2D are skipped.
                ballRg.AddForce(new Vector2(0.75f, 1.5f) * (-(ball.transform.localPosition.y - 3.5f)));
                // The rotation step is 10 times the fixed time step, so with a 0.02-second fixed
                // step a ball turns 0.2 degrees.
                ballRg.MoveRotation(ballRg.rotation - 10.0f * Time.fixedDeltaTime);
            }
        }

        // In a tutorial this press moves step 7 on, which releases PlayTutorial2's wait.
        if (isTuturialMission && tutorialStep == 7)
        {
            AddTutorialStep();
        }
    }

    public void OnClickedFocusBoxButton()
    {
        // These two buttons advance the tutorial by one and hide themselves, so each press counts
        // once; the PlayTutorial coroutines show them when a page waits for a tap.
        AddTutorialStep();
        objTutoboxButton.SetActive(false);
    }

    public void OnClickedTutoFrameButton()
    {
        AddTutorialStep();
        objTutoFrameButton.SetActive(false);
    }

    //이어 하기
    public void OnClickedContinueButton()
    {
        // Continuing costs a flat 500 gold. With less, nothing is spent and the charge popup opens
        // instead.
        int gold = 500;

        if (PlayerInfoManager.getInstance.Gold >= gold)
        {
            PlayerInfoManager.getInstance.UseGold(gold);
            Continue();
        }
        else
        {
            //코인 부족 시 처리
            PlayerInfoManager.getInstance.ShowChargePopup();
        }

        return;
    }

    //다음 스테이지 화면 으로... 1스테이지 클리어 시 조사용 db 전송
    public void OnClickedNextStageButton()
    {
        // On stage 1 only, an analytics event named from stage and step is logged; stage 1 step 3
        // gives "1_3clear nextmission".
        if (PlayerInfoManager.getInstance.StageNum == 1)
        {
            string nextMission = string.Format("{0}_{1}clear nextmission", PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);

            AnalyticsManager.getInstance.googleAnalytics.LogEvent(nextMission, nextMission, nextMission, 1);
            AnalyticsManager.getInstance.googleAnalytics.LogScreen(nextMission);
        }

        // Stage 50 from step 10 on goes to the stage-end handler instead of opening the next stage
        // info.
        if (PlayerInfoManager.getInstance.StageNum == 50 && PlayerInfoManager.getInstance.StepNum >= 10)
        {
            MenuManager.getInstance.OnClickStageEndButton();
            return;
        }

        StartCoroutine(PlayOpenNextStageInfo());
    }

    //재시작
    public void OnClickedRetryButton()
    {
        // A tutorial mission is ended rather than retried. From stage 2 on, an interstitial ad is
        // loaded before Retry runs.
        if (isTuturialMission)
        {
            EndStage();
            return;
        }

        if (PlayerInfoManager.getInstance.StageNum > 1)
        {
            AdManager.getInstance.LoadInterstitialAD();
        }

        Retry();
    }

    //포기하기
    public void OnClickedGiveUpButton()
    {
        // retryCount is set to -1, not the 0 that InitVariable sets, before GameOver runs. Stage 1
        // also logs a give-up event, such as "1_2missiongiveup" for step 2.
        retryCount = -1;
        if (PlayerInfoManager.getInstance.StageNum == 1)
        {
            string giveUpEvent = string.Format("{0}_{1}missiongiveup", PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);

            AnalyticsManager.getInstance.googleAnalytics.LogEvent(giveUpEvent, giveUpEvent, giveUpEvent, 1);
            AnalyticsManager.getInstance.googleAnalytics.LogScreen(giveUpEvent);
        }
        UIManager.getInstance.HideGameContinueUI();
        GameOver();
        return;
    }

    //아이템 버튼 선택
    public void OnClickedUseItemButton(int index)
    {
        // During a tutorial only item 1 (Rainbow) at step 21 is accepted; it turns on item mode
        // and moves the step to 22, releasing PlayTutorial7. Every other press in a tutorial is
        // ignored.
        if (isTuturialMission)
        {
            if (tutorialStep == 21)
            {
                if (index == 1)
                {
                    itemType = DataMaster.ItemType.Rainbow;
                    isUseItemMode = true;
                    UIManager.getInstance.SetItemButtonEffect(index, isUseItemMode);

                    AddTutorialStep();
                }
            }

            return;
        }

        if (!isPlayable || !isGameMode || checkList.Count > 0 || isFeverTime)
        {
            return;
        }

        // Pressing the active item again cancels it. Pressing a different item turns the old
        // highlight off and falls through to select the new one.
        if (isUseItemMode)
        {
            if (itemType != (DataMaster.ItemType)index)
            {
                isUseItemMode = false;
                UIManager.getInstance.SetItemButtonEffect((int)itemType, isUseItemMode);
            }

            else
            {
                CancelUseItem();
                return;
            }
        }

        // At this point isUseItemMode is always false, so each toggle below turns it on. itemType
        // is set even when the player has none of that item; then only the add-item popup is shown
        // and item mode stays off. Indexes outside 0 to 3 cancel item use.
        switch (index)
        {
            case 0:
                itemType = DataMaster.ItemType.Hammer;

                if (PlayerInfoManager.getInstance.Item1Count < 1)
                {
                    PlayerInfoManager.getInstance.ShowItemAddPopup(DataMaster.ItemType.Hammer);
                }
                else
                {
                    isUseItemMode = !isUseItemMode;
                    UIManager.getInstance.SetItemButtonEffect(index, isUseItemMode);
                }
                break;

            case 1:
                itemType = DataMaster.ItemType.Rainbow;

                if (PlayerInfoManager.getInstance.Item2Count < 1)
                {
                    PlayerInfoManager.getInstance.ShowItemAddPopup(DataMaster.ItemType.Rainbow);
                }
                else
                {
                    isUseItemMode = !isUseItemMode;
                    UIManager.getInstance.SetItemButtonEffect(index, isUseItemMode);
                }
                break;

            case 2:
                itemType = DataMaster.ItemType.Pallette;

                if (PlayerInfoManager.getInstance.Item3Count < 1)
                {
                    PlayerInfoManager.getInstance.ShowItemAddPopup(DataMaster.ItemType.Pallette);
                }
                else
                {
                    isUseItemMode = !isUseItemMode;
                    UIManager.getInstance.SetItemButtonEffect(index, isUseItemMode);
                }
                break;

            case 3:
                itemType = DataMaster.ItemType.Bomb;

                if (PlayerInfoManager.getInstance.Item4Count < 1)
                {
                    PlayerInfoManager.getInstance.ShowItemAddPopup(DataMaster.ItemType.Bomb);
                }
                else
                {
                    isUseItemMode = !isUseItemMode;
                    UIManager.getInstance.SetItemButtonEffect(index, isUseItemMode);
                }
                break;

            default:
                CancelUseItem();
                break;
        }
    }
}
