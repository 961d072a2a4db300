/*
 * Runs GameMaster's timed tutorial help sequences and places the yellow starting balls for aim
 * stages. Most help coroutines set tutorialStep, wait, show a tutorial panel (often with the black
 * frame), enable a confirm button, and then poll tutorialStep every 0.1 s until other code raises
 * it past a threshold. They then hide the panel and bring the start UI back. The coroutines share
 * tutorialStep, limitType, isTuturialMission and isPlayable with the rest of GameMaster, and
 * nothing in these coroutines advances tutorialStep to end the waits. The ball coroutines lay
 * balls in a row at y = 4, spaced 0.7 apart, yielding between balls.
 */
using System.Collections;
using UnityEngine;

public partial class GameMaster : MonoBehaviour {

    IEnumerator Tuto33TimeSetCoroutine()
    {
        // With the step at 33, the poll below holds until other code sets tutorialStep to 34 or
        // higher.
        tutorialStep = 33;

        yield return new WaitForSeconds(0.45f);
        UIManager.getInstance.ShowTutoFocusObject(7);
        UIManager.getInstance.ShowTutoObject(17);

        yield return new WaitForSeconds(1f);
        // The box button appears only 1 s after the focus and panel show.
        objTutoboxButton.SetActive(true);

        while (tutorialStep < 34)
        {
            yield return new WaitForSeconds(0.1f);
        }
        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.HideTutoFocusObject();
        // The mission flag is cleared before the start UI returns.
        isTuturialMission = false;

        yield return new WaitForSeconds(0.5f);

        // A fixed 0 is passed here, whereas the other help coroutines pass 1 when the limit type
        // is Time.
        UIManager.getInstance.ShowStartUI(0f);
        UIManager.getInstance.ShowTutoSmallObject(4);
    }

    IEnumerator Tuto12FrameHelpCoroutine()
    {
        // 90 is the waiting value shared by the frame-help coroutines; each one's poll ends once
        // tutorialStep reaches 91 or more.
        tutorialStep = 90;
        yield return new WaitForSeconds(0.59f);
        UIManager.getInstance.ShowTutoObject(18);
        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);
        objTutoFrameButton.SetActive(true);

        while (tutorialStep < 91)
        {
            yield return new WaitForSeconds(0.1f);
        }
        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);
        // The argument is 1 only when limitType is Time and 0 otherwise.
        UIManager.getInstance.ShowStartUI((limitType != DataMaster.LimitType.Time) ? 0f : 1f);
        UIManager.getInstance.ShowTutoSmallObject(5);
    }

    IEnumerator Tuto15AbilityGetCoroutine()
    {
        tutorialStep = 90;
        yield return new WaitForSeconds(0.59f);
        // This follows the same sequence as Tuto12FrameHelpCoroutine, with panel 19 and no small
        // tutorial object at the end.
        UIManager.getInstance.ShowTutoObject(19);
        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);
        objTutoFrameButton.SetActive(true);

        while (tutorialStep < 91)
        {
            yield return new WaitForSeconds(0.1f);
        }
        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);
        UIManager.getInstance.ShowStartUI((limitType != DataMaster.LimitType.Time) ? 0f : 1f);
    }

    IEnumerator TutoHelp20Coroutine()
    {
        tutorialStep = 90;
        yield return new WaitForSeconds(0.59f);
        // This is the same frame-help sequence, with panel 20.
        UIManager.getInstance.ShowTutoObject(20);
        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);
        objTutoFrameButton.SetActive(true);

        while (tutorialStep < 91)
        {
            yield return new WaitForSeconds(0.1f);
        }
        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);
        UIManager.getInstance.ShowStartUI((limitType != DataMaster.LimitType.Time) ? 0f : 1f);
    }

    IEnumerator TutoHelp21Coroutine()
    {
        tutorialStep = 90;
        yield return new WaitForSeconds(0.59f);
        // This is the same frame-help sequence, with panel 21.
        UIManager.getInstance.ShowTutoObject(21);
        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);
        objTutoFrameButton.SetActive(true);

        while (tutorialStep < 91)
        {
            yield return new WaitForSeconds(0.1f);
        }
        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);
        UIManager.getInstance.ShowStartUI((limitType != DataMaster.LimitType.Time) ? 0f : 1f);
    }

    IEnumerator Tuto35Coroutine()
    {
        tutorialStep = 35;
        // limitType is held at Turn while the two tutorial stages run, and set back to Time below.
        limitType = DataMaster.LimitType.Turn;

        yield return new WaitForSeconds(0.59f);
        UIManager.getInstance.ShowTutoFocusObject(8);

        yield return new WaitForSeconds(1f);
        objTutoboxButton.SetActive(true);

        // The first wait is for step 36, from the focus box button.
        while (tutorialStep < 36)
        {
            yield return new WaitForSeconds(0.1f);
        }
        UIManager.getInstance.HideTutoFocusObject();
        UIManager.getInstance.ShowTutoObject(22);
        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);
        objTutoFrameButton.SetActive(true);

        // The second wait is for step 37, from the frame button.
        while (tutorialStep < 37)
        {
            yield return new WaitForSeconds(0.1f);
        }
        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.SetActiveBlackFrame(false);
        limitType = DataMaster.LimitType.Time;
        // The timer is reset right after switching back to Time, so play resumes with a fresh
        // timer.
        ResetTimer();

        yield return new WaitForSeconds(0.5f);
        // limitType was just set to Time, so this call always passes 1.
        UIManager.getInstance.ShowStartUI((limitType != DataMaster.LimitType.Time) ? 0f : 1f);
        UIManager.getInstance.ShowTutoSmallObject(6);
    }

    IEnumerator TutoFrameHelpCoroutine()
    {
        tutorialStep = 90;

        yield return new WaitForSeconds(0.59f);
        UIManager.getInstance.ShowTutoObject(14);
        // Unlike the other frame-help coroutines, this one also hides the tutorial hand.
        UIManager.getInstance.HideTutorialHand();
        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);
        objTutoFrameButton.SetActive(true);

        while (tutorialStep < 91)
        {
            yield return new WaitForSeconds(0.1f);
        }
        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);
        UIManager.getInstance.ShowStartUI((limitType != DataMaster.LimitType.Time) ? 0f : 1f);
    }

    IEnumerator TutoSmallObjectCoroutine(int smallTutoNum)
    {
        // There is no panel and no button wait: after a fixed 1 s the black frame is cleared and
        // the given small object is shown.
        yield return new WaitForSeconds(1f);
        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);
        UIManager.getInstance.ShowStartUI((limitType != DataMaster.LimitType.Time) ? 0f : 1f);
        UIManager.getInstance.ShowTutoSmallObject(smallTutoNum);
    }

    IEnumerator Tuto48HelpCoroutine()
    {
        tutorialStep = 90;
        yield return new WaitForSeconds(0.59f);
        // This uses panel 22, the same panel as the second stage of Tuto35Coroutine, and ends with
        // small object 6.
        UIManager.getInstance.ShowTutoObject(22);
        UIManager.getInstance.HideTutorialHand();
        UIManager.getInstance.SetActiveBlackFrame(true);

        yield return new WaitForSeconds(2f);
        objTutoFrameButton.SetActive(true);

        while (tutorialStep < 91)
        {
            yield return new WaitForSeconds(0.1f);
        }
        UIManager.getInstance.HideTutoObject();
        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(0.5f);
        UIManager.getInstance.ShowStartUI((limitType != DataMaster.LimitType.Time) ? 0f : 1f);
        UIManager.getInstance.ShowTutoSmallObject(6);
    }

    IEnumerator Tuto30TimeSetCoroutine()
    {
        tutorialStep = 90;
        // The flag is raised for the 2.75 s this fixed-timing sequence runs, and tutorialStep is
        // never polled.
        isTuturialMission = true;

        yield return new WaitForSeconds(1.25f);
        UIManager.getInstance.ShowTutoFocusObject(9);
        // The black frame is turned off here and again below.
        UIManager.getInstance.SetActiveBlackFrame(false);

        yield return new WaitForSeconds(1.5f);
        UIManager.getInstance.HideTutoFocusObject();
        UIManager.getInstance.SetActiveBlackFrame(false);
        isTuturialMission = false;
        // Only this coroutine sets isPlayable, at the end of its timed focus display.
        isPlayable = true;

        yield return new WaitForSeconds(0.5f);
        UIManager.getInstance.ShowStartUI((limitType != DataMaster.LimitType.Time) ? 0f : 1f);
    }

    IEnumerator AimExceptionBall(int count)
    {
        Ball clone = null;

        float posX;
        // The row starts at minus the truncated half count times 0.7. Count 3 gives -0.7, so balls
        // land at -0.7, 0 and 0.7. Count 4 gives -1.4, so balls land at -1.4 to 0.7, one step left
        // of centre. Count 0 places no balls.
        posX = -(int)(count * 0.5f) * 0.7f;

        // One zero-second wait object is reused for every yield.
        var noWait = new WaitForSeconds(0f);
        for (int i = 0; i < count; i++)
        {
            clone = CreateTypeBall(DataMaster.BallType.Yellow);
            clone.transform.localPosition = new Vector2(posX, 4f);

            posX += 0.7f;
            yield return noWait;
        }
    }

    /// <summary>
    /// Places a centred row of yellow starting balls at y = 4, plus a UFO ball for counts 3 and 4,
    /// then points at it.
    /// </summary>
    IEnumerator AimExceptionUFOBall(int count)
    {
        Ball clone = null;
        Ball ufoClone = null;

        float posX;
        // Uses count + 1 because one extra slot is taken by the UFO ball; count 3 gives -2 * 0.7
        // = -1.4 and count 4 gives Truncate(2.5) = 2, so also -1.4.
        posX = -(int)((count + 1) * 0.5f) * 0.7f;

        var noWait = new WaitForSeconds(0f);
        // For count 4 the slots are yellow -1.4, yellow -0.7, UFO 0, yellow 0.7 and yellow 1.4.
        for (int i = 0; i < count; i++)
        {
            // With four balls the UFO ball takes the middle slot, after two yellow balls, and
            // shifts the rest one step right.
            if (count == 4 && i == 2)
            {
                // ufoHpMax is set before CreateUFOBall so the new UFO ball is made with this HP.
                ufoHpMax = 4;
                ufoClone = CreateUFOBall(0);
                ufoClone.transform.localPosition = new Vector2(posX, 4f);
                posX += 0.7f;
            }

            // For count 3 the yellow balls take -1.4, -0.7 and 0, leaving 0.7 for the UFO ball
            // after the loop.
            clone = CreateTypeBall(DataMaster.BallType.Yellow);
            clone.transform.localPosition = new Vector2(posX, 4f);

            posX += 0.7f;
            yield return noWait;
        }

        // With three balls the UFO ball goes last, at the slot the loop left in posX. Any count
        // other than 3 or 4 places no UFO ball and skips the pointer mark.
        if (count == 3)
        {
            ufoHpMax = 3;
            ufoClone = CreateUFOBall(0);
            ufoClone.transform.localPosition = new Vector2(posX, 4f);
        }
        // Every count waits 0.5 s here, whether or not a UFO ball was made.
        yield return new WaitForSeconds(0.5f);

        // ufoClone stays null unless a UFO ball was made, so this check keeps the mark from
        // following a missing object.
        if (ufoClone != null)
        {
            // The mark appears a further 1.5 s later, 2 s after the last ball.
            yield return new WaitForSeconds(1.5f);

            var markWait = new WaitForSeconds(0.05f);
            UIManager.getInstance.SetActiveHelpMark(true, 0);
            var markCount = 0;
            // Re-aims the mark every 0.05 s for 20 passes, about one second, so it tracks the UFO
            // ball as it moves.
            while (markCount < 20)
            {
                // The world position is used here, while the balls were placed by localPosition.
                UIManager.getInstance.SetTargetHelpMark(ufoClone.transform.position);
                markCount++;
                yield return markWait;
            }
            // After the 20 passes the mark is hidden, using the same index 0 it was shown with.
            UIManager.getInstance.SetActiveHelpMark(false, 0);
        }
    }
}
