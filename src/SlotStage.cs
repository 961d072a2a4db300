/*
 * Drives one stage slot on a stage selection screen. Init reads the saved star count for the
 * slot's stage and step, picks a goal icon from the database, shows the grade star and sets the
 * unlocked flag. SetGradeStar and SetReadyStage swap the background star sprite, using separate
 * special sprites when the stage number is 98 or higher. The unlocked flag gates the info button,
 * which forwards the stage and step to the menu manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataMaster;

public class SlotStage : MonoBehaviour {

    [SerializeField]
    private UnityEngine.UI.Image imageBackStar;
    [SerializeField]
    private UnityEngine.UI.Image imageGoalIcon;
    [SerializeField]
    private UnityEngine.UI.Button buttonStageStart;

    /// <summary>
    /// Becomes true only in Start, so an Init call made before Start leaves the goal icon
    /// untouched.
    /// </summary>
    private bool isFirstSet = false;
    [SerializeField]
    private bool isUnlock = false;

    [SerializeField]
    private int stageNum = 0;
    [SerializeField]
    private int stepNum = 0;
    [SerializeField]
    private int starCount = 0;
    [SerializeField]
    private int slotIndex = 0;
    

    public bool IsUnlock {
        get {
            return this.isUnlock;
        }
    }
    public int StageNum {
        get {
            return this.stageNum; 
        }
    }
    public int StepNum {
        get {
            return this.stepNum; 
        }
    }
    public int StarCount {
        get {
            return this.starCount; 
        }
    }
    public int SlotIndex {
        get {
            return this.slotIndex; 
        }
    }

    void Start () {
        this.isFirstSet = true;
    }

    /// <summary>
    /// Grade 0 hides the star image and grades 1 to 3 show it; any other grade leaves the image as
    /// it was. Nothing happens when no image is assigned.
    /// </summary>
    public void SetGradeStar(int grade) {
        if(this.imageBackStar) {
            // Stages numbered 98 and up use one shared sprite for every nonzero grade instead of a
            // sprite per grade.
            if (this.stageNum >= 98) {
                switch (grade) {
                    case 0:
                        this.imageBackStar.gameObject.SetActive(false);
                        break;
                    case 1:
                    case 2:
                    case 3:
                        this.imageBackStar.gameObject.SetActive (true);
                        this.imageBackStar.sprite = ResourceManager.getInstance.slotStageSpecialClearSprite;
                        break;
                }
            } else {
                switch (grade) {
                    case 0:
                        this.imageBackStar.gameObject.SetActive(false);
                        break;
                    case 1:
                        this.imageBackStar.gameObject.SetActive (true);
                        this.imageBackStar.sprite = ResourceManager.getInstance.slotStageStarSprites[0];
                        break;
                    case 2:
                        this.imageBackStar.gameObject.SetActive (true);
                        this.imageBackStar.sprite = ResourceManager.getInstance.slotStageStarSprites[1];
                        break;
                    case 3:
                        this.imageBackStar.gameObject.SetActive (true);
                        this.imageBackStar.sprite = ResourceManager.getInstance.slotStageStarSprites[2];
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Shows the open sprite and unlocks the slot even though no stars are earned, which is what
    /// lets the info button respond.
    /// </summary>
    public void SetReadyStage() {
        if(this.imageBackStar) {
            this.imageBackStar.gameObject.SetActive (true);
            if (this.stageNum >= 98) {
                this.imageBackStar.sprite = ResourceManager.getInstance.slotStageSpecialOpenSprite;
            } else {
                this.imageBackStar.sprite = ResourceManager.getInstance.slotStageOpenSprite;
            }
        }
        this.SetUnlock (true);
    }

    public void SetUnlock(bool isOn) {
        this.isUnlock = isOn; //세이브 데이터를 읽기는 하지만, 해금 여부 체크 자체는 여기서 하므로, 세이브에 저장하지 않는다. (배경색도 안넣겠다. 기존꺼 복사만)
    }

    public void Init(int index = 0) {
        this.isUnlock = false;

        // A stored count of 0 later hides the star and leaves the slot locked; any positive count
        // unlocks it.
        this.starCount = GameProgress.getInstance.GetData(this.stageNum, this.stepNum);
        this.slotIndex = index;

        if(this.imageGoalIcon && this.isFirstSet) {
            // The limit type decides which sprite array is used below: Turn picks the turn array,
            // and any other value picks the time array.
            LimitType limitType = DBManager.getInstance.GetLimitType(this.stageNum, this.stepNum, 0);
            // End marks that no goal is chosen yet. The checks below run in a fixed priority and
            // stop matching once one goal is found. For example, a set holding Jelly and Combo
            // yields Jelly, and a set with none of the listed goals falls back to Score.
            DataMaster.GoalType goalType = GoalType.End;
            HashSet<GoalType> goalTypes = DBManager.getInstance.GetGoalType(this.stageNum, this.stepNum, 0);
            // A null or empty goal set leaves the icon sprite unchanged.
            if(goalTypes != null && goalTypes.Count > 0) {
                if (goalType == GoalType.End && goalTypes.Contains(GoalType.ClearAllStar))
                    goalType = GoalType.ClearAllStar;

                if (goalType == GoalType.End && goalTypes.Contains(GoalType.Boss))
                    goalType = GoalType.Boss;

                if (goalType == GoalType.End && goalTypes.Contains(GoalType.Drop))
                    goalType = GoalType.Drop;

                if (goalType == GoalType.End && goalTypes.Contains(GoalType.Jelly))
                    goalType = GoalType.Jelly;

                if (goalType == GoalType.End && goalTypes.Contains(GoalType.Rock))
                    goalType = GoalType.Rock;

                if (goalType == GoalType.End && goalTypes.Contains(GoalType.Special))
                    goalType = GoalType.Special;

                if (goalType == GoalType.End && goalTypes.Contains(GoalType.UFO))
                    goalType = GoalType.UFO;

                if (goalType == GoalType.End && goalTypes.Contains(GoalType.Over))
                    goalType = GoalType.Over;

                if (goalType == GoalType.End && goalTypes.Contains(GoalType.Star))
                    goalType = GoalType.Star;

                if (goalType == GoalType.End && goalTypes.Contains(GoalType.Combo))
                    goalType = GoalType.Combo;

                if (goalType == GoalType.End)
                    goalType = GoalType.Score;


                // A positive step count overrides the chosen goal with End, so both sprite arrays
                // need an entry at the index of End as well.
                if(DBManager.getInstance.GetStepCount(this.stageNum, this.stepNum) > 0)
                    goalType = GoalType.End;

                // The enum value is used directly as the array index, so the sprite order must
                // follow the GoalType order.
                this.imageGoalIcon.sprite = limitType == LimitType.Turn ? ResourceManager.getInstance.clearTypeTurnSprites[(int)goalType] : ResourceManager.getInstance.clearTypeTimeSprites[(int)goalType];
            }
        }

        this.SetGradeStar (this.starCount);

        if (this.starCount > 0)
            this.SetUnlock (true);
        else
            this.SetUnlock (false);
    }

    public void Reset() {
        this.SetGradeStar (0);        
        this.SetUnlock (false);
    }

    /// <summary>
    /// Action for StageSlot's chlid.
    /// Used ItemButton.
    /// </summary>
    public void OnClickedOpenPopupInfoButton() {
        // Locked slots ignore the click, so the popup opens only after Init found stars, or after
        // SetReadyStage or SetUnlock(true) ran.
        if (this.isUnlock == false) {
            return;
        }
        MenuManager.getInstance.OnClickPopupItemButton (this.stageNum, this.stepNum);
    }
}
