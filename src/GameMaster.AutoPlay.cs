/*
 * Finds and highlights a hint move while the player is idle, ticks the per-second game clock, runs
 * the combo timer and plays out ball releases, all as coroutines on the GameMaster. CheckAutoPlay
 * counts autoFindTime down once per real-time second and starts AutoFindMatch. AutoFindMatch walks
 * ballList, lets FindMatchBalls fill the shared recommandList for each seed ball, and makes the
 * chosen group glow. WaitBallReleaseComplete pops released balls one at a time and sets
 * isDestroyPlaying, which pauses the idle countdown. It then restarts ComboCounter by name, so
 * each release extends the combo window. The search stops as soon as input arrives or autoFindTime
 * goes above 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public partial class GameMaster : MonoBehaviour {

    //오토플레이 찾기 코루틴
    IEnumerator AutoFindMatch()
    {
        // Searches only when the countdown is at 1 or below. A higher value means the idle timer
        // was reset, so the force-button highlight is switched off and no hint is made. While the
        // mouse button is down or a touch is present, nothing is done.
        if (autoFindTime > 1)
        {
            UIManager.getInstance.SetActiveForceButtonEffect(false);
        }
        else if (Input.GetMouseButton(0) || Input.touchCount > 0)
        {

        }
        else
        {

            // group_count counts the non-UFO balls in the current candidate group. best_count is the
            // best such count so far, and best_ball is the seed ball of that best group.
            int group_count = 0;
            int best_count = 0;
            // color_index is the seed ball's type, used as an index into starGoalCounts. The is_*
            // flags record that the best group held so far already serves that goal. The find_*
            // flags record what the group under test touches.
            int color_index = 0;
            Ball best_ball = null;
            bool is_star = false;
            bool is_jelly = false;
            bool is_ufo = false;
            bool is_rock = false;
            bool find_jelly = false;
            bool find_ufo = false;
            bool find_rock = false;
            // FindMatchBalls writes each candidate group into recommandList, so the list is
            // cleared first. Whatever group it holds when a glow step runs is the group that
            // lights up.
            recommandList.Clear();

            //별 아이템 우선 체크
            if (!isClearAllStarGoal)
            {
                // Star goals come first. Only colour balls whose star goal is still owed are used
                // as seeds, and the first group that reaches matchSuccessCount is taken. Each
                // failed seed waits a frame, so the scan is spread over frames.
                for (int i = 0; i < ballList.Count; i++)
                {
                    // Repeated in every loop because the search spans frames; a touch or a timer
                    // reset in between ends it at once.
                    if (autoFindTime > 1 || Input.GetMouseButton(0) || Input.touchCount > 0)
                    {
                        UIManager.getInstance.SetActiveForceButtonEffect(false);
                        yield break;
                    }

                    if (ballList[i].BallType >= DataMaster.BallType.UFO)
                        continue;

                    // The length check keeps types beyond the goal array from indexing out of
                    // range; seeds of those types are still tried.
                    if (starGoalCounts.Length > (int)ballList[i].BallType && starGoalCounts[(int)ballList[i].BallType] <= 0)
                        continue;

                    group_count = 0;
                    FindMatchBalls(ballList[i], false);

                    for (int j = 0; j < recommandList.Count; j++)
                    {
                        if (recommandList[j].BallType != DataMaster.BallType.UFO)
                            group_count++;
                    }

                    if (group_count >= matchSuccessCount)
                        break;

                    yield return null;
                }

                // Runs once and acts as an if. After a full loop without a break, group_count is
                // the last seed's count, which is below the threshold, so nothing glows.
                while (true)
                {
                    if (group_count >= matchSuccessCount)
                    {
                        HideAllGlowBall();
                        for (int i = 0; i < recommandList.Count; i++)
                            recommandList[i].ShowGlowEffect();

                        UIManager.getInstance.SetActiveForceButtonEffect(false);
                        yield break;
                    }
                    break;
                }

                // With no star-colour group found, every ball is tried as a seed, UFO and rock
                // seeds included.
                for (int i = 0; i < ballList.Count; i++)
                {
                    if (autoFindTime > 1 || Input.GetMouseButton(0) || Input.touchCount > 0)
                    {
                        UIManager.getInstance.SetActiveForceButtonEffect(false);
                        yield break;
                    }

                    group_count = 0;
                    FindMatchBalls(ballList[i], false);

                    for (int j = 0; j < recommandList.Count; j++)
                    {
                        if (recommandList[j].BallType != DataMaster.BallType.UFO)
                            group_count++;
                    }

                    if (group_count >= matchSuccessCount)
                        break;
                    yield return null;
                }

                while (true)
                {
                    if (group_count >= matchSuccessCount)
                    {
                        HideAllGlowBall();
                        for (int i = 0; i < recommandList.Count; i++)
                            recommandList[i].ShowGlowEffect();

                        UIManager.getInstance.SetActiveForceButtonEffect(false);
                        yield break;
                    }
                    break;
                }

                // Reaching here means no group on the board reaches matchSuccessCount. If all
                // clear missions are done, retryCount is set to -1, item use is cancelled and
                // GameSetReady is called; the search still goes on into the passes below.
                if (IsEndAllClearMission() && isPlayable)
                {
                    retryCount = -1;
                    CancelUseItem();

                    GameSetReady();
                }
            }


            // Bomb goals look for groups sized by bomb tier: 10 or more for BombL, 8 to 9 for
            // BombM and 6 to 7 for BombS. Each tier is tried only while its goal count is
            // positive.
            if (!isClearSpecialGoal)
            {

                if (bombGoalCounts.Length > (int)DataMaster.BombType.BombL && bombGoalCounts[(int)DataMaster.BombType.BombL] > 0)
                {

                    for (int i = 0; i < ballList.Count; i++)
                    {
                        if (autoFindTime > 1 || Input.GetMouseButton(0) || Input.touchCount > 0)
                        {
                            UIManager.getInstance.SetActiveForceButtonEffect(false);
                            yield break;
                        }

                        group_count = 0;
                        FindMatchBalls(ballList[i], false);

                        for (int j = 0; j < recommandList.Count; j++)
                        {
                            if (recommandList[j].BallType != DataMaster.BallType.UFO)
                                group_count++;

                        }

                        // Groups that are too small are skipped without yielding, so a run of
                        // small groups is scanned within one frame.
                        if (group_count < 10)
                        {
                            continue;
                        }

                        if (group_count >= matchSuccessCount)
                            break;

                        yield return null;
                    }


                    while (true)
                    {
                        if (group_count >= 10)
                        {
                            HideAllGlowBall();
                            for (int i = 0; i < recommandList.Count; i++)
                                recommandList[i].ShowGlowEffect();

                            UIManager.getInstance.SetActiveForceButtonEffect(false);
                            yield break;
                        }
                        break;
                    }
                }
                if (bombGoalCounts.Length > (int)DataMaster.BombType.BombM && bombGoalCounts[(int)DataMaster.BombType.BombM] > 0)
                {

                    for (int i = 0; i < ballList.Count; i++)
                    {
                        if (autoFindTime > 1 || Input.GetMouseButton(0) || Input.touchCount > 0)
                        {
                            UIManager.getInstance.SetActiveForceButtonEffect(false);
                            yield break;
                        }

                        group_count = 0;
                        FindMatchBalls(ballList[i], false);

                        for (int j = 0; j < recommandList.Count; j++)
                        {
                            if (recommandList[j].BallType != DataMaster.BallType.UFO)
                                group_count++;

                        }

                        // Only counts of 8 or 9 pass this filter, so the next check breaks on the
                        // first such group.
                        if (group_count >= 10 || group_count < 8)
                        {
                            continue;
                        }

                        if (group_count >= 8)
                            break;

                        yield return null;
                    }


                    while (true)
                    {
                        if (group_count >= 8 && group_count < 10)
                        {
                            HideAllGlowBall();
                            for (int i = 0; i < recommandList.Count; i++)
                                recommandList[i].ShowGlowEffect();

                            UIManager.getInstance.SetActiveForceButtonEffect(false);
                            yield break;
                        }
                        break;
                    }
                }
                if (bombGoalCounts.Length > (int)DataMaster.BombType.BombS && bombGoalCounts[(int)DataMaster.BombType.BombS] > 0)
                {

                    for (int i = 0; i < ballList.Count; i++)
                    {
                        if (autoFindTime > 1 || Input.GetMouseButton(0) || Input.touchCount > 0)
                        {
                            UIManager.getInstance.SetActiveForceButtonEffect(false);
                            yield break;
                        }

                        group_count = 0;
                        FindMatchBalls(ballList[i], false);

                        for (int j = 0; j < recommandList.Count; j++)
                        {
                            if (recommandList[j].BallType != DataMaster.BallType.UFO)
                                group_count++;

                        }

                        if (group_count >= 8 || group_count < 6)
                        {
                            continue;
                        }

                        if (group_count >= matchSuccessCount)
                            break;

                        yield return null;
                    }


                    while (true)
                    {
                        // Checked against 6, the lower bound of this tier, rather than
                        // matchSuccessCount.
                        if (group_count >= 6)
                        {
                            HideAllGlowBall();
                            for (int i = 0; i < recommandList.Count; i++)
                                recommandList[i].ShowGlowEffect();

                            UIManager.getInstance.SetActiveForceButtonEffect(false);
                            yield break;
                        }
                        break;
                    }
                }
            }

            // General pass: scores every seed and keeps best_ball by goal priority (star, then
            // jelly, UFO and rock), falling back to plain group size.
            for (int i = 0; i < ballList.Count; i++)
            {
                if (autoFindTime > 1 || Input.GetMouseButton(0) || Input.touchCount > 0)
                {
                    UIManager.getInstance.SetActiveForceButtonEffect(false);
                    yield break;
                }

                color_index = (int)ballList[i].BallType;
                // Once a star group is held, seeds of colours whose star goal is done are skipped.
                // Example: if red still owes stars and a red group is held, a blue group of 9 is
                // never counted.
                if (!isClearStarGoal && starGoalCounts.Length > color_index && starGoalCounts[color_index] < 1 && is_star)
                    continue;
                

                group_count = 0;
                // Reset for each seed, so they describe only this candidate group.
                find_jelly = false;
                find_ufo = false;
                find_rock = false;
                FindMatchBalls(ballList[i], false);

                for (int j = 0; j < recommandList.Count; j++)
                {
                    if (recommandList[j].BallType != DataMaster.BallType.UFO)
                        group_count++;
                    
                    // A plain-colour ball with Hp above 0 counts as jelly that this group would hit.
                    if(!find_jelly && !isClearJellyGoal && recommandList[j].BallType < DataMaster.BallType.End && recommandList[j].Hp > 0)
                        find_jelly = true;

                    if(!find_ufo && !isClearUFOGoal && recommandList[j].BallType == DataMaster.BallType.UFO && recommandList[j].Hp > 0)
                        find_ufo = true;

                    if (!find_rock && !isClearRockGoal && IsAttackRock(recommandList[j]))
                        find_rock = true;

                }
                // Once the held group serves a goal, a candidate that does not hit that goal is
                // dropped, even if it is larger.
                if (!isClearJellyGoal && is_jelly && !find_jelly)
                    continue;

                if (!isClearUFOGoal && is_ufo && !find_ufo)
                    continue;

                if (!isClearRockGoal && is_rock && !find_rock)
                    continue;


                // Only groups that can be matched are considered. The first goal still open, in
                // priority order, picks the branch. The first group serving that goal replaces the
                // best regardless of size and sets its flag; after that, larger groups win.
                // Example with matchSuccessCount 3 and red owing stars: blue 7 becomes best, red 3
                // then replaces it, and a later red 5 replaces that.
                if (group_count >= matchSuccessCount)
                {
                    if (!isClearStarGoal)
                    {
                        if (!is_star && (starGoalCounts.Length > color_index) && starGoalCounts[color_index] > 0)
                        {
                            
                            best_count = group_count;
                            best_ball = ballList[i];

                            is_star = true;
                        }
                        else if (group_count > best_count)
                        {
                            best_count = group_count;
                            best_ball = ballList[i];
                        }
                    }
                    else if (!isClearJellyGoal)
                    {
                        if (!is_jelly && find_jelly)
                        {
                            best_count = group_count;
                            best_ball = ballList[i];

                            is_jelly = true;
                        }
                        else if (group_count > best_count)
                        {
                            best_count = group_count;
                            best_ball = ballList[i];
                        }
                    }
                    else if(!isClearUFOGoal)
                    {
                        if(!is_ufo && find_ufo)
                        {
                            best_count = group_count;
                            best_ball = ballList[i];

                            is_ufo = true;
                        }
                        else if (group_count > best_count)
                        {
                            best_count = group_count;
                            best_ball = ballList[i];
                        }
                    }
                    else if(!isClearRockGoal)
                    {
                        if(!is_rock && find_rock)
                        {
                            best_count = group_count;
                            best_ball = ballList[i];

                            is_rock = true;
                        }
                        else if (group_count > best_count)
                        {
                            best_count = group_count;
                            best_ball = ballList[i];
                        }
                    }
                    else
                    {
                            if (group_count > best_count)
                            {
                                best_count = group_count;
                                best_ball = ballList[i];
                            }
                    }
                }
                yield return null;
            }

            if (autoFindTime > 1 || Input.GetMouseButton(0) || Input.touchCount > 0)
            {
                UIManager.getInstance.SetActiveForceButtonEffect(false);
                yield break;
            }

            // recommandList holds the last scanned candidate, not the best one, so the best group
            // is rebuilt and recounted before it is shown.
            if (best_ball != null)
            {
                group_count = 0;
                FindMatchBalls(best_ball, false);

                for (int j = 0; j < recommandList.Count; j++)
                {
                    if (recommandList[j].BallType != DataMaster.BallType.UFO)
                        group_count++;
                }
            }

            if (autoFindTime > 1 || Input.GetMouseButton(0) || Input.touchCount > 0)
            {
                UIManager.getInstance.SetActiveForceButtonEffect(false);
                yield break;
            }

            // Fallback when no best group reaches the threshold: take the first seed anywhere that
            // does. This loop does not check input between frames.
            if (group_count < matchSuccessCount)
            {
                for (int i = 0; i < ballList.Count; i++)
                {
                    group_count = 0;
                    FindMatchBalls(ballList[i], false);

                    for (int j = 0; j < recommandList.Count; j++)
                    {
                        if (recommandList[j].BallType != DataMaster.BallType.UFO)
                            group_count++;
                    }

                    if (group_count >= matchSuccessCount)
                        break;

                    yield return null;
                }
            }
            // Runs once. On success the group glows; otherwise, when all star goals are cleared,
            // the force-button effect is switched on.
            while (true)
            {
                if (autoFindTime > 1 || Input.GetMouseButton(0) || Input.touchCount > 0)
                {
                    UIManager.getInstance.SetActiveForceButtonEffect(false);
                    yield break;
                }

                if (group_count >= matchSuccessCount)
                {
                    HideAllGlowBall();
                    for (int i = 0; i < recommandList.Count; i++)
                        recommandList[i].ShowGlowEffect();

                    UIManager.getInstance.SetActiveForceButtonEffect(false);
                }
                else
                {
                    if (isClearAllStarGoal)
                        UIManager.getInstance.SetActiveForceButtonEffect(true);
                }
                yield break;
            }
        }
    }


    /// <summary>
    /// Ticks once per real-time second, unaffected by time scale, for as long as isGameMode holds.
    /// It returns early only when a timed stage runs out.
    /// </summary>
    IEnumerator CheckAutoPlay()
    {
        while (isGameMode)
        {
            yield return new WaitForSecondsRealtime(1f);

            if (!isPlayable)
                continue;

            if (!isTuturialMission && !isFeverTime && !isBombPlaying && !isDestroyPlaying && !Input.GetMouseButton(0) && Input.touchCount == 0)
            {
                // Stops at -1. Example starting from 3: it goes to 2, then 1 starts the search, 0
                // does nothing, and from -1 on each tick rechecks the hint it holds.
                if (autoFindTime >= 0)
                    autoFindTime--;

                if (autoFindTime == 1)
                {
                    StartCoroutine(AutoFindMatch());
                }
                else if (autoFindTime < 0)
                {
                    // A hint is already held, so search again only if its first ball no longer
                    // matches. With no hint and all star goals cleared, OnClickedAddForceButton is
                    // called with false.
                    if (recommandList.Count >= matchSuccessCount)
                    {
                        if (!IsMatchedBalls(recommandList[0]))
                        {
                            StartCoroutine(AutoFindMatch());
                        }
                    }
                    else if(isClearAllStarGoal)
                    {
                        OnClickedAddForceButton(false);
                    }
                }
            }


            // rand.Next(0, 3) returns 0, 1 or 2, so each == 1 check passes one time in three.
            if (bossBall && bossBall.BombType == DataMaster.BombType.End && rand.Next(0, 3) == 1)
                bossBall.BlinkEye();
            
            for (int i = 0; i < ballList.Count; i++)
            {
                if (ballList[i].BallType >= DataMaster.BallType.UFO)
                    continue;
			
                // Only colour balls with no Hp left blink. A ball whose eye is closed always gets
                // BlinkEye; an open one gets it by chance.
                if (ballList[i].Hp > 0)
                    continue;
			
			
                if (ballList[i].IsClosedEye())
                    ballList[i].BlinkEye();
                else if (rand.Next(0,3) == 1)
                    ballList[i].BlinkEye();
            }

            if (limitType == DataMaster.LimitType.Time)
            {
                if (leftTime > 0)
                {
                    leftTime--;

                    // Five seconds after the timer started, the tutorial object is hidden.
                    if (leftTimeMax - leftTime == 5)
                    {
                        UIManager.getInstance.HideTutoObject();
                    }
                }

                UIManager.getInstance.DrawTimeCount(leftTime);


                // The warning shows in the last five seconds unless the stage is cleared. It is
                // hidden once the stage clears or the time is above five.
                if (leftTime <= 5)
                {
                    if(!isStageClear && !isWarning)
                    {
                        ShowWarningEffect();
                    }
                    else if(isStageClear && isWarning)
                    {
                        HideWarningEffect();
                    }
                }else if(isWarning)
                {
                    HideWarningEffect();
                }

                if (leftTime == 5 && isFeverTime && !UIManager.getInstance.IsActiveFeverCountDown())
                    UIManager.getInstance.StartFeverCountDown();


                // Time is up. A stage that is already cleared outside fever keeps ticking.
                // Otherwise fever time ends in FinishRankGame for stage 98 and above, or
                // GameSetReady below it, and a normal run waits on PlayWaitCheckGameOver.
                if ((!isStageClear || isFeverTime) && leftTime < 1)
                {
                    CancelUseItem();

                    if (isFeverTime)
                    {
                        HideWarningEffect();
                        UIManager.getInstance.DrawLeftTurn(0);

                        if (PlayerInfoManager.getInstance.StageNum >= 98)
                        {
                            FinishRankGame();
                        }
                        else
                        {                        
                            GameSetReady();
                        }
                    }
                    else
                    {
                        StartCoroutine(PlayWaitCheckGameOver());
                    }

                    // Ends the clock, so this coroutine makes no more hints, blinks or ticks.
                    yield break;
                }
            }
        }
    }

    /// <summary>
    /// Bumps the combo count, then holds it for comboTimeCounter steps of 0.05 seconds of scaled
    /// time before resetting. WaitBallReleaseComplete stops and restarts it by name, so a stopped
    /// instance never reaches the reset and counts add up across quick releases. Example:
    /// comboTimeMax 20 gives about one second after the last release.
    /// </summary>
    IEnumerator ComboCounter()
    {
        comboCount++;

        WaitForSeconds delay = new WaitForSeconds(0.05f);

        if (comboCount > 0)
        {
            if (!isClearComboGoal || rankGameType == DataMaster.RankGameType.Combo)
                AudioManager.getInstance.PlayComboSE(comboCount - 2);
            UIManager.getInstance.SetComboEffect(true, comboCount, false);
        }

        if(rankGameType == DataMaster.RankGameType.End)
        {
            CheckCompleteComboGoal();
        }

        // WaitBallReleaseComplete sets this to 999 while balls are being released, which keeps a
        // running counter from expiring partway through.
        while (comboTimeCounter > 0)
        {
            comboTimeCounter--;
            yield return delay;
        }

        // With retryCount at 0 the combo is cleared. Otherwise the value saved in comboCountTemp
        // is restored, floored at 0.
        if (retryCount == 0)
        {
            comboCount = 0;
        }
        else
        {
            comboCount = comboCountTemp;

            if (comboCount < 0)
                comboCount = 0;
        }

        // The combo effect is hidden only while time remains, and isStageClear is passed through.
        if(leftTime > 0)
        {
            UIManager.getInstance.SetComboEffect(false, 0, isStageClear);
        }
    }


    /// <summary>
    /// Debug helper that logs the sizes of the board lists every half second while in game mode.
    /// </summary>
    IEnumerator LogBallListCounts()
    {
        WaitForSeconds delay = new WaitForSeconds(0.5f);
        while (isGameMode)
        {
            Debug.Log("BallList: " + ballList.Count.ToString());
            Debug.Log("CheckList: " + checkList.Count.ToString());
            Debug.Log("RecommandList: " + recommandList.Count.ToString());
            Debug.Log("DeadList: " + deadList.Count.ToString());
            Debug.Log("bombList: " + bombList.Count.ToString());
            yield return delay;
        }
    }

    /// <summary>
    /// Pops balls off the stack, so the last one pushed is released first. Each colour ball gets a
    /// score from GetBallScore with a rising index, each rock a flat 30, and other types only the
    /// spark effect.
    /// </summary>
    IEnumerator WaitBallReleaseComplete(Stack<Ball> balls, bool isFastAni)
    {
        int get_score_idx = 0;

        WaitForSeconds delay = new WaitForSeconds(0f);
        WaitForSeconds delay2 = new WaitForSeconds(0.1f);

        bool is_fever_coin = false;
        bool is_fever_ball = false;

        // Marks the release as running; CheckAutoPlay holds its idle countdown while this is set.
        isDestroyPlaying = true;

        if (isComboMode && !isStageClear)
            comboTimeCounter = 999;

        while (balls.Count > 0)
        {
            is_fever_ball = false;
            Ball ball = balls.Pop();

            if (!isFastAni)
                AudioManager.getInstance.PlayBallSE(get_score_idx);


            // During fever every ball is a fever ball. The flag is passed on to RebornBall or
            // DestroyBall, and colour balls also show a coin effect.
            if (isFeverTime)
            {
                if (!is_fever_coin)
                    is_fever_coin = true;

                is_fever_ball = true;
            }
            
            if (ball.BallType < DataMaster.BallType.UFO)
            {
                // get_score_idx rises only for colour balls, so the sound and score index for each
                // ball count only the colour balls released before it.
                UIManager.getInstance.ShowScoreUpUI(ball.transform.position, GetBallScore(get_score_idx++));

                if (is_fever_ball)
                    UIManager.getInstance.ShowGetCoinEffect(ball.transform.position);



                UIManager.getInstance.ShowReleaseEffect(ball.BallType, ball.transform.position);
            }
            else if (ball.BallType == DataMaster.BallType.Rock)
            {
                ShowRockHitEffect(ball);

                UIManager.getInstance.ShowScoreUpUI(ball.transform.position, 30);
            }
            ShowSparkEffect(ball.transform.position, ball.BallType);

            if (isEnableRebornBall == true)
            {
                RebornBall(ball, is_fever_ball);
            }
            else
            {
                DestroyBall(ball, is_fever_ball);
            }

            // The fast path still yields once per ball, so releases are spread over frames rather
            // than 0.1 seconds apart.
            if (isFastAni)
            {
                yield return delay;
            }
            else
            {
                yield return delay2;
            }
        }

        // The fast path plays one ball sound for the whole batch, and in fever one coin sound,
        // instead of a sound per ball.
        if(isFastAni)
        {
            AudioManager.getInstance.PlayBallSE(0);
        }

        // Restarted only after all balls are gone, giving a full comboTimeMax window from the end
        // of this release.
        if (isComboMode && !isStageClear)
        {
            comboTimeCounter = comboTimeMax;

            StopCoroutine("ComboCounter");
            StartCoroutine("ComboCounter");
        }


        if (isFastAni && is_fever_coin == true)
        {
            AudioManager.getInstance.PlayGetCoinSE();
        }

        isDestroyPlaying = false;
    }


}
