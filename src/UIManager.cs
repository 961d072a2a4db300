/*
 * Drives the in-game canvas of a puzzle stage: the score and score bar, goal slots with their
 * remaining counts, the time or turn limit, combo and chain popups, tutorial overlays, and the
 * clear, game-over, continue, pause and rank-result popups. Other code finds the single scene
 * instance through getInstance and pushes values in through the public setters. Init must run at
 * the start of each round, because it stops leftover coroutines, resets the score, the slot layout
 * cursor and the canvas scale factor, and hides every popup. Timed effects run as coroutines on
 * this component and as tweens assigned in the Inspector. Flying effects come from two object
 * pools and are tracked in stacks so they can be recalled. A goal's count text also holds its
 * state: an empty string means that goal is met, and the release and count methods check for it
 * before changing anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using uTools;
using UnityEngine.UI;
using Kakera;
public class UIManager : MonoBehaviour {
	/// <summary>
	/// Holds the result of the first scene lookup made by getInstance, so later calls skip the
	/// search.
	/// </summary>
	private static UIManager instance;

    [SerializeField]
    private Canvas canvas;
    [SerializeField]
    private CanvasScaler canvasScaler;
    [SerializeField]
    private Text scoreValue;
    [SerializeField]
    private Text scoreUpValue;
    [SerializeField]
    private Text playLevelValue;
    [SerializeField]
    private Text playStageValue;
    [SerializeField]
    private Text timeValue;
    [SerializeField]
    private Text chainValue;
    [SerializeField]
    private Text gameClearScore;
    [SerializeField]
    private Text leftTurn;
    [SerializeField]
    private Text targetBossCount;
    [SerializeField]
    private Text targetScoreCount;
    [SerializeField]
    private Text targetBossHpDamage;
    /// <summary>
    /// Indexed by (int)DataMaster.BallType. The initializer only sets a default length, because
    /// Unity replaces it with the array serialized in the Inspector.
    /// </summary>
    [SerializeField]
    private Text[] targetBallsCount = new Text[(int)DataMaster.BallType.End];
    [SerializeField]
    private Text[] targetBombsCount = new Text[(int)DataMaster.BombType.End];
    /// <summary>
    /// Used as a small pool of damage labels. ShowUFODamage takes the first inactive entry, so no
    /// more labels than this array holds can show at once, and a hit is dropped when all of them
    /// are busy.
    /// </summary>
    [SerializeField]
    private Text[] targetUFOHpDamages;
    [SerializeField]
    private Text targetRockCount;
    [SerializeField]
    private Text targetJellyCount;
    [SerializeField]
    private Text targetDropCount;
    [SerializeField]
    private Text targetUFOCount;
    [SerializeField]
    private Text targetOverCount;
    [SerializeField]
    private Text textGoalInfoScoreCount;   
    [SerializeField]
    private Text textGoalInfoBossCount;
    /// <summary>
    /// Per-colour goal counts for the mission info panel, indexed like targetBallsCount.
    /// PlayMissionInfoUI fills them.
    /// </summary>
    [SerializeField]
    private Text[] textGoalInfoStarsCount = new Text[(int)DataMaster.BallType.End];
    [SerializeField]
    private Text[] textGoalInfoSpecialsCount = new Text[(int)DataMaster.BombType.End];
    [SerializeField]
    private Text textGoalInfoRockCount;
    [SerializeField]
    private Text textGoalInfoJellyCount;
    [SerializeField]
    private Text textGoalInfoDropCount;
    [SerializeField]
    private Text textGoalInfoUFOCount;
    [SerializeField]
    private Text textGoalInfoOverCount;
    [SerializeField]
    private Text textLimitTimeCount;
    [SerializeField]
    private Text textLimitTurnCount;
    [SerializeField]
    private Text textRankGameScoreClear;
    [SerializeField]
    private Text textRankGameLevelClear;
    [SerializeField]
    private Text textRankGameTimeBestClear;
    [SerializeField]
    private Text textRankGameTurnBestClear;
    [SerializeField]
    private Text textRankGameSurviveBestClear;
    [SerializeField]
    private Text textRankGameBestScore;
    [SerializeField]
    private Text textRankGameSurviveScore;
    [SerializeField]
    private Text textRankGameSurviveLevel;
    [SerializeField]
    private Text textGetFeverCoin;
    [SerializeField]
    private Text textOverLinkGauge;
    [SerializeField]
    private Text textOverLinkGaugeMax;
    [SerializeField]
    private Text textTutorialFocusBox;
    [SerializeField]
    private Text textFeverCount;
    [SerializeField]
    private Text textStageNum;
    [SerializeField]
    private Text[] textItemCount = new Text[4];

    [SerializeField]
    private Image ImageBornBomb;
    [SerializeField]
    private Image imageShuffleGauge;
    [SerializeField]
    private Image imageShuffleGaugeRed;
    [SerializeField]
    private Image imageGoalInfoBoss;
    /// <summary>
    /// Has one more entry than there are colours. The last image is the combined icon, shown
    /// instead of the per-colour icons when every colour's clear count is non-zero.
    /// </summary>
    [SerializeField]
    private Image[] imageGoalInfoStars = new Image[(int)DataMaster.BallType.End + 1];
    [SerializeField]
    private Image[] imageGoalInfoSpecials = new Image[(int)DataMaster.BombType.End];
    [SerializeField]
    private Image imageGoalInfoRock;
    [SerializeField]
    private Image imageGoalInfoJelly;
    [SerializeField]
    private Image imageGoalInfoDrop;
    [SerializeField]
    private Image imageGoalInfoUFO;
    [SerializeField]
    private Image imageGoalInfoOver;
    [SerializeField]
    private Image imageTutorialText;
    [SerializeField]
    private Image imageFeverGauge;
    /// <summary>
    /// The three stars on the score bar. DrawScore reveals them at 0%, 66% and 100% of uiScoreMax,
    /// and Init hides them again.
    /// </summary>
    [SerializeField]
    private Image[] imageScoreStars = new Image[3];
    [SerializeField]
    private Image[] imageGetFeverCoin = new Image[3];
    [SerializeField]
    private Image imageChainEffect;
    [SerializeField]
    private Image imageItemText;
    [SerializeField]
    private Image imageUFOHelpMark;
    [SerializeField]
    private Image imageOverGoal;
    [SerializeField]
    private Image imageOverGoalGauge;
    [SerializeField]
    private Image imageOverGoalInfo;
    [SerializeField]
    private Image imageOverGaugeIcon;
    [SerializeField]
    private Image imageTimerTimeBack;
    [SerializeField]
    private Image imageTimerMoveBack;
    [SerializeField]
    private Image imageMultiLangMissonFail;
    [SerializeField]
    private Image imageMultiLangMissionOut;
    [SerializeField]
    private Image imageMultiLangNoLink;
    [SerializeField]
    private Image imageMultiRankChallange;
    [SerializeField]
    private Image imageScoreBar;
    [SerializeField]
    private Image imageNewItemPopup;
    [SerializeField]
    private Image imageFeverCountText;
    [SerializeField]
    private Image imageFeverHand;
    [SerializeField]
    private Image imageComboTen;
    [SerializeField]
    private Image imageComboOne;
    [SerializeField]
    private Image imageComboTenScore;
    [SerializeField]
    private Image imageComboOneScore;
    [SerializeField]
    private Image imageGoalComboInfoTen;
    [SerializeField]
    private Image imageGoalComboInfoOne;
    [SerializeField]
    private Image imageGoalComboTen;
    [SerializeField]
    private Image imageGoalComboOne;
    [SerializeField]
    private Image imageJumpButton;
    [SerializeField]
    private GameObject objShuffleDown;
    [SerializeField]
    private GameObject objLimitTime;
    [SerializeField]
    private GameObject objLimitTurn;
    [SerializeField]
    private GameObject objGoalStar;
    [SerializeField]
    private GameObject objGoalSpecial;
    [SerializeField]
    private GameObject objGoalScore;
    [SerializeField]
    private GameObject objGoalBoss;
    [SerializeField]
    private GameObject objGoalRock;
    [SerializeField]
    private GameObject objGoalJelly;
    [SerializeField]
    private GameObject objGoalDrop;
    [SerializeField]
    private GameObject objGoalUFO;
    [SerializeField]
    private GameObject objGoalOver;
    [SerializeField]
    private GameObject objGoalCombo;
    [SerializeField]
    private GameObject objGoalBestScore;
    [SerializeField]
    private GameObject objGoalSurvive;
    [SerializeField]
    private GameObject objFeverFrame;
    [SerializeField]
    private GameObject objTopFrame;
    [SerializeField]
    private GameObject objTopFrameBack;
    [SerializeField]
    private GameObject objBotFrame;
    [SerializeField]
    private GameObject objGoalUIFrame;
    [SerializeField]
    private GameObject objBlackFrame;
    [SerializeField]
    private GameObject objAllBlackFrame;
    [SerializeField]
    private GameObject objGamePauseFrame;
    [SerializeField]
    private GameObject objGameClearFrame;
    [SerializeField]
    private GameObject objGameOverFrame;
    [SerializeField]
    private GameObject objGameContinueFrame;
    [SerializeField]
    private GameObject objGameTutorialFrame;
    [SerializeField]
    private GameObject objGameMissionInfoFrame;
    [SerializeField]
    private GameObject objRankGameClearFrame;
    [SerializeField]
    private GameObject objRankGameLimitTime;
    [SerializeField]
    private GameObject objRankGameLimitTurn;
    [SerializeField]
    private GameObject objRankGameSurvive;
    [SerializeField]
    private GameObject[] objImageClearStar = new GameObject[3];
    [SerializeField]
    private GameObject objImageClear;
    /// <summary>
    /// Has one more slot than there are colours. The last slot is the combined all-clear slot that
    /// InitBallCountSlots shows on its own when every colour's clear count is non-zero.
    /// </summary>
    [SerializeField]
    private GameObject[] objTargetBallSlots = new GameObject[(int)DataMaster.BallType.End + 1];
    [SerializeField]
    private GameObject[] objTargetBombSlots = new GameObject[(int)DataMaster.BombType.End];
    [SerializeField]
    private GameObject objTargetBossSlot;
    [SerializeField]
    private GameObject objTargetRockSlot;
    [SerializeField]
    private GameObject objTargetJellySlot;
    [SerializeField]
    private GameObject objTargetDropSlot;
    [SerializeField]
    private GameObject objTargetUFOSlot;
    [SerializeField]
    private GameObject objTargetOverSlot;

    [SerializeField]
    private GameObject objClearFrameButtons;
    [SerializeField]
    private GameObject objFeverEffect;

    [SerializeField]
    private GameObject objScoreClearIcon;
    [SerializeField]
    private GameObject objRockClearIcon;
    [SerializeField]
    private GameObject objJellyClearIcon;
    [SerializeField]
    private GameObject objDropClearIcon;
    [SerializeField]
    private GameObject objUFOClearIcon;
    [SerializeField]
    private GameObject objOverClearIcon;
    [SerializeField]
    private GameObject obComboClearIcon;
    [SerializeField]
    private GameObject objBossClearIconBefore;
    [SerializeField]
    private GameObject objBossClearIconAfter;
    /// <summary>
    /// Parallel to objTargetBallSlots. Turning an entry on marks that slot's goal as met.
    /// </summary>
    [SerializeField]
    private GameObject[] objBallsClearIcon = new GameObject[(int)DataMaster.BallType.End + 1];
    [SerializeField]
    private GameObject[] objBombsClearIcon = new GameObject[(int)DataMaster.BombType.End];

    [SerializeField]
    private GameObject objStageReadyEffect;
    [SerializeField]
    private GameObject objStageGoEffect;
    [SerializeField]
    private GameObject objLimitGameFrame;
    [SerializeField]
    private GameObject objSurviveGameFrame;
    [SerializeField]
    private GameObject objRankComplete;

    [SerializeField]
    private GameObject objGameClearText;
    [SerializeField]
    private GameObject objTimeUpText;
    [SerializeField]
    private GameObject objMissionFailText;
    [SerializeField]
    private GameObject objLevelUpText;
    [SerializeField]
    private GameObject objRankGameWinText;

    [SerializeField]
    private GameObject objAdContinueTimeImage;
    [SerializeField]
    private GameObject objAdContinueTurnImage;

    [SerializeField]
    private GameObject objInfoLimitTime;
    [SerializeField]
    private GameObject objInfoLimitTurn;
    [SerializeField]
    private GameObject objInfoGoalStars;
    [SerializeField]
    private GameObject objInfoGoalSpecials;
    [SerializeField]
    private GameObject objInfoGoalScore;
    [SerializeField]
    private GameObject objInfoGoalBoss;
    [SerializeField]
    private GameObject objInfoGoalRock;
    [SerializeField]
    private GameObject objInfoGoalJelly;
    [SerializeField]
    private GameObject objInfoGoalDrop;
    [SerializeField]
    private GameObject objInfoGoalUFO;
    [SerializeField]
    private GameObject objInfoGoalOver;
    [SerializeField]
    private GameObject objInfoGoalCombo;
    [SerializeField]
    private GameObject objInfoGoalRank;
    /// <summary>
    /// Shown on a colour slot whose goal is "clear all of this colour" rather than a count.
    /// OnFinishedReleaseEffect still pulses such a slot but does not count it down.
    /// </summary>
    [SerializeField]
    private GameObject[] objStarAllClearMarks = new GameObject[(int)DataMaster.BallType.End];
    [SerializeField]
    private GameObject[] objStarAllClearMarkInfo = new GameObject[(int)DataMaster.BallType.End];

    [SerializeField]
    private GameObject objNewRecordMark;

    [SerializeField]
    private GameObject objNewRecordText;

    [SerializeField]
    private GameObject objLimitCover;
    [SerializeField]
    private GameObject objSliderStars;
    /// <summary>
    /// Each item array below has four entries, indexed the way SetItemCountText maps item types:
    /// Hammer 0, Rainbow 1, Pallette 2, Bomb 3.
    /// </summary>
    [SerializeField]
    private GameObject[] objItemFreeImage = new GameObject[4];
    [SerializeField]
    private GameObject[] objItemLockImage = new GameObject[4];
    [SerializeField]
    private GameObject[] objItemUnLockImage = new GameObject[4];
    [SerializeField]
    private GameObject[] objItemUseButton = new GameObject[4];
    [SerializeField]
    private GameObject[] objItemCancelImage = new GameObject[4];
    [SerializeField]
    private GameObject[] objItemChargeImage = new GameObject[4];
    [SerializeField]
    private GameObject objForceButtonEffect;
    [SerializeField]
    private GameObject objForceButtonHandEffect;
    [SerializeField]
    private GameObject[] objTipImages = new GameObject[2];
    [SerializeField]
    private GameObject objButtonsRank;
    [SerializeField]
    private GameObject objButtonsRankMission;
    [SerializeField]
    private GameObject objFocusArrow;
    [SerializeField]
    private GameObject objTipPopUp;
    [SerializeField]
    private GameObject objTextSelectPokki;
    [SerializeField]
    private GameObject objTextSelectPokkiClear;
    [SerializeField]
    private GameObject objTextSelectPokkiReplace;
    [SerializeField]
    private GameObject objOverLinkGauge;
    [SerializeField]
    private GameObject objOverLinkEffect;
    [SerializeField]
    private GameObject objMissionStepFrame;
    /// <summary>
    /// SetMissionStepUI drives these three arrays: locks by the total number of steps, and the
    /// current mark and the clear icons by the current step.
    /// </summary>
    [SerializeField]
    private GameObject[] objMissionStepLock = new GameObject[2];
    [SerializeField]
    private GameObject[] objMissionStepMark = new GameObject[3];
    [SerializeField]
    private GameObject[] objMissionStepClearIcon = new GameObject[3];
    [SerializeField]
    private GameObject objRankMissionTitleImageTime;
    [SerializeField]
    private GameObject objRankMissionTitleImageLink;
    [SerializeField]
    private GameObject objRankMissionTitleImageCombo;
    
    [SerializeField]
    private GameObject objComboEffect;

    [SerializeField]
    private GameObject objClearCharEffect;

    [SerializeField]
    private GameObject objTimeWarnChar;

    /// <summary>
    /// Supplies the "+score" Text popups placed by ShowScoreUpUI. DrawScoreUpPlay or
    /// ClearAllScoreUI pushes each one back.
    /// </summary>
    public GameObjectPool scoreUpEffectPool;
    /// <summary>
    /// Supplies the ReleaseEffect objects for ShowReleaseEffect, PlayHitUFOBombEffect and
    /// ShowGetCoinEffect. Its own RectTransform is also the origin used when aiming effects at goal
    /// slots.
    /// </summary>
    public GameObjectPool starPool;

    /// <summary>
    /// Records every score popup taken since the last ClearAllScoreUI. Entries stay in the stack
    /// after DrawScoreUpPlay returns them, so ClearAllScoreUI skips the inactive ones.
    /// </summary>
    Stack<GameObject> scoreUpEffectList = new Stack<GameObject>();
    /// <summary>
    /// Records every release effect started since the last ClearAllReleaseEffect, so Init can
    /// switch them all off at once.
    /// </summary>
    Stack<GameObject> releaseEffectList = new Stack<GameObject>();

    [SerializeField]
    private RectTransform transTutorialFocusBox;

    [SerializeField]
    private RectTransform transMoveMinusEffect;    

    [SerializeField]
    private Animator aniGetCoinEffect;

    [SerializeField]
    private uTweenAlpha tweenAlphaPopupContinue;
    [SerializeField]
    private uTweenAlpha tweenAlphaPopupGameOver;
    [SerializeField]
    private uTweenAlpha tweenAlphaPopupPause;
    [SerializeField]
    private uTweenAlpha tweenAlphaPopupClear;
    [SerializeField]
    private TweenAlpha tweenAlphaHitBoss;
    [SerializeField]
    private uTweenAlpha tweenAlphaLimitCover;
    [SerializeField]
    private uTweenAlpha tweenAlphaImageClear;
    [SerializeField]
    private TweenAlpha tweenAlphaChainEffect;
    [SerializeField]
    private uTweenAlpha tweenAlphaNewRecordMark;
    [SerializeField]
    private uTweenAlpha tweenAlphaNewRecordText;
    [SerializeField]
    private uTweenAlpha tweenAlphaRankCompleteText;
    [SerializeField]
    private uTweenAlpha tweenAlphaCountDownText;
    [SerializeField]
    private uTweenAlpha tweenAlphaFeverCoinText;
    [SerializeField]
    private TweenAlpha tweenAlphaScoreUpExpect;

    [SerializeField]
    private uTweenScale tweenScalePopupContinue;
    [SerializeField]
    private uTweenScale tweenScalePopupGameOver;
    [SerializeField]
    private uTweenScale tweenScalePopupPause;
    [SerializeField]
    private uTweenScale tweenScalePopupClear;
    [SerializeField]
    private uTweenScale tweenScaleImageClear;
    [SerializeField]
    private uTweenScale tweenScaleTutorialHand;
    [SerializeField]
    private uTweenScale tweenScaleNewRecordMark;
    [SerializeField]
    private uTweenScale tweenScaleNewRecordText;
    [SerializeField]
    private uTweenScale tweenScaleRankCompleteText;
    [SerializeField]
    private uTweenScale tweenScaleItemButton;
    [SerializeField]
    private uTweenScale tweenScaleCountDownText;
    [SerializeField]
    private uTweenScale tweenScaleFeverCoinText;
    [SerializeField]
    private TweenScale tweenScaleScoreUpExpect;
    [SerializeField]
    private TweenScale tweenScaleTargetOver;
    [SerializeField]
    private TweenScale tweenScaleTargetDrop;
    [SerializeField]
    private TweenScale tweenScaleComboText;
    [SerializeField]
    private TweenScale tweenScaleClearCharEffect;
    [SerializeField]
    private TweenScale tweenScaleClearCharTextEffect;
    [SerializeField]
    private uTweenScale[] tweenScaleClearStars = new uTweenScale[3];
    [SerializeField]
    private uTweenAlpha[] tweenAlphaClearStars = new uTweenAlpha[3];
    [SerializeField]
    private uTweenScale[] targetStarScales = new uTweenScale[(int)DataMaster.BallType.End];

    [SerializeField]
    private TweenPosition tweenPosHitBoss;
    [SerializeField]
    private uTweenPosition tweenPosInfoIn;
    [SerializeField]
    private uTweenPosition tweenPosInfoOut;
    [SerializeField]
    private uTweenPosition tweenPosTutoIn;
    [SerializeField]
    private uTweenPosition tweenPosTutoOut;
    [SerializeField]
    private uTweenPosition tweenPosTutorialHand;
    [SerializeField]
    private uTweenPosition tweenPosClearTextIn;
    [SerializeField]
    private uTweenPosition tweenPosClearTextOut;
    [SerializeField]
    private uTweenPosition tweenPosFeverTextIn;
    [SerializeField]
    private uTweenPosition tweenPosTimeUpTextIn;
    [SerializeField]
    private uTweenPosition tweenPosRankGameWinTextIn;
    [SerializeField]
    private uTweenPosition tweenPosRankGameWinTextOut;
    [SerializeField]
    private uTweenPosition tweenPosMissionFailTextIn;
    [SerializeField]
    private uTweenPosition tweenPosLevelUpTextIn;
    [SerializeField]
    private TweenPosition tweenPosChainEffect;
    [SerializeField]
    private uTweenPosition tweenPosMoveMinusEffect;
    [SerializeField]
    private uTweenPosition tweenPositionPopupContinue;
    [SerializeField]
    private uTweenPosition tweenPositionPopupGameOver;
    [SerializeField]
    private uTweenPosition tweenPositionPopupPause;
    [SerializeField]
    private uTweenPosition tweenPositionPopupClear;
    [SerializeField]
    private uTweenPosition tweenPositionPopupRankClear;
    [SerializeField]
    private uTweenPosition tweenPositionFocusArrow;
    [SerializeField]
    private uTweenPosition tweenPositionTopFrame;
    [SerializeField]
    private uTweenPosition tweenPositionBotFrame;
    [SerializeField]
    private uTweenPosition tweenPositionChainValue;
    /// <summary>
    /// Parallel to imageGetFeverCoin. Entry i carries the coin that flies out for clear star i.
    /// </summary>
    [SerializeField]
    private uTweenPosition[] tweenPositionGetClearCoin = new uTweenPosition[3];
    [SerializeField]
    private TweenPosition tweenPositionScoreUpExpect;
    [SerializeField]
    private TweenPosition tweenPosClearCharIn;
    [SerializeField]
    private TweenPosition tweenPosClearCharOut;
    [SerializeField]
    private TweenPosition tweenPosTimeWarnCharIn;
    [SerializeField]
    private TweenPosition tweenPosTimeWarnCharOut;


    [SerializeField]
    private Animator aniWarningBlink;
    [SerializeField]
    private Button buttonRetry;
    [SerializeField]
    private Button buttonForce;

    private System.TimeSpan time;

    /// <summary>
    /// The score currently shown. DrawScore overwrites it and DrawScoreWithEffect adds to it. The
    /// clear popups read it back.
    /// </summary>
    private int uiScore;
    /// <summary>
    /// The divisor for the score bar fill. Init sets it to 1 and DrawScore raises a zero to 1, so
    /// the division never divides by zero.
    /// </summary>
    private int uiScoreMax;

    /// <summary>
    /// Layout cursor for the goal slot row. Init resets it to -170, and each Init*Slots call that
    /// shows a slot places it here and moves right by xMargin. The order of those calls is
    /// therefore the left-to-right order: two ball slots and then a bomb slot land at -170, -80 and
    /// 10.
    /// </summary>
    private float xPos;
    private const float xMargin = 90f;

    /// <summary>
    /// The inverse of the canvas scale, set in Init. It turns a difference of world-space
    /// RectTransform positions into canvas units, so an effect can be aimed at a goal slot.
    /// </summary>
    private float sizeFix;

    private bool isOnFeverGauge;

    /// <summary>
    /// The last count and maximum given to SetOverLinkGauge. ResetOverLinkGauge reuses the maximum
    /// when it zeroes the count.
    /// </summary>
    private int uiOverCountMax;
    private int uiOverCount;

    /// <summary>
    /// Lazily finds the scene's UIManager with FindObjectOfType and caches it. This stays null when
    /// the scene has no instance.
    /// </summary>
    public static UIManager getInstance {
        get {
            if(instance == null) {
                instance = FindObjectOfType(typeof(UIManager)) as UIManager;
            }

            return instance;
        }
    }

    public int UiScore {
        get {
            return uiScore;
        }
    }

    public int UiScoreMax {
        get {
            return uiScoreMax;
        }
    }

	void Start () 
	{
	}

	/// <summary>
	/// Resets the whole canvas for a new round. It must run before the slot initializers, because
	/// they rely on the xPos reset here, and before any release effect, because those need sizeFix.
	/// </summary>
	public void Init ()
	{
		// Stops every coroutine on this component first, so delayed hides and count-ups from the
		// last round cannot switch off or overwrite UI that this call has just set.
		StopAllCoroutines();
		
		uiScore = 0;
		// Starts at 1 rather than 0, so DrawScore's fill ratio stays defined until SetMaxScore
		// supplies the real target.
		uiScoreMax = 1;
        uiOverCountMax = 0;
        uiOverCount = 0;

        // The first goal slot is placed at x = -170, and every slot shown after it sits 90 units
        // further right.
        xPos = -170f;

        // This depends on the canvas scale at the moment Init runs. With a scale of 0.005, sizeFix
        // is 200.
        sizeFix = 1f / canvas.GetComponent<RectTransform>().localScale.x;

        // Placeholder text only. ShowChainUI writes the real count before it shows the label.
        chainValue.text = "+1";
        scoreValue.text = "0";
        scoreUpValue.text = "0";

        isOnFeverGauge = false;

        SetActiveMainUI(true);
        SetFeverCountText(0);
        chainValue.gameObject.SetActive(false);
        scoreUpValue.gameObject.SetActive(false);
        aniWarningBlink.gameObject.SetActive(false);
        SetActiveForceButtonEffect(false);

        // Clears each item's highlight. Every call also rewrites the shared item text and pokki
        // text objects, so these end in the state set for the last index.
        for(int i = 0; i < (int)DataMaster.ItemType.End; i++) {
            SetItemButtonEffect(i, false);
        }

        objImageClear.SetActive(false);
        objClearFrameButtons.SetActive(false);
        objFeverEffect.SetActive(false);
        objStageReadyEffect.SetActive(false);
        objStageGoEffect.SetActive(false);
        objRankGameWinText.SetActive(false);
        objGameMissionInfoFrame.SetActive(false);
        objGameTutorialFrame.SetActive(false);
        objScoreClearIcon.SetActive(false);
        objBossClearIconBefore.SetActive(false);
        objBossClearIconAfter.SetActive(false);
        objJellyClearIcon.SetActive(false);
        objDropClearIcon.SetActive(false);
        objUFOClearIcon.SetActive(false);
        objOverClearIcon.SetActive(false);
        obComboClearIcon.SetActive(false);
        objLimitCover.SetActive(false);
        // The mission step frame is the one panel that Init turns on rather than off.
        SetActiveMissionStepFrame(true);
        objComboEffect.SetActive(false);
        objClearCharEffect.SetActive(false);
        objTimeWarnChar.SetActive(false);

        targetBossHpDamage.gameObject.SetActive(false);

        // Hides every UFO damage label, so ShowUFODamage finds all of them free.
        for(int i = 0; i < targetUFOHpDamages.Length; i++) {
            targetUFOHpDamages[i].gameObject.SetActive(false);
        }

        SetActiveFeverCountText(false);
        SetActiveFeverHand(false);
        SetActiveHelpMark(false);
        SetActiveTimeUpText(false);
        SetActiveMissionFailText(false);
        SetActiveLevelUpText(false);
        SetActiveFeverCountUI(false);
        SetActiveTipPopup(false);
        SetActiveTopFrameBack(true);

        // Rewinds the top and bottom frame tweens to their start. OnFinishedMoveMinusEffect hides
        // the move-minus mark at its small 0.4 scale.
        ResetGameUIAnim();
        OnFinishedMoveMinusEffect();
        // Also closes the shop, reward and error popups owned by PlayerInfoManager, so none of
        // them stays over the new round.
        PlayerInfoManager.getInstance.HideChargePopup();
        PlayerInfoManager.getInstance.HideItemAddPopup();
        PlayerInfoManager.getInstance.HideErrorPopup();
        PlayerInfoManager.getInstance.HideRewardStepPopup();

        HideTutoFocusObject();

        HideBornBomb();
        HideNewRecordEffect();
        HideGameOverUI();
        HideGamePauseUI();
        HideGameContinueUI();
        HideStageClearUI();
        HideRankStageClearUI();
        HideRankCompleteMark();

        // The release effects are switched off, and any score popups still showing go back to
        // their pool. Their own return coroutines were stopped above.
        ClearAllReleaseEffect();
        ClearAllScoreUI();
        ClearChainEffect();
        SetActiveClearText(false);
        
        // All three score stars start hidden. DrawScore reveals them again as the score passes
        // each threshold.
        for(int i = 0; i < imageScoreStars.Length; i++) {
            imageScoreStars[i].gameObject.SetActive(false);
        }
        imageFeverGauge.fillAmount = 0f;

        SetActiveAllBlackFrame(false);        

        // The English sprite is used only when the language is English, and the Korean sprite for
        // every other language. SetNativeSize follows each swap because the two sprites can differ
        // in size.
        imageMultiLangMissonFail.sprite = (PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.Eng)? ResourceManager.getInstance.levelFailTextEN : ResourceManager.getInstance.levelFailTextKR;
        imageMultiLangMissonFail.SetNativeSize();

        imageMultiLangMissionOut.sprite = (PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.Eng)? ResourceManager.getInstance.missionOutTextEN : ResourceManager.getInstance.missionOutTextKR;
        imageMultiLangMissionOut.SetNativeSize();

        imageMultiLangNoLink.sprite = (PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.Eng)? ResourceManager.getInstance.noLinkPokkiTextEN : ResourceManager.getInstance.noLinkPokkiTextKR;
        imageMultiLangNoLink.SetNativeSize();

        imageMultiRankChallange.sprite = (PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.Eng) ? ResourceManager.getInstance.challengeTextEN : ResourceManager.getInstance.challengeTextKR;
        imageMultiRankChallange.SetNativeSize();
    }

    /// <summary>
    /// Shows a UI object for delayTime seconds and then hides it. Because Init stops all
    /// coroutines, the hide is skipped if Init runs during the wait.
    /// </summary>
    IEnumerator ShowUIEffect(GameObject ui, float delayTime) {
        ui.gameObject.SetActive(true);
        yield return new WaitForSeconds(delayTime);
        ui.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the stage intro: the ready effect for delayTime seconds, then the start sound and the
    /// go effect for one second.
    /// </summary>
    IEnumerator ShowStageStartEffect(float delayTime = 1f) {
        SetActiveBlackFrame(false);
        // With a delay of 0 or less the ready effect is never shown, and the sequence goes
        // straight on to the go effect.
        objStageReadyEffect.SetActive(delayTime > 0f);
        yield return new WaitForSeconds(delayTime);
        AudioManager.getInstance.PlayStageStartSE();
        objStageReadyEffect.SetActive(false);
        objStageGoEffect.SetActive(true);
        yield return new WaitForSeconds(1f);
        objStageGoEffect.SetActive(false);
        // Turns off the dim frame that PlayMissionInfoUI and the tutorial steps may have left on.
        SetActiveBlackFrame(false);
    }

    /// <summary>
    /// Returns one score popup to its pool half a second after ShowScoreUpUI placed it.
    /// </summary>
    IEnumerator DrawScoreUpPlay(Text score)
    {
        yield return new WaitForSeconds(0.5f);
        // A popup that ClearAllScoreUI has already returned is not pushed a second time.
        if(!score.gameObject.activeSelf) yield break;
        score.gameObject.SetActive(false);
        scoreUpEffectPool.Push(score.gameObject);
    }


	/// <summary>
	/// Replaces the shown score and updates the bar and stars. For example, with uiScoreMax 1000 a
	/// score of 660 gives per = 0.66, which reveals the second star. At 1000 or more the third star
	/// appears.
	/// </summary>
	public void DrawScore(int value = 1)
	{
		uiScore = value;
		scoreValue.text = uiScore.ToString();

        if(uiScoreMax == 0)
        {
            uiScoreMax = 1;
        }
        
        float per = (float)uiScore / uiScoreMax;

        // A score of zero or more always reveals the first star. Stars are only ever turned on
        // here, so a later lower score does not hide them again.
        if(!imageScoreStars[0].gameObject.activeSelf && per >= 0f) {
            imageScoreStars[0].gameObject.SetActive(true);
        }
        if(!imageScoreStars[1].gameObject.activeSelf && per >= 0.66f) {
            imageScoreStars[1].gameObject.SetActive(true);
        }
        if(!imageScoreStars[2].gameObject.activeSelf && per >= 1f) {
            imageScoreStars[2].gameObject.SetActive(true);
        }
        // A ratio above 1 still gives a full bar, because Image.fillAmount is limited to the range
        // 0 to 1.
        imageScoreBar.fillAmount = per;
	}

    public void ShowScoreBarStar(bool isOn) {
        objSliderStars.SetActive(isOn);
    }

    public void DrawClearScore(int value = 1) {
        gameClearScore.text = value.ToString();
    }

    /// <summary>
    /// Marks the score goal as met and empties its count text, which is the met state used for
    /// every goal slot.
    /// </summary>
    public void SetClearScoreGoalUI() {
        objScoreClearIcon.SetActive(true);
        targetScoreCount.text = string.Empty;
    }

    /// <summary>
    /// Stages 1 to 10, and any lower number, get the yellow jump button sprite. Higher stages get
    /// the orange one.
    /// </summary>
    public void SetJumpButtonUI(int stageNum) {
        imageJumpButton.sprite = (stageNum <= 10) ? ResourceManager.getInstance.buttonJumpSpriteYellow : ResourceManager.getInstance.buttonJumpSpriteOrange;
    }
            
    /// <summary>
    /// Unlike DrawScore, value is an increment here. For example, a shown score of 120 and a value
    /// of 30 make it 150.
    /// </summary>
    public void DrawScoreWithEffect(int value = 1)
    {
        uiScore = uiScore + value;
        DrawScore(uiScore);
    }

    /// <summary>
    /// Shows the "+count" preview above a world position. The label first rises 100 canvas units,
    /// and OnFinishedScoreUpExpectTweenPos then sends it on to a fixed point.
    /// </summary>
    public void DrawScoreUpExpect(int count, Vector2 pos) {
        // Keeps the label within x = ±2.2 world units. For example, x = 3.0 becomes 3.0 - 0.8 =
        // 2.2, and x = -2.5 becomes -2.2.
        if(pos.x > 2.2f) {
            pos += Vector2.left * (pos.x - 2.2f);
        } else if(pos.x < -2.2f) {
            pos += Vector2.right * (-2.2f - pos.x);
        }

        scoreUpValue.gameObject.SetActive(true);
        scoreUpValue.text = string.Format("+{0}", count);
        // Lifts the label 0.75 world units so it sits above the tiles rather than on them.
        pos += Vector2.up * 0.75f;
        Vector2 uiPos = ChangeUIVector(pos);
        tweenPositionScoreUpExpect.from = uiPos;
        tweenPositionScoreUpExpect.to = uiPos + (Vector2.up * 100f);
        // Every tween is reset before it plays, so a preview that is still moving restarts from
        // the new position instead of carrying on.
        tweenPositionScoreUpExpect.ResetToBeginning();
        tweenPositionScoreUpExpect.PlayForward();
        tweenAlphaScoreUpExpect.ResetToBeginning();
        tweenAlphaScoreUpExpect.PlayForward();
        tweenScaleScoreUpExpect.ResetToBeginning();
        tweenScaleScoreUpExpect.PlayForward();
    }

    /// <summary>
    /// Chains a second leg from the end of the first rise to the fixed canvas point (310, 545), by
    /// reusing the same position tween.
    /// </summary>
    public void OnFinishedScoreUpExpectTweenPos() {
        tweenPositionScoreUpExpect.from = tweenPositionScoreUpExpect.to;
        tweenPositionScoreUpExpect.to = new Vector2(310f, 545f);
        tweenPositionScoreUpExpect.ResetToBeginning();
        tweenPositionScoreUpExpect.PlayForward();
    }

    /// <summary>
    /// Disabling the position tween stops any leg still running once the fade has finished.
    /// </summary>
    public void OnFinishedScoreUpExpectTweenAlpha() {
        tweenPositionScoreUpExpect.enabled = false;
    }

    public void HideBornBomb() {
        ImageBornBomb.gameObject.SetActive(false);
    }

    /// <summary>
    /// Previews the bomb that a chain of ballCount would create. Fewer than 6 hides it, 6–7 uses
    /// sprite 0, 8–9 uses sprite 1, and 10 or more uses sprite 2. The early return also skips the
    /// positioning below.
    /// </summary>
    public void SetBombBornExpect(int ballCount, Vector2 pos) {
        if(ballCount < 6) {
            HideBornBomb();
            return;
        } else if(ballCount < 8) {
            ImageBornBomb.sprite = ResourceManager.getInstance.iconBombBornSprite[0];
            ImageBornBomb.SetNativeSize();
            ImageBornBomb.gameObject.SetActive(true);
        } else if(ballCount < 10) {
            ImageBornBomb.sprite = ResourceManager.getInstance.iconBombBornSprite[1];
            ImageBornBomb.SetNativeSize();
            ImageBornBomb.gameObject.SetActive(true);
        } else if(ballCount >= 10) {
            ImageBornBomb.sprite = ResourceManager.getInstance.iconBombBornSprite[2];
            ImageBornBomb.SetNativeSize();
            ImageBornBomb.gameObject.SetActive(true);
        }

        // Past x = 2.2 the icon is placed up and to the left of the position, otherwise up and to
        // the right. For example, (2.5, 0) becomes (1.95, 0.9) and (0, 0) becomes (0.55, 0.9).
        if(pos.x > 2.2f) {
            pos += new Vector2(-0.55f, 0.9f);
        } else {
            pos += new Vector2(0.55f, 0.9f);
        }
        
        ImageBornBomb.rectTransform.localPosition = ChangeUIVector(pos);
    }

    public void SetMaxScore(int value)
    {
        uiScoreMax = value;
    }

    public void ResetUIScore()
    {
        uiScore = 0;
    }
	
	/// <summary>
	/// Picks the sprite by the kill effect type's numeric value, so chainEffectSprites must have an
	/// entry for every type that is passed in.
	/// </summary>
	public void ShowChainEffect(DataMaster.KillEffectType type)
	{
		imageChainEffect.sprite = ResourceManager.getInstance.chainEffectSprites[(int)type];
		imageChainEffect.SetNativeSize();
        // Every call starts its own 1.5-second coroutine, and each of them hides the image when
        // its wait ends.
        StartCoroutine (PlayChainEffect ());
	}

    IEnumerator PlayChainEffect()
    {
        imageChainEffect.gameObject.SetActive(true);
        tweenPosChainEffect.ResetToBeginning();
        tweenPosChainEffect.PlayForward();
        tweenAlphaChainEffect.ResetToBeginning();
        tweenAlphaChainEffect.PlayForward();
        yield return new WaitForSeconds(1.5f);
        ClearChainEffect();
    }

    /// <summary>
    /// Shows the combo count as one or two digit sprites, both in the combo effect and in the
    /// score-side combo display. When turned off, it resets the score side to "0" unless the game
    /// is being cleared.
    /// </summary>
    public void SetComboEffect(bool isOn, int count = 0, bool isClearGame = false) {
        objComboEffect.SetActive(isOn);

        if(isOn) {
            // Splits the count into digits. A count of 25 gives tens 2 and ones 5. A count of 120
            // gives tens 12, which is held to 9, so it shows as 90. A negative count gives a
            // negative remainder, which is raised to 0.
            int tens = (int)(count * 0.1f);
            int ones = count%10;

            if(tens > 9) {
                tens = 9;
            } else if(tens < 0) {
                tens = 0;
            }
            if(ones > 9) {
                ones = 9; 
            } else if(ones < 0) {
                ones = 0;
            }

            // Counts from 10 up show both digits. Below 10 only the left image is used, and it
            // holds the ones digit, so 7 shows as a single "7".
            if(count >= 10) {
                imageComboTen.gameObject.SetActive(true);
                imageComboOne.gameObject.SetActive(true);
                imageComboTenScore.gameObject.SetActive(true);
                imageComboOneScore.gameObject.SetActive(true);
                imageComboTen.sprite = imageComboTenScore.sprite = ResourceManager.getInstance.comboCountSprites[tens];
                imageComboOne.sprite = imageComboOneScore.sprite = ResourceManager.getInstance.comboCountSprites[ones];    
            } else {
                imageComboTen.gameObject.SetActive(true);
                imageComboOne.gameObject.SetActive(false);
                imageComboTenScore.gameObject.SetActive(true);
                imageComboOneScore.gameObject.SetActive(false);
                imageComboTen.sprite = imageComboTenScore.sprite = ResourceManager.getInstance.comboCountSprites[ones];                                    
            }

            tweenScaleComboText.ResetToBeginning();
            tweenScaleComboText.PlayForward();
        } else if(!isClearGame) {
            imageComboTenScore.gameObject.SetActive(true);
            imageComboOneScore.gameObject.SetActive(false);
            imageComboTenScore.sprite = ResourceManager.getInstance.comboCountSprites[0];
        }
    }

	public void ClearChainEffect()
	{
        imageChainEffect.gameObject.SetActive(false);
	}
	
    /// <summary>
    /// Builds the colour goal slots from parallel per-colour arrays, where goalCounts are counts to
    /// collect and clearCounts flag colours to clear completely. Both arrays need at least as many
    /// entries as there are colours.
    /// </summary>
    public void InitBallCountSlots(int[] goalCounts, int[] clearCounts)
    {
        bool isClear = true;
        bool isGoal = false;
        bool isClearStar = false;

        // isClear stays true only when every clear count is non-zero, and it also stays true for
        // an empty array. In that case the combined slot replaces all the per-colour slots.
        for(int i = 0; i < clearCounts.Length; i++) {
            if(clearCounts[i] == 0) {
                isClear = false;
                break;
            }
        }

        // Stops one short of the array's end, because the last slot is the combined one and is
        // handled after the loop.
        for(int i = 0; i < objTargetBallSlots.Length -1; i ++) {
            isGoal = (goalCounts[i] > 0);
            isClearStar = (clearCounts[i] > 0);

            // A colour gets a slot when it has a count goal, a clear-all flag, or both. The number
            // label shows only for a count goal, and the all-clear mark shows only for the flag.
            if(!isClear && (isGoal || isClearStar)) {
                objTargetBallSlots[i].SetActive(true);
                // Every slot in the row sits at y = 50. Only slots that are shown take a position
                // and advance the cursor.
                objTargetBallSlots[i].transform.localPosition = new Vector2(xPos, 50f);
                objBallsClearIcon[i].SetActive(false);
                xPos += xMargin;
                objStarAllClearMarks[i].SetActive(isClearStar);
                targetBallsCount[i].gameObject.SetActive(isGoal);
            } else {
                objTargetBallSlots[i].SetActive(false);
            }
        }
        // The combined slot does not take a cursor position, so it sits wherever its prefab places
        // it.
        objTargetBallSlots[objTargetBallSlots.Length - 1].gameObject.SetActive(isClear);
    }

    /// <summary>
    /// Shows a slot for each bomb type that has a positive goal and places it at the next cursor
    /// position. goalCount needs an entry for every bomb slot.
    /// </summary>
    public void InitBombCountSlots(int[] goalCount)
    {
        for(int i = 0; i < objTargetBombSlots.Length; i ++)
        {
            if(goalCount[i] > 0)
            {
                // set position
                objTargetBombSlots[i].transform.localPosition = new Vector2(xPos, 50f);

                objTargetBombSlots[i].SetActive(true);
                objBombsClearIcon[i].SetActive(false);
                xPos += xMargin;
            }
            else
            {
                objTargetBombSlots[i].SetActive(false);
            }
        }        
    }

    /// <summary>
    /// A positive number of bosses gets a slot, the "not yet cleared" boss icon and the number.
    /// Otherwise the slot is hidden and the cursor does not move.
    /// </summary>
    public void InitBossHpSlots(int leftBoss)
    {
        if(leftBoss > 0)
        {
            objTargetBossSlot.transform.localPosition = new Vector2(xPos, 50f);
            objTargetBossSlot.gameObject.SetActive(true);
            xPos += xMargin;
            objBossClearIconBefore.SetActive(true);
            objBossClearIconAfter.SetActive(false);
            targetBossCount.text = leftBoss.ToString();
        }
        else
        {
            objTargetBossSlot.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Follows the same pattern as the other single-goal slot initializers: a positive count takes
    /// the next 90-unit position and hides the clear icon, and zero or less hides the slot without
    /// moving the cursor.
    /// </summary>
    public void InitRockCountSlots(int rockCount)
    {
        if(rockCount > 0)
        {
            objTargetRockSlot.transform.localPosition = new Vector2(xPos, 50f);

            objTargetRockSlot.SetActive(true);
            objRockClearIcon.SetActive(false);
            xPos += xMargin;
        }
        else
        {
            objTargetRockSlot.SetActive(false);
        }
    }

    /// <summary>
    /// Same pattern for the jelly goal slot.
    /// </summary>
    public void InitJellyCountSlots(int count)
    {
        if(count > 0)
        {
            objTargetJellySlot.transform.localPosition = new Vector2(xPos, 50f);

            objTargetJellySlot.gameObject.SetActive(true);
            objJellyClearIcon.SetActive(false);
            xPos += xMargin;
        }
        else
        {
            objTargetJellySlot.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same pattern for the drop goal slot.
    /// </summary>
    public void InitDropCountSlots(int count)
    {
        if(count > 0)
        {
            objTargetDropSlot.transform.localPosition = new Vector2(xPos, 50f);

            objTargetDropSlot.gameObject.SetActive(true);
            objDropClearIcon.SetActive(false);
            xPos += xMargin;
        }
        else
        {
            objTargetDropSlot.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same pattern for the UFO goal slot.
    /// </summary>
    public void InitUFOCountSlots(int count)
    {
        if(count > 0)
        {
            objTargetUFOSlot.transform.localPosition = new Vector2(xPos, 50f);

            objTargetUFOSlot.gameObject.SetActive(true);
            objUFOClearIcon.SetActive(false);
            xPos += xMargin;
        }
        else
        {
            objTargetUFOSlot.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the over-link goal slot with the sprite for its link length. Lengths 4 to 15 map to
    /// sprite indexes 0 to 11, so 7 uses index 3. Any other length keeps index 0.
    /// </summary>
    public void InitOverCountSlots(int count, int overCountLine = 4)
    {
        if(count > 0) {
            int index = 0;
            switch(overCountLine) {
                case 4:
                    index = 0;
                    break;
                case 5:
                    index = 1;
                    break;
                case 6:
                    index = 2;
                    break;
                case 7:
                    index = 3;
                    break;
                case 8:
                    index = 4;
                    break;
                case 9:
                    index = 5;
                    break;
                case 10:
                    index = 6;
                    break;
                case 11:
                    index = 7;
                    break;
                case 12:
                    index = 8;
                    break;
                case 13:
                    index = 9;
                    break;
                case 14:
                    index = 10;
                    break;
                case 15:
                    index = 11;
                    break;
            }
            
            imageOverGoal.sprite = ResourceManager.getInstance.overGoalSprite[index];
            imageOverGoal.SetNativeSize();

            objTargetOverSlot.transform.localPosition = new Vector2(xPos, 50f);

            objTargetOverSlot.gameObject.SetActive(true);
            objOverClearIcon.SetActive(false);

            // This must run after the sprite assignment above, because the gauge icon copies
            // whatever sprite imageOverGoal holds at that moment.
            SetOverLinkGaugeIcon();

            xPos += xMargin;
        } else {
            objTargetOverSlot.gameObject.SetActive(false);
        }
    }
	
    /// <summary>
    /// Writes only the number. Turning the slot into its met state, with an empty text, is done by
    /// OnFinishedReleaseEffect and ChangeAllClearGoalCount.
    /// </summary>
    public void SetBallCount(DataMaster.BallType ballType, int value)
	{
		targetBallsCount[(int)ballType].text = string.Format("{0}", value);
	}
	

	/// <summary>
	/// Writes the value with double's default formatting, so any fractional part the caller passes
	/// is shown.
	/// </summary>
	public void DrawTimeCount(double second)
	{
        timeValue.text = second.ToString();
	}	

    public void SetTargetBossCount(int count)
    {
	    targetBossCount.text = string.Format("{0}", count);
    }

    public void SetTargetScore(int score) {
	    targetScoreCount.text = score.ToString();
	}

    /// <summary>
    /// Sets the combo goal digits the same way SetComboEffect does: a goal of 15 shows "1" and "5",
    /// and a goal of 8 shows "8" alone. It also resets the score-side combo display to "0" and
    /// hides the combo clear icon.
    /// </summary>
    public void SetTargetComboCount(int count) {
        int tens = (int)(count * 0.1f);
        int ones = count%10;

        if(tens > 9) {
            tens = 9;
        } else if(tens < 0) {
            tens = 0;
        }
        if(ones > 9) {
            ones = 9; 
        } else if(ones < 0) {
            ones = 0;
        }

        if(count >= 10) {
            imageGoalComboTen.gameObject.SetActive(true);
            imageGoalComboOne.gameObject.SetActive(true);
            imageGoalComboTen.sprite = ResourceManager.getInstance.comboCountSprites[tens];
            imageGoalComboOne.sprite = ResourceManager.getInstance.comboCountSprites[ones];
        } else {
            imageGoalComboTen.gameObject.SetActive(true);
            imageGoalComboTen.sprite = ResourceManager.getInstance.comboCountSprites[ones];
            imageGoalComboOne.gameObject.SetActive(false);
        }

        imageComboTenScore.gameObject.SetActive(true);
        imageComboOneScore.gameObject.SetActive(false);
        imageComboTenScore.sprite = ResourceManager.getInstance.comboCountSprites[0];
        obComboClearIcon.SetActive(false);
    }

    /// <summary>
    /// Stops all pending UI coroutines, so no delayed show or hide runs after this is called.
    /// </summary>
    public void DestroyManager() {
        StopAllCoroutines();
    }

    /// <summary>
    /// The boss goal counts as met only when both the number of bosses left and the boss HP are
    /// zero or less. For example, leftBoss 0 with bossHp 5 still shows the "before" icon and the
    /// number.
    /// </summary>
    public void SetBosssGoalUI(int leftBoss, int bossHp) {
        bool _isClear = !(leftBoss > 0 || bossHp > 0);

        objBossClearIconAfter.SetActive(_isClear);
        objBossClearIconBefore.SetActive(!_isClear);
        targetBossCount.gameObject.SetActive(!_isClear);
    }

    /// <summary>
    /// Shows a "-damage" label that starts 50 canvas units above the ball and rises 100 more.
    /// </summary>
    public void ShowBossDamage(Ball ball, int damage) {        
        tweenPosHitBoss.from = ChangeUIVector(ball.transform.position) + Vector2.up * 50f;
        tweenPosHitBoss.to = tweenPosHitBoss.from + Vector3.up * 100f;

        targetBossHpDamage.text = string.Format("-{0}", damage);
        // The routine is started by name, so stopping it by the same name cancels an earlier run
        // that has not finished. The new hit then gets a full second instead of being hidden
        // early.
        StopCoroutine("PlayBossDamage");
        StartCoroutine("PlayBossDamage");
    }

    IEnumerator PlayBossDamage() {
        targetBossHpDamage.gameObject.SetActive(true);
        tweenPosHitBoss.ResetToBeginning();
        tweenPosHitBoss.PlayForward();
        tweenAlphaHitBoss.ResetToBeginning();
        tweenAlphaHitBoss.PlayForward();
        yield return new WaitForSeconds(1f);
        targetBossHpDamage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the damage on the first free UFO label. Each label runs its own one-second coroutine,
    /// so several hits can show at once.
    /// </summary>
    public void ShowUFODamage(Ball ball, int damage) {        
        for(int i = 0; i < targetUFOHpDamages.Length; i++) {
            if(!targetUFOHpDamages[i].gameObject.activeSelf) {
                targetUFOHpDamages[i].text = string.Format("-{0}", damage);
                StopCoroutine("PlayUFODamage");
                StartCoroutine(PlayUFODamage(ball, targetUFOHpDamages[i]));
                break;
            }
        }  
    }

    /// <summary>
    /// Each label carries its own TweenPosition and TweenAlpha components, and these are retargeted
    /// to the hit ball before they replay.
    /// </summary>
    IEnumerator PlayUFODamage(Ball ball, Text damageText) {
        damageText.gameObject.SetActive(true);
        TweenPosition _tweenPos = damageText.GetComponent<TweenPosition>();
        TweenAlpha _tweenAlpha = damageText.GetComponent<TweenAlpha>();
        _tweenPos.from = ChangeUIVector(ball.transform.position) + Vector2.up * 50f;
        _tweenPos.to = _tweenPos.from + Vector3.up * 100f;
        _tweenPos.ResetToBeginning();
        _tweenPos.PlayForward();
        _tweenAlpha.ResetToBeginning();
        _tweenAlpha.PlayForward();
        yield return new WaitForSeconds(1f);
        damageText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades in the limit cover for any limit type. The blinking warning is added only for time
    /// limits.
    /// </summary>
    public void ShowWarning(DataMaster.LimitType limitType) {
        objLimitCover.SetActive(true);
        tweenAlphaLimitCover.ResetToBeginning();
        tweenAlphaLimitCover.PlayForward();

        if(limitType == DataMaster.LimitType.Time) {
            aniWarningBlink.gameObject.SetActive(true);
            // Restarts the blink animation from its first frame, even if it was already playing.
            aniWarningBlink.Play("BlinkAni", -1, 0);
        }
    }

    public void HideWarning() {
        objLimitCover.SetActive(false);
        aniWarningBlink.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs the ready and go sequence in ShowStageStartEffect. A delay of 0 skips the ready part.
    /// </summary>
    public void ShowStartUI(float delayTime = 1f) {
        StartCoroutine(ShowStageStartEffect(delayTime));
    }

    /// <summary>
    /// Shows the time counter or the turn counter. A limit type that is neither hides both.
    /// </summary>
    public void SetGameLimitUI(DataMaster.LimitType limitType)
    {
        objLimitTime.SetActive(limitType == DataMaster.LimitType.Time);
        objLimitTurn.SetActive(limitType == DataMaster.LimitType.Turn);
    }

    /// <summary>
    /// Star and ClearAllStar goals share the same star panel. Each other goal type switches its own
    /// panel.
    /// </summary>
    public void SetGameGoalUI(HashSet<DataMaster.GoalType> goalTypes)
    {
        objGoalStar.SetActive(goalTypes.Contains(DataMaster.GoalType.Star) || goalTypes.Contains(DataMaster.GoalType.ClearAllStar));
        objGoalSpecial.SetActive(goalTypes.Contains(DataMaster.GoalType.Special));
        objGoalScore.SetActive(goalTypes.Contains(DataMaster.GoalType.Score));
        objGoalBoss.SetActive(goalTypes.Contains(DataMaster.GoalType.Boss));
        objGoalRock.SetActive(goalTypes.Contains(DataMaster.GoalType.Rock));
        objGoalJelly.SetActive(goalTypes.Contains(DataMaster.GoalType.Jelly));
        objGoalDrop.SetActive(goalTypes.Contains(DataMaster.GoalType.Drop));
        objGoalUFO.SetActive(goalTypes.Contains(DataMaster.GoalType.UFO));
        objGoalOver.SetActive(goalTypes.Contains(DataMaster.GoalType.Over));
        objGoalCombo.SetActive(goalTypes.Contains(DataMaster.GoalType.Combo));
    }


    /// <summary>
    /// Turn, Time, Over and Combo rank games show the best-score panel, Survive shows the survive
    /// panel, and any other type shows neither.
    /// </summary>
    public void SetRankGameGoalUI(DataMaster.RankGameType type) {
        switch(type) {
            case DataMaster.RankGameType.Turn:
                objGoalBestScore.SetActive(true);
                objGoalSurvive.SetActive(false);
                break;
            case DataMaster.RankGameType.Time:
            case DataMaster.RankGameType.Over:
            case DataMaster.RankGameType.Combo:
                objGoalBestScore.SetActive(true);
                objGoalSurvive.SetActive(false);
                break;
            case DataMaster.RankGameType.Survive:
                objGoalBestScore.SetActive(false);
                objGoalSurvive.SetActive(true);
                break;
            default:
                objGoalBestScore.SetActive(false);
                objGoalSurvive.SetActive(false);
            break;
        }
    }

    /// <summary>
    /// Opens the stage clear popup, counts the score up from 0 and plays the earned stars.
    /// </summary>
    public void ShowStageClearUI(int score, int getCoin, int starNum, int preStarNum, int stageNum, int stepNum) {
        chainValue.gameObject.SetActive(false);
        scoreUpValue.gameObject.SetActive(false);

        objStageReadyEffect.SetActive(false);
        objStageGoEffect.SetActive(false);        
        aniGetCoinEffect.gameObject.SetActive(false);
        SetActiveGameClearFrame(true);
        objClearFrameButtons.SetActive(false);
        ResetGetFeverCoinEffect();
        
        tweenPositionPopupClear.ResetToBeginning();
        tweenPositionPopupClear.PlayForward();
        
        // Redraws the score from uiScore, so the last DrawScore value is shown even if the text
        // changed in between.
        scoreValue.text = string.Format("{0}", uiScore);
        SetStageInfoUI(stageNum, stepNum);

        // At least one star is always shown on clear, so a star count of 0 is shown as 1.
        if(starNum < 1) {
            starNum = 1;
        } 

        StartCoroutine(PlayClearStars(starNum, preStarNum));
        
        // Counts the clear score up from 0 in growing steps. See PlayScoreUpEffect.
        StartCoroutine(PlayScoreUpEffect(gameClearScore, 0, score, false));
        // This text is set after the star coroutine starts, but that coroutine waits 0.75 seconds
        // before it reads the text, so it sees this value.
        textGetFeverCoin.text = ""+getCoin;
    }

    /// <summary>
    /// Stars earned on an earlier play appear at once. The newly earned ones then pop in 0.15
    /// seconds apart, each with a coin effect. For example, preStarCount 1 and starCount 3 show
    /// star 0 at once and animate stars 1 and 2.
    /// </summary>
    IEnumerator PlayClearStars(int starCount, int preStarCount) {
        if(starCount < 1) {
            starCount = 1;
        }

        tweenScaleFeverCoinText.ResetToBeginning();
        tweenAlphaFeverCoinText.ResetToBeginning();
        tweenScaleImageClear.ResetToBeginning();
        tweenAlphaImageClear.ResetToBeginning();
        // Exactly three stars are assumed here, matching objImageClearStar and the clear star
        // tween arrays.
        for(int i = 0; i < 3; i++) {
            objImageClearStar[i].SetActive(i < preStarCount);
        }

        yield return new WaitForSeconds(0.75f);

        WaitForSeconds starDelay = new WaitForSeconds(0.15f);
        // The wait runs on all three passes, even for stars that do not animate, so the buttons
        // always appear about 1.2 seconds after the popup opens.
        for(int i = 0; i < 3; i++) {
            if(i >= preStarCount && i < starCount) {
                objImageClearStar[i].SetActive(true);
                tweenScaleClearStars[i].ResetToBeginning();
                tweenScaleClearStars[i].PlayForward();
                tweenAlphaClearStars[i].ResetToBeginning();
                tweenAlphaClearStars[i].PlayForward();

                StartGetFeverCoinEffect(i);
            }
            yield return starDelay;
        }

        tweenScaleFeverCoinText.PlayForward();
        tweenAlphaFeverCoinText.PlayForward();

        objImageClear.SetActive(true);
        tweenScaleImageClear.PlayForward();
        tweenAlphaImageClear.PlayForward();
        objClearFrameButtons.SetActive(true);

        // The coin animation plays only when the coin text is not exactly "0".
        if(!textGetFeverCoin.text.Equals("0")) {
            aniGetCoinEffect.gameObject.SetActive(true);
            aniGetCoinEffect.Play("DestroyCoinBall Event", -1, 0);
            yield return new WaitForSeconds(0.33f);
            aniGetCoinEffect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs the mission intro panel for the current stage and step and the given mission step.
    /// </summary>
    public void ShowMissionPlayInfo(int missionStep) {
        StartCoroutine(PlayMissionInfoUI(missionStep));
    }

    /// <summary>
    /// Fills the mission info panel from the database for the current stage, step and mission step,
    /// lays the goal icons out in one centred row, then slides the panel in, holds it for 2 seconds
    /// and slides it out.
    /// </summary>
    IEnumerator PlayMissionInfoUI(int missionStep) {
        // The dim frame turned on here is not turned off in this routine. ShowStageStartEffect and
        // PlayHideTutoObject are among the methods that turn it off.
        objBlackFrame.SetActive(true);
        objGameMissionInfoFrame.SetActive(true);

        int recordStep = GameProgress.getInstance.GetData(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);
        DataMaster.LimitType limitType = DBManager.getInstance.GetLimitType(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
        // Also switches the in-game limit counters, so they match this mission step's limit type.
        objLimitTime.gameObject.SetActive(limitType == DataMaster.LimitType.Time);
        objLimitTurn.gameObject.SetActive(limitType == DataMaster.LimitType.Turn);
        objInfoLimitTime.SetActive(limitType == DataMaster.LimitType.Time);
        objInfoLimitTurn.SetActive(limitType == DataMaster.LimitType.Turn);

        int limitCount = 0;
        if(limitType == DataMaster.LimitType.Time) {
            limitCount = DBManager.getInstance.GetLimitValue(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
            // For mission step 0 the limit comes from the database. For later steps it copies
            // whatever leftTurn currently shows, which is the amount left over from the previous
            // step.
            textLimitTimeCount.text = (missionStep != 0)? leftTurn.text : string.Format("{0}", (limitCount));
        } else if(limitType == DataMaster.LimitType.Turn) {
            limitCount = DBManager.getInstance.GetLimitValue(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
            textLimitTurnCount.text = (missionStep != 0)? leftTurn.text : string.Format("{0}", (limitCount));
        }

        HashSet<DataMaster.GoalType> goalTypes = DBManager.getInstance.GetGoalType(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
        objInfoGoalStars.SetActive(goalTypes.Contains(DataMaster.GoalType.Star) || goalTypes.Contains(DataMaster.GoalType.ClearAllStar));
        objInfoGoalSpecials.SetActive(goalTypes.Contains(DataMaster.GoalType.Special));
        objInfoGoalScore.SetActive(goalTypes.Contains(DataMaster.GoalType.Score));
        objInfoGoalBoss.SetActive(goalTypes.Contains(DataMaster.GoalType.Boss));
        objInfoGoalRock.SetActive(goalTypes.Contains(DataMaster.GoalType.Rock));
        objInfoGoalJelly.SetActive(goalTypes.Contains(DataMaster.GoalType.Jelly));
        objInfoGoalDrop.SetActive(goalTypes.Contains(DataMaster.GoalType.Drop));
        objInfoGoalUFO.SetActive(goalTypes.Contains(DataMaster.GoalType.UFO));
        objInfoGoalOver.SetActive(goalTypes.Contains(DataMaster.GoalType.Over));
        objInfoGoalCombo.SetActive(goalTypes.Contains(DataMaster.GoalType.Combo));
        // Stages numbered 98 and above are rank stages, the same threshold SetStageNumText uses.
        objInfoGoalRank.SetActive(PlayerInfoManager.getInstance.StageNum >= 98);

        // Counts the goal icons that take a place in the centred row. Score and combo goals are
        // shown but do not take a place.
        int goalKindCount = 0;

        // Uses the same all-clear rule as InitBallCountSlots. If every colour already has a
        // non-zero clear count, only the last combined icon is shown, and it takes one slot.
        if(goalTypes.Contains(DataMaster.GoalType.Star) || goalTypes.Contains(DataMaster.GoalType.ClearAllStar)) {
            int[] starGoalCount = DBManager.getInstance.GetStarGoalList(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
            int[] starClearCount = DBManager.getInstance.GetClearStarList(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
            
            bool isGoal = false;
            bool isClearStar = false;
            bool isClear = true;
            for(int i = 0; i < starClearCount.Length; i ++) {
                if(starClearCount[i] == 0) {
                    isClear = false;
                    break;
                }
            }

            // Loops over every colour but not the combined icon, which is set after the loop. Each
            // icon shown adds one to the row count.
            for(int i = 0; i < imageGoalInfoStars.Length -1; i++) {
                isGoal = starGoalCount[i] > 0;
                isClearStar = starClearCount[i] > 0;

                if(!isClear && (isGoal || isClearStar)) {
                    goalKindCount++;
                    imageGoalInfoStars[i].gameObject.SetActive(true);
                    textGoalInfoStarsCount[i].gameObject.SetActive(isGoal);
                    textGoalInfoStarsCount[i].text = string.Format("{0}", starGoalCount[i]);
                    objStarAllClearMarkInfo[i].gameObject.SetActive(isClearStar);
                } else {
                    imageGoalInfoStars[i].gameObject.SetActive(false);
                }
            }
            
            imageGoalInfoStars[imageGoalInfoStars.Length - 1].gameObject.SetActive(isClear);
            if(isClear) goalKindCount++;
        }

        // Each bomb type with a positive goal adds an icon and a place in the row.
        if(goalTypes.Contains(DataMaster.GoalType.Special)) {
            int[] specialGoalCount = DBManager.getInstance.GetSpecialGoalList(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
            bool isIcon = false;
            for(int i = 0; i < textGoalInfoSpecialsCount.Length; i++) {
                isIcon = specialGoalCount[i] > 0;
                imageGoalInfoSpecials[i].gameObject.SetActive(isIcon);

                if(isIcon) {
                    goalKindCount++;
                    textGoalInfoSpecialsCount[i].text = string.Format("{0}", specialGoalCount[i]);
                }
            }
        }

        if(goalTypes.Contains(DataMaster.GoalType.Score)) {
            textGoalInfoScoreCount.text = string.Format("{0}", DBManager.getInstance.GetGoalScore(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep));
        }

        if(goalTypes.Contains(DataMaster.GoalType.Combo)) {
            int comboCount = DBManager.getInstance.GetComboGoalCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);

            // Splits the combo goal into digits, as SetComboEffect does. A goal of 12 shows "1"
            // and "2", and a goal of 8 shows only "8".
            int tens = (int)(comboCount * 0.1f);
            int ones = comboCount%10;

            if(tens > 9) {
                tens = 9;
            } else if(tens < 0) {
                tens = 0;
            }
            if(ones > 9) {
                ones = 9; 
            } else if(ones < 0) {
                ones = 0;
            }

            if(comboCount >= 10) {
                imageGoalComboInfoTen.gameObject.SetActive(true);
                imageGoalComboInfoOne.gameObject.SetActive(true);
                imageGoalComboInfoTen.sprite = ResourceManager.getInstance.comboCountSprites[tens];
                imageGoalComboInfoOne.sprite = ResourceManager.getInstance.comboCountSprites[ones];
            } else {
                imageGoalComboInfoTen.gameObject.SetActive(true);
                imageGoalComboInfoTen.sprite = ResourceManager.getInstance.comboCountSprites[ones];
                imageGoalComboInfoOne.gameObject.SetActive(false);
            }
        }
        
        if(goalTypes.Contains(DataMaster.GoalType.Boss)) {
            goalKindCount++;
            textGoalInfoBossCount.text = string.Format("{0}", DBManager.getInstance.GetBossCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep));
        }

        if(goalTypes.Contains(DataMaster.GoalType.Rock)) {
            textGoalInfoRockCount.text = string.Format("{0}", DBManager.getInstance.GetRockGoalCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep));
            goalKindCount++;
        }

        if(goalTypes.Contains(DataMaster.GoalType.Jelly)) {
            textGoalInfoJellyCount.text = string.Format("{0}", DBManager.getInstance.GetJellyGoalCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep));
            goalKindCount++;
        }

        if(goalTypes.Contains(DataMaster.GoalType.Drop)) {
            textGoalInfoDropCount.text = string.Format("{0}", DBManager.getInstance.GetDropGoalCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep));
            goalKindCount++;
        }

        // The UFO goal is shown as the sum of the per-UFO counts. For example, {2, 3} shows 5.
        if(goalTypes.Contains(DataMaster.GoalType.UFO)) {
            int[] ufoClearList = DBManager.getInstance.GetUFOGoalList(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
            
            int total = 0;
            for(int i = 0; i < ufoClearList.Length; i ++) {
                total += ufoClearList[i];
            }

            textGoalInfoUFOCount.text = string.Format("{0}", total);
            goalKindCount++;
        }

        if(goalTypes.Contains(DataMaster.GoalType.Over)) {
            int overGoal = DBManager.getInstance.GetOverGoal(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
            int overCountLine = DBManager.getInstance.GetOverCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
            
            // Maps a link length of 4 to 15 onto sprite indexes 0 to 11, as InitOverCountSlots
            // does.
            int index = 0;
            
            switch(overCountLine) {
                case 4:
                    index = 0;
                    break;
                case 5:
                    index = 1;
                    break;
                case 6:
                    index = 2;
                    break;
                case 7:
                    index = 3;
                    break;
                case 8:
                    index = 4;
                    break;
                case 9:
                    index = 5;
                    break;
                case 10:
                    index = 6;
                    break;
                case 11:
                    index = 7;
                    break;
                case 12:
                    index = 8;
                    break;
                case 13:
                    index = 9;
                    break;
                case 14:
                    index = 10;
                    break;
                case 15:
                    index = 11;
                    break;
            }

            imageOverGoalInfo.sprite = ResourceManager.getInstance.overGoalSprite[index];
            imageOverGoalInfo.SetNativeSize();

            textGoalInfoOverCount.text = string.Format("{0}", overGoal);
            goalKindCount++;
        }

        // Offsets are 100 units apart and centred on 0. For example, three icons sit at -100, 0
        // and 100. Counts from 1 to 5 get offsets; for a larger count every entry stays 0.
        int order = 0;
        int[] posList = new int[goalKindCount];
        switch(goalKindCount) {
            case 1:
                posList[0] = 0;
                break;
            case 2:
                posList[0] = -50;
                posList[1] = 50;
                break;
            case 3:
                posList[0] = -100;
                posList[1] = 0;
                posList[2] = 100;
                break;
            case 4:
                posList[0] = -150;
                posList[1] = -50;
                posList[2] = 50;
                posList[3] = 150;
                break;
            case 5:
                posList[0] = -200;
                posList[1] = -100;
                posList[2] = 0;
                posList[3] = 100;
                posList[4] = 200;
                break;
        }

        // Walks the whole star array, combined icon included, and gives each active icon the next
        // offset in turn.
        if(goalTypes.Contains(DataMaster.GoalType.Star) || goalTypes.Contains(DataMaster.GoalType.ClearAllStar)) {
            for(int i = 0; i < imageGoalInfoStars.Length; i ++) {
                if(imageGoalInfoStars[i].gameObject.activeSelf && order < posList.Length) {
                    imageGoalInfoStars[i].rectTransform.localPosition = new Vector2(posList[order], 0f);
                    order++;
                }
            }
        }

        if(goalTypes.Contains(DataMaster.GoalType.Special)) {
            for(int i = 0; i < imageGoalInfoSpecials.Length; i ++) {
                if(imageGoalInfoSpecials[i].gameObject.activeSelf && order < posList.Length) {
                    imageGoalInfoSpecials[i].rectTransform.localPosition = new Vector2(posList[order], 0f);
                    order++;
                }
            }
        }

        // Each single goal type takes the next offset in the order boss, rock, jelly, drop, UFO,
        // over. This matches the order in which they were counted above.
        if(goalTypes.Contains(DataMaster.GoalType.Boss)) {
            imageGoalInfoBoss.rectTransform.localPosition =new Vector2(posList[order], 0f);
            order++;
        }

        if(goalTypes.Contains(DataMaster.GoalType.Rock)) {
            imageGoalInfoRock.rectTransform.localPosition =new Vector2(posList[order], 0f);
            order++;
        }

        if(goalTypes.Contains(DataMaster.GoalType.Jelly)) {
            imageGoalInfoJelly.rectTransform.localPosition =new Vector2(posList[order], 0f);
            order++;
        }

        if(goalTypes.Contains(DataMaster.GoalType.Drop)) {
            imageGoalInfoDrop.rectTransform.localPosition =new Vector2(posList[order], 0f);
            order++;
        }

        if(goalTypes.Contains(DataMaster.GoalType.UFO)) {
            imageGoalInfoUFO.rectTransform.localPosition =new Vector2(posList[order], 0f);
            order++;
        }

        if(goalTypes.Contains(DataMaster.GoalType.Over)) {
            imageGoalInfoOver.rectTransform.localPosition =new Vector2(posList[order], 0f);
            order++;
        }

        // Timing: 0.5 seconds before sliding in, 2 seconds on screen, and 0.5 seconds for the
        // slide out before the frame is hidden.
        yield return new WaitForSeconds(0.5f);
        tweenPosInfoIn.ResetToBeginning();
        tweenPosInfoIn.PlayForward();
        yield return new WaitForSeconds(2f);
        tweenPosInfoOut.ResetToBeginning();
        tweenPosInfoOut.PlayForward();
        yield return new WaitForSeconds(0.5f);
        objGameMissionInfoFrame.SetActive(false);
    }

    public void SetActiveGameClearFrame(bool isOn) {
        objGameClearFrame.SetActive(isOn);
    }

    public void SetActiveRankGameClearFrame(bool isOn) {
        objRankGameClearFrame.SetActive(isOn);
    }

    /// <summary>
    /// Removes the dim frames and the clear popup and hides every clear star, so the next clear
    /// starts with none showing.
    /// </summary>
    public void HideStageClearUI() {
        SetActiveAllBlackFrame(false);
        SetActiveGameClearFrame(false);
        
        for(int i = 0; i < objImageClearStar.Length; i ++) {
            objImageClearStar[i].SetActive(false);
        }
    }

    /// <summary>
    /// Opens the rank result popup. Survive games count up the reached level, and every other type
    /// counts up uiScore. A new record shows its text once the count-up ends.
    /// </summary>
    public void ShowRankStageClearUI(DataMaster.RankGameType type, bool isNewRecord, bool isMission) {
        SetActiveAllBlackFrame(true);
        SetActiveRankGameClearFrame(true);

        tweenPositionPopupRankClear.ResetToBeginning();
        tweenPositionPopupRankClear.PlayForward();

        objLimitGameFrame.SetActive(type != DataMaster.RankGameType.Survive);
        objSurviveGameFrame.SetActive(type == DataMaster.RankGameType.Survive);

        objRankMissionTitleImageTime.SetActive(type == DataMaster.RankGameType.Time);
        objRankMissionTitleImageLink.SetActive(type == DataMaster.RankGameType.Over);
        objRankMissionTitleImageCombo.SetActive(type == DataMaster.RankGameType.Combo);
        // Time, Over and Combo share the time-style limit panel. Only Turn uses the turn panel.
        objRankGameLimitTime.SetActive(type == DataMaster.RankGameType.Time || type == DataMaster.RankGameType.Over || type == DataMaster.RankGameType.Combo);
        objRankGameLimitTurn.SetActive(type == DataMaster.RankGameType.Turn);
        objButtonsRank.SetActive(!isMission);
        objButtonsRankMission.SetActive(isMission);        

        // The turn and survive bests are always written. The time-style best below is chosen by
        // game type, so Time, Over and Combo each show their own record in the same text.
        textRankGameTurnBestClear.text = string.Format("{0}", PlayerInfoManager.getInstance.RankGameTurnMaxScore);
        textRankGameSurviveBestClear.text = string.Format("{0}", PlayerInfoManager.getInstance.RankGameSurvivalMaxLevel);

        switch(type) {
            case DataMaster.RankGameType.Time:
                textRankGameTimeBestClear.text = string.Format("{0}", PlayerInfoManager.getInstance.RankGameTimeMaxScore);
                break;
            case DataMaster.RankGameType.Over:
                textRankGameTimeBestClear.text = string.Format("{0}", PlayerInfoManager.getInstance.RankGameOverMaxScore);
                break;
            case DataMaster.RankGameType.Combo:
                textRankGameTimeBestClear.text = string.Format("{0}", PlayerInfoManager.getInstance.RankGameComboMaxScore);
                break;
        }

        if(type == DataMaster.RankGameType.Survive) {
            // The level is read back from the survive level text, so that text must hold an
            // integer, as ChangeSurviveLevelCount writes it.
            StartCoroutine(PlayScoreUpEffect(textRankGameLevelClear, 0, System.Convert.ToInt32(textRankGameSurviveLevel.text), isNewRecord));
        } else {
            StartCoroutine(PlayScoreUpEffect(textRankGameScoreClear, 0, uiScore, isNewRecord));
        }
    }

    public void HideRankStageClearUI() {
        SetActiveAllBlackFrame(false);
        SetActiveRankGameClearFrame(false);
    }

    /// <summary>
    /// Shows the game-over popup above the full dim frame, after clearing the floating labels and
    /// the stage intro effects.
    /// </summary>
    public void ShowGameOverUI()
    {
        SetActiveAllBlackFrame(true);
        chainValue.gameObject.SetActive(false);
        scoreUpValue.gameObject.SetActive(false);
        objStageReadyEffect.SetActive(false);
        objStageGoEffect.SetActive(false);
        objGameOverFrame.SetActive(true);
        
        tweenPositionPopupGameOver.ResetToBeginning();
        tweenPositionPopupGameOver.PlayForward();
    }

    public void HideGameOverUI()
    {
        SetActiveAllBlackFrame(false);
        objGameOverFrame.SetActive(false);
    }

    /// <summary>
    /// Shows the continue popup with the picture for the current limit type, and brings up the
    /// heart display from PlayerInfoManager.
    /// </summary>
    public void ShowGameContinueUI(DataMaster.LimitType type)
    {
        SetActiveAllBlackFrame(true);
        chainValue.gameObject.SetActive(false);
        scoreUpValue.gameObject.SetActive(false);
        objStageReadyEffect.SetActive(false);
        objStageGoEffect.SetActive(false);
        objGameContinueFrame.SetActive(true);

        tweenPositionPopupContinue.ResetToBeginning();
        tweenPositionPopupContinue.PlayForward();

        objAdContinueTimeImage.SetActive(type == DataMaster.LimitType.Time);
        objAdContinueTurnImage.SetActive(type == DataMaster.LimitType.Turn);

        PlayerInfoManager.getInstance.ShowHeartUI();
    }

    /// <summary>
    /// Hides only the popup and the hearts. The dim frames stay until another Hide call clears
    /// them.
    /// </summary>
    public void HideGameContinueUI()
    {
        objGameContinueFrame.SetActive(false);
        PlayerInfoManager.getInstance.HideHeartUI();
    }
	
    public void ShowTutoSmallObject(int step) {
        StartCoroutine(PlayShowTutoSmallObject(step));
    }

    /// <summary>
    /// Shows the small tutorial sprite for index, higher up at y = 470. An index past the end uses
    /// the last sprite. The tutorial frame slides in half a second later.
    /// </summary>
    IEnumerator PlayShowTutoSmallObject(int index) {
        if(index >= ResourceManager.getInstance.tutotialSmallImage.Length) {
            index = ResourceManager.getInstance.tutotialSmallImage.Length - 1;
        }

        imageTutorialText.gameObject.SetActive(true);
        imageTutorialText.sprite = ResourceManager.getInstance.tutotialSmallImage[index];
        imageTutorialText.SetNativeSize();        
        imageTutorialText.transform.localPosition = Vector3.up * 470f;
        HideTutorialHand();

        yield return new WaitForSeconds(0.5f);
        
        SetActiveTutorialFrame(true);
        tweenPosTutoIn.ResetToBeginning();
        tweenPosTutoIn.PlayForward();
    }

    public void ShowTutoObject(int step) {
        StartCoroutine(PlayShowTutoObject(step));
    }

    /// <summary>
    /// Shows the tutorial text sprite and hand animation for a step, then slides the tutorial frame
    /// in after 0.5 seconds.
    /// </summary>
    IEnumerator PlayShowTutoObject(int step) {
        int imageIndex = step;

        // Steps 90, 91 and 92 reuse sprite 13.
        if(imageIndex == 90 || imageIndex == 91 || imageIndex == 92) {
            imageIndex = 13;
        }

        // Steps below 93 show a text sprite, with an index past the end using the last sprite.
        // Steps 93 and above hide the text image.
        if(step < 93) {
            if(imageIndex >= ResourceManager.getInstance.tutotialImage.Length) {
                imageIndex = ResourceManager.getInstance.tutotialImage.Length - 1;
            }

            imageTutorialText.gameObject.SetActive(true);
            imageTutorialText.sprite = ResourceManager.getInstance.tutotialImage[imageIndex];
            imageTutorialText.SetNativeSize();        
            imageTutorialText.transform.localPosition = Vector3.up * 210f;
        } else {
            imageTutorialText.gameObject.SetActive(false);            
        }

        // The hand either sweeps left to right, clicks at a fixed point, or is parked out of the
        // way. The listed steps that park it also dim the board, and so does any step not listed.
        switch(step) {
            case 0:
                StopTutorialHandClick();
                PlayTutorialHandMove(new Vector2(-145f, -250f), new Vector2(145f, -250f), 1.5f);
                break;
            case 2:
                StopTutorialHandMove();
                PlayTutorialHandClick(new Vector2(0f, -265f));
                break;
            case 3:
            case 4:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
                HideTutorialHand();
                SetActiveBlackFrame(true);
                break;
            case 5:
                StopTutorialHandMove();
                PlayTutorialHandClick(new Vector2(280f, -400f));
                break;
            case 7:
            case 16:
                HideTutorialHand();
                break;
            case 14:
            case 15:
                PlayTutorialHandMove(new Vector2(-275f, -250f), new Vector2(275f, -250f), 2.5f);
                break;
            case 90:
                StopTutorialHandMove();
                PlayTutorialHandClick(new Vector2(-175f, -410f));
                break;
            case 91:
            case 93:
                HideTutorialHand();
                break;
            case 1:
            case 6:
            case 13:
            case 92:
                StopTutorialHandClick();
                PlayTutorialHandMove(new Vector2(-275f, -250f), new Vector2(275f, -250f), 2.5f);
                break;
            default:
                HideTutorialHand();
                SetActiveBlackFrame(true);
                break;
        }

        // Because of this wait, the frame slides in 0.5 seconds after the hand has been set.
        yield return new WaitForSeconds(0.5f);
        
        SetActiveTutorialFrame(true);
        tweenPosTutoIn.ResetToBeginning();
        tweenPosTutoIn.PlayForward();
    }

    /// <summary>
    /// Places the highlight box and label for a tutorial step. Steps outside 0 to 9 show the box
    /// with the default label but leave its position, the arrow and the popup as they were.
    /// </summary>
    public void ShowTutoFocusObject(int step) {
        transTutorialFocusBox.gameObject.SetActive(true);
        textTutorialFocusBox.text = TextMaster.getInstance.GetText(TextMaster.TextCode.NewItem, PlayerInfoManager.getInstance.LangType);

        switch(step) {
            case 0:
                objFocusArrow.SetActive(true);
                imageNewItemPopup.gameObject.SetActive(false); 
                SetFocusArrowPos(true);               
                transTutorialFocusBox.localPosition = new Vector2(155f, 680f);
                break;
            case 1:
                objFocusArrow.SetActive(true);
                imageNewItemPopup.gameObject.SetActive(false);
                SetFocusArrowPos(true);                
                transTutorialFocusBox.localPosition = new Vector2(-259f, 650f);
                break;
            case 2:
                objFocusArrow.SetActive(false);
                imageNewItemPopup.gameObject.SetActive(false);
                transTutorialFocusBox.localPosition = new Vector2(-175f, -482.5f);
                break;
            case 3:
                objFocusArrow.SetActive(true);
                imageNewItemPopup.gameObject.SetActive(true);
                SetFocusArrowPos(false); 
                transTutorialFocusBox.localPosition = new Vector2(-295f, -482.5f);
                imageNewItemPopup.rectTransform.localPosition = new Vector2(295f, 567.5f);
                break;
            case 4:
                objFocusArrow.SetActive(true);
                imageNewItemPopup.gameObject.SetActive(true);
                SetFocusArrowPos(false);
                transTutorialFocusBox.localPosition = new Vector2(-175f, -482.5f);
                imageNewItemPopup.rectTransform.localPosition = new Vector2(175f, 567.5f);
                break;
            case 5:
                objFocusArrow.SetActive(true);
                imageNewItemPopup.gameObject.SetActive(true);
                SetFocusArrowPos(false); 
                transTutorialFocusBox.localPosition = new Vector2(-55f, -482.5f);
                imageNewItemPopup.rectTransform.localPosition = new Vector2(55f, 567.5f);
                break;
            case 6:
                objFocusArrow.SetActive(true);
                imageNewItemPopup.gameObject.SetActive(true);
                SetFocusArrowPos(false); 
                transTutorialFocusBox.localPosition = new Vector2(65f, -482.5f);
                imageNewItemPopup.rectTransform.localPosition = new Vector2(-65f, 567.5f);
                break;
            case 7:
                objFocusArrow.SetActive(true);
                imageNewItemPopup.gameObject.SetActive(true);
                SetFocusArrowPos(false);
                transTutorialFocusBox.localPosition = new Vector2(-112.5f, 560f);
                imageNewItemPopup.rectTransform.localPosition = new Vector2(112.5f, -550f);
                textTutorialFocusBox.text = TextMaster.getInstance.GetText(TextMaster.TextCode.ConnectMore, PlayerInfoManager.getInstance.LangType);
                break;
            case 8:
                objFocusArrow.SetActive(true);
                imageNewItemPopup.gameObject.SetActive(false); 
                SetFocusArrowPos(true);               
                transTutorialFocusBox.localPosition = new Vector2(50f, 680f);
                break;
            case 9:
                objFocusArrow.SetActive(false);
                imageNewItemPopup.gameObject.SetActive(true);
                SetFocusArrowPos(false);
                transTutorialFocusBox.localPosition = new Vector2(0f, 150f);
                imageNewItemPopup.rectTransform.localPosition = Vector2.zero;
                // This label is fixed in the code: the Korean string is used when the language is
                // Korean, and the English one for every other language.
                textTutorialFocusBox.text = (PlayerInfoManager.getInstance.LangType != DataMaster.LanguageType.Korean) ? "Time mode\nHurry up!" : "타임모드에요\n서두르세요!";
                break;
        }
    }

    /// <summary>
    /// Points the arrow down, rotated 180 degrees and placed 75 units below, or up, placed 75 units
    /// above. In both cases it bobs 15 units downward from that spot.
    /// </summary>
    void SetFocusArrowPos(bool isDownPos) {
        RectTransform arrowRect = objFocusArrow.GetComponent<RectTransform>();
            if(arrowRect) {
            arrowRect.localRotation = (isDownPos)? Quaternion.Euler(new Vector3(0f, 0f, 180f)) : Quaternion.Euler(new Vector3(0f, 0f, 0f));                         
            Vector3 arrowPos = (isDownPos)? new Vector2(0f, -75f) : new Vector2(0f, 75f);
            arrowRect.localPosition = arrowPos;
            tweenPositionFocusArrow.from = arrowPos;
            tweenPositionFocusArrow.to = arrowPos + (Vector3.up * -15f);
            tweenPositionFocusArrow.ResetToBeginning();
            tweenPositionFocusArrow.PlayForward();
        }
    }

    public void HideTutoFocusObject() {
        transTutorialFocusBox.gameObject.SetActive(false);
    }

    public void SetActiveTutorialFrame(bool isOn) {
        objGameTutorialFrame.gameObject.SetActive(isOn);
    }

    /// <summary>
    /// Stops the sweep and moves the clicking hand down to (0, -740) instead of deactivating it.
    /// </summary>
    public void HideTutorialHand () {
        StopTutorialHandMove();
        PlayTutorialHandClick(new Vector2(0f, -740f));
    }

    public void HideTutoObject() {
        StartCoroutine(PlayHideTutoObject());
    }

    /// <summary>
    /// Disables the slide-in tween first, so it cannot keep moving the frame while the slide-out
    /// plays. The frame and the dim are removed after 0.5 seconds.
    /// </summary>
    IEnumerator PlayHideTutoObject() {
        tweenPosTutoIn.enabled = false;
        tweenPosTutoOut.ResetToBeginning();
        tweenPosTutoOut.PlayForward();
        
        yield return new WaitForSeconds(0.5f);
        
        SetActiveTutorialFrame(false);
        SetActiveBlackFrame(false);
    }

    /// <summary>
    /// Moves the force button under the tutorial text image. Later children draw on top in a Unity
    /// canvas, so this places it above the tutorial overlay. The position is new because its local
    /// space has changed.
    /// </summary>
    public void MoveFrontDepthForceButton() {
        buttonForce.transform.SetParent(imageTutorialText.transform);
        buttonForce.GetComponent<RectTransform>().localPosition = new Vector2(287.5f, -687.5f);
    }

    /// <summary>
    /// Puts the force button back under the bottom frame at its normal local position.
    /// </summary>
    public void MoveDefaultDepthForceButton() {
        buttonForce.transform.SetParent(objBotFrame.transform);
        buttonForce.GetComponent<RectTransform>().localPosition = new Vector2(287.5f, -357.5f);
    }

    public void ShowGamePauseUI() {
        SetActiveAllBlackFrame(true);
        objGamePauseFrame.SetActive(true);

        tweenPositionPopupPause.ResetToBeginning();
        tweenPositionPopupPause.PlayForward();
    }

    public void HideGamePauseUI() {
        SetActiveAllBlackFrame(false);
        objGamePauseFrame.SetActive(false);
    }

    public void SetStageInfoUI(int stageNum, int stepNum) {
        playLevelValue.text = string.Format("{0}", stageNum);
        playStageValue.text = string.Format("{0}", stepNum);
    }

    /// <summary>
    /// Shows the chain count 0.75 world units above the position and lets it rise 50 canvas units.
    /// </summary>
    public void ShowChainUI(int count, Vector2 pos) {
        chainValue.gameObject.SetActive(true);
        chainValue.text = string.Format("{0}", count);
        pos += Vector2.up * 0.75f;
        Vector2 uiPos = ChangeUIVector(pos);
        tweenPositionChainValue.from = uiPos;
        tweenPositionChainValue.to = uiPos + (Vector2.up * 50f);
        tweenPositionChainValue.ResetToBeginning();
        tweenPositionChainValue.PlayForward();
    }

    public void HideChainUI() {
        chainValue.gameObject.SetActive(false);
    }

    public void SetActiveBlackFrame(bool isOn) {
        objBlackFrame.SetActive(isOn);
    }

    /// <summary>
    /// Switches both the board dim and the full-screen dim together. Every popup in this class
    /// opens and closes through it.
    /// </summary>
    public void SetActiveAllBlackFrame(bool isOn) {
        SetActiveBlackFrame(isOn);
        objAllBlackFrame.SetActive(isOn);
    }

    public void DrawLeftTurn(int value) {
        leftTurn.text = value.ToString();
    }

    /// <summary>
    /// Places a "+score" popup one world unit above the position. If the pool has nothing to give,
    /// the score is simply not shown.
    /// </summary>
    public void ShowScoreUpUI(Vector2 pos, int score)
    {
        GameObject _pop = scoreUpEffectPool.Pop();
        if(!_pop) {
            return;
        }
        
        // The popup is recorded so that ClearAllScoreUI can recall it if Init stops the coroutine
        // that would return it.
        scoreUpEffectList.Push(_pop);
        Text _score = _pop.GetComponent<Text>();
        _score.text = "+" + score;    
        pos += Vector2.up;      
        _score.rectTransform.localPosition = ChangeUIVector(pos);

        StartCoroutine(DrawScoreUpPlay(_score));
    }

    /// <summary>
    /// Converts a world position to canvas units measured from the canvas centre, using the main
    /// camera and the scaler's reference resolution. For example, with a reference width of 720, a
    /// viewport x of 0.75 gives 720 × 0.25 = 180.
    /// </summary>
    public Vector2 ChangeUIVector(Vector2 pos) {
        Vector2 viewportPos = Camera.main.WorldToViewportPoint(pos);
        return new Vector2((canvasScaler.referenceResolution.x * (viewportPos.x - 0.5f)), (canvasScaler.referenceResolution.y * (viewportPos.y - 0.5f)));
    }

    /// <summary>
    /// Popups still showing go back to their pool, because Init stops the coroutines that would
    /// return them.
    /// </summary>
    public void ClearAllScoreUI() {
        while(scoreUpEffectList.Count > 0) {
            GameObject _pop = scoreUpEffectList.Pop();
            if(_pop.activeSelf) scoreUpEffectPool.Push(_pop);
        }
    }

    /// <summary>
    /// Deactivates every tracked release effect and empties the stack. Nothing is pushed back to
    /// starPool here.
    /// </summary>
    public void ClearAllReleaseEffect() {
        while(releaseEffectList.Count > 0) {
            releaseEffectList.Pop().SetActive(false);
        }
    }
    
    public void SetActiveClearText(bool isOn) {
        objGameClearText.SetActive(isOn);
    }

    /// <summary>
    /// The slide-in is reset before the text is activated, so it first appears at the tween's
    /// starting position. Hiding only plays the slide-out and leaves the object active.
    /// </summary>
    public void SetClearTextAnim(bool isOn){
        if(isOn) {
            tweenPosClearTextIn.ResetToBeginning();
            SetActiveClearText(true);
            tweenPosClearTextIn.PlayForward();
        } else {
			tweenPosClearTextOut.ResetToBeginning();
            tweenPosClearTextOut.PlayForward();
        }
    }

    public void SetActiveFeverTimeText(bool isOn) {
        objFeverEffect.SetActive(isOn);
    }

    /// <summary>
    /// Locks at index i show when i &gt; totalStep - 1: with totalStep 1 only lock 1 shows, and
    /// with 2 or more none do. The mark shows at the current step, and clear icons show for the
    /// steps before it. For example, step 1 marks index 1 and clears index 0.
    /// </summary>
    public void SetMissionStepUI(int step = 0, int totalStep = 2) {
        for(int i = 0; i < objMissionStepLock.Length; i ++) {
            objMissionStepLock[i].SetActive(i > (totalStep - 1));
        }
        
        for(int i = 0; i < objMissionStepMark.Length; i ++) {
            objMissionStepMark[i].SetActive(i == step);
        }
        
        for(int i = 0; i < objMissionStepClearIcon.Length; i ++) {
            objMissionStepClearIcon[i].SetActive(i < step);
        }
    }
    
    /// <summary>
    /// Resets the slide-in before the fever text is activated, so the text enters from the start of
    /// its tween.
    /// </summary>
    public void SetFeverTimeTextAnim() {
        tweenPosFeverTextIn.ResetToBeginning();
        SetActiveFeverTimeText(true);
        tweenPosFeverTextIn.PlayForward();
    }

    public void SetActiveTimeUpText(bool isOn) {
        objTimeUpText.SetActive(isOn);
    }
    
    public void SetActiveMissionStepFrame(bool isOn) {
        objMissionStepFrame.SetActive(isOn);
    }

    public void SetActiveMissionFailText(bool isOn) {
        objMissionFailText.SetActive(isOn);
    }

    public void SetActiveLevelUpText(bool isOn) {
        objLevelUpText.SetActive(isOn);
    }

    public void SetActiveRankGameWinText(bool isOn) {
        objRankGameWinText.SetActive(isOn);
    }

    public void SetRankGameWinTextAnim(bool isOn){
        if(isOn) {
            tweenPosRankGameWinTextIn.ResetToBeginning();
            SetActiveRankGameWinText(true);
            tweenPosRankGameWinTextIn.PlayForward();
        } else {
            tweenPosRankGameWinTextOut.ResetToBeginning();
            tweenPosRankGameWinTextOut.PlayForward();
        }
    }

    public void SetTimeUpTextAnim() {
        tweenPosRankGameWinTextIn.ResetToBeginning();
        SetActiveTimeUpText(true);
        tweenPosRankGameWinTextIn.PlayForward();
    }

    public void SetMissionFailTextAnim() {
        tweenPosMissionFailTextIn.ResetToBeginning();
        SetActiveMissionFailText(true);
        tweenPosMissionFailTextIn.PlayForward();
    }

    public void SetLevelUpTextAnim() {
        tweenPosLevelUpTextIn.ResetToBeginning();
        SetActiveLevelUpText(true);
        tweenPosLevelUpTextIn.PlayForward();
    }

    public void SetActiveMainUI(bool isOn) {
        objGoalUIFrame.SetActive(isOn);
    }

    public void SetActiveRetryButton(bool isOn) {
        buttonRetry.gameObject.SetActive(isOn);
    }

    /// <summary>
    /// Showing the force button also turns its attention effect off. Hiding it leaves the effect as
    /// it was.
    /// </summary>
    public void SetActiveForceButton(bool isOn) {
        if(isOn) {
            SetActiveForceButtonEffect(false);
        }
        buttonForce.gameObject.SetActive(isOn);
    }

    public void SetActiveFeverCountUI(bool isOn) {
        objFeverFrame.SetActive(isOn);
    }
    
    public void SetActiveForceButtonEffect(bool isOn) {
        objForceButtonEffect.SetActive(isOn);
        objForceButtonHandEffect.SetActive(isOn);
    }

    public bool IsActivedForceButtonEffect() {
        return objForceButtonEffect.activeSelf;
    }

    /// <summary>
    /// A count of zero or less marks the bomb goal as met and empties its text. Otherwise the text
    /// shows the count.
    /// </summary>
    public void ChangeBombCount(DataMaster.BombType type, int count)
    {
		if(count <= 0)
        {
			objBombsClearIcon[(int)type].SetActive(true);
			targetBombsCount[(int)type].text = string.Empty;
        }
		else
        {
            targetBombsCount[(int)type].text = count.ToString();
        }
    }
	
	/// <summary>
	/// Switches a colour slot between its all-clear mark and its clear icon. The index check keeps
	/// the combined slot, at index BallType.End, from being changed here.
	/// </summary>
	public void ChangeAllClearGoalCount(int index = 0, bool isClear = false)
	{
        if(index >= (int)DataMaster.BallType.End) {
            return;
        }

		if(isClear)
		{
			objBallsClearIcon[index].SetActive(true);
			objStarAllClearMarks[index].SetActive(false);
		}
		else
		{
			objBallsClearIcon[index].SetActive(false);
			objStarAllClearMarks[index].SetActive(true);
		}
	}
	
    /// <summary>
    /// Counts the over-link goal down by one from the number in its text, so the text must hold an
    /// integer. For example, "3" becomes "2", and "1" turns into the clear icon with an empty text.
    /// </summary>
    public void ChangeOverGoalCount()
    {
        int nCount = System.Convert.ToInt32(targetOverCount.text);
        nCount--;

        if(nCount < 1)
        {
			objOverClearIcon.SetActive(true);
			targetOverCount.text = string.Empty;
        }
        else
        {
            targetOverCount.text = string.Format("{0}", nCount);
        }
	}

    /// <summary>
    /// Sets the over-link count directly. Below 1 the goal is marked as met.
    /// </summary>
    public void ChangeOverGoalCount(int count)
    {
        if(count < 1)
        {
			objOverClearIcon.SetActive(true);
			targetOverCount.text = string.Empty;
        }
        else
        {
            targetOverCount.text = string.Format("{0}", count);
        }
    }
    
    public void ChangeComboGoalClear() {
        obComboClearIcon.SetActive(true);
    }

    /// <summary>
    /// Ignored while the gauge is hidden, and the stored values are not updated in that case
    /// either. For example, count 3 of 5 fills 0.6, and the burst effect shows once the fill
    /// reaches 1.
    /// </summary>
    public void SetOverLinkGauge(int count, int countMax) {
        if(!objOverLinkGauge.activeSelf) {
            return;
        }

        uiOverCountMax = countMax;
        uiOverCount = count;

        // The maximum is stored before this raise to 1, so a maximum of 0 still shows "0" as the
        // text while the fill divides by 1.
        if(countMax < 1) {
            countMax = 1;
        }
        imageOverGoalGauge.fillAmount = (float)uiOverCount / countMax;
        objOverLinkEffect.SetActive(imageOverGoalGauge.fillAmount >= 1f);

        textOverLinkGauge.text = uiOverCount.ToString();
        textOverLinkGaugeMax.text = uiOverCountMax.ToString();
    }

    /// <summary>
    /// Zeroes the count against the last stored maximum and hides the burst effect.
    /// </summary>
    public void ResetOverLinkGauge() {
        uiOverCount = 0;
        imageOverGoalGauge.fillAmount = (float)uiOverCount / uiOverCountMax;

        textOverLinkGauge.text = uiOverCount.ToString();
        textOverLinkGaugeMax.text = uiOverCountMax.ToString();

        objOverLinkEffect.SetActive(false);
    }

    public void SetActiveOverLinkGauge(bool isOn) {
        objOverLinkGauge.SetActive(isOn);
    } 

    /// <summary>
    /// Copies the goal slot's current sprite, so the gauge shows the same link length as the goal.
    /// </summary>
    public void SetOverLinkGaugeIcon() {
        imageOverGaugeIcon.sprite = imageOverGoal.sprite;
    }

	/// <summary>
	/// A count of zero or less marks the rock goal as met and empties its text.
	/// </summary>
	public void ChangeRockGoalCount(int count)
	{
        if(count <= 0)
        {
            objRockClearIcon.SetActive(true);
            targetRockCount.text = string.Empty;
        }
		else
        {
            targetRockCount.text = count.ToString();
        }
	}

	public void ChangeJellyGoalCount(int count) {
        if(count <= 0)
        {
            objJellyClearIcon.SetActive(true);
			targetJellyCount.text = string.Empty;
        }
		else
        {
            targetJellyCount.text = count.ToString();
        }
	}

	/// <summary>
	/// Counts the drop goal down by one from its text, as the parameterless ChangeOverGoalCount
	/// does for the over-link goal. The text must hold an integer.
	/// </summary>
	public void ChangeDropGoalCount()
	{
		int nCount = System.Convert.ToInt32(targetDropCount.text);
        nCount--;

        if(nCount < 1)
        {
            objDropClearIcon.SetActive(true);
			targetDropCount.text = string.Empty;
        }
        else
        {
            targetDropCount.text = nCount.ToString();
        }		
	}

    public void ChangeDropGoalCount(int count)
    {
        if(count < 1)
        {
            objDropClearIcon.SetActive(true);
            targetDropCount.text = string.Empty;
        }
        else
        {
            targetDropCount.text = count.ToString();
        }       
    }

	/// <summary>
	/// Below 1 the UFO goal is marked as met with an empty text. Otherwise the text shows the
	/// count.
	/// </summary>
	public void ChangeUFOGoalCount(int count)
	{
        if(count < 1)
        {
            objUFOClearIcon.SetActive(true);
			targetUFOCount.text = string.Empty;
        }
		else
        {
            targetUFOCount.text = count.ToString();
        }
	}

    public void ChangeBestScoreCount(int count) {
        textRankGameBestScore.text = count.ToString();
    }

    public void ChangeSurviveLevelCount(int count) {
        textRankGameSurviveLevel.text = count.ToString();
    }

    public void ChangeSurviveScoreCount(int count) {
        textRankGameSurviveScore.text = count.ToString();
    }

	/// <summary>
	/// Sends a pooled ReleaseEffect from a world position toward a target chosen by the type. A
	/// colour ball flies to a target ball, to its goal slot or straight up; a drop flies to the
	/// drop slot; a bomb flies to a target ball or down; an over-link flies to its slot or up.
	/// </summary>
	public void ShowReleaseEffect(DataMaster.BallType type, Vector2 pos, Ball targetBall = null, DataMaster.BombType bombType = DataMaster.BombType.End, Sprite spritePick = null)
    {
		// Depends on the enum order: types up to and including Horizon pass, and above Horizon
		// only Drop, UFO, Bomb and Over go on.
		if(type > DataMaster.BallType.Horizon && 
		   type != DataMaster.BallType.Drop && 
		   type != DataMaster.BallType.UFO &&
           type != DataMaster.BallType.Bomb &&
           type != DataMaster.BallType.Over)
		{
            return;
		}

		// When the pool has nothing to give, no effect is shown.
		GameObject releaseEffectObjcet = starPool.Pop();
		if(!releaseEffectObjcet) {
			return;
		}
        
        Vector2 nomalizedPos = Camera.main.WorldToViewportPoint(pos);
        // Computed as in ChangeUIVector, then lifted 100 canvas units so the effect starts above
        // the tile.
        Vector2 popPos = new Vector2((canvasScaler.referenceResolution.x * (nomalizedPos.x - 0.5f)), (canvasScaler.referenceResolution.y * (nomalizedPos.y - 0.5f)) + 100);
		Vector2 scoreTargetPos = Vector2.zero;
        Vector2 targetPos = Vector2.zero;
		// A target ball is converted the same way, including the same 100-unit lift.
		if(targetBall)
		{
			Vector2 scoreTargetNomalizedPos = Camera.main.WorldToViewportPoint(targetBall.transform.position);
			scoreTargetPos = new Vector2((canvasScaler.referenceResolution.x * (scoreTargetNomalizedPos.x - 0.5f)), (canvasScaler.referenceResolution.y * (scoreTargetNomalizedPos.y - 0.5f)) + 100);
		}

        ReleaseEffect releaseEffect = releaseEffectObjcet.GetComponent<ReleaseEffect>();
		if(releaseEffect)
        {
            switch(type) {
                case DataMaster.BallType.Yellow:
                case DataMaster.BallType.Green:
                case DataMaster.BallType.Red:
                case DataMaster.BallType.Puple:
                case DataMaster.BallType.Blue:
                        if(targetBall) {                        
                            if(targetBall.BallType == DataMaster.BallType.UFO) {
                                // A colour ball that hits a UFO with a bomb returns the popped
                                // object and fires three effects in a row through
                                // PlayHitUFOBombEffect instead.
                                if(bombType != DataMaster.BombType.End) {
                                    starPool.Push(releaseEffect.gameObject);
                                    StartCoroutine(PlayHitUFOBombEffect(type, popPos, scoreTargetPos, targetBall));
                                    return;
                                } else {
                                    // The true flag marks this effect as a UFO hit.
                                    // OnFinishedReleaseEffect receives that as isUfoHit and then
                                    // skips the goal count.
                                    releaseEffect.ShowReleaseEffect(starPool, type, popPos, scoreTargetPos, DataMaster.BombType.End, true);
                                }
                            } else {
                                releaseEffect.ShowReleaseEffect(starPool, type, popPos, scoreTargetPos);
                            }
                        } else if(targetBallsCount[(int)type].text != string.Empty && objTargetBallSlots[(int)type].gameObject.activeSelf) {                
                            // The vector from the pool to the slot in world space is scaled by
                            // sizeFix into canvas units, so the target is measured from the pool's
                            // own position.
                            targetPos = objTargetBallSlots[(int)type].GetComponent<RectTransform>().position - starPool.GetComponent<RectTransform>().position;
                            targetPos *= sizeFix;
                            releaseEffect.ShowReleaseEffect(starPool, type, popPos, new Vector2(targetPos.x, targetPos.y));
                        } else {
                            // With no slot to aim at, the effect flies straight up to y = 800.
                            releaseEffect.ShowReleaseEffect(starPool, type, popPos, new Vector2(popPos.x, 800f));
                        }
					break;
					case DataMaster.BallType.UFO:
							// UFO effects always fly straight up to y = 800.
							releaseEffect.ShowReleaseEffect(starPool, type, popPos, new Vector3(popPos.x, 800f, 0f));
						break;
				case DataMaster.BallType.Drop:
						// Drop effects always aim at the drop slot, whether or not it is shown.
						// The picked sprite is passed on to the effect.
						targetPos = objTargetDropSlot.GetComponent<RectTransform>().position - starPool.GetComponent<RectTransform>().position;
                        targetPos *= sizeFix;
						releaseEffect.ShowReleaseEffect(starPool, type, popPos, new Vector2(targetPos.x, targetPos.y), DataMaster.BombType.End, false, spritePick);
					break;
				case DataMaster.BallType.Bomb:
						if(targetBall) {						
							releaseEffect.ShowReleaseEffect(starPool, type, popPos, scoreTargetPos, bombType);
						} else {
							// A bomb with no target ball flies straight down to y = -662.5, the
							// same point that ShowGetCoinEffect uses.
							releaseEffect.ShowReleaseEffect(starPool, type, popPos, new Vector2(popPos.x, -662.5f), bombType);
						}
					break;
                case DataMaster.BallType.Over:
                        // The over-link effect aims at its slot only while the slot is shown and
                        // its count text is non-empty, and otherwise flies up to y = 800.
                        if(targetOverCount.text != string.Empty && objTargetOverSlot.gameObject.activeSelf) {                
                            targetPos = objTargetOverSlot.GetComponent<RectTransform>().position - starPool.GetComponent<RectTransform>().position;
                            targetPos *= sizeFix;
                            releaseEffect.ShowReleaseEffect(starPool, type, popPos, new Vector2(targetPos.x, targetPos.y));
                        } else {
                            releaseEffect.ShowReleaseEffect(starPool, type, popPos, new Vector2(popPos.x, 800f));
                        }
                    break;
			}
            
			// Recorded so that ClearAllReleaseEffect can switch it off.
			releaseEffectList.Push(releaseEffect.gameObject);
		}
	}

    /// <summary>
    /// Fires up to three UFO-hit effects 0.2 seconds apart. It stops early when the target ball has
    /// been destroyed or the pool runs dry.
    /// </summary>
    IEnumerator PlayHitUFOBombEffect(DataMaster.BallType type, Vector2 fromPos, Vector2 toPos, Ball targetBall) {
		WaitForSeconds delay = new WaitForSeconds(0.2f);

		for(int i = 0; i < 3; i ++)
        {
            // A destroyed Unity object compares as false, so a target removed during the delay
            // ends the loop.
            if(targetBall)
            {
                GameObject HitUFOBombEffect = starPool.Pop();
                if(!HitUFOBombEffect) {
                    break;
                }

                ReleaseEffect re = HitUFOBombEffect.GetComponent<ReleaseEffect>();
                re.ShowReleaseEffect(starPool, type, fromPos, toPos, DataMaster.BombType.End, true);
                releaseEffectList.Push(re.gameObject);
            }
            else
            {
                break;
            }
            
            yield return delay;
		}
    }

    /// <summary>
    /// Sends a coin effect from a world position down to y = -662.5, starting 100 canvas units
    /// above the point as the release effects do.
    /// </summary>
    public void ShowGetCoinEffect(Vector2 pos) {
        GameObject releaseEffectObjcet = starPool.Pop();
        if(!releaseEffectObjcet) {
            return;
        }

        Vector2 nomalizedPos = Camera.main.WorldToViewportPoint(pos);
        Vector2 popPos = new Vector2((canvasScaler.referenceResolution.x * (nomalizedPos.x - 0.5f)), (canvasScaler.referenceResolution.y * (nomalizedPos.y - 0.5f)) + 100);

        ReleaseEffect re = releaseEffectObjcet.GetComponent<ReleaseEffect>();
        re.ShowGetCoinEffect(starPool, popPos, new Vector3(popPos.x, -662.5f, 0f));
        releaseEffectList.Push(re.gameObject);
    }

    /// <summary>
    /// Maps a value between 1 and 2 onto the gauge. For example, 1.5 gives 0.5 on the red gauge
    /// while the main gauge stays empty, and 2 or more fills the main gauge.
    /// </summary>
    public void DrawShuffleGauge(float value) {
        float gaugePer = (value - 1f) / (2f - 1f);
        imageShuffleGaugeRed.fillAmount = 0f;
        imageShuffleGaugeRed.fillAmount = gaugePer;

        // While the gauge is not full, the move-minus mark is shown at its small 0.4 scale and its
        // tween is rewound and stopped.
        if(gaugePer < 1f) {
            imageShuffleGauge.fillAmount = 0f;
            SetVisibleMoveMinusMark(true);
            tweenPosMoveMinusEffect.enabled = false;
            transMoveMinusEffect.localScale = (Vector2.one * 0.4f);
            tweenPosMoveMinusEffect.ResetToBeginning();
        } else {
            imageShuffleGauge.fillAmount = 1f;
        }
    }

    public void SetVisibleMoveMinusMark(bool isOn) {
        transMoveMinusEffect.gameObject.SetActive(isOn);
    }

    /// <summary>
    /// Enlarges the move-minus mark to full size and plays its move tween from the start.
    /// </summary>
    public void ShowMoveMinusEffect() {
        SetVisibleMoveMinusMark(true);
        transMoveMinusEffect.localScale = Vector3.one;
        tweenPosMoveMinusEffect.ResetToBeginning();
        tweenPosMoveMinusEffect.PlayForward();
    }

    /// <summary>
    /// Hides the mark and puts it back at its small scale and start position, ready for the next
    /// ShowMoveMinusEffect.
    /// </summary>
    public void OnFinishedMoveMinusEffect() {
        SetVisibleMoveMinusMark(false);
        transMoveMinusEffect.localScale = (Vector2.one * 0.4f);
        tweenPosMoveMinusEffect.ResetToBeginning();
    }

    /// <summary>
    /// Handles the arrival of a release effect. It counts down the over-link or drop goal, or the
    /// colour goal for the ball's type, and pulses the matching slot.
    /// </summary>
    public void OnFinishedReleaseEffect(DataMaster.BallType type, bool isUfoHit = false)
	{
        // Horizon and every type after it in the enum end here. Only Over and Drop change a count,
        // and only while their slot is shown and not yet met.
        if(type >= DataMaster.BallType.Horizon) {
            if(type == DataMaster.BallType.Over) {
                if(objTargetOverSlot.activeSelf && targetOverCount.text != string.Empty) {
                    ChangeOverGoalCount();
                    tweenScaleTargetOver.ResetToBeginning();
                    tweenScaleTargetOver.PlayForward();
                }
            } else if(type == DataMaster.BallType.Drop) {
                if(objTargetDropSlot.activeSelf && targetDropCount.text != string.Empty) {
                    ChangeDropGoalCount();
                    tweenScaleTargetDrop.ResetToBeginning();
                    tweenScaleTargetDrop.PlayForward();
                }
            }
            return;
        }

        // UFO hits never change a colour goal.
        if(isUfoHit) {
            return;
        }

        int nType = (int)type;
        
        // Nothing happens for a colour whose slot is hidden or already met, which is when its text
        // is empty.
        if(!objTargetBallSlots[nType].activeSelf)
        {
            return;
        }

        if(targetBallsCount[nType].text == string.Empty)
        {
            return;
        }

		// The slot pulses and the sound plays even for clear-all colours, before the check below
		// skips the count.
		targetStarScales[nType].ResetToBeginning();
		targetStarScales[nType].PlayForward();        
		AudioManager.getInstance.PlayScoreUpSE();

        if(objStarAllClearMarks[nType].activeSelf)
        {
            return;
        }

        // The text must hold an integer here, which SetBallCount guarantees. For example, "2"
        // becomes "1", and "1" turns into the clear icon with an empty text.
        int nCount = System.Convert.ToInt32(targetBallsCount[nType].text);

        if(nCount > 1)
        {
            SetBallCount(type, (nCount - 1));
        }
        else
        {
            objBallsClearIcon[nType].SetActive(true);
            targetBallsCount[nType].text = string.Empty;
        }        
	}

    /// <summary>
    /// Retargets the hand's sweep and restarts it. The duration is changed too, so the tutorial
    /// steps that call this can use different speeds.
    /// </summary>
    public void PlayTutorialHandMove(Vector2 from, Vector2 to, float duration) {
        tweenPosTutorialHand.from = from;
        tweenPosTutorialHand.to = to;
        tweenPosTutorialHand.duration = duration;
        tweenPosTutorialHand.ResetToBeginning();
        tweenPosTutorialHand.PlayForward();
    }

    public void StopTutorialHandMove() {
        tweenPosTutorialHand.enabled = false;
    }

    public void SetPositionTutorialHandClick(Vector2 pos) {
        tweenScaleTutorialHand.transform.localPosition = pos;
    }

    /// <summary>
    /// Moves the hand to the point and restarts its click pulse from the beginning.
    /// </summary>
    public void PlayTutorialHandClick(Vector2 pos) {
        tweenScaleTutorialHand.gameObject.transform.localPosition = pos;
        tweenScaleTutorialHand.ResetToBeginning();
        tweenScaleTutorialHand.PlayForward();
    }

    public void StopTutorialHandClick() {
        tweenScaleTutorialHand.enabled = false;
    }
	
    /// <summary>
    /// Rewinds the rank complete text tweens without playing them.
    /// </summary>
    public void ResetCompleteEffect()
    {
        tweenScaleRankCompleteText.ResetToBeginning();
        tweenAlphaRankCompleteText.ResetToBeginning();
    }

    public void ShowCompleteEffect()
    {
        objRankComplete.SetActive(true);
        
        tweenScaleRankCompleteText.ResetToBeginning();
        tweenScaleRankCompleteText.PlayForward();

        tweenAlphaRankCompleteText.ResetToBeginning();
        tweenAlphaRankCompleteText.PlayForward();
    }

    public void ShowNewRecordMarkEffect()
    {
        objNewRecordMark.SetActive(true);
        
        tweenScaleNewRecordMark.ResetToBeginning();
        tweenScaleNewRecordMark.PlayForward();

        tweenAlphaNewRecordMark.ResetToBeginning();
        tweenAlphaNewRecordMark.PlayForward();
    }

    public void ShowNewRecordTextEffect()
    {
        objNewRecordText.SetActive(true);
        
        tweenScaleNewRecordText.ResetToBeginning();
        tweenScaleNewRecordText.PlayForward();

        tweenAlphaNewRecordText.ResetToBeginning();
        tweenAlphaNewRecordText.PlayForward();
    }

    public void HideNewRecordEffect()
    {
        objNewRecordMark.SetActive(false);
        objNewRecordText.SetActive(false);
    }

    public void HideRankCompleteMark()
    {
        objRankComplete.SetActive(false);
    }

    /// <summary>
    /// Rewinds the top and bottom frame tweens and then plays them forward from the start.
    /// </summary>
    public void HideGameUIAnim() {
        ResetGameUIAnim();

        tweenPositionTopFrame.PlayForward();
        tweenPositionBotFrame.PlayForward();
    }

    public void ResetGameUIAnim()
    {
        tweenPositionTopFrame.ResetToBeginning();    
        tweenPositionBotFrame.ResetToBeginning();
    }

    public void SetFeverGauge(float per = 1f) {
        imageFeverGauge.fillAmount = per;
    }

    public bool IsOpenContinuePopup() {
        return objGameContinueFrame.activeSelf;
    }

    public bool IsActivedPausePopup() {
        return objGamePauseFrame.activeSelf;
    }

    public bool IsActivedClearPopup() {
        return objGameClearFrame.activeSelf;
    }

    public bool IsActivedTipPopup() {
        return objTipPopUp.activeSelf;
    }

    public bool IsActivedGameOverPopup() {
        return objGameOverFrame.activeSelf;
    }

    public bool IsActivedRankGameClearPopup() {
        return objRankGameClearFrame.activeSelf;
    }

    public bool IsActivedContinuePopup() {
        return objGameContinueFrame.activeSelf;
    }

    /// <summary>
    /// Counts a label up from from to to every 0.05 seconds. Each step is sized by the gap still
    /// left, so large totals finish quickly and small ones tick by one. It ends on the exact value.
    /// </summary>
    IEnumerator PlayScoreUpEffect(Text text, int from, int to, bool isNewRecord)
    {
        WaitForSeconds delay = new WaitForSeconds(0.05f);
        int count = from;
        int _step = 0;

        while(count < to)
        {
            // Steps are 256 for gaps over 512, 64 over 128, 16 over 32, 4 over 8, and 1 otherwise.
            // For example, 0 to 20 goes 4, 8, 12 and then 13 through 20, which is 11 ticks. Each
            // step is smaller than the gap, so the count never passes to.
            if(to - count > 512) {
                _step = 256;
            } else if(to - count > 128) {
                _step = 64;
            } else if(to - count > 32) {
                _step = 16;
            } else if(to - count > 8) {
                _step = 4;
            } else {
                _step = 1;
            }
            
            count += _step;
            text.text = count.ToString();
            yield return delay;
        }
        
        // Always ends on the exact target. This also covers the case where to is not above from,
        // when no ticks run at all.
        text.text = to.ToString();
        
        if(isNewRecord) {
            ShowNewRecordTextEffect();
        }
    }

    /// <summary>
    /// Shows an item as unlocked, with its use button, or locked, with its cancel image. The free
    /// image is always hidden.
    /// </summary>
    public void SetItemButton(int index, bool isOn) {
        objItemFreeImage[index].SetActive(false);
        objItemLockImage[index].SetActive(!isOn);
        objItemCancelImage[index].SetActive(!isOn);
        objItemUnLockImage[index].SetActive(isOn);
        objItemUseButton[index].SetActive(isOn);
    }

    public void SetActiveItemFreeImage(int index, bool isOn) {
        objItemFreeImage[index].SetActive(isOn);
    }

    public void HideItemEffect() {
        for(int i = 0; i < (int)DataMaster.ItemType.End; i++) {
            SetItemButtonEffect(i, false);
        }
    }

    /// <summary>
    /// Highlights or clears the item at index. The shared item text, its sprite and the pokki hints
    /// follow this one index, and indexes past the last item type are ignored.
    /// </summary>
    public void SetItemButtonEffect(int index, bool isOn) {
        if(index >= (int)DataMaster.ItemType.End) {
            return;
        }

        imageItemText.gameObject.SetActive(isOn);

        if(isOn) {
            imageItemText.sprite = ResourceManager.getInstance.itemEffectTexts[index];
            imageItemText.SetNativeSize();
        }

        objTextSelectPokki.SetActive(false);
        // Items 0 and 2 show the clear hint, and items 1 and 3 show the replace hint. This is set
        // whether isOn is true or false.
        objTextSelectPokkiClear.SetActive(index == 2 || index == 0);
        objTextSelectPokkiReplace.SetActive(index == 3 || index == 1);
        objItemCancelImage[index].SetActive(isOn);
        objItemUnLockImage[index].SetActive(!isOn);
    }

    /// <summary>
    /// Writes the count for each item type. The charge image shows when the count is below 1.
    /// </summary>
    public void SetItemCountText(DataMaster.ItemType type, int count) {
        switch(type) {
            case DataMaster.ItemType.Hammer:
                textItemCount[0].text = count.ToString();
                objItemChargeImage[0].SetActive(count < 1);
                break;
            case DataMaster.ItemType.Rainbow:
                textItemCount[1].text = count.ToString();
                objItemChargeImage[1].SetActive(count < 1);
                break;
            case DataMaster.ItemType.Pallette:
                textItemCount[2].text = count.ToString();
                objItemChargeImage[2].SetActive(count < 1);
                break;
            case DataMaster.ItemType.Bomb:
                textItemCount[3].text = count.ToString();
                objItemChargeImage[3].SetActive(count < 1);
                break;
        }
    }

    /// <summary>
    /// Opening the tip popup always starts on the first tip image.
    /// </summary>
    public void SetActiveTipPopup(bool isOn) {
        objTipPopUp.SetActive(isOn);
        if(isOn) {
            objTipImages[0].SetActive(true);
            objTipImages[1].SetActive(false);
        }
    }

    /// <summary>
    /// The second line reads the state just set by the first, so exactly one of the two images
    /// stays shown after each call.
    /// </summary>
    public void ChangeTipFrame() {
        objTipImages[0].SetActive(!objTipImages[0].activeSelf);
        objTipImages[1].SetActive(!objTipImages[0].activeSelf);
    }

    /// <summary>
    /// Only moves the help mark while it is visible, placing it 0.9 world units above the position.
    /// </summary>
    public void SetTargetHelpMark(Vector2 pos) {
        if(!imageUFOHelpMark.gameObject.activeSelf) {
            return;
        }
        imageUFOHelpMark.rectTransform.localPosition = ChangeUIVector(pos + Vector2.up * 0.9f);
    }

    /// <summary>
    /// Index 0, 1 or 2 picks the start, complete or hit sprite. Any other index keeps the current
    /// sprite.
    /// </summary>
    public void SetActiveHelpMark(bool isOn, int index = 0) {
        imageUFOHelpMark.gameObject.SetActive(isOn);
        if(isOn) {
            switch(index) {
                case 0:
                    imageUFOHelpMark.sprite = ResourceManager.getInstance.ufoStartMark;
                    break;
                case 1:
                    imageUFOHelpMark.sprite = ResourceManager.getInstance.ufoCompMark;
                    break;
                case 2:
                    imageUFOHelpMark.sprite = ResourceManager.getInstance.ufoHitMark;
                    break;
            }
            imageUFOHelpMark.SetNativeSize();
        }
    }

    /// <summary>
    /// Hides each coin and resets it to its first sprite and start position before a clear popup
    /// uses it.
    /// </summary>
    public void ResetGetFeverCoinEffect() {
        for(int i = 0; i < imageGetFeverCoin.Length; i ++) {
            imageGetFeverCoin[i].gameObject.SetActive(false);
            imageGetFeverCoin[i].sprite = ResourceManager.getInstance.getCoinSprites[0];
            tweenPositionGetClearCoin[i].ResetToBeginning();        
        }
    }

    public void StartGetFeverCoinEffect(int starIndex = 0) {
        StartCoroutine(PlayGetFeverCoinEffect(starIndex));
    }

    /// <summary>
    /// After 0.5 seconds, flies coin starIndex out while cycling seven sprites every 0.02 seconds.
    /// The 29 frames run about 0.58 seconds and end on sprite 0. An index past the coin array does
    /// nothing.
    /// </summary>
    IEnumerator PlayGetFeverCoinEffect(int starIndex) {
        if(starIndex >= imageGetFeverCoin.Length) {
            yield break;
        }

		int count = 0;        
        WaitForSeconds frameDelay = new WaitForSeconds(0.02f);
		yield return new WaitForSeconds(0.5f);

        tweenPositionGetClearCoin[starIndex].gameObject.SetActive(true);
        tweenPositionGetClearCoin[starIndex].ResetToBeginning();
        tweenPositionGetClearCoin[starIndex].PlayForward();

		while(count < 29) {
            imageGetFeverCoin[starIndex].sprite = ResourceManager.getInstance.getCoinSprites[count % 7];
            count++;
            yield return frameDelay;
        }

        tweenPositionGetClearCoin[starIndex].gameObject.SetActive(false);
	}

    public void SetActiveFeverCountText(bool isOn) {
        imageFeverCountText.gameObject.SetActive(isOn);
    }

    public void StartFeverCountDown() {
        StartCoroutine(PlayFeverCountDown());
    }

    /// <summary>
    /// Shows five countdown sprites, from index 4 down to 0, one second each, and then hides the
    /// text.
    /// </summary>
    IEnumerator PlayFeverCountDown() {
        SetActiveFeverCountText(true);
        imageFeverCountText.sprite = ResourceManager.getInstance.feverCountDownSprites[4];
        imageFeverCountText.SetNativeSize();
        tweenScaleCountDownText.ResetToBeginning();
        tweenScaleCountDownText.PlayForward();
        tweenAlphaCountDownText.ResetToBeginning();
        tweenAlphaCountDownText.PlayForward();
        // Realtime waits keep the countdown running even while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(1f);

        imageFeverCountText.sprite = ResourceManager.getInstance.feverCountDownSprites[3];
        imageFeverCountText.SetNativeSize();
        tweenScaleCountDownText.ResetToBeginning();
        tweenScaleCountDownText.PlayForward();
        tweenAlphaCountDownText.ResetToBeginning();
        tweenAlphaCountDownText.PlayForward();
        yield return new WaitForSecondsRealtime(1f);

        imageFeverCountText.sprite = ResourceManager.getInstance.feverCountDownSprites[2];
        imageFeverCountText.SetNativeSize();
        tweenScaleCountDownText.ResetToBeginning();
        tweenScaleCountDownText.PlayForward();
        tweenAlphaCountDownText.ResetToBeginning();
        tweenAlphaCountDownText.PlayForward();
        yield return new WaitForSecondsRealtime(1f);

        imageFeverCountText.sprite = ResourceManager.getInstance.feverCountDownSprites[1];
        imageFeverCountText.SetNativeSize();
        tweenScaleCountDownText.ResetToBeginning();
        tweenScaleCountDownText.PlayForward();
        tweenAlphaCountDownText.ResetToBeginning();
        tweenAlphaCountDownText.PlayForward();
        yield return new WaitForSecondsRealtime(1f);

        imageFeverCountText.sprite = ResourceManager.getInstance.feverCountDownSprites[0];
        imageFeverCountText.SetNativeSize();
        tweenScaleCountDownText.ResetToBeginning();
        tweenScaleCountDownText.PlayForward();
        tweenAlphaCountDownText.ResetToBeginning();
        tweenAlphaCountDownText.PlayForward();
        yield return new WaitForSecondsRealtime(1f);

        SetActiveFeverCountText(false);
    }
    
    public bool IsActiveFeverCountDown() {
        return imageFeverCountText.gameObject.activeSelf;
    }

    public void SetActiveFeverHand(bool isOn) {
        imageFeverHand.gameObject.SetActive(isOn);
    }

    public void ShowFeverHandAni() {
        StartCoroutine(PlayFeverHandAni());
    }

    /// <summary>
    /// Alternates the small and big hand sprites every 0.2 seconds. It stops on the first check
    /// after the hand has been hidden.
    /// </summary>
    IEnumerator PlayFeverHandAni() {
        WaitForSeconds delay = new WaitForSeconds(0.2f);
        int aniCount = 0;
        while(imageFeverHand.gameObject.activeSelf) {
            imageFeverHand.sprite = (aniCount == 0)? ResourceManager.getInstance.handClickSmallSprite : ResourceManager.getInstance.handClickBigSprite;
            aniCount++;
            if(aniCount > 1) {
                aniCount = 0;
            }

            yield return delay;
        }
    }

    public void SetFeverCountText(int count) {
        textFeverCount.text = count.ToString();
    }

    public void SetActiveTopFrameBack(bool isOn) {
        objTopFrameBack.SetActive(isOn);
    }

    public void ShowClearCharEffect() {
        StartCoroutine(PlayClearCharEffect());
    }

    /// <summary>
    /// Slides the character in, pops it after 0.4 seconds, slides it out 1 second later and hides
    /// it 0.7 seconds after that.
    /// </summary>
    IEnumerator PlayClearCharEffect() {
        objClearCharEffect.SetActive(true);
        tweenPosClearCharIn.ResetToBeginning();
        tweenPosClearCharIn.PlayForward();
        tweenScaleClearCharEffect.ResetToBeginning();
        tweenScaleClearCharTextEffect.ResetToBeginning();
        
        yield return new WaitForSeconds(0.4f);
        tweenScaleClearCharEffect.PlayForward();
        tweenScaleClearCharTextEffect.PlayForward();
        
        yield return new WaitForSeconds(1f);
        tweenPosClearCharOut.ResetToBeginning();
        tweenPosClearCharOut.PlayForward();
        
        yield return new WaitForSeconds(0.7f);
        objClearCharEffect.SetActive(false);
    }

    public void ShowTimeWarnCharEffect() {
        StartCoroutine(PlayTimeWarnCharEffect());
    }

    /// <summary>
    /// Slides the warning character in, holds it for 1.25 seconds, and hides it 0.75 seconds after
    /// the slide-out starts.
    /// </summary>
    IEnumerator PlayTimeWarnCharEffect() {
        objTimeWarnChar.SetActive(true);
        tweenPosTimeWarnCharIn.ResetToBeginning();
        tweenPosTimeWarnCharIn.PlayForward();
        yield return new WaitForSeconds(1.25f);

        tweenPosTimeWarnCharOut.ResetToBeginning();
        tweenPosTimeWarnCharOut.PlayForward();
        yield return new WaitForSeconds(0.75f);

        objTimeWarnChar.SetActive(false);
    }

    /// <summary>
    /// Stages numbered 98 and above show a mode name chosen by step, with steps 1 to 5 named and
    /// any other step shown as "Rank Mode". Lower stages show the stage and step numbers.
    /// </summary>
    public void SetStageNumText(int stageNum, int stepNum) {
        if(stageNum >= 98) {
            switch(stepNum) {
                case 1:
                    textStageNum.text = "Move\nMode";
                    break;
                case 2:
                    textStageNum.text = "Time\nMode";
                    break;
                case 3:
                    textStageNum.text = "Rush\nMode";
                    break;
                case 4:
                    textStageNum.text = "Combo\nMode";
                    break;
                case 5:
                    textStageNum.text = "Link\nMode";
                    break;
                default:
                    textStageNum.text = "Rank\nMode";
                    break;
            }
        } else {
            // A fixed two-line format, with the stage number on the first line and the step number
            // on the second.
            textStageNum.text = string.Format("等级 {0}\n阶段 {1}", stageNum, stepNum);
        }
    }
}
