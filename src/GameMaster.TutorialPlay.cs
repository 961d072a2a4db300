/*
 * Scripted tutorial coroutines on GameMaster that show tutorial overlays and either hold the start
 * UI or run a staged practice round. Every routine sets tutorialStep and then polls it every 0.1 s
 * until some other code raises it past a threshold, so each step advances only when something
 * outside these coroutines increments that shared counter. The start routines use steps 90 to 91.
 * SetTutorialItemPlay walks steps 21 to 24, SetTutorialPowerPlay walks 25 to 27 or 28, and
 * SetTutorialUFOOne walks 28 to 33. While a practice round runs, isTuturialMission stays true, and
 * it is cleared near the end of each of those routines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameMaster : MonoBehaviour
{

    #region TUTORIAL
    /// <summary>
    /// Shows tutorial object 1 over a black frame and hides the hand, then waits for tutorialStep
    /// to reach 91 before showing the start UI and leaving small object 0 on screen. It sets
    /// tutorialStep to 90 itself, and only other code can raise it to 91. The routine enables
    /// objTutoFrameButton just before that wait, after a 2 s pause.
    /// </summary>
    public IEnumerator ShowTutoItemBoxStart()
    {
        // One WaitForSeconds instance is reused by every poll below, giving a fixed 0.1 s check
        // interval.
        var delay = new WaitForSeconds(0.1f);

        tutorialStep = 90;

        yield return new WaitForSeconds(0.6f - 0.01f);

        UIManager.getInstance.ShowTutoObject(1);

        UIManager.getInstance.HideTutorialHand();

        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);

        objTutoFrameButton.SetActive(true);
        // Exits once tutorialStep is 91 or more. If nothing ever raises it, the coroutine keeps
        // polling and the start UI is never shown.
        while (tutorialStep < 91)
        {
            yield return delay;
        }

        UIManager.getInstance.HideTutoObject();

        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);

        // Passes 0 for a time-limited stage and 1 for any other limitType. Every start routine in
        // this class uses the same mapping.
        UIManager.getInstance.ShowStartUI(limitType == DataMaster.LimitType.Time ? 0 : 1);

        UIManager.getInstance.ShowTutoSmallObject(0);

        yield break;
    }

    /// <summary>
    /// Same gate as ShowTutoItemBoxStart but with tutorial object 3 and small object 2, and it does
    /// not hide the tutorial hand.
    /// </summary>
    public IEnumerator ShowTutoItemBoxStartStep1()
    {
        var delay = new WaitForSeconds(0.1f);

        tutorialStep = 90;

        yield return new WaitForSeconds(0.6f - 0.01f);

        UIManager.getInstance.ShowTutoObject(3);

        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);

        objTutoFrameButton.SetActive(true);
        while (tutorialStep < 91)
        {
            yield return delay;
        }

        UIManager.getInstance.HideTutoObject();

        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);

        UIManager.getInstance.ShowStartUI(limitType == DataMaster.LimitType.Time ? 0 : 1);

        UIManager.getInstance.ShowTutoSmallObject(2);

        yield break;
    }

    /// <summary>
    /// Same gate as ShowTutoItemBoxStart but with tutorial object 4 and small object 1, and it does
    /// not hide the tutorial hand.
    /// </summary>
    public IEnumerator ShowTutoItemBoxStartStep2()
    {
        var delay = new WaitForSeconds(0.1f);

        tutorialStep = 90;

        yield return new WaitForSeconds(0.6f - 0.01f);

        UIManager.getInstance.ShowTutoObject(4);

        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);

        objTutoFrameButton.SetActive(true);
        while (tutorialStep < 91)
        {
            yield return delay;
        }

        UIManager.getInstance.HideTutoObject();

        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);

        UIManager.getInstance.ShowStartUI(limitType == DataMaster.LimitType.Time ? 0 : 1);

        UIManager.getInstance.ShowTutoSmallObject(1);

        yield break;
    }

    /// <summary>
    /// Same gate with tutorial object 5, hiding the hand a frame after the object appears. It shows
    /// no small object after the start UI.
    /// </summary>
    public IEnumerator ShowTutoItemBoxStartBottomStep1()
    {
        var delay = new WaitForSeconds(0.1f);

        tutorialStep = 90;

        yield return new WaitForSeconds(0.6f - 0.01f);

        UIManager.getInstance.ShowTutoObject(5);

        UIManager.getInstance.SetActiveBlackFrame(true);

        // A zero-second wait still suspends the coroutine, so HideTutorialHand runs in a later
        // frame than ShowTutoObject(5).
        yield return new WaitForSeconds(0);

        UIManager.getInstance.HideTutorialHand();

        yield return new WaitForSeconds(2f);

        objTutoFrameButton.SetActive(true);
        while (tutorialStep < 91)
        {
            yield return delay;
        }

        UIManager.getInstance.HideTutoObject();

        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);

        UIManager.getInstance.ShowStartUI(limitType == DataMaster.LimitType.Time ? 0 : 1);

        yield break;
    }

    /// <summary>
    /// Runs a staged item practice round. It resets the board with Init and locks out reborn balls,
    /// the force button and item buttons. It then starts music, auto-play checking, the counter and
    /// the tutorial balls, and walks the player through steps 22, 23 and 24. Finally it fires one
    /// bomb, clears the game-mode flags, reinitialises the UI and hands control to StartProcess.
    /// </summary>
    public IEnumerator SetTutorialItemPlay()
    {
        Init();

        isEnableRebornBall = false;

        UIManager.getInstance.SetActiveForceButton(false);

        for (int i = 0; i < (int)DataMaster.ItemType.End; i++)
        {
            UIManager.getInstance.SetItemButton(i, false);
        }
        isTuturialMission = true;

        // Starting at 21 means each following wait loop needs exactly one increment from outside
        // to pass.
        tutorialStep = 21;

        // The zero wait defers the rest of the setup to a later frame after Init.
        yield return new WaitForSeconds(0f);

        var delay = new WaitForSeconds(0.1f);

        isPlayable = true;

        isGameMode = true;

        PlayGameMusic();

        StartCoroutine(CheckAutoPlay());

        StartCoroutine(DrawCounter());

        StartCoroutine(CreateItemTutorialBalls(1));

        yield return new WaitForSeconds(1.5f);

        // The Rainbow grant happens only on a new stage clear while Item2Count is 0. A player who
        // already holds one gets nothing here, so this grant never raises the count above 1.
        if (isNewStageClear && PlayerInfoManager.getInstance.Item2Count == 0)
        {
            PlayerInfoManager.getInstance.AddItemCount(DataMaster.ItemType.Rainbow, 1);
        }

        UIManager.getInstance.ShowTutoObject(90);

        for (int i = 0; i < (int)DataMaster.ItemType.End; i++)
        {
            UIManager.getInstance.SetItemButton(1, true);
        }

        ResetItemCountText();

        // The free-item image and focus object 2 appear together, and both are removed once step
        // 22 is reached.
        UIManager.getInstance.SetActiveItemFreeImage(0, true);

        UIManager.getInstance.ShowTutoFocusObject(2);

        while (tutorialStep < 22)
        {
            yield return delay;
        }

        UIManager.getInstance.SetActiveItemFreeImage(0, false);

        UIManager.getInstance.HideTutoFocusObject();

        UIManager.getInstance.HideTutoObject();

        yield return new WaitForSeconds(0.5f);

        UIManager.getInstance.ShowTutoObject(91);
        // Targets the first live blue ball with Hp 0. If none exists, targetBall stays null and the hand
        // is never moved, but the loop still waits for step 23.
        Ball targetBall = null;
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Blue && !ballList[i].IsDead)
            {
                if (ballList[i].Hp == 0)
                {
                    targetBall = ballList[i];
                    break;
                }
            }
        }

        // The hand's position is recomputed on every poll from the ball's world position via
        // ChangeUIVector, plus 150 units up. This keeps it over the ball if the ball moves.
        while (tutorialStep < 23)
        {
            if (targetBall)
            {
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetBall.transform.position) + Vector2.up * 150f);
            }
            yield return delay;
        }

        UIManager.getInstance.HideTutoObject();

        yield return new WaitForSeconds(0.5f);

        UIManager.getInstance.ShowTutoObject(92);

        while (tutorialStep < 24)
        {
            yield return delay;
        }

        UIManager.getInstance.HideTutoObject();

        yield return new WaitForSeconds(0.5f);

        // Only the first bomb in ballList is queued and given a blast area; BombFlowNew then runs on
        // that queue.
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb)
            {
                bombList.Push(ballList[i]);
                SetBombArea(ballList[i]);
                break;
            }
        }

        // BombFlowNew runs as its own coroutine. The 1.5 s wait after it is the only time it gets
        // before the mode flags below are cleared.
        StartCoroutine(BombFlowNew());

        yield return new WaitForSeconds(1.5f);

        // Clearing isPlayable and isGameMode, then calling UIManager.Init, ends the practice round
        // before StartProcess begins the regular flow.
        isTuturialMission = false;

        isPlayable = false;

        isGameMode = false;

        UIManager.getInstance.Init();

        StartCoroutine(StartProcess());

        // Small object 0 appears 2 s after StartProcess has been started, not after it finishes.
        yield return new WaitForSeconds(2f);

        UIManager.getInstance.ShowTutoSmallObject(0);

        yield break;
    }

    /// <summary>
    /// Same start gate as the item-box routines, using tutorial object 14, with no small object
    /// afterwards.
    /// </summary>
    public IEnumerator SetTutorialUFOPlay()
    {
        var delay = new WaitForSeconds(0.1f); 


        tutorialStep = 90;

        yield return new WaitForSeconds(0.6f - 0.01f);

        UIManager.getInstance.ShowTutoObject(14);

        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);

        objTutoFrameButton.SetActive(true);
        while (tutorialStep < 91)
        {
            yield return delay;
        }

        UIManager.getInstance.HideTutoObject();

        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);

        UIManager.getInstance.ShowStartUI(limitType == DataMaster.LimitType.Time ? 0 : 1);

        yield break;
    }

    /// <summary>
    /// Runs a staged UFO practice round. It creates tutorial UFO balls in two waves gated by steps
    /// 29 and 30. It then places one UFO and three bombs and moves the hand to a live bomb for each
    /// of steps 31 to 33. At the end it kills the UFO with 999 damage and adds 1500 score.
    /// </summary>
    public IEnumerator SetTutorialUFOOne()
    {
        Init();

        isEnableRebornBall = false;

        UIManager.getInstance.SetActiveForceButton(false);

        for (int i = 0; i < (int)DataMaster.ItemType.End; i++)
        {
            UIManager.getInstance.SetItemButton(i, false);
        }

        isTuturialMission = true;

        tutorialStep = 28;

        // leftUFO is preset to 3 before any UFO ball is created.
        leftUFO = 3;

        yield return new WaitForSeconds(0.5f);

        var delay = new WaitForSeconds(0.1f);

        StartCoroutine(CreateTutorialUFONBalls(3));

        PlayGameMusic();

        isPlayable = true;

        isGameMode = true;

        StartCoroutine(DrawCounter());

        yield return new WaitForSeconds(1.5f);

        UIManager.getInstance.ShowTutoObject(14);

        while (tutorialStep < 29)
        {
            yield return delay;
        }

        UIManager.getInstance.HideTutoObject();

        yield return new WaitForSeconds(1.5f);

        StartCoroutine(CreateTutorialUFONBalls(4));

        yield return new WaitForSeconds(1.5f);

        UIManager.getInstance.ShowTutoObject(15);

        while (tutorialStep < 30)
        {
            yield return delay;
        }

        UIManager.getInstance.HideTutoObject();

        yield return new WaitForSeconds(1.5f);

        // ufoHpMax is assigned before CreateUFOBall runs, so any read of it during creation sees
        // 9.
        ufoHpMax = 9;

        Ball targetBall = CreateUFOBall(0);

        // The UFO sits at local height 4, in line with the three bombs placed at x = -0.7, 0 and
        // 0.7.
        targetBall.transform.localPosition = new Vector2(0f, 4f);

        yield return new WaitForSeconds(0.5f);

        // Clearing targetBall first means that if no live bomb is found, the hand is not
        // positioned for step 31.
        targetBall = null;
        CreateBomb(new Vector2(-0.7f, 4f), DataMaster.BombType.BombS);
        CreateBomb(new Vector2(0, 4f), DataMaster.BombType.BombM);
        CreateBomb(new Vector2(0.7f, 4f), DataMaster.BombType.BombL);

        yield return new WaitForSeconds(1.5f);

        UIManager.getInstance.ShowTutoObject(16);
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetBall = ballList[i];
                break;
            }
        }

        while (tutorialStep < 31)
        {
            if (targetBall)
            {
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetBall.transform.position) + Vector2.up * 150f);
            }
            yield return delay;
        }

        // The search is repeated before each step so the hand moves to the next live bomb once the
        // previous one is dead. It does not reset targetBall, so if no live bomb remains, the hand
        // keeps following the previous one.
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetBall = ballList[i];
                break;
            }
        }

        while (tutorialStep < 32)
        {
            if (targetBall)
            {
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetBall.transform.position) + Vector2.up * 150f);
            }
            yield return delay;
        }

        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
            {
                targetBall = ballList[i];
                break;
            }
        }

        while (tutorialStep < 33)
        {
            if (targetBall)
            {
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetBall.transform.position) + Vector2.up * 150f);
            }
            yield return delay;
        }

        UIManager.getInstance.HideTutoObject();

        yield return new WaitForSeconds(0.5f);

        targetBall = null;
        for (int i = 0; i < ballList.Count; i++)
        {
            if (ballList[i].BallType == DataMaster.BallType.UFO && !ballList[i].IsDead)
            {
                targetBall = ballList[i];
                break;
            }
        }
        // The 999 damage is only applied when a live UFO is found. With no UFO alive, the round
        // still ends and the score is still added.
        if(targetBall)DamageToUFO(targetBall, 999);

        isTuturialMission = false;

        AddScore(1500);

        yield return new WaitForSeconds(1f);

        yield break;
    }

    /// <summary>
    /// Same flow as ShowTutoItemBoxStartBottomStep1: tutorial object 5, then the hand is hidden a
    /// frame later, then the step-91 gate, then the start UI.
    /// </summary>
    public IEnumerator SetTutorialUFOStart()
    {
        var delay = new WaitForSeconds(0.1f);

        tutorialStep = 90;

        yield return new WaitForSeconds(0.6f - 0.01f);

        UIManager.getInstance.ShowTutoObject(5);

        UIManager.getInstance.SetActiveBlackFrame(true);
        yield return new WaitForSeconds(0f);

        UIManager.getInstance.HideTutorialHand();

        yield return new WaitForSeconds(2f);

        objTutoFrameButton.SetActive(true);
        while (tutorialStep < 91)
        {
            yield return delay;
        }

        UIManager.getInstance.HideTutoObject();

        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);

        UIManager.getInstance.ShowStartUI(limitType == DataMaster.LimitType.Time ? 0 : 1);
    }

    /// <summary>
    /// Walks the player through using one item. itemIndex selects the focus object, with itemIndex
    /// + 3, so itemIndex 2 shows focus object 5. It is also cast to ItemType to arm item mode, sets
    /// SetItemButtonEffect, and picks which item may be granted afterwards. The hand is then moved
    /// to a target ball until step 27, with an extra bomb step when itemIndex is 3.
    /// </summary>
    public IEnumerator SetTutorialPowerPlay(int itemIndex)
    {
        var delay = new WaitForSeconds(0.1f);

        tutorialStep = 25;

        isTuturialMission = true;

        // 0.485 s is slightly shorter than the 0.59 s used by the start routines before their
        // first overlay.
        yield return new WaitForSeconds(0.485f);

        UIManager.getInstance.ShowTutoFocusObject(itemIndex + 3);

        yield return new WaitForSeconds(1f);

        objTutoboxButton.SetActive(true);

        while (tutorialStep < 26)
        {
            yield return delay;
        }

        UIManager.getInstance.SetActiveBlackFrame(false);

        // These two lines put the game in item-use mode for the chosen item, as if the player had
        // selected it, before the hand shows where to use it.
        itemType = (DataMaster.ItemType)itemIndex;
        isUseItemMode = true;

        UIManager.getInstance.SetItemButtonEffect(itemIndex, isUseItemMode);

        UIManager.getInstance.HideTutoFocusObject();

        UIManager.getInstance.ShowTutoObject(93);
        Ball targetBall = null;
        for (int i = 0; i < ballList.Count; i++)
        {
            // Picks the first live ball whose BallType value is below End and whose BallNum is above
            // 16.
            if ((int)ballList[i].BallType < (int)DataMaster.BallType.End)
            {
                if (!ballList[i].IsDead)
                {
                    if (ballList[i].BallNum > 16)
                    {
                        targetBall = ballList[i];
                        break;
                    }
                }
            }
        }

        while (tutorialStep < 27)
        {
            if (targetBall)
            {
                UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetBall.transform.position) + Vector2.up * 150f);
            }
            yield return delay;
        }

        // Only itemIndex 3, which the grant switch below pairs with the Bomb item, adds a step. It
        // moves the hand to the first live bomb, waits for step 28, then pauses 0.75 s.
        if (itemIndex == 3)
        {
            for (int i = 0; i < ballList.Count; i++)
            {
                if (ballList[i].BallType == DataMaster.BallType.Bomb && !ballList[i].IsDead)
                {
                    targetBall = ballList[i];
                    break;
                }
            }

            while (tutorialStep < 28)
            {
                if (targetBall)
                {
                    UIManager.getInstance.SetPositionTutorialHandClick(UIManager.getInstance.ChangeUIVector(targetBall.transform.position) + Vector2.up * 150f);
                }
                yield return delay;
            }

            yield return new WaitForSeconds(0.75f);
        }

        UIManager.getInstance.HideTutoObject();

        yield return new WaitForSeconds(0.5f);

        // Each case grants one of the matching item only on a new stage clear and only when that
        // item's count is 0: 0 Hammer, 1 Rainbow, 2 Pallette, 3 Bomb. Any other itemIndex grants
        // nothing.
        if (isNewStageClear)
        {
            switch (itemIndex)
            {
                case 0:
                    if (PlayerInfoManager.getInstance.Item1Count == 0)
                    {
                        PlayerInfoManager.getInstance.AddItemCount(DataMaster.ItemType.Hammer, 1);
                    }
                    break;
                case 1:
                    if (PlayerInfoManager.getInstance.Item2Count == 0)
                    {
                        PlayerInfoManager.getInstance.AddItemCount(DataMaster.ItemType.Rainbow, 1);
                    }
                    break;
                case 2:
                    if (PlayerInfoManager.getInstance.Item3Count == 0)
                    {
                        PlayerInfoManager.getInstance.AddItemCount(DataMaster.ItemType.Pallette, 1);
                    }
                    break;
                case 3:
                    if (PlayerInfoManager.getInstance.Item4Count == 0)
                    {
                        PlayerInfoManager.getInstance.AddItemCount(DataMaster.ItemType.Bomb, 1);
                    }
                    break;
            }
        }

        // Item counts are refreshed and the mission flag is cleared before the start UI is shown.
        ResetItemCountText();

        isTuturialMission = false;

        UIManager.getInstance.ShowStartUI(limitType == DataMaster.LimitType.Time ? 0 : 1);

        yield break;
    }
    #endregion

}
