/*
 * Runs the staged start of a mission as a coroutine, then supplies two helpers it launches.
 * StartProcess sets up the board and UI and waits in timed steps. It may start a tutorial
 * coroutine chosen by stage and step, spawns the opening boss, drop and UFO balls, and then opens
 * play and starts the background loops. PlayCreateUFOBall takes one unit from the first nonzero
 * entry of ufoGoalCounts, spawns that UFO ball and tracks it with a help mark for about a second.
 * DrawCounter loops only while isGameMode is true, so it must be started after that flag is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class GameMaster : MonoBehaviour
{
    /// <summary>
    /// Level start sequence, run by StartGame, Retry and NextMission. Step order matters: board and UI are
    /// prepared, then tutorials, then bosses, drop balls and UFO balls, and only at the end are
    /// isPlayable and isGameMode set, so input and the timers never run during the intro.
    /// </summary>
    IEnumerator StartProcess()
    {
        Init();
        // Walls are built only when the database lists at least one wall for this stage, step and
        // mission step.
        if (DBManager.getInstance.GetWallCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep) != 0)
        {
            CreateWall();
        }
        SetBallTypePercent();
        // The banner is hidden here and again as the last step of the sequence.
        AdManager.getInstance.HideBannerAD();
        UIManager.getInstance.ShowMissionPlayInfo(missionStep);
        UIManager.getInstance.SetActiveForceButton(true);
        // Item button indexes 0 to 3 match the unlock flags Item1Unlock to Item4Unlock.
        UIManager.getInstance.SetItemButton(0, PlayerInfoManager.getInstance.Item1Unlock);
        UIManager.getInstance.SetItemButton(1, PlayerInfoManager.getInstance.Item2Unlock);
        UIManager.getInstance.SetItemButton(2, PlayerInfoManager.getInstance.Item3Unlock);
        UIManager.getInstance.SetItemButton(3, PlayerInfoManager.getInstance.Item4Unlock);
        UIManager.getInstance.SetMissionStepUI(missionStep, missionStepMax);
        UIManager.getInstance.SetJumpButtonUI(PlayerInfoManager.getInstance.StageNum);
        yield return new WaitForSeconds(1f);
        // Stage mission balls and the limiter reset happen only on the first mission step; later
        // mission steps skip both, so the limiter is not reset here between steps.
        if (missionStep == 0)
        {
            // CreateStageMissionBall is started, not awaited, so ResetGameLimiter runs at once
            // while those balls may still be spawning.
            StartCoroutine(CreateStageMissionBall());
            ResetGameLimiter();
        }
        PlayGameMusic();
        yield return new WaitForSeconds(0.75f);
        // Stays true unless a branch below starts a tutorial; it later decides whether the black
        // frame is hidden and the start UI shown.
        bool noTutorial = true;
        // Tutorial table keyed by StageNum, then StepNum. Each match starts a tutorial coroutine
        // without waiting for it to end and then pauses a fixed 2 seconds. For example, stage 2
        // step 4 runs PlayTutorial24(4), and stage 3 steps 5 and 6 both run PlayTutorial24(7).
        // Stages above 10 and unlisted steps get no tutorial.
        if (PlayerInfoManager.getInstance.StageNum == 1)
        {
            switch (PlayerInfoManager.getInstance.StepNum)
            {
            // These steps are listed only to fall through with no tutorial; in stage 1 only step 4
            // has one.
            case 0:
            case 1:
            case 2:
            case 3:
            case 5:
                break;
            case 4:
                noTutorial = false;
                StartCoroutine(PlayTutorial5());
                yield return new WaitForSeconds(2f);
                break;
            }
        }
        else if (PlayerInfoManager.getInstance.StageNum == 2)
        {
            switch (PlayerInfoManager.getInstance.StepNum)
            {
            case 1:
                noTutorial = false;
                StartCoroutine(PlayTutorial14(0));
                yield return new WaitForSeconds(2f);
                break;
            case 2:
                noTutorial = false;
                StartCoroutine(PlayTutorial6());
                yield return new WaitForSeconds(2f);
                break;
            case 3:
                noTutorial = false;
                StartCoroutine(PlayTutorial17());
                yield return new WaitForSeconds(2f);
                break;
            case 4:
                noTutorial = false;
                StartCoroutine(PlayTutorial24(4));
                yield return new WaitForSeconds(2f);
                break;
            case 5:
                noTutorial = false;
                StartCoroutine(PlayTutorial24(5));
                yield return new WaitForSeconds(2f);
                break;
            case 6:
                noTutorial = false;
                StartCoroutine(PlayTutorial9());
                yield return new WaitForSeconds(2f);
                break;
            }
        }
        else if (PlayerInfoManager.getInstance.StageNum == 3)
        {
            switch (PlayerInfoManager.getInstance.StepNum)
            {
            case 0:
            case 4:
                break;
            case 1:
                noTutorial = false;
                StartCoroutine(PlayTutorial24(5));
                yield return new WaitForSeconds(2f);
                break;
            case 2:
                noTutorial = false;
                StartCoroutine(PlayTutorial11());
                yield return new WaitForSeconds(2f);
                break;
            case 3:
                noTutorial = false;
                StartCoroutine(PlayTutorial24(1));
                yield return new WaitForSeconds(2f);
                break;
            case 5:
                noTutorial = false;
                StartCoroutine(PlayTutorial24(7));
                yield return new WaitForSeconds(2f);
                break;
            case 6:
                noTutorial = false;
                StartCoroutine(PlayTutorial24(7));
                yield return new WaitForSeconds(2f);
                break;
            }
        }
        else if (PlayerInfoManager.getInstance.StageNum == 4)
        {
            switch (PlayerInfoManager.getInstance.StepNum)
            {
            case 1:
                noTutorial = false;
                StartCoroutine(PlayTutorial7());
                yield return new WaitForSeconds(2f);
                break;
            case 3:
                noTutorial = false;
                StartCoroutine(PlayTutorial14(2));
                yield return new WaitForSeconds(2f);
                break;
            // Steps 6 and 7 share the same tutorial.
            case 6:
            case 7:
                noTutorial = false;
                StartCoroutine(PlayTutorial27());
                yield return new WaitForSeconds(2f);
                break;
            }
        }
        else if (PlayerInfoManager.getInstance.StageNum == 5)
        {
            // Stages 5 to 9 use if chains instead of switches; only the listed steps start a
            // tutorial.
            if (PlayerInfoManager.getInstance.StepNum == 4)
            {
                noTutorial = false;
                StartCoroutine(PlayTutorial14(3));
                yield return new WaitForSeconds(2f);
            }
            else if (PlayerInfoManager.getInstance.StepNum == 6)
            {
                noTutorial = false;
                StartCoroutine(PlayTutorial10());
                yield return new WaitForSeconds(2f);
            }
            else if (PlayerInfoManager.getInstance.StepNum == 10)
            {
                noTutorial = false;
                StartCoroutine(PlayTutorial22());
                yield return new WaitForSeconds(2f);
            }
            else if (PlayerInfoManager.getInstance.StepNum == 11)
            {
                noTutorial = false;
                StartCoroutine(PlayTutorial24(6));
                yield return new WaitForSeconds(2f);
            }
        }
        else if (PlayerInfoManager.getInstance.StageNum == 6)
        {
            if (PlayerInfoManager.getInstance.StepNum == 1)
            {
                noTutorial = false;
                StartCoroutine(PlayTutorial8());
                yield return new WaitForSeconds(2f);
            }
            else if (PlayerInfoManager.getInstance.StepNum == 2)
            {
                noTutorial = false;
                StartCoroutine(PlayTutorial24(3));
                yield return new WaitForSeconds(2f);
            }
            else if (PlayerInfoManager.getInstance.StepNum == 8)
            {
                noTutorial = false;
                StartCoroutine(PlayTutorial20());
                yield return new WaitForSeconds(2f);
            }
        }
        else if (PlayerInfoManager.getInstance.StageNum == 7)
        {
            if (PlayerInfoManager.getInstance.StepNum == 2)
            {
                noTutorial = false;
                StartCoroutine(PlayTutorial24(8));
                yield return new WaitForSeconds(2f);
            }
            else if (PlayerInfoManager.getInstance.StepNum == 3)
            {
                noTutorial = false;
                StartCoroutine(PlayTutorial24(8));
                yield return new WaitForSeconds(2f);
            }
        }
        else if (PlayerInfoManager.getInstance.StageNum == 8)
        {
            if (PlayerInfoManager.getInstance.StepNum == 1)
            {
                noTutorial = false;
                StartCoroutine(PlayTutorial7());
                yield return new WaitForSeconds(2f);
            }
        }
        else if (PlayerInfoManager.getInstance.StageNum == 9)
        {
            if (PlayerInfoManager.getInstance.StepNum == 6)
            {
                noTutorial = false;
                StartCoroutine(PlayTutorial7());
                yield return new WaitForSeconds(2f);
            }
        }
        else if (PlayerInfoManager.getInstance.StageNum == 10)
        {
            switch (PlayerInfoManager.getInstance.StepNum)
            {
            case 8:
                noTutorial = false;
                StartCoroutine(PlayTutorial21());
                yield return new WaitForSeconds(2f);
                break;
            case 9:
                noTutorial = false;
                StartCoroutine(PlayTutorial24(6));
                yield return new WaitForSeconds(2f);
                break;
            }
        }
        // This pause runs with or without a tutorial. The intro so far is 1 + 0.75 + 0.75 = 2.5
        // seconds, or 4.5 seconds when a tutorial added its 2 seconds.
        yield return new WaitForSeconds(0.75f);
        // When a tutorial was started, the black frame is left as it is here.
        if (noTutorial)
        {
            UIManager.getInstance.SetActiveBlackFrame(false);
        }
        // The boss ball is created and tracked in ballList only while the boss goal is still open.
        if (!isClearBossGoal)
        {
            ballList.Add(CreateBossBall());
        }
        if (dropGoalCount > 0)
        {
            // A database start count of zero means all drop balls appear at once. For example,
            // with dropGoalCount 5, a start count of 0 spawns 5 balls and a start count of 2
            // spawns 2.
            int dropStartCount = DBManager.getInstance.GetDropStartCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
            if (dropStartCount == 0)
            {
                dropStartCount = dropGoalCount;
            }
            for (int i = 0; i < dropStartCount; i++)
            {
                CreateDropBall();
            }
        }
        // UFO balls follow the same zero-means-all rule with leftUFO. Every PlayCreateUFOBall
        // starts with no delay, so they run side by side. The 1.5 second wait matches the pause
        // inside each one before its help mark appears.
        if (leftUFO > 0)
        {
            int ufoStartCount = DBManager.getInstance.GetUFOStart(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
            if (ufoStartCount == 0)
            {
                ufoStartCount = leftUFO;
            }
            for (int i = 0; i < ufoStartCount; i++)
            {
                StartCoroutine(PlayCreateUFOBall(0f));
            }
            yield return new WaitForSeconds(1.5f);
        }
        yield return new WaitForSeconds(0.5f);
        if (noTutorial)
        {
            // Stage 1 step 1 never shows the start UI, even without a tutorial. The argument is 1
            // for time-limited missions and 0 for all others.
            if (PlayerInfoManager.getInstance.StageNum != 1 || PlayerInfoManager.getInstance.StepNum != 1)
            {
                UIManager.getInstance.ShowStartUI(limitType != DataMaster.LimitType.Time ? 0f : 1f);
            }
        }
        // Time-limited missions get one more second before play opens.
        if (limitType == DataMaster.LimitType.Time)
        {
            yield return new WaitForSeconds(1f);
        }
        // From here on the player can act and the counters run. CheckAutoPlay and DrawCounter rely
        // on isGameMode, which is set on the line after this.
        isPlayable = true;
        isGameMode = true;
        // CheckAutoPlay and DrawCounter must start after isGameMode is true; DrawCounter's while
        // loop would exit on its first check otherwise.
        StartCoroutine(CheckAutoPlay());
        StartCoroutine(DrawCounter());
        ResetFindMatchWaitTime();
        if (isDebugMode)
        {
            StartCoroutine(DebugCounter());
        }
        // The all-clear block shows only while the all-star goal is open. Its base appears with a
        // sound, and its top appears 0.5 seconds later. This runs after play has already opened.
        if (!isClearAllStarGoal)
        {
            objAllClearBlockTop.SetActive(false);
            objAllClearBlock.SetActive(true);
            AudioManager.getInstance.PlayColorLightSE();
            yield return new WaitForSeconds(0.5f);
            objAllClearBlockTop.SetActive(true);
        }
        // Analytics are sent only for stage 1. For step 3 the name is "1_3missionstart", used as
        // category, action and label with value 1, and also logged as a screen.
        if (PlayerInfoManager.getInstance.StageNum == 1)
        {
            string eventName = string.Format("{0}_{1}missionstart", PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);
            AnalyticsManager.getInstance.googleAnalytics.LogEvent(eventName, eventName, eventName, 1L);
            AnalyticsManager.getInstance.googleAnalytics.LogScreen(eventName);
        }
        AdManager.getInstance.HideBannerAD();
    }

    /// <summary>
    /// Spawns one UFO ball after delayTime and points help mark 0 at it. When every entry of
    /// ufoGoalCounts is already zero, it spawns nothing.
    /// </summary>
    IEnumerator PlayCreateUFOBall(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        Ball ball;
        int ufoIndex = -1;
        // Picks the first index with a remaining count and uses one up. For example, {0,2,1} picks
        // index 1 and leaves {0,1,1}.
        for (int i = 0; i < ufoGoalCounts.Length; i++)
        {
            if (ufoGoalCounts[i] > 0)
            {
                ufoIndex = i;
                ufoGoalCounts[i]--;
                break;
            }
        }
        if (ufoIndex >= 0)
        {
            ball = CreateUFOBall(ufoIndex);
            yield return new WaitForSeconds(1.5f);
            // One WaitForSeconds instance is reused across all 20 steps. The mark follows the ball
            // for 20 × 0.05 = 1 second.
            WaitForSeconds helpMarkWaitTime = new WaitForSeconds(0.05f);
            // UFO coroutines running at the same time all drive the same help mark, index 0.
            UIManager.getInstance.SetActiveHelpMark(true, 0);
            for (int helpMarkCount = 0; helpMarkCount < 20; helpMarkCount++)
            {
                // The position is read again on each step, so the mark follows the ball as it
                // moves.
                UIManager.getInstance.SetTargetHelpMark(ball.transform.position);
                yield return helpMarkWaitTime;
            }
            UIManager.getInstance.SetActiveHelpMark(false, 0);
        }
    }

    /// <summary>
    /// Moves the shown score toward PlayerInfoManager's score every 0.04 seconds while isGameMode
    /// holds, and keeps the best-score display in step.
    /// </summary>
    IEnumerator DrawCounter()
    {
        int addScore = 0;
        WaitForSeconds waitTime = new WaitForSeconds(0.04f);
        while (isGameMode)
        {
            // The step size depends on the gap: above 128 it is 64, above 32 it is 16, above 8 it
            // is 4, and otherwise 1. The chosen step is never larger than the current gap. For
            // example, a gap of 200 takes 64, and later a gap of 20 takes 4.
            if (UIManager.getInstance.UiScore < PlayerInfoManager.getInstance.Score)
            {
                if (PlayerInfoManager.getInstance.Score - UIManager.getInstance.UiScore > 128)
                {
                    addScore = 64;
                }
                else if (PlayerInfoManager.getInstance.Score - UIManager.getInstance.UiScore > 32)
                {
                    addScore = 16;
                }
                else if (PlayerInfoManager.getInstance.Score - UIManager.getInstance.UiScore > 8)
                {
                    addScore = 4;
                }
                else
                {
                    addScore = 1;
                }
                UIManager.getInstance.DrawScoreWithEffect(addScore);
            }
            else if (UIManager.getInstance.UiScore > PlayerInfoManager.getInstance.Score)
            {
                // When the shown score is above the real one, it snaps straight to it instead of
                // counting down.
                UIManager.getInstance.DrawScore(PlayerInfoManager.getInstance.Score);
            }
            // The best-score count is updated on every tick except when rankGameType is End.
            if (rankGameType != DataMaster.RankGameType.End)
            {
                UIManager.getInstance.ChangeBestScoreCount(UIManager.getInstance.UiScore);
            }
            // The loop ends only once isGameMode becomes false, which is checked after each 0.04
            // second wait.
            yield return waitTime;
        }
    }
}
