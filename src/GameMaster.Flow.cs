/*
 * Coroutines that run a round from start to finish: GameSetIn enters or resumes play, GameOutReady
 * ends it and branches to BombFlow on a clear or GameOver on a failure, and GameOverProcess either
 * offers a continue or shows the final game-over screen. StageClearProcess and
 * RankGameClearDoProcess/RankGameClearProcess handle the two kinds of win, NextStageProcess
 * advances to the next stage, and TutorialProcess scripts the first-play tutorial. They share
 * flags on the partial class: isPlayable and isGameMode gate play, isStageClear picks the ending
 * branch, and isFeverTime marks the bonus phase that GameOutReady shuts down. UI and sound all go
 * through the UIManager and AudioManager singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameMaster : MonoBehaviour
{
	#region FLOW
    /// <summary>
    /// Resets the limit to 20 seconds or 5 turns whatever isContinue holds. In Time mode the start
    /// UI is shown before the one-second pause; in Turn mode it is shown after the pause.
    /// </summary>
    IEnumerator GameSetIn(bool isContinue)
    {
        // Each entry uses up a retry. GameOverProcess offers the continue screen only while
        // retryCount is above -1, so from the starting 0 one continue is allowed.
        retryCount--;

        //게임 게속 UI 비활성화
        UIManager.getInstance.HideGameContinueUI();
        UIManager.getInstance.SetActiveAllBlackFrame(false);

        if (limitType == DataMaster.LimitType.Time)
        {
            leftTime = 20;

            UIManager.getInstance.DrawTimeCount(leftTime);

            //스타트 UI 호출
            UIManager.getInstance.ShowStartUI(1f);
        }
        else if (limitType == DataMaster.LimitType.Turn)
        {
            leftTurn = 5;
            UIManager.getInstance.DrawLeftTurn(leftTurn);
        }

        // Play stays disabled for this one second, because isPlayable and isGameMode are only set
        // after it.
        yield return new WaitForSeconds(1f);



        if (limitType == DataMaster.LimitType.Turn)
        {
            UIManager.getInstance.ShowStartUI(0f);
        }

        isPlayable = true;
        isGameMode = true;

        UIManager.getInstance.SetActiveForceButtonEffect(false);


        // CheckAutoPlay and DrawCounter are started fresh on every entry. Stopping the previous
        // round's loops is left to whatever ended that round.
        StartCoroutine(CheckAutoPlay());

        StartCoroutine(DrawCounter());

        ResetFindMatchWaitTime();


        //게임세트로 플레이게임시에 남은 콤보가 1이상일떄는 해당 처리를 한번함
        if(isComboMode && comboCountTemp > 0)
        {
            //여기서 -1을한것은 처리후 플러스 1을 하기떄문
            comboCount = comboCountTemp - 1;

            // The combo timer restarts at its full value, so a combo carried into a continue gets
            // a fresh window.
            comboTimeCounter = comboTimeMax;

            // In Unity, StopCoroutine with a string only stops coroutines started with the same
            // string, so stop and start are both by name to keep a single ComboCounter running.
            StopCoroutine("ComboCounter");
            StartCoroutine("ComboCounter");
        }


        PlayGameMusic();

        CheckCompleteAllGoal();


        yield return new WaitForSeconds(0.5f);

        // The boss goal UI is redrawn half a second after the start UI.
        if(bossBall)
        {
            UIManager.getInstance.SetBosssGoalUI(leftBoss, bossHp);
        }
    }

    /// <summary>
    /// Does nothing but wait half a second.
    /// </summary>
    IEnumerator RewardEventProcess()
    {
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Ends the round. isPlayable is cleared first so no more play happens during the
    /// one-frame-or-longer waits below.
    /// </summary>
    IEnumerator GameOutReady()
    {
        isPlayable = false;

        UnMarkAll();

        //체인 이팩트 비활성화
        UIManager.getInstance.ClearChainEffect();

        UIManager.getInstance.SetActiveBlackFrame(true);

        UIManager.getInstance.SetActiveForceButtonEffect(false);

        // Closing fever time stops its BGM, hand and round animation before the time-up cue.
        if (isFeverTime)
        {
            isFeverTime = false;

            UIManager.getInstance.SetActiveFeverHand(false);

            AudioManager.getInstance.StopBgm();

            UIManager.getInstance.SetTimeUpTextAnim();

            aniPokkiTime.gameObject.SetActive(false);


            //남은 목표 스코어가 있다면 해당 점수만큼 처리
            if (PlayerInfoManager.getInstance.Score < scoreMax)
            {
                AddScore(scoreMax - PlayerInfoManager.getInstance.Score);
            }

            yield return new WaitForSeconds(0f);

            AudioManager.getInstance.PlayTimeUpSE();

            yield return new WaitForSeconds(0.5f);

            UIManager.getInstance.SetActiveFeverCountUI(false);
        }


        UIManager.getInstance.SetActiveTimeUpText(false);

        if (isStageClear)
        {
			aniPokkiTime.gameObject.SetActive(false);

            StartCoroutine(BombFlow());
		}
        else
        {
            //분석 확인 트래픽 시작////////////////////////////////////////////
            string strFailStage = string.Format("{0}CH{1}FA", PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);

            AnalyticsManager.getInstance.googleAnalytics.LogEvent(strFailStage, strFailStage, strFailStage, 1);

            AnalyticsManager.getInstance.googleAnalytics.LogScreen(strFailStage);
            //분석 확인 트래픽 끝////////////////////////////////////////////



            ++failCount;
            PlayerPrefs.SetInt("FailCount", failCount);
            PlayerPrefs.Save();

            GameOver();

        }

        yield return null;
    }

    /// <summary>
    /// Takes the continue path while retryCount is above -1, and the final game-over path
    /// otherwise. It clears isGameMode but leaves isPlayable as the caller set it.
    /// </summary>
    IEnumerator GameOverProcess()
    {
        isGameMode = false;

        AudioManager.getInstance.StopBgm();


        // All black frames are turned off first, then only the single main frame is turned back
        // on, so exactly one overlay is visible.
        UIManager.getInstance.SetActiveAllBlackFrame(false);

        UIManager.getInstance.SetActiveBlackFrame(true);

        //게임이 끝났는데 리트라이가 가능하다면
        if (retryCount > -1)
        {
            SetGameTimePass(false);

            AudioManager.getInstance.PlayContinueBgm();

            // WaitForSecondsRealtime ignores Time.timeScale, so both branches go on even if time
            // has been stopped.
            yield return new WaitForSecondsRealtime(0f);

            UIManager.getInstance.ShowGameContinueUI(limitType);
        }
        else
        {
            SetGameTimePass(true);

            AudioManager.getInstance.PlayFailBgm();

            UIManager.getInstance.SetComboEffect(false, 0, false);

            UIManager.getInstance.ClearAllScoreUI();

            UIManager.getInstance.ClearAllReleaseEffect();


            // On the final game over, leftover score, combo, release, destroy and bomb effects and
            // the physics frames are all cleared before the game-over UI appears.
            ClearAllDestroyEffect();
            ClearAllBombEffect();

            objPhysicFrames.SetActive(false);

            yield return new WaitForSecondsRealtime(0f);


            // The interstitial ad is loaded only from stage 2 onward; NextStageProcess uses the
            // same rule.
            if(PlayerInfoManager.getInstance.StageNum > 1)
            {
                AdManager.getInstance.LoadInterstitialAD();
            }

            UIManager.getInstance.ShowGameOverUI();
        }
    }

    //랭킹게임에서 클리어 했을시 호출되는 함수
    IEnumerator RankGameClearProcess()
    {
        // Stage 98 is flagged so the clear UI can show that stage differently.
        bool isStage98 = PlayerInfoManager.getInstance.StageNum == 98;

        bool isWinBest = false;

        // Compares this run with the stored best for the rank mode. Survive compares levels and
        // the other modes compare scores. The test is strict, so tying the best does not count,
        // and a type not listed leaves isWinBest false.
        switch (rankGameType)
        {
            case DataMaster.RankGameType.Turn:
                isWinBest = PlayerInfoManager.getInstance.Score > PlayerInfoManager.getInstance.RankGameTurnMaxScore;
                break;
            case DataMaster.RankGameType.Time:
                isWinBest = PlayerInfoManager.getInstance.Score > PlayerInfoManager.getInstance.RankGameTimeMaxScore;
                break;
            case DataMaster.RankGameType.Survive:
                isWinBest = PlayerInfoManager.getInstance.RankGameSurviveLevel > PlayerInfoManager.getInstance.RankGameSurvivalMaxLevel;
                break;
            case DataMaster.RankGameType.Over:
                isWinBest = PlayerInfoManager.getInstance.Score > PlayerInfoManager.getInstance.RankGameOverMaxScore;
                break;
            case DataMaster.RankGameType.Combo:
                isWinBest = PlayerInfoManager.getInstance.Score > PlayerInfoManager.getInstance.RankGameComboMaxScore;
                break;
        }

        //おしらせUIを非表示に
        UIManager.getInstance.HideNewRecordEffect();

        //クリアマーク非表示
        UIManager.getInstance.HideRankCompleteMark();


        // Only a new best calls SaveLocalRankGameData, so the stored records change only when
        // beaten. The mission-clear effect appears half a second after the UI.
        if (isWinBest)
        {
            AudioManager.getInstance.PlayRankBestBgm();

            UIManager.getInstance.ShowRankStageClearUI(rankGameType, true, isStage98);

            yield return new WaitForSeconds(0.5f);

            objMissionClearEffect.SetActive(true);

            SaveLocalRankGameData();
        }
        else
        {
            UIManager.getInstance.ResetCompleteEffect();


            AudioManager.getInstance.PlayRankWinBgm();

            UIManager.getInstance.ShowRankStageClearUI(rankGameType, false, isStage98);

            yield return new WaitForSeconds(0.5f);

            UIManager.getInstance.ShowCompleteEffect();
        }
    }

    /// <summary>
    /// Runs the rank-win sequence: 0.5 s, then the win text for 2 s, then another 0.5 s, so
    /// BombFlow starts about 3 seconds after the call.
    /// </summary>
    IEnumerator RankGameClearDoProcess()
    {
        isStageClear = true;

        isPlayable = false;

        HideWarningEffect();

        //체인 이팩트 비활성화
        UIManager.getInstance.ClearChainEffect();

        UIManager.getInstance.SetActiveForceButtonEffect(false);

        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(0.5f);

        AudioManager.getInstance.PlayClearSE();

        UIManager.getInstance.SetRankGameWinTextAnim(true);

        yield return new WaitForSeconds(2f);

        UIManager.getInstance.SetActiveRankGameWinText(false);

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(BombFlow());
    }

    /// <summary>
    /// Handles a normal stage clear. Steps before the last go straight to NextMission, and the
    /// final step decides whether a fever phase follows or GameSetReady is called.
    /// </summary>
    IEnumerator StageClearProcess()
    {
        isStageClear = true;

        isPlayable = false;

        HideWarningEffect();

        //체인 이팩트 비활성화
        UIManager.getInstance.ClearChainEffect();

        UIManager.getInstance.SetActiveForceButtonEffect(false);

        UIManager.getInstance.SetActiveBlackFrame(true);

        UIManager.getInstance.SetComboEffect(false, 0, isStageClear);

        yield return new WaitForSeconds(0.5f);

        // While steps remain, only the short win text is shown, and yield break keeps the fever
        // logic below from running.
        if (missionStep < missionStepMax)
        {
            AudioManager.getInstance.PlayClearSE();

            UIManager.getInstance.SetRankGameWinTextAnim(true);

            yield return new WaitForSeconds(1f);

            UIManager.getInstance.SetActiveRankGameWinText(false);

            NextMission();

            yield break;
        }

        UIManager.getInstance.ShowClearCharEffect();

        AudioManager.getInstance.PlayClearSE();

        yield return new WaitForSeconds(2f);

        UIManager.getInstance.SetMissionStepUI(missionStep + 1, missionStepMax);

        // The bonus needs enough limit left over: 25% through stage 15, 15% after. Turn mode
        // compares turns but writes leftTime. With leftTurnMax 20 at stage 10, the threshold is 5,
        // so 5 or more turns left gives leftTime 3 and fewer gives 0. With leftTimeMax 60 at stage
        // 20, the threshold is 9 seconds.
        if (limitType == DataMaster.LimitType.Turn)
        {
            if (leftTurn >= leftTurnMax * (PlayerInfoManager.getInstance.StageNum <= 15 ? 0.25f : 0.15f))
            {
                leftTimeMax = leftTime = 3;
            }
            else
            {
                leftTime = 0;
            }
        }
        else if (leftTime >= leftTimeMax * (PlayerInfoManager.getInstance.StageNum <= 15 ? 0.25f : 0.15f))
        {
            leftTimeMax = leftTime = 3;
        }
        else
        {
            leftTime = 0;
        }

        bool isStage1Step1 = PlayerInfoManager.getInstance.StageNum == 1 && PlayerInfoManager.getInstance.StepNum == 1;

        // Skips fever through GameSetReady unless this is stage 1-1, or a first-time clear with
        // bonus time left that is not stage 3-4 or 7-1. Stage 1-1 always gets fever, even when
        // leftTime is 0.
        if (!isStage1Step1 && !(isNewStageClear && leftTime > 0 && !(PlayerInfoManager.getInstance.StageNum == 3 && PlayerInfoManager.getInstance.StepNum == 4) && !(PlayerInfoManager.getInstance.StageNum == 7 && PlayerInfoManager.getInstance.StepNum == 1)))
        {
            GameSetReady();

            yield break;
        }

        // Refills the board to 45 balls once per enable: with 30 balls present, 15 are created.
        if (!isEnableRebornBall)
        {
            isEnableRebornBall = true;

            CreateNormalBalls(45 - ballList.Count);
        }


        //フィーバータイム
        UIManager.getInstance.SetFeverTimeTextAnim();
        AudioManager.getInstance.PlayPokkiTimeSE();

        if (PlayerInfoManager.getInstance.StageNum == 1 && PlayerInfoManager.getInstance.StepNum == 1)
        {
            yield return new WaitForSeconds(1f);

            UIManager.getInstance.SetActiveFeverTimeText(false);

            AudioManager.getInstance.PlayTouchScreenSE();
        }


        UIManager.getInstance.SetActiveBlackFrame(false);

        UIManager.getInstance.SetActiveForceButton(false);

        // Every item button up to the End sentinel is disabled for the fever phase.
        for(int i = 0; i < (int)DataMaster.ItemType.End; ++i)
        {
            UIManager.getInstance.SetItemButton(i, false);
        }

        UIManager.getInstance.SetActiveOverLinkGauge(false);

        isFeverTime = true;

        UIManager.getInstance.SetActiveMissionStepFrame(false);

        UIManager.getInstance.SetActiveFeverHand(true);
        UIManager.getInstance.ShowFeverHandAni();

        AudioManager.getInstance.PlayPokkiBgm();

        UIManager.getInstance.SetActiveFeverCountUI(true);


        //1스테이지 처리
        if (PlayerInfoManager.getInstance.StageNum == 1 && PlayerInfoManager.getInstance.StepNum == 1)
        {
            string strFeverEnd = "1_1pokkitimeend";

            //분석 확인 트래픽 시작////////////////////////////////////////////
            AnalyticsManager.getInstance.googleAnalytics.LogEvent(strFeverEnd, strFeverEnd, strFeverEnd, 1);

            AnalyticsManager.getInstance.googleAnalytics.LogScreen(strFeverEnd);
            //분석 확인 트래픽 끝////////////////////////////////////////////


            UIManager.getInstance.SetActiveBlackFrame(true);
            UIManager.getInstance.ShowTutoObject(8);

            yield return new WaitForSeconds(2f);

            UIManager.getInstance.SetActiveBlackFrame(false);
            UIManager.getInstance.HideTutoObject();
        }

        aniPokkiTime.gameObject.SetActive(true);
        aniPokkiTime.Play("RoundAni", -1, 0f);

        // Fever always runs on a countdown, so Turn mode is switched to Time here. limitType keeps
        // the new value after this coroutine ends.
        if (limitType == DataMaster.LimitType.Turn)
        {
            limitType = DataMaster.LimitType.Time;
        }

        UIManager.getInstance.SetGameLimitUI(limitType);
        // The time UI is drawn before the increment, so with leftTime 3 the display shows 3 while
        // the stored value becomes 4.
        UIManager.getInstance.DrawTimeCount(leftTime);

        leftTime++;

        // Play resumes for fever before the fever text is hidden a second later.
        isPlayable = true;

        yield return new WaitForSeconds(1f);

        UIManager.getInstance.SetActiveFeverTimeText(false);
    }

    /// <summary>
    /// Leaves the clear screens and prepares the next stage, then opens the item popup for the
    /// stage and step that are now current.
    /// </summary>
    IEnumerator NextStageProcess()
    {
        UIManager.getInstance.SetActiveGameClearFrame(false);
        UIManager.getInstance.SetActiveRankGameClearFrame(false);

        // isOpenNextStage guards the stage advance, so the stage and the selected slot index move
        // forward only once even if this runs again.
        if (!isOpenNextStage)
        {
            isOpenNextStage = true;

            PlayerInfoManager.getInstance.SetNextStageInit();
            PlayerInfoManager.getInstance.SetSelectedStageSlotIndex(PlayerInfoManager.getInstance.SelectedStageSlotIndex + 1);
        }

        objMissionStepTutoArrow.SetActive(false);

        if (PlayerInfoManager.getInstance.StageNum > 1)
        {
            AdManager.getInstance.LoadInterstitialAD();
        }

        // The tutorial arrow is shown at stage 4-3 only while that stage's star key is 0 or
        // missing, because GetInt defaults to 0.
        if (PlayerInfoManager.getInstance.StageNum == 4 && PlayerInfoManager.getInstance.StepNum == 3 && PlayerPrefs.GetInt(string.Format("Stage_{0}_Star", PlayerInfoManager.getInstance.GetStageKey()), 0) == 0)
        {
            objMissionStepTutoArrow.SetActive(true);
        }

        // The heart UI, review popup and item popup appear half a second after the clear frames
        // close.
        yield return new WaitForSeconds(0.5f);

        PlayerInfoManager.getInstance.ShowHeartUI();

        MenuManager.getInstance.ShowReviewPopup();

        MenuManager.getInstance.OnClickPopupItemButton(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);
    }

    /// <summary>
    /// Clears isWaitTurnDelay after 2.5 seconds.
    /// </summary>
    IEnumerator TurnDelayProcess()
    {
        yield return new WaitForSeconds(2.5f);

        isWaitTurnDelay = false;
    }

    /// <summary>
    /// Scripted tutorial. Each wait loop polls tutorialStep every 0.1 s until code outside this
    /// method advances it, so the tutorial stalls until the matching action happens. One
    /// WaitForSeconds object is reused for all polls.
    /// </summary>
    IEnumerator TutorialProcess()
    {
        Init();

        isEnableRebornBall = false;

        UIManager.getInstance.SetActiveForceButton(false);

        for (int i = 0; i < (int)DataMaster.ItemType.End; ++i)
        {
            UIManager.getInstance.SetItemButton(i, false);
        }

        isTuturialMission = true;
        tutorialStep = 0;

        yield return new WaitForSeconds(0.5f);

        WaitForSeconds waitStep = new WaitForSeconds(0.1f);

        // Each stage of the tutorial spawns a fixed batch of balls (3, then 6 and 6) before
        // showing its guide object.
        StartCoroutine(CreateTutorialBalls(3));

        PlayGameMusic();

        isPlayable = true;
        isGameMode = true;

        StartCoroutine(DrawCounter());

        yield return new WaitForSeconds(1f);

        UIManager.getInstance.ShowTutoObject(0);

        while (tutorialStep < 1)
        {
            yield return waitStep;
        }

        UIManager.getInstance.HideTutoObject();

        StartCoroutine(CreateTutorialBalls(6));

        yield return new WaitForSeconds(1f);

        UIManager.getInstance.ShowTutoObject(1);

        while (tutorialStep < 2)
        {
            yield return waitStep;
        }

        UIManager.getInstance.HideTutoObject();

        StartCoroutine(CreateTutorialBalls(6));

        yield return new WaitForSeconds(0.5f);

        UIManager.getInstance.ShowTutoObject(2);

        while (tutorialStep < 3)
        {
            yield return waitStep;
        }

        // isWaitGameOver is held true for the 1.5 s hand-over to the real game, and cleared after
        // StartProcess has begun.
        isWaitGameOver = true;

        UIManager.getInstance.HideTutoObject();

        yield return new WaitForSeconds(1f);

        // Tutorial, play and game flags are cleared just before StartProcess starts.
        // StartCoroutine runs StartProcess up to its first yield before returning, so that part
        // sees them cleared. isTuturialMission is then set back to true for the focus steps below.
        isTuturialMission = false;
        isPlayable = false;
        isGameMode = false;

        UIManager.getInstance.Init();

        StartCoroutine(StartProcess());

        isTuturialMission = true;

        yield return new WaitForSeconds(1.5f);

        isWaitGameOver = false;

        UIManager.getInstance.ShowTutoFocusObject(0);

        yield return new WaitForSeconds(1f);

        // The tutorial box button is turned on again before each of steps 4 and 5, after its focus
        // object is shown.
        objTutoboxButton.SetActive(true);

        while (tutorialStep < 4)
        {
            yield return waitStep;
        }

        UIManager.getInstance.ShowTutoFocusObject(1);

        yield return new WaitForSeconds(1f);

        objTutoboxButton.SetActive(true);

        while (tutorialStep < 5)
        {
            yield return waitStep;
        }

        UIManager.getInstance.HideTutoFocusObject();

        // The tutorial flag is finally cleared before the start UI, so normal play follows.
        isTuturialMission = false;

        yield return new WaitForSeconds(0.5f);

        UIManager.getInstance.ShowStartUI(0f);

        // The end of the tutorial is logged once under the same name as event and screen.
        string strTutoEnd = "1_1tutoend";

        //분석 확인 트래픽 시작////////////////////////////////////////////
        AnalyticsManager.getInstance.googleAnalytics.LogEvent(strTutoEnd, strTutoEnd, strTutoEnd, 1);

        AnalyticsManager.getInstance.googleAnalytics.LogScreen(strTutoEnd);
        //분석 확인 트래픽 끝////////////////////////////////////////////
    }
    #endregion
}
