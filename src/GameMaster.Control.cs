/*
 * Runs the in-game control side of GameMaster: previewing a focused ball, resolving a bomb blast,
 * damaging the boss, restarting or advancing missions, handling stage and rank-game clears,
 * pausing, and tearing a stage down. A bomb blast is the main data path: Bomb sorts every ball in
 * the blast area by type, scores the kills, passes goal counts on, and then hands the blast effect
 * to PlayBombEffect. Bomb effects are popped from pools and pushed onto active stacks, which
 * ClearAllBombEffect and ClearAllDestroyEffect later drain. Pause state is kept in two places at
 * once, Time.timeScale and isPlayable, and both are set together by SetGameTimePass.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class GameMaster : MonoBehaviour
{
    /*******************************
     * 인게임 시드 제어 로직
     ******************************/
    private void ClearAllSeed()
    {
        // Always removes index 0 after destroying it, so the loop ends once the list is empty; an
        // empty list does nothing.
        while (seedList.Count > 0)
        {
            Destroy(seedList[0].gameObject);
            seedList.RemoveAt(0);
        }
    }

    /*******************************
    * 인게임 제어 로직 
    ******************************/
    private void FocusBall(Ball ball)
    {
        // Unity's overloaded bool test also treats a destroyed Ball as missing, so a focus on a
        // destroyed ball does nothing.
        if (!ball) return;
        HideAllUnCheckedGlowBall();

        // In fever time the glow is still cleared, but the ball is not enlarged and no chain
        // preview is shown.
        if(isFeverTime == true) return;

        ball.SizeUp();
        GlowMatchBall(ball);

        int count = 0;
        for(int i=0; i<checkList.Count; i++)
        {
            // && binds tighter than ||, so a Link ball always counts, whatever its Hp, while any
            // other type counts only at Hp 0 and never when it is a UFO. For example, two Hp 0
            // normal balls, one Hp 0 UFO and one Link give 3.
            if(checkList[i].Hp == 0 && checkList[i].BallType != DataMaster.BallType.UFO || checkList[i].BallType == DataMaster.BallType.Link)
            {
                count ++;
            }
        }

        UIManager.getInstance.ShowChainUI(count, ball.transform.position);
        UIManager.getInstance.SetBombBornExpect(count, ball.transform.position);

        // The link gauge is drawn until the clear-over goal is reached, but a RankGameType.Over
        // game keeps drawing it after that too.
        if (!isClearOverGoal || rankGameType == DataMaster.RankGameType.Over)
        {
            UIManager.getInstance.SetOverLinkGauge(count, overCountLine);
        }
    }
    /// <summary>
    /// Reverses FocusBall's size and UI previews; it does not clear the glow, which FocusBall
    /// clears through HideAllUnCheckedGlowBall on the next focus.
    /// </summary>
    private void UnFocusBall(Ball ball)
    {
        if (!ball) return;
        ball.SizeDefalut();

        UIManager.getInstance.HideBornBomb();
        UIManager.getInstance.ResetOverLinkGauge();
    }
    private void KillBall(Ball ball)
    {
        if (!ball) return;
        ball.Dead();
    }
    /// <summary>
    /// Resolves one detonation: the blast hits each ball in the area, then the boss, then the bomb
    /// ball itself is removed. Score, rescue stars and goal counts are updated last. The selected
    /// bomb model is hidden at the end, and selectBomb is reset to End.
    /// </summary>
    private void Bomb(Bomb bomb)
    {
        if (!bomb) return;

        Ball syncBall = bomb.GetSyncBall();
        Ball target;
        // Counts the balls killed in this blast for each BallType, so that each type's goal is
        // changed once at the end and not once per ball.
        Dictionary<DataMaster.BallType, int> killDic = new Dictionary<DataMaster.BallType, int>();
        int destroyBallCount = 0;
        Ball[] areaBalls = bomb.GetBombAreaBalls();
        bool isPlayCoinGet = false;
        bool isFeverBool = false;

        // A bomb while combo mode runs sets the combo window ten units past its maximum and
        // restarts the counter. The string form of StopCoroutine only stops a ComboCounter that
        // was started by name, as it is here.
        if (isStageClear == false && isComboMode)
        {
            comboTimeCounter = comboTimeMax + 10;
            StopCoroutine("ComboCounter");
            StartCoroutine("ComboCounter");
        }

        for (int i = 0; i < areaBalls.Length; i++)
        {
            target = areaBalls[i];
            // Reset on every ball, so only a ball killed during fever time is reborn or destroyed
            // as a fever ball.
            isFeverBool = false;

            switch (target.BallType)
            {
                // Bomb, Boss and Link balls inside the blast are left as they are; the boss is
                // handled after the loop.
                case DataMaster.BallType.Bomb:
                    break;
                case DataMaster.BallType.Boss:
                case DataMaster.BallType.Link:
                    break;
                case DataMaster.BallType.Rock:
                    AttackRock(target);
                    break;
                case DataMaster.BallType.Drop:
                    AttackSeed(target);
                    break;
                case DataMaster.BallType.UFO:
                    // Each of the three bomb sizes deals 3 to a UFO; any other BombType deals
                    // nothing.
                    switch (syncBall.BombType)
                    {
                        case DataMaster.BombType.BombS:
                            DamageToUFO(target, 3);
                            break;
                        case DataMaster.BombType.BombM:
                            DamageToUFO(target, 3);
                            break;
                        case DataMaster.BombType.BombL:
                            DamageToUFO(target, 3);
                            break;
                    }
                    break;
                default:
                    // Only balls at Hp 0 are killed; a ball that still has Hp is damaged through
                    // AttackJelly.
                    if (target.Hp == 0)
                    {
                        KillBall(target);

                        if (killDic.ContainsKey(target.BallType))
                        {
                            killDic[target.BallType]++;
                        }
                        else
                        {
                            killDic.Add(target.BallType, 1);
                        }

                        isFeverBool = isFeverTime;

                        if(isTuturialMission == false)
                        {
                            // Each killed ball shows a +10 popup, which matches the
                            // destroyBallCount * 10 base score added below; tutorial missions show
                            // no popups or release effects.
                            UIManager.getInstance.ShowScoreUpUI(target.transform.position, 10);

                            if(isFeverBool)
                            {
                                UIManager.getInstance.ShowGetCoinEffect(target.transform.position);
                                isPlayCoinGet = true;
                            }
                            UIManager.getInstance.ShowReleaseEffect(target.BallType, target.transform.position, null, DataMaster.BombType.End);
                        }

                        ShowSparkEffect(target.transform.position, target.BallType);

                        // With reborn enabled the killed ball is reused in place; without it the
                        // ball is destroyed.
                        if (isEnableRebornBall)
                        {
                            RebornBall(target, isFeverBool);
                        }
                        else
                        {
                            DestroyBall(target, isFeverBool);
                        }

                        destroyBallCount++;
                    }
                    else
                    {
                        AttackJelly(target, true);
                    }

                    break;
            }
        }

        // The coin sound plays once per blast, however many fever coins were shown.
        if(isPlayCoinGet)
        {
            AudioManager.getInstance.PlayGetCoinSE();
        }

        if (bossBall)
        {
            // Two layers are checked: bossHp is the boss's health pool and bossBall.Hp is a
            // separate count that HitBossBomb lowers first. While bossBall.Hp is above 0, only a
            // bomb whose size matches the boss's BombType shows the 100, 200 or 300 popup and a
            // release effect.
            if (bossHp > 0 && !bossBall.IsDead)
            {
                if (bossBall.Hp > 0)
                {
                    if (syncBall.BombType == bossBall.BombType)
                    {
                        switch (bossBall.BombType)
                        {
                            case DataMaster.BombType.BombS:
                                UIManager.getInstance.ShowScoreUpUI(bossBall.transform.position , 100);
                                break;
                            case DataMaster.BombType.BombM:
                                UIManager.getInstance.ShowScoreUpUI(bossBall.transform.position, 200);
                                break;
                            case DataMaster.BombType.BombL:
                                UIManager.getInstance.ShowScoreUpUI(bossBall.transform.position, 300);
                                break;
                        }

                        if (syncBall.IsItemBomb == false)
                        {
                            UIManager.getInstance.ShowReleaseEffect(syncBall.BallType, syncBall.transform.position, bossBall, syncBall.BombType);
                        }
                        
                    }
                }
                else
                {
                    // Once bossBall.Hp is 0, any bomb sends a release effect at the boss, and an
                    // item bomb is treated as BombL.
                    UIManager.getInstance.ShowReleaseEffect(syncBall.BallType, syncBall.transform.position, bossBall, syncBall.IsItemBomb ? DataMaster.BombType.BombL : syncBall.BombType);
                }
            }
        }

        GameObject effect = null;
        
        // The blast effect comes out of the pool for its size and is pushed onto the matching
        // active stack, so ClearAllBombEffect can find it later. A BombType outside S, M and L
        // leaves effect null, and no animation runs.
        switch (syncBall.BombType)
        {
            case DataMaster.BombType.BombS:
                effect = bombSPool.Pop();
                bombSEffectList.Push(effect);
                break;
            case DataMaster.BombType.BombM:
                effect = bombMPool.Pop();
                bombMEffectList.Push(effect);
                break;
            case DataMaster.BombType.BombL:
                effect = bombLPool.Pop();
                bombLEffectList.Push(effect);
                break;
        }

        if(effect)
        {
            effect.transform.position = syncBall.transform.position;
            StartCoroutine(PlayBombEffect(effect, syncBall.BombType));
        }
       
        // The bomb ball itself is reborn only when reborn is enabled and it is an item bomb; a
        // normal bomb ball is always destroyed.
        KillBall(syncBall);
        if (isEnableRebornBall && syncBall.IsItemBomb)
        {
            RebornBall(syncBall);
        }
        else
        {
            DestroyBall(syncBall);
        }
        AudioManager.getInstance.PlayBombSE(syncBall.BombType);

        if (isTuturialMission == false)
        {
            int getScore = destroyBallCount * 10;

            if (isComboMode && isStageClear == false)
            {
                if (comboCount > 1)
                {
                    // The combo bonus adds 20% for each combo step past the first. For example, 5
                    // kills give 50, and with comboCount 3 this becomes 50 * 1.4 = 70.
                    // Convert.ToInt32 rounds to the nearest value, with ties going to the even
                    // one.
                    getScore = System.Convert.ToInt32(getScore * (1.0f + (comboCount - 1) * 0.2f));
                }

                // In combo mode, a comboCount below 1 makes the blast score nothing at all.
                if(comboCount < 1)
                {
                    getScore = 0;
                }
            }

            AddScore(getScore);
            UIManager.getInstance.DrawScoreUpExpect(getScore, syncBall.transform.position);
            // rescueStarCount keeps growing over the stage and is added to the stored total in
            // GameClear.
            rescueStarCount += destroyBallCount;

            if (killDic.Count > 0)
            {
                foreach (var elem in killDic)
                {
                    ChangeGoalCount(elem.Key, elem.Value);
                }
            }

            // The clear check is skipped while paused (isPlayable false), after the stage is
            // cleared, and during fever time.
            if (isPlayable && isStageClear == false && isFeverTime == false)
            {
                CheckCompleteAll();
            }
        }
       

        GetBombModel(selectBomb).gameObject.SetActive(false);
        selectBomb = DataMaster.BombType.End;

        // In a tutorial, only the listed step numbers move on when a bomb goes off; any other step
        // stays where it is.
        if (isTuturialMission)
        {
            switch (tutorialStep)
            {
                case 2:
                case 4:
                case 5:
                case 10:               
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 27:
                case 30:
                case 31:
                case 32:
                    AddTutorialStep();
                    break;
            }
        }
    }

    private void GetCoin(int count = 1)
    {
        PlayerInfoManager.getInstance.AddGold(count);
    }

    /// <summary>
    /// The mini effect is one shared object per size, taken from ResourceManager. It is hidden
    /// while the big effect's "Push" clip plays and is shown again, with the destroy sound, only
    /// once the clip stops. With no Animation component the mini effect is shown again at once.
    /// </summary>
    IEnumerator PlayBombEffect(GameObject bombEffect, DataMaster.BombType type)
    {
        GameObject minEffect = null;

        switch (type)
        {
            case DataMaster.BombType.BombS:
                minEffect = ResourceManager.getInstance.bombSMiniEffect;
                break;
            case DataMaster.BombType.BombM:
                minEffect = ResourceManager.getInstance.bombMMiniEffect;
                break;
            case DataMaster.BombType.BombL:
                minEffect = ResourceManager.getInstance.bombLMiniEffect;
                break;
        }

        if(minEffect)
        {
            minEffect.SetActive(false);
        }

        Animation anim = bombEffect.GetComponent<Animation>();
        
        if (anim)
        {
            anim.Rewind();
            anim.Play("Push");

            // Polls once per frame until the clip ends; this waits for as long as the clip lasts.
            while (anim.isPlaying)
            {
                yield return null;
            }
        }

        if(minEffect)
        {
            minEffect.SetActive(true);
            AudioManager.getInstance.PlayDestroySE();
        }
    }

    /// <summary>
    /// The boss's Hp layer soaks bomb hits first: while it is above 0, each bomb removes one layer
    /// through Damage, whatever its size. Only after that does the bomb size become damage to
    /// bossHp: 3 for S, 5 for M, and 10 for L or End.
    /// </summary>
    public void HitBossBomb(DataMaster.BombType bombType)
    {
        if (!bossBall || (bossBall && bossBall.IsDead)) return;

        if (bossBall.Hp > 0)
        {
            AudioManager.getInstance.PlayIceShiledSE();
            bossBall.Damage();

            ShowBossHitBombEffect(bossBall);
            SetBossHpTarget(bossBall);
        }
        else
        {
            switch (bombType)
            {
                case DataMaster.BombType.BombS:
                    HitBoss(3);
                    break;
                case DataMaster.BombType.BombM:
                    HitBoss(5);
                    break;
                case DataMaster.BombType.BombL:
                case DataMaster.BombType.End:
                    HitBoss(10);
                    break;
            }
        }
    }

    public void HitBoss(int damage)
    {
        // A dead boss ignores any further hits.
        if (!bossBall || (bossBall && bossBall.IsDead)) return;

        bossHp -= damage;

        // Damage above 1 shows the bomb hit effect and damage of 1 shows the small hit effect. On
        // the killing hit a damage of 1 also adds the bomb effect, so every kill ends with it.
        if (damage > 1)
        {
            ShowBossHitBombEffect(bossBall);
        }
        else
        {
            ShowBossHitEffect(bossBall);
        }

        AudioManager.getInstance.PlayBossHitSE();
        UIManager.getInstance.ShowBossDamage(bossBall, damage);
        bossBall.ShowBossDamageEffect();

        // bossHp can go below zero (2 left and a hit of 5 gives -3); that value is passed on to
        // both UI calls below as it is.
        if (bossHp <= 0)
        {
            if(damage <= 1)
            {
                ShowBossHitBombEffect(bossBall);
            }

            DestroyBossBall();
        }

        ChangeBossHpUI(bossHp);
        UIManager.getInstance.SetBosssGoalUI(leftBoss, bossHp);
    }

    /// <summary>
    /// Both coroutines are started in the same frame and run side by side; neither waits for the
    /// other.
    /// </summary>
    void DestroyBossBall()
    {
        StartCoroutine(PlayDestroyBossBall());
        StartCoroutine(KillBoss());
    }

    private void SetActiveEffect(Transform effect, bool isActive)
    {
        effect.gameObject.SetActive(isActive);
    }

    IEnumerator PlayDestroyBossBall()
    {
        // Uses the single shared large-bomb effect from ResourceManager and not a pooled copy.
        // When it is missing, the fever coin flags are not set and the ColorWave objects stay in
        // the scene.
        GameObject bombEffect = ResourceManager.getInstance.bombLEffect;

        if(bombEffect)
        {
            SetActiveEffect(bombEffect.transform, true);

            Animation anim = bombEffect.GetComponent<Animation>();

            if (anim)
            {
                anim.Rewind();
                // Play with no name plays the default clip, unlike the "Push" clip that
                // PlayBombEffect uses.
                anim.Play();

                while (anim.isPlaying)
                {
                    yield return null;
                }
            }


            SetActiveEffect(bombEffect.transform, false);

            ResourceManager.getInstance.effect_fever_coin1_on = true;
            ResourceManager.getInstance.effect_fever_coin2_on = true;
            ResourceManager.getInstance.effect_fever_coin3_on = true;

            // Searches the whole scene for active ColorWave objects and destroys each one once the
            // boss is gone.
            ColorWave[] waves = FindObjectsOfType<ColorWave>();

            for(int i=0; i<waves.Length; i++)
            {
                Destroy(waves[i].gameObject);
            }
        }
    }

    /*******************************
    * 인게임 실행 로직 
    ******************************/
    /// <summary>
    /// 인게임 재시도
    /// </summary>
    private void Retry()
    {
        // Pause sets timeScale to 0, so it is put back to 1 first; otherwise the restarted stage
        // would stay frozen.
        Time.timeScale = 1.0f;

        // Stops every coroutine on this GameMaster, including the combo counter and any running
        // effects, before the stage state is rebuilt.
        StopAllCoroutines();
       
        ResetMissionStepUI();
        UIManager.getInstance.Init();
        // The stage is reloaded with its current stage and step numbers, so a retry repeats the
        // same step.
        PlayerInfoManager.getInstance.InitStageInfo(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);
        isTuturialMission = false;

        UIManager.getInstance.SetActiveForceButton(true);

        // These stage and step pairs restart in their tutorial and return early, so StartProcess
        // is not also started; the UFO and drop stages show their help beside StartProcess.
        switch (PlayerInfoManager.getInstance.StageNum)
        {
            case 1:
                switch (PlayerInfoManager.getInstance.StepNum)
                {
                    case 1:
                        StartCoroutine(TutorialProcess());
                        return;
                }
                break;
            case 2:
                switch (PlayerInfoManager.getInstance.StepNum)
                {
                    case 7:
                        StartCoroutine(SetTutorialItemPlay());
                        return;
                }
                break;
            case 3:
                switch (PlayerInfoManager.getInstance.StepNum)
                {
                    case 4:
                        StartCoroutine(StartIceMessExtendMission());
                        return;
                }
                break;
            case 7:
                switch (PlayerInfoManager.getInstance.StepNum)
                {
                    case 1:
                        StartCoroutine(SetTutorialUFOPlay());
                        break;
                }
                break;
            case 11:
                switch (PlayerInfoManager.getInstance.StepNum)
                {
                    case 1:
                        StartCoroutine(StartRewardSeedMission());
                        break;
                }
                break;
        }

        StartCoroutine(StartProcess());
    }

    /// <summary>
    /// 인게임 이어하기 시간연장
    /// </summary>
    public void Continue()
    {
        Time.timeScale = 1.0f;

        // Builds the analytics key from the stage and step, so stage 3 step 5 gives "3CH5CO"; the
        // same key fills every event field.
        string key = string.Format("{0}CH{1}CO", PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);
        AnalyticsManager.getInstance.googleAnalytics.LogEvent(key, key, key, 1);
        AnalyticsManager.getInstance.googleAnalytics.LogScreen(key);

        // GameSetIn is passed true here, unlike a fresh start, and the reward popup is hidden
        // after it has been started.
        StartCoroutine(GameSetIn(true));
        PlayerInfoManager.getInstance.HideRewardStepPopup();
    }

    void NextMission()
    {
        // The mission counter goes up before any limit reset, so the next ResetTurn or ResetTimer
        // reads the new missionStep's limit.
        missionStep++;

        // The carried-over time and turns are kept at least 1, so the next mission does not begin
        // with its limit already spent.
        if (leftTime <= 0)
        {
            leftTime = 1;
        }

        if (leftTurn <= 0)
        {
            leftTurn = 1;
        }

        Time.timeScale = 1.0f;

        StopAllCoroutines();


        UnMarkAll();
       
        UIManager.getInstance.Init();
        isTuturialMission = false;

        UIManager.getInstance.SetActiveForceButton(true);

        // Unlike Retry, every tutorial case here returns, so no tutorial step also starts
        // StartProcess.
        switch (PlayerInfoManager.getInstance.StageNum)
        {
            case 1:
                switch (PlayerInfoManager.getInstance.StepNum)
                {
                    case 1:
                        StartCoroutine(PlayTutorial1());
                        return;
                }
                break;
            case 2:
                switch (PlayerInfoManager.getInstance.StepNum)
                {
                    case 7:
                        StartCoroutine(PlayTutorial12());
                        return;
                }
                break;
            case 3:
                switch (PlayerInfoManager.getInstance.StepNum)
                {
                    case 4:
                        StartCoroutine(PlayTutorial4());
                        return;
                }
                break;
            case 7:
                switch (PlayerInfoManager.getInstance.StepNum)
                {
                    case 1:
                        StartCoroutine(PlayTutorial16());
                        return;
                }
                break;
            case 11:
                switch (PlayerInfoManager.getInstance.StepNum)
                {
                    case 1:
                        StartCoroutine(PlayTutorial3());
                        return;
                }
                break;
        }

        StartCoroutine(StartProcess());
    }


    /// <summary>
    /// Waits one second of scaled time and does nothing more.
    /// </summary>
    IEnumerator PlayNextMission()
    {
        yield return new WaitForSeconds(1);
    }



    /// <summary>
    /// 인게임 타이머 게임 BGM 재생
    /// </summary>
    public void PlayGameMusic()
    {
        // A time-limited stage with a combo goal starts neither track and leaves the current music
        // playing; any limit type other than Time gets the turn track.
        if (limitType == DataMaster.LimitType.Time)
        {
            if(goalTypes.Contains(DataMaster.GoalType.Combo) == false)
            {
                AudioManager.getInstance.PlayMainBgmTime();
            }
            
        }
        else
        {
            AudioManager.getInstance.PlayMainBgmTurn();
        }
    }

    /// <summary>
    /// 인게임 리미터 리셋
    /// </summary>
    private void ResetGameLimiter()
    {
        // Only the Time and Turn limit types are reset; any other limit type is left as it is.
        if (limitType == DataMaster.LimitType.Time)
        {
            ResetTimer();
        }
        else if (limitType == DataMaster.LimitType.Turn)
        {
            ResetTurn();
        }
    }

    /// <summary>
    /// 인게임 유효턴 리셋
    /// </summary>
    private void ResetTurn()
    {
        // Sets both the current and the maximum turns to the database limit for this stage, step
        // and missionStep, so it must run after missionStep is updated.
        leftTurn = leftTurnMax = DBManager.getInstance.GetLimitValue(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
        UIManager.getInstance.DrawLeftTurn(leftTurn);
    }

    /// <summary>
    /// 인게임 타이머 리셋
    /// </summary>
    private void ResetTimer()
    {
        // Same as ResetTurn, but for the time limit.
        leftTime = leftTimeMax = DBManager.getInstance.GetLimitValue(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
        UIManager.getInstance.DrawTimeCount(leftTime);
    }

    /// <summary>
    /// 시작 준비를 시작
    /// </summary>
    private void GameSetReady()
    {
        StartCoroutine(GameOutReady());
    }

    /// <summary>
    /// 게임오버
    /// </summary>
    private void GameOver()
    {
        StartCoroutine(GameOverProcess());
    }

    /*******************************
    * 인게임 완료 로직 
    ******************************/
    /// <summary>
    /// 모든 미션 완료
    /// </summary>
    private void GameClear()
    {
        // Gameplay is switched off and popups and effects are cleared before the result is shown,
        // so no leftover effect stays on screen over the clear UI.
        isGameMode = false;

        UIManager.getInstance.ClearAllScoreUI();
        UIManager.getInstance.ClearAllReleaseEffect();

        ClearAllDestroyEffect();
        ClearAllBombEffect();

       

        // Stage numbers from 98 up are rank games: they only show the delayed rank result and skip
        // achievements, coins and the stage-clear UI. The analytics and save at the end still run
        // for them.
        if (PlayerInfoManager.getInstance.StageNum >= 98)
        {
            StartCoroutine(PlayRankGameResultEffect());
        }
        else
        {
            // A clear of each of the listed stage and step pairs unlocks one fixed achievement.
            switch (PlayerInfoManager.getInstance.StageNum)
            {
                case 1:
                    switch (PlayerInfoManager.getInstance.StepNum)
                    {
                        case 4:
                            GPGManager.getInstance.OnUnlockAchievement(1);
                            break;
                    }
                    break;
                case 5:
                    switch (PlayerInfoManager.getInstance.StepNum)
                    {
                        case 11:
                            GPGManager.getInstance.OnUnlockAchievement(2);
                            break;
                    }
                    break;
                case 10:
                    switch (PlayerInfoManager.getInstance.StepNum)
                    {
                        case 10:
                            GPGManager.getInstance.OnUnlockAchievement(3);
                            break;
                    }
                    break;
                case 15:
                    switch (PlayerInfoManager.getInstance.StepNum)
                    {
                        case 10:
                            GPGManager.getInstance.OnUnlockAchievement(4);
                            break;
                    }
                    break;
                case 20:
                    switch (PlayerInfoManager.getInstance.StepNum)
                    {
                        case 10:
                            GPGManager.getInstance.OnUnlockAchievement(5);
                            break;
                    }
                    break;
            }

            int TotalRescueStar = PlayerPrefs.GetInt("TotalRescueStar", 0);

            // A stored negative total skips both the update and the achievements.
            if (TotalRescueStar >= 0)
            {
                TotalRescueStar += rescueStarCount;
                PlayerPrefs.SetInt("TotalRescueStar", TotalRescueStar);

                // Only the highest reached tier is unlocked on each clear: a new total of 600
                // unlocks 7 alone, not 6 as well.
                if(TotalRescueStar >= 50000)
                {
                    GPGManager.getInstance.OnUnlockAchievement(17);
                }
                else if (TotalRescueStar >= 10000)
                {
                    GPGManager.getInstance.OnUnlockAchievement(10);
                }
                else if (TotalRescueStar >= 5000)
                {
                    GPGManager.getInstance.OnUnlockAchievement(9);
                }
                else if (TotalRescueStar >= 1000)
                {
                    GPGManager.getInstance.OnUnlockAchievement(8);
                }
                else if (TotalRescueStar >= 500)
                {
                    GPGManager.getInstance.OnUnlockAchievement(7);
                }
                else if (TotalRescueStar >= 100)
                {
                    GPGManager.getInstance.OnUnlockAchievement(6);
                }
            }

            int curStage = PlayerInfoManager.getInstance.StageNum;

            // The best stage is saved and sent to the leaderboard only when it beats the stored
            // value; an equal or lower stage changes nothing.
            if (curStage > PlayerInfoManager.getInstance.RankMaxStage)
            {
                PlayerPrefs.SetInt("RankStageMax", curStage);
                PlayerInfoManager.getInstance.SetRankMaxStage(curStage);
                GPGManager.getInstance.AddScoreToLeaderBoardRankStage(curStage);
            }

            UIManager.getInstance.SetActiveAllBlackFrame(true);


            // Coins are given only for a first-time clear; a replay gives 0.
            if (isNewStageClear)
            {
                // Each band adds to its base by how far the count is past the band's start; above
                // 85 the reward is a flat 50.
                if (feverCount > 85)
                {
                    getCoin = 50;
                }
                else if (feverCount > 75)
                {
                    getCoin = 40 + (feverCount - 75);
                }
                else if (feverCount > 70)
                {
                    getCoin = 30 + (feverCount - 70);
                }
                else if (feverCount > 65)
                {
                    getCoin = 20 + (feverCount - 65);
                }
                else if (feverCount > 50)
                {
                    // For example, feverCount 60 gives 10 + ToInt32(3.3) = 13. At the lower bands,
                    // feverCount 15 gives 4 + ToInt32(0.3) = 4, while 16 jumps to 7 + 0 = 7.
                    getCoin = 10 + System.Convert.ToInt32((feverCount - 50) * 0.33f);
                }
                else if (feverCount > 15)
                {
                    getCoin = 7 + System.Convert.ToInt32((feverCount - 15) * 0.1f);
                }
                else if (feverCount > 10)
                {
                    getCoin = 4 + System.Convert.ToInt32((feverCount - 10) * 0.06f);
                }
                else if (feverCount > 0)
                {
                    // For example, feverCount 5 gives 2 + ToInt32(0.2) = 2; every count from 1 to
                    // 10 stays at 2.
                    getCoin = 2 + System.Convert.ToInt32(feverCount * 0.04f);
                }
                else
                {
                    getCoin = 0;
                }
            }
            else
            {
                getCoin = 0;
            }


            GetCoin(getCoin);

            AdManager.getInstance.LoadBannerAD();

            // The stars for this run come from scoreMax, and the star count stored earlier is read
            // from the "Stage_{key}_Star" preference, so the clear UI gets both.
            UIManager.getInstance.ShowStageClearUI(PlayerInfoManager.getInstance.Score, getCoin, PlayerInfoManager.getInstance.GetStarNum(scoreMax), PlayerPrefs.GetInt(string.Format("Stage_{0}_Star", PlayerInfoManager.getInstance.GetStageKey()), 0), PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);
            PlayerInfoManager.getInstance.ShowHeartUI();

            if (isNewStageClear)
            {
                MenuManager.getInstance.ShowReviewPopup();
            }

            objMissionClearEffect.SetActive(true);
            AudioManager.getInstance.PlayWinBgm();
            PlayerPrefs.Save();
        }

        // This event is logged only for stage 1, on either the normal or the rank path.
        if (PlayerInfoManager.getInstance.StageNum == 1)
        {
            string missionClearKey = string.Format("{0}_{1}missionclear", PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);
            AnalyticsManager.getInstance.googleAnalytics.LogEvent(missionClearKey, missionClearKey, missionClearKey, 1);
            AnalyticsManager.getInstance.googleAnalytics.LogScreen(missionClearKey);            
        }

        // Runs on every clear, rank games included, after all the state above has been updated.
        SaveGameData();
    }

    /// <summary>
    /// Records a new best for each rank mode only when it beats the stored best by a strict
    /// greater-than. Each mode writes PlayerPrefs, PlayerInfoManager and GameProgress under stage
    /// 99 with its own step number: Turn 1, Time 2, Survive 3, Combo 4, Over 5. It also posts to
    /// that mode's leaderboard.
    /// </summary>
    private void SaveLocalRankGameData()
    {
        switch (rankGameType)
        {
            case DataMaster.RankGameType.Turn:
                if (PlayerInfoManager.getInstance.Score > PlayerInfoManager.getInstance.RankGameTurnMaxScore)
                {
                    PlayerPrefs.SetInt("RankTurnMaxScore", PlayerInfoManager.getInstance.Score);
                    PlayerInfoManager.getInstance.SetRankTurnMaxScore(PlayerInfoManager.getInstance.Score);
                    GameProgress.getInstance.InputData(GameProgress.getInstance.GetStageKey(99, 1), PlayerInfoManager.getInstance.Score);
                    GPGManager.getInstance.AddScoreToLeaderBoardRankTurn(PlayerInfoManager.getInstance.Score);
                }

                // This achievement depends only on the score and not on a new best, so any run of
                // 5000 or more unlocks it.
                if (PlayerInfoManager.getInstance.Score >= 5000)
                {
                    GPGManager.getInstance.OnUnlockAchievement(14);
                }
                break;
            case DataMaster.RankGameType.Time:
                if (PlayerInfoManager.getInstance.Score > PlayerInfoManager.getInstance.RankGameTimeMaxScore)
                {
                    PlayerPrefs.SetInt("RankTimeMaxScore", PlayerInfoManager.getInstance.Score);
                    PlayerInfoManager.getInstance.SetRankTimeMaxScore(PlayerInfoManager.getInstance.Score);
                    GameProgress.getInstance.InputData(GameProgress.getInstance.GetStageKey(99, 2), PlayerInfoManager.getInstance.Score);
                    GPGManager.getInstance.AddScoreToLeaderBoardRankTime(PlayerInfoManager.getInstance.Score);
                }

                if (PlayerInfoManager.getInstance.Score >= 5000)
                {
                    GPGManager.getInstance.OnUnlockAchievement(15);
                }
                break;
            case DataMaster.RankGameType.Survive:
                // Survive compares the level reached for its best, but its achievement below still
                // checks the score.
                if (PlayerInfoManager.getInstance.RankGameSurviveLevel > PlayerInfoManager.getInstance.RankGameSurvivalMaxLevel)
                {
                    PlayerPrefs.SetInt("RankSurviveMaxLevel", PlayerInfoManager.getInstance.RankGameSurviveLevel);
                    PlayerInfoManager.getInstance.SetRankSurviveLevelMax(PlayerInfoManager.getInstance.RankGameSurviveLevel);
                    GameProgress.getInstance.InputData(GameProgress.getInstance.GetStageKey(99, 3), PlayerInfoManager.getInstance.RankGameSurviveLevel);
                    GPGManager.getInstance.AddLevelToLeaderBoardRankLevel(PlayerInfoManager.getInstance.RankGameSurviveLevel);
                }

                if (PlayerInfoManager.getInstance.Score >= 5000)
                {
                    GPGManager.getInstance.OnUnlockAchievement(16);
                }
                break;
            // Over and Combo only record bests; neither unlocks an achievement.
            case DataMaster.RankGameType.Over:
                if (PlayerInfoManager.getInstance.Score > PlayerInfoManager.getInstance.RankGameOverMaxScore)
                {
                    PlayerPrefs.SetInt("RankOverMaxScore", PlayerInfoManager.getInstance.Score);
                    PlayerInfoManager.getInstance.SetRankOverMaxScore(PlayerInfoManager.getInstance.Score);
                    GameProgress.getInstance.InputData(GameProgress.getInstance.GetStageKey(99, 5), PlayerInfoManager.getInstance.Score);
                    GPGManager.getInstance.AddLevelToLeaderBoardRankLink(PlayerInfoManager.getInstance.Score);
                }
                break;
            case DataMaster.RankGameType.Combo:
                if (PlayerInfoManager.getInstance.Score > PlayerInfoManager.getInstance.RankGameComboMaxScore)
                {
                    PlayerPrefs.SetInt("RankComboMaxScore", PlayerInfoManager.getInstance.Score);
                    PlayerInfoManager.getInstance.SetRankComboMaxScore(PlayerInfoManager.getInstance.Score);
                    GameProgress.getInstance.InputData(GameProgress.getInstance.GetStageKey(99, 4), PlayerInfoManager.getInstance.Score);
                    GPGManager.getInstance.AddLevelToLeaderBoardRankCombo(PlayerInfoManager.getInstance.Score);
                }
                break;
        }

        PlayerPrefs.Save();
    }

    IEnumerator PlayRankGameResultEffect()
    {
        // WaitForSeconds runs on scaled time, so this delay does not advance while timeScale is 0.
        yield return new WaitForSeconds(1f);

        StartCoroutine(RankGameClearProcess());
    }

    private void FinishRankGame()
    {
        StartCoroutine(RankGameClearDoProcess());
    }

    private void StageClear()
    {
        StartCoroutine(StageClearProcess());
    }

    /*******************************
    * 인게임 아이템사용 로직 
    ******************************/
    /// <summary>
    /// 아이템 사용 취소
    /// </summary>
    private void CancelUseItem()
    {
        // ItemType.End means no item is selected, so there is nothing to cancel and the button
        // effect is left alone.
        if (itemType == DataMaster.ItemType.End)
        {
            return;
        }

        isUseItemMode = false;
        UIManager.getInstance.SetItemButtonEffect((int)itemType, false);
        itemType = DataMaster.ItemType.End;
    }


    /*******************************
    * 인게임 스테이지 완료후 로직 
    ******************************/
    /// <summary>
    /// 다음 스테이지 정보를 UI에 표시
    /// </summary>
    IEnumerator PlayOpenNextStageInfo()
    {
        // Waits until NextStageProcess has finished before it reports loading progress.
        yield return StartCoroutine(NextStageProcess());

        GPGManager.getInstance.ProgressLoading(10);

        yield return null;
    }

    /*******************************
    * 로직 헬퍼 함수 
    ******************************/
    /// <summary>
    /// 턴 제한 딜레이 실행
    /// </summary>
    private void StartTurnDelay()
    {
        // isWaitTurnDelay stays true for one second of scaled time and is then cleared by
        // PlayTurnDelayCounter.
        isWaitTurnDelay = true;
        StartCoroutine(PlayTurnDelayCounter());
    }

    /// <summary>
    /// 턴 제한 딜레이 연출
    /// </summary>
    IEnumerator PlayTurnDelayCounter()
    {
        yield return new WaitForSeconds(1f);

        isWaitTurnDelay = false;
    }

    public void StartNextStage()
    {
        StartGame();
    }

    private void Pause()
    {
        // Sets timeScale to 0 and isPlayable to false together; the tutorial frame is hidden so it
        // does not show over the pause UI.
        SetGameTimePass(false);

        if(isTuturialMission)
        {
            UIManager.getInstance.SetActiveTutorialFrame(false);
        }

        UIManager.getInstance.ShowGamePauseUI();
    }

    private void Resume()
    {
        SetGameTimePass(true);
        if (isTuturialMission)
        {
            UIManager.getInstance.SetActiveTutorialFrame(true);
        }
        UIManager.getInstance.HideGamePauseUI();
    }

    /// <summary>
    /// Tears down the whole stage: time is put back to normal, every coroutine is stopped, then
    /// popups, balls, walls, seeds and effects are cleared. The UI manager is destroyed and the
    /// music is stopped last.
    /// </summary>
    public void EndStage()
    {
        Time.timeScale = 1.0f;

        PlayerInfoManager.getInstance.IsGaming = false;
        PlayerInfoManager.getInstance.IsBackKeyBlock = true;

        StopAllCoroutines();

       

        UIManager.getInstance.ClearAllScoreUI();
        UIManager.getInstance.ClearAllReleaseEffect();

        ClearAllBall();
        ClearAllWall();

        ClearAllSeed();

        ClearAllDestroyEffect();
        ClearAllBombEffect();
        UIManager.getInstance.DestroyManager();

        AudioManager.getInstance.StopBgm();
    }

    public void ClearAllDestroyEffect()
    {
        while(destroyEffectList.Count > 0)
        {
            // Every entry is popped, so the stack always ends empty. Only effects that are still
            // active are told to destroy themselves; inactive ones are only removed from the
            // stack.
            BallDestroyEffect effect = destroyEffectList.Pop().GetComponent<BallDestroyEffect>();

            if(effect && effect.gameObject.activeSelf)
            {
                effect.DestroyEffect();
            }
        }

        while (rockHitEffectList.Count > 0)
        {
            GameObject effect = rockHitEffectList.Pop();

            // Active rock-hit effects go back to their pool; inactive ones are dropped from the
            // stack without being pushed.
            if (effect && effect.gameObject.activeSelf)
            {
                rockHitEffectPool.Push(effect);
            }
        }
    }

    /// <summary>
    /// Drains the three active stacks filled by Bomb. Each effect that is still active goes back to
    /// the pool for its size, and every stack ends empty.
    /// </summary>
    public void ClearAllBombEffect()
    {
        GameObject effect;

        while(bombSEffectList.Count > 0)
        {
            effect = bombSEffectList.Pop();

            if(effect && effect.activeSelf)
            {
                bombSPool.Push(effect);
            }
        }

        while (bombMEffectList.Count > 0)
        {
            effect = bombMEffectList.Pop();

            if (effect && effect.activeSelf)
            {
                bombMPool.Push(effect);
            }
        }

        while (bombLEffectList.Count > 0)
        {
            effect = bombLEffectList.Pop();

            if (effect && effect.activeSelf)
            {
                bombLPool.Push(effect);
            }
        }
    }


    public void ReturnBall(Ball ball)
    {
        if (!ball) return;
        // The ball leaves the live list before its GameObject is pushed back to the pool, so a
        // pooled ball is no longer in ballList.
        ballList.Remove(ball);
        ballPool.Push(ball.gameObject);
    }

    public void OnColEnterDropBall(Ball ball)
    {
        if (!ball || (ball && ball.IsDead)) return;

        // A drop ball that touches ground with Hp below 2 is planted. A sturdier ball is only
        // tracked in seedDropList while it stays in contact, and OnColExitDropBall removes it
        // again.
        if (ball.Hp < 2)
        {
            if (seedBallList.Contains(ball))
            {
                seedBallList.Remove(ball);
            }

            KillBall(ball);
            AudioManager.getInstance.PlaySeedSE();

            // The planted sprite is placed 0.3 units below the ball and kept in seedList, so
            // ClearAllSeed can destroy it when the stage ends.
            GameObject flower = Instantiate(objFlower, ball.transform.position - Vector3.up * 0.3f, Quaternion.identity);
            SpriteRenderer flowerSprite = flower.GetComponent<SpriteRenderer>();
            if (flowerSprite)
            {
                // DropTypeIndex 2 picks a fruit sprite and 1 a flower sprite, both chosen by
                // SeedIndex; any other value uses the single seed sprite.
                if (ball.DropTypeIndex == 2)
                {
                    flowerSprite.sprite = ResourceManager.getInstance.fruitsGroundSprites[ball.SeedIndex];
                }
                else if (ball.DropTypeIndex == 1)
                {
                    flowerSprite.sprite = ResourceManager.getInstance.flowerGroundSprites[ball.SeedIndex];
                }
                else
                {
                    flowerSprite.sprite = ResourceManager.getInstance.seedGroundSprite;
                }
            }
            seedList.Add(flower);

            AddScore(200);
            UIManager.getInstance.ShowScoreUpUI(ball.transform.position, 200);
            DestroyBall(ball, false);
            UIManager.getInstance.ShowReleaseEffect(ball.BallType, ball.transform.position, null, DataMaster.BombType.End, ball.SpriteBall);
            ChangeDropGoalCount(1);
            CheckCompleteDropGoal();

            // While any drop goal is left, each planted ball spawns the next drop ball.
            if (dropGoalCountAll > 0)
            {
                CreateDropBall();
            }
        }
        else
        {
            if (!seedDropList.Contains(ball))
            {
                seedDropList.Add(ball);
            }
        }
    }

    public void OnColExitDropBall(Ball ball)
    {
        if (!ball || (ball && ball.IsDead)) return;

        if (seedDropList.Contains(ball))
        {
            seedDropList.Remove(ball);
        }
    }

    private void ResetFindMatchWaitTime()
    {
        autoFindTime = 2;
    }

    /// <summary>
    /// Pauses or resumes both the physics and frame time (timeScale) and the game logic flag
    /// (isPlayable) in one call, so the two never disagree.
    /// </summary>
    public void SetGameTimePass(bool isOn)
    {
        Time.timeScale = isOn ? 1.0f : 0.0f;
        isPlayable = isOn;
        
    }
}
