/*
 * Holds the scripted tutorial coroutines of GameMaster: three mission openers (bomb, ice mess,
 * extended ice mess) and four short overlay prompts. Each one sets the shared tutorialStep to a
 * starting value, shows a tutorial overlay through UIManager, then polls every 0.1 s until
 * tutorialStep passes a threshold. These coroutines never raise tutorialStep themselves, so each
 * wait ends only when other code raises it. The mission openers lock the force and item buttons,
 * start ball creation, music and counters, and keep isTuturialMission true until their touch steps
 * are done. They then show the mission info and start UI and re-enable item buttons from the
 * player's unlock flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameMaster : MonoBehaviour
{
    /// <summary>
    /// Bomb tutorial: after setup it turns two existing balls into an M and an L bomb, points the
    /// hand at a live bomb until tutorialStep reaches 5, then again until it reaches 6, and then
    /// hands over to the normal mission start.
    /// </summary>
    private IEnumerator StartBombMission()
    {
        //세팅
        Init();
        SetBallTypePercent();
        // One WaitForSeconds instance is reused by every polling loop below, so each 0.1 s tick
        // does not allocate a new yield object.
        WaitForSeconds time = new WaitForSeconds(0.1f);

        // The force and item buttons stay locked during the tutorial so the only input that counts
        // is the touch the tutorial asks for; the mission's start unlocks them again.
        UIManager.getInstance.SetActiveForceButton(false);
        for (int i = 0; i < (int)DataMaster.ItemType.End; i++)
        {
            UIManager.getInstance.SetItemButton(i, false);
        }

        //튜토리얼 전제 조건
        isTuturialMission = true; //튜토리얼 모드로 설정
        // Starting at 4 means two raises of tutorialStep end the tutorial: the first wait ends at
        // 5, the second at 6.
        tutorialStep = 4;

        yield return new WaitForSeconds(0.5f);

        // Started rather than yielded, so balls keep being created while this coroutine waits the
        // 2 seconds before placing bombs.
        StartCoroutine(CreateStageMissionBall()); //튜토리얼용 볼 생성
        PlayGameMusic();
        isPlayable = true;
        isGameMode = true;
        StartCoroutine(CheckAutoPlay()); //시간 카운팅 시작
        StartCoroutine(DrawCounter());

        yield return new WaitForSeconds(2f);

        //생성된 볼 중 일부를 폭탄으로 변경
        int ballIndex = 21;
        // The bombs are placed by list index, so each is made only when CreateStageMissionBall has
        // added enough balls in the 2 seconds before. If fewer exist, one or both bombs are
        // skipped, and the search below may find no target.
        if (ballList.Count > ballIndex)
            CreateBomb(ballList[ballIndex], DataMaster.BombType.BombM);
        if (ballList.Count > ballIndex + 1)
            CreateBomb(ballList[ballIndex + 1], DataMaster.BombType.BombL);

        yield return new WaitForSeconds(0.5f);

        UIManager.getInstance.ShowTutoObject(3);
        Ball targetball = null;
        // The target is the first live bomb in list order; if none exists, targetball stays null,
        // the hand is not moved, and the loop still waits for the step.
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetball = ballList[i];
                break;
            }

        }

        //첫번째 폭탄을 터치할 때 까지
        while (tutorialStep < 5)
        {
            // The hand is re-placed on every tick, 150 UI units above the ball's converted screen
            // position, so it follows a moving ball; the Unity object test is false for null and
            // for destroyed balls.
            if (targetball)
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetball.transform.position) + Vector2.up * 150f);

            yield return time;
        }

        // Searched again after the first step, and dead bombs are skipped, so the hand moves to
        // the remaining bomb; if the first bomb is still alive, it is picked again.
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetball = ballList[i];
                break;
            }

        }

        //두번째 폭탄을 터치할 때 까지
        while (tutorialStep < 6)
        {
            if (targetball)
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetball.transform.position) + Vector2.up * 150f);

            yield return time;
        }

        // The overlay is hidden and tutorial mode cleared before the mission info shows, so the
        // info and start UI come after the guided touches.
        UIManager.getInstance.HideTutoObject();
        isTuturialMission = false;

        yield return new WaitForSeconds(0.5f);

        UIManager.getInstance.ShowMissionPlayInfo(missionStep);

        yield return new WaitForSeconds(0.5f); //딜레이

        //게임 시작.
        UIManager.getInstance.ShowStartUI();
        // The earlier loop disabled every index below ItemType.End, but only indices 0 to 3 are
        // restored here from Item1Unlock to Item4Unlock, so any higher index stays disabled.
        UIManager.getInstance.SetActiveForceButton(true);
        //아이템 해금유무에 따라 버튼 활성화
        UIManager.getInstance.SetItemButton(0, PlayerInfoManager.getInstance.Item1Unlock);
        UIManager.getInstance.SetItemButton(1, PlayerInfoManager.getInstance.Item2Unlock);
        UIManager.getInstance.SetItemButton(2, PlayerInfoManager.getInstance.Item3Unlock);
        UIManager.getInstance.SetItemButton(3, PlayerInfoManager.getInstance.Item4Unlock);
    }

    /// <summary>
    /// Ice mess tutorial: adds one turn, changes the jump UI, and dims the screen with only the
    /// force button in front, then waits one step (7 to 8). After the mission start it plays a
    /// short reveal of the all-clear block when not every star goal is cleared.
    /// </summary>
    private IEnumerator StartIceMessMission()
    {
        //세팅
        Init();
        SetBallTypePercent();
        WaitForSeconds time = new WaitForSeconds(0.1f);

        UIManager.getInstance.SetActiveForceButton(false);
        for (int i = 0; i < (int)DataMaster.ItemType.End; i++)
        {
            UIManager.getInstance.SetItemButton(i, false);
        }

        //튜토리얼 전제 조건
        isTuturialMission = true; //튜토리얼 모드로 설정
        tutorialStep = 7; //골드볼 터치하면 3다음단계가 시작 되도록 7로 설정

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(CreateStageMissionBall()); //튜토리얼용 볼 생성
        PlayGameMusic();
        isPlayable = true;
        isGameMode = true;
        StartCoroutine(CheckAutoPlay()); //시간 카운팅 시작
        StartCoroutine(DrawCounter());

        yield return new WaitForSeconds(2f);

        leftTurn++;
        UIManager.getInstance.DrawLeftTurn(leftTurn); //남은 턴 증가

        UIManager.getInstance.SetJumpButtonUI(PlayerInfoManager.getInstance.StageNum); //점핑 UI변경

        //강판버튼을 검은화면보다 앞으로 빼기
        UIManager.getInstance.SetActiveBlackFrame(true);
        // Order matters: the black frame is shown first, then the force button is moved in front
        // of it and enabled. The restore below reverses the depth before hiding the frame.
        UIManager.getInstance.MoveFrontDepthForceButton();
        UIManager.getInstance.ShowTutoObject(5);
        // Unlike the bomb mission, the force button is enabled during the tutorial, because this
        // step is the one the overlay points at.
        UIManager.getInstance.SetActiveForceButton(true);

        //골드볼 터치해서 강판 버튼을 클릭할때 까지
        while (tutorialStep < 8)
        {
            //튜토리얼 터치 안내
            yield return time;
        }

        //강판버튼 위치 복구
        UIManager.getInstance.MoveDefaultDepthForceButton();
        UIManager.getInstance.SetActiveBlackFrame(false);
        UIManager.getInstance.HideTutoObject();

        //레코딩을 위해 딜레이
        yield return new WaitForSeconds(1f);
        // Tutorial mode stays on through the 1 second delay after the step reaches 8 and is
        // cleared just before the mission info appears.
        isTuturialMission = false;
        UIManager.getInstance.ShowMissionPlayInfo(missionStep);
        
        yield return new WaitForSeconds(2.5f); //딜레이

        //게임 시작.
        UIManager.getInstance.ShowStartUI();
        UIManager.getInstance.SetActiveForceButton(true);
        //아이템 해금유무에 따라 버튼 활성화
        UIManager.getInstance.SetItemButton(0, PlayerInfoManager.getInstance.Item1Unlock);
        UIManager.getInstance.SetItemButton(1, PlayerInfoManager.getInstance.Item2Unlock);
        UIManager.getInstance.SetItemButton(2, PlayerInfoManager.getInstance.Item3Unlock);
        UIManager.getInstance.SetItemButton(3, PlayerInfoManager.getInstance.Item4Unlock);

        // The block is shown with its top part hidden, a sound plays, and the top part appears 0.5
        // s later. Nothing happens when isClearAllStarGoal is true.
        if (!isClearAllStarGoal)
        {
            objAllClearBlockTop.SetActive(false);
            objAllClearBlock.SetActive(true);
            AudioManager.getInstance.PlayColorLightSE();
            yield return new WaitForSeconds(.5f);
            objAllClearBlockTop.SetActive(true);
        }
    }

    /// <summary>
    /// Extended ice mess tutorial: without SetBallTypePercent, it creates 7 tutorial balls and a
    /// boss with 55 hp, waits for step 10 on overlay 6, then runs three rounds of three bombs (S,
    /// then M, then L). Each round points the hand at a live bomb once per step, so nine touches
    /// take tutorialStep from 10 to 19. It ends by hitting the boss and adding score.
    /// </summary>
    private IEnumerator StartIceMessExtendMission()
    {
        //세팅
        Init();
        isEnableRebornBall = false;
        WaitForSeconds time = new WaitForSeconds(0.1f);

        UIManager.getInstance.SetActiveForceButton(false);
        for (int i = 0; i < (int)DataMaster.ItemType.End; i++)
        {
            UIManager.getInstance.SetItemButton(i, false);
        }

        //튜토리얼 전제 조건
        isTuturialMission = true; //튜토리얼 모드로 설정
        tutorialStep = 9; //폭탄 튜토리얼 시작 단계

        yield return new WaitForSeconds(0.5f);

        // Started rather than yielded, so the boss is created 0.5 s later while the tutorial balls
        // may still be appearing.
        StartCoroutine(CreateTutorialBalls(7)); //튜토리얼용 볼 생성

        yield return new WaitForSeconds(0.5f);

        // The boss is added to ballList, so the bomb searches below walk over it too; only entries
        // of type Bomb that are not dead can become the target.
        ballList.Add(CreateBossBall());
        // The HP value and its UI are set together so the display starts in step with bossHp.
        bossHp = 55;
        ChangeBossHpUI(bossHp);

        PlayGameMusic();
        isPlayable = true;
        isGameMode = true;
        // Only DrawCounter is started here; CheckAutoPlay, which the other missions start as their
        // time count, is not.
        StartCoroutine(DrawCounter());
        yield return new WaitForSeconds(1.5f);

        UIManager.getInstance.ShowTutoObject(6);

        while (tutorialStep < 10)
        {
            yield return time;
        }

        UIManager.getInstance.HideTutoObject();
        // Each round drops three bombs of one type at world x -0.7, 0 and 0.7 at height 4. The
        // three waits per round match three step raises: 10 to 13 for S, 13 to 16 for M, 16 to 19
        // for L.
        CreateBomb(new Vector2(-0.7f, 4f), DataMaster.BombType.BombS);
        CreateBomb(new Vector2(0f, 4f), DataMaster.BombType.BombS);
        CreateBomb(new Vector2(0.7f, 4f), DataMaster.BombType.BombS);
        yield return new WaitForSeconds(1.5f);

        UIManager.getInstance.ShowTutoObject(7);
        Ball targetball = null;
        // The target is re-chosen before each wait, and dead bombs are skipped, so after each
        // touch the hand moves to the next live bomb of the round.
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetball = ballList[i];
                break;
            }

        }

        //폭탄 S터치하면서 5:6 단계가 될 때 까지
        while (tutorialStep < 11)
        {
            if (targetball)
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetball.transform.position) + Vector2.up * 150f);

            yield return time;
        }

        // Second bomb of the S round, waiting for step 12.
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetball = ballList[i];
                break;
            }

        }
        //폭탄 S터치하면서 6:7 단계가 될 때 까지
        while (tutorialStep < 12)
        {
            if (targetball)
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetball.transform.position) + Vector2.up * 150f);

            yield return time;
        }

        // Third bomb of the S round, waiting for step 13.
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetball = ballList[i];
                break;
            }

        }
        //폭탄 S터치하면서 7:8 단계가 될 때 까지
        while (tutorialStep < 13)
        {
            if (targetball)
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetball.transform.position) + Vector2.up * 150f);

            yield return time;
        }

        UIManager.getInstance.HideTutoObject();
        CreateBomb(new Vector2(-0.7f, 4f), DataMaster.BombType.BombM);
        CreateBomb(new Vector2(0f, 4f), DataMaster.BombType.BombM);
        CreateBomb(new Vector2(0.7f, 4f), DataMaster.BombType.BombM);
        yield return new WaitForSeconds(1.5f);

        // Overlay 7 is shown again for the M round, since it was hidden at 289 before the bombs
        // dropped.
        UIManager.getInstance.ShowTutoObject(7);
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetball = ballList[i];
                break;
            }

        }

        //폭탄 M터치하면서 8:9 단계가 될 때 까지
        while (tutorialStep < 14)
        {
            if (targetball)
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetball.transform.position) + Vector2.up * 150f);

            yield return time;
        }

        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetball = ballList[i];
                break;
            }

        }
        //폭탄 M터치하면서 9:10 단계가 될 때 까지
        while (tutorialStep < 15)
        {
            if (targetball)
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetball.transform.position) + Vector2.up * 150f);

            yield return time;
        }

        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetball = ballList[i];
                break;
            }

        }
        //폭탄 M터치하면서 10:11 단계가 될 때 까지
        while (tutorialStep < 16)
        {
            if (targetball)
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetball.transform.position) + Vector2.up * 150f);

            yield return time;
        }

        UIManager.getInstance.HideTutoObject();
        CreateBomb(new Vector2(-0.7f, 4f), DataMaster.BombType.BombL);
        CreateBomb(new Vector2(0f, 4f), DataMaster.BombType.BombL);
        CreateBomb(new Vector2(0.7f, 4f), DataMaster.BombType.BombL);
        yield return new WaitForSeconds(1.5f);

        // Same again for the L round, whose three waits end at 17, 18 and 19.
        UIManager.getInstance.ShowTutoObject(7);
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetball = ballList[i];
                break;
            }

        }

        //폭탄 L터치하면서 11:12 단계가 될 때 까지
        while (tutorialStep < 17)
        {
            if (targetball)
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetball.transform.position) + Vector2.up * 150f);

            yield return time;
        }

        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetball = ballList[i];
                break;
            }

        }
        //폭탄 L터치하면서 12:13 단계가 될 때 까지
        while (tutorialStep < 18)
        {
            if (targetball)
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetball.transform.position) + Vector2.up * 150f);

            yield return time;
        }

        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetball = ballList[i];
                break;
            }

        }
        //폭탄 L터치하면서 13:14 단계가 될 때 까지
        while (tutorialStep < 19)
        {
            if (targetball)
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetball.transform.position) + Vector2.up * 150f);

            yield return time;
        }

        UIManager.getInstance.HideTutoObject();

        yield return new WaitForSeconds(1f);

        // 999 is far above the 55 hp the boss was given, and it is applied while tutorial mode is
        // still on. The mode is cleared before the 1500 score is added.
        HitBoss(999);
        isTuturialMission = false;
        AddScore(1500);

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Jump button prompt: step 90, 0.59 s delay, overlay 9 with the black frame, and the frame
    /// button shown 2 s later. After tutorialStep reaches 91 it hides the overlay and shows the
    /// start UI. Only this prompt also disables and then restores the item buttons.
    /// </summary>
    public IEnumerator StartShowJumpButton()
    {
        WaitForSeconds time = new WaitForSeconds(0.1f);
        // The following waits end at 91, so exactly one raise of tutorialStep closes this prompt.
        tutorialStep = 90; //클릭 인식을 안받을 적당한수

        yield return new WaitForSeconds(0.59f);

        //튜토리얼 점핑 막아놓은거
        for (int i = 0; i < (int)DataMaster.ItemType.End; i++)
        {
            UIManager.getInstance.SetItemButton(i, false);
        }

        UIManager.getInstance.ShowTutoObject(9);
        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);

        //점핑 버튼 보여지도록 하기
        objTutoFrameButton.SetActive(true);
      
        //점핑 버튼 클릭할때 까지 시간 
        while(tutorialStep < 91)
        {
            yield return time;
        }

        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);

        // 소원빌기로 바꾸기
        UIManager.getInstance.ShowStartUI(limitType == DataMaster.LimitType.Move ? 1 : 0);

        //아이템 해금유무에 따라 버튼 활성화
        UIManager.getInstance.SetItemButton(0, PlayerInfoManager.getInstance.Item1Unlock);
        UIManager.getInstance.SetItemButton(1, PlayerInfoManager.getInstance.Item2Unlock);
        UIManager.getInstance.SetItemButton(2, PlayerInfoManager.getInstance.Item3Unlock);
        UIManager.getInstance.SetItemButton(3, PlayerInfoManager.getInstance.Item4Unlock);
    }

    /// <summary>
    /// Same prompt sequence as the jump button prompt with overlay 10, but it leaves the item
    /// buttons as they are.
    /// </summary>
    public IEnumerator StartShowTutoFrame()
    {
        WaitForSeconds time = new WaitForSeconds(0.1f);
        tutorialStep = 90; //클릭 인식을 안받을 적당한수

        yield return new WaitForSeconds(0.59f);

        UIManager.getInstance.ShowTutoObject(10);
        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);

        //튜토리얼 버튼 보여지도록 하기
        objTutoFrameButton.SetActive(true);

        //버튼 클릭할때 까지 시간 
        while (tutorialStep < 91)
        {
            yield return time;
        }

        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);

        // 소원빌기로 바꾸기
        UIManager.getInstance.ShowStartUI(limitType == DataMaster.LimitType.Move ? 1 : 0);
    }

    /// <summary>
    /// Reward seed prompt: same sequence as the other prompts, with the overlay chosen from
    /// seedTypeNum.
    /// </summary>
    public IEnumerator StartRewardSeedMission()
    {
        WaitForSeconds time = new WaitForSeconds(0.1f);
        tutorialStep = 90; //클릭 인식을 안받을 적당한수

        yield return new WaitForSeconds(0.59f);

        // Overlay index by seed type: seedTypeNum 1 gives 23, 2 gives 24, and any other value
        // keeps 11.
        int targetNumber = 11;
        switch (seedTypeNum)
        {
            case 1:
                targetNumber = 23;
                break;
            case 2:
                targetNumber = 24;
                break;
        }

        UIManager.getInstance.ShowTutoObject(targetNumber);
        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);

        //점핑 버튼 보여지도록 하기
        objTutoFrameButton.SetActive(true);

        //점핑 버튼 클릭할때 까지 시간 
        while (tutorialStep < 91)
        {
            yield return time;
        }

        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);
      
        // 소원빌기로 바꾸기
        UIManager.getInstance.ShowStartUI(limitType == DataMaster.LimitType.Move ? 1 : 0);
    }

    /// <summary>
    /// Session icon prompt: same sequence with overlay 12, and after the start UI it also shows
    /// small tutorial object 3.
    /// </summary>
    public IEnumerator StartSessionIcon()
    {
        WaitForSeconds time = new WaitForSeconds(0.1f);
        tutorialStep = 90; //클릭 인식을 안받을 적당한수

        yield return new WaitForSeconds(0.59f);

        UIManager.getInstance.ShowTutoObject(12);
        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);

        //점핑 버튼 보여지도록 하기
        objTutoFrameButton.SetActive(true);

        //점핑 버튼 클릭할때 까지 시간 
        while (tutorialStep < 91)
        {
            yield return time;
        }

        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);
      
        // 소원빌기로 바꾸기
        UIManager.getInstance.ShowStartUI(limitType == DataMaster.LimitType.Move ? 1 : 0);
        // Shown after the black frame is gone and the start UI is up, so this small object stays
        // visible into normal play.
        UIManager.getInstance.ShowTutoSmallObject(3);
    }
}
