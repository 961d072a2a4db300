using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class MenuManager : MonoBehaviour
{
	private static MenuManager                   instance                        = null;

	[SerializeField]
	private CanvasScaler 						 canvasScaler					 = null;
	[SerializeField]
	public SlotStage[]                           slotStage                       = new SlotStage[50];
	[SerializeField]
	private SlotStage[]                          slotSpecialStage                = new SlotStage[3];

	[SerializeField]
	private GameObject                           objCanvas                       = null;
	[SerializeField]
	private GameObject                           objInfoPopup                    = null;
	[SerializeField]
	private GameObject                           objDailyRewardPopup             = null;
	[SerializeField]
	private GameObject                           objDailyRewardResultPopup       = null;
	[SerializeField]
	private GameObject                           objUnlockModePopup              = null;
	[SerializeField]
	private GameObject                           objEventPopup                   = null;
	[SerializeField]
	private GameObject                           objOurGamePopup                 = null;
	[SerializeField]
	private GameObject                           objRankGameSelectPopup          = null;
	[SerializeField]
	private GameObject                           objTipPopup                     = null;
	[SerializeField]
	private GameObject                           objInfoGoalStars                = null;
	[SerializeField]
	private GameObject                           objInfoGoalSpecials             = null;
	[SerializeField]
	private GameObject                           objInfoGoalScore                = null;
	[SerializeField]
	private GameObject                           objInfoGoalBoss                 = null;
	[SerializeField]
	private GameObject                           objInfoGoalRock                 = null;
	[SerializeField]
	private GameObject                           objInfoGoalJelly                = null;
	[SerializeField]
	private GameObject                           objInfoGoalDrop                 = null;
	[SerializeField]
	private GameObject                           objInfoGoalUFO                  = null;
	[SerializeField]
	private GameObject                           objInfoGoalOver                 = null;
	[SerializeField]
	private GameObject                           objInfoGoalCombo                = null;
	[SerializeField]
	private GameObject                           objOptionPopup                  = null;
	[SerializeField]
	private GameObject                           objSavePopup                    = null;
	[SerializeField]
	private GameObject                           objOptionLangPopup              = null;
	[SerializeField]
	private GameObject                           objInfoLimitTime                = null;
	[SerializeField]
	private GameObject                           objInfoLimitTurn                = null;
	[SerializeField]
	private GameObject                           objMainGame                     = null;
	[SerializeField]
	private GameObject                           objMainGameUI                   = null;
	[SerializeField]
	private GameObject                           objMainMenuUI                   = null;
	[SerializeField]
	private GameObject                           objMenuStageUI                  = null;
	[SerializeField]
	private GameObject                           objBackgroundBlack              = null;
	[SerializeField]
	private GameObject                           objSplines                      = null;
	[SerializeField]
	private GameObject                           objTitleButton                  = null;
	[SerializeField]
	private GameObject                           objAllBlackFrame                = null;
	[SerializeField]
	private GameObject                           objTouchBlockInvisible          = null;
	[SerializeField]
	private GameObject                           objTouchBlockBlack              = null;
	[SerializeField]
	private GameObject                           objUnlockStageFrame             = null;
	[SerializeField]
	private GameObject                           objRankGamePopup                = null;
	[SerializeField]
	private GameObject                           objRankGameTime                 = null;
	[SerializeField]
	private GameObject                           objRankGameTurn                 = null;
	[SerializeField]
	private GameObject                           objRankGameSurvive              = null;
	[SerializeField]
	private GameObject                           objRankGameLink                 = null;
	[SerializeField]
	private GameObject                           objRankGameCombo                = null;
	[SerializeField]
	private GameObject                           objExitGamePopup                = null;
	[SerializeField]
	private GameObject                           objUpdateGamePopup              = null;
	[SerializeField]
	private GameObject                           objRankGameFrame                = null;
	[SerializeField]
	private GameObject                           objRankGameButtonArrow          = null;
	[SerializeField]
	private GameObject                           objFocusButton                  = null;
	[SerializeField]
	private GameObject                           objEndStageMessage              = null;
	[SerializeField]
	private GameObject                           objOptionSaveOkButton           = null;
	[SerializeField]
	private GameObject                           objOptionSaveOkCancelButtons    = null;
	[SerializeField]
	private GameObject                           objFirstFocusHand               = null;
	[SerializeField]
	private GameObject                           objLoadBar                      = null;
	[SerializeField]
	private GameObject                           ObjTitleUI                      = null;
	[SerializeField]
	private GameObject[]                         objScoreStar                    = new GameObject[3];
	[SerializeField]
	private GameObject[]                         objRankGameButtons              = new GameObject[5];
	[SerializeField]
	private GameObject[]                         objRankGameFrames               = new GameObject[5];
	[SerializeField]
	private GameObject[]                         objInfoStarAllClearMark         = new GameObject[(int)DataMaster.BallType.End];
	[SerializeField]
	private GameObject[]                         objGetDailyRewardMarks          = null;
	[SerializeField]
	private GameObject[]                         objMissionInfoStepLock          = new GameObject[2];
	[SerializeField]
	private GameObject[]                         objMissionInfoStepMark          = new GameObject[3];
	[SerializeField]
	private GameObject[]                         objMissionInfoStepButtons       = new GameObject[3];
	[SerializeField]
	private GameObject[]                         objMissionInfoCountImage        = new GameObject[3];
	[SerializeField]
	private GameObject                           objMissionStepTutoArrow         = null;

	[SerializeField]
	private RectTransform[]                      transSlotGoalStars              = new RectTransform[(int)DataMaster.BallType.End];
	[SerializeField]
	private RectTransform[]                      transSlotGoalSpecials           = new RectTransform[(int)DataMaster.BombType.End];
	[SerializeField]
	private RectTransform                        transSlotGoalBoss               = null;
	[SerializeField]
	private RectTransform                        transSlotGoalRock               = null;
	[SerializeField]
	private RectTransform                        transSlotGoalJelly              = null;
	[SerializeField]
	private RectTransform                        transSlotGoalDrop               = null;
	[SerializeField]
	private RectTransform                        transSlotGoalUFO                = null;
	[SerializeField]
	private RectTransform                        transSlotGoalOver               = null;

	[SerializeField]
	private Image                                imageSoundButtonBack            = null;
	[SerializeField]
	private Image                                imageCurrentStepMark            = null;
	[SerializeField]
	private Image                                ImageAllBlackFrame              = null;
	[SerializeField]
	private Image                                ImageOptionMusic                = null;
	[SerializeField]
	private Image                                ImageOptionSE                   = null;
	[SerializeField]
	private Image                                ImageOptionLogin                = null;
	[SerializeField]
	private Image                                imageLoadBar                    = null;
	[SerializeField]
	private Image                                imageOverGoalInfo               = null;
	[SerializeField]
	private Image                                imageMultiLangNewChallenge      = null;
	[SerializeField]
	private Image                                imageMultiLangNewMode           = null;
	[SerializeField]
	private Image                                imageMultiLangNewConstellation  = null;
	[SerializeField]
	private Image                                imageMultiLangQuit              = null;
	[SerializeField]
	private Image                                imageMultiLangReviewLater       = null;
	[SerializeField]
	private Image                                imageMultiLangRateNow           = null;
	[SerializeField]
	private Image                                imageMultiLangReview            = null;
	[SerializeField]
	private Image                                imageMultiLangRankMode          = null;
	[SerializeField]
	private Image                                imageMultiLangOptionLang        = null;
	[SerializeField]
	private Image                                imageMultiLangOptionLoad        = null;
	[SerializeField]
	private Image                                imageMultiLangRemoveAds         = null;
	[SerializeField]
	private Image                                imageMultiLangUpdateNow         = null;
	[SerializeField]
	private Image[]                              imageLangCheckMarks             = null;
	[SerializeField]
	private Image                                imageDailyReward                = null;
	[SerializeField]
	private Image                                imageGoalComboCountTen          = null;
	[SerializeField]
	private Image                                imageGoalComboCountOne          = null;

	[SerializeField]
	private Text                                 textGoalScoreCount              = null;
	[SerializeField]
	private Text                                 textGoalBossCount               = null;
	[SerializeField]
	private Text                                 textGoalRockCount               = null;
	[SerializeField]
	private Text                                 textGoalJellyCount              = null;
	[SerializeField]
	private Text                                 textGoalDropCount               = null;
	[SerializeField]
	private Text                                 textGoalUFOCount                = null;
	[SerializeField]
	private Text                                 textGoalOverCount               = null;
	[SerializeField]
	private Text                                 textLimitTimeCount              = null;
	[SerializeField]
	private Text                                 textLimitTurnCount              = null;
	[SerializeField]
	private Text                                 textStagePopupLevelNum          = null;
	[SerializeField]
	private Text                                 textStagePopupStageNum          = null;
	[SerializeField]
	private Text[]                               textScoreStar                   = new Text[3];
	[SerializeField]
	private Text[]                               textGoalStarsCount              = new Text[(int)DataMaster.BallType.End];
	[SerializeField]
	private Text[]                               textGoalSpecialsCount           = new Text[(int)DataMaster.BombType.End];
	[SerializeField]
	private Text                                 textRankGameTimeBest            = null;
	[SerializeField]
	private Text                                 textRankGameTurnBest            = null;
	[SerializeField]
	private Text                                 textRankGameLevelBest           = null;
	[SerializeField]
	private Text                                 textRankGameLinkBest            = null;
	[SerializeField]
	private Text                                 textRankGameComboBest           = null;
	[SerializeField]
	private Text                                 textLastSaveDay                 = null;
	[SerializeField]
	private Text                                 textLastSaveTime                = null;
	[SerializeField]
	private Text                                 textLanguageOptionTitle         = null;
	[SerializeField]
	private Text                                 textNewModeOpen                 = null;
	[SerializeField]
	private Text                                 textReviewPopupTitle            = null;
	[SerializeField]
	private Text                                 textReviewPopupText             = null;
	[SerializeField]
	private Text                                 textRemoveAds                   = null;
	[SerializeField]
	private Text                                 textNetworkError                = null;
	[SerializeField]
	private Text                                 textPurchaseRestored            = null;
	[SerializeField]
	private Text                                 textChallengeNewRecord          = null;
	[SerializeField]
	private Text                                 textChallengeNewRecordInfo      = null;
	[SerializeField]
	private Text                                 textLoadData                    = null;
	[SerializeField]
	private Text                                 textLater                       = null;
	[SerializeField]
	private Text                                 textRateNow                     = null;
	[SerializeField]
	private Text                                 textMissionFailed               = null;
	[SerializeField]
	private Text                                 textQuit                        = null;
	[SerializeField]
	private Text                                 textLoadSuccess                 = null;
	[SerializeField]
	private Text                                 textSaveSuccess                 = null;
	[SerializeField]
	private Text                                 textQuitNow                     = null;
	[SerializeField]
	private Text                                 textWarningDeleteData           = null;
	[SerializeField]
	private Text                                 textWarningSave                 = null;
	[SerializeField]
	private Text                                 textSaveTime                    = null;
	[SerializeField]
	private Text                                 textRankMode                    = null;
	[SerializeField]
	private Text                                 textTargetScore                 = null;
	[SerializeField]
	private Text                                 textNewChapterOpen              = null;
	[SerializeField]
	private Text                                 textNext                        = null;
	[SerializeField]
	private Text                                 textNextRank                    = null;
	[SerializeField]
	private Text                                 textNowLoading                  = null;
	[SerializeField]
	private Text                                 textPlay                        = null;
	[SerializeField]
	private Text                                 textTitleText                   = null;
	[SerializeField]
	private Text                                 textItemHammer                  = null;
	[SerializeField]
	private Text                                 textItemRainbow                 = null;
	[SerializeField]
	private Text                                 textItemColorLight              = null;
	[SerializeField]
	private Text                                 textItemBomb                    = null;
	[SerializeField]
	private Text                                 textItemHammerText              = null;
	[SerializeField]
	private Text                                 textItemRainbowText             = null;
	[SerializeField]
	private Text                                 textItemColorLightText          = null;
	[SerializeField]
	private Text                                 textItemBombText                = null;
	[SerializeField]
	private Text                                 textSelectItem                  = null;
	[SerializeField]
	private Text                                 textSelectBreakBall             = null;
	[SerializeField]
	private Text                                 textSelectReplaceBall           = null;
	[SerializeField]
	private Text                                 textNoConnectBall               = null;
	[SerializeField]
	private Text                                 textNewItem                     = null;
	[SerializeField]
	private Text                                 textConnectMore                 = null;
	[SerializeField]
	private Text                                 textLanguageSelect              = null;
	[SerializeField]
	private Text                                 textDailyReward                 = null;
	[SerializeField]
	private Text                                 textRewardStep                  = null;
	public Text                                  textDebug                       = null;

	[SerializeField]
	private ScrollRect                           scrollRect                      = null;
	[SerializeField]
	private RectTransform                        scrollContentRectTrans          = null;
	[SerializeField]
	private uTools.TweenAlpha                    tweenAlphaAllBlackFrame         = null;
	[SerializeField]
	private uTools.TweenAlpha[]                  tweenAlphaGetDailyRewards       = null;
	[SerializeField]
	private uTools.TweenPosition                 tweenPosScroll                  = null;
	[SerializeField]
	private uTools.TweenPosition                 tweenPosRankGameSelect          = null;
	[SerializeField]
	private uTools.TweenPosition                 tweenPositionPopupInfo          = null;
	[SerializeField]
	private uTools.TweenPosition                 tweenPositionPopupRankInfo      = null;
	[SerializeField]
	private uTools.TweenScale                    tweenScaleTitleButtonNormal     = null;
	[SerializeField]
	private uTools.TweenScale                    tweenScaleTitleButtonClick      = null;
	[SerializeField]
	private uTools.TweenScale[]                  tweenScaleGetDailyRewards       = null;
	[SerializeField]
	private bool                                 fastStart                       = false;
	[SerializeField]
	private bool                                 debugMode                       = false;

	[SerializeField]
	private UnityEngine.EventSystems.EventSystem eventSystem					 = null;
	[SerializeField]
	private float dragThresholdCM;

	private const float inchToCm = 2.54f;

	public static MenuManager getInstance
	{
		get
		{
			if(instance == null)
            {
				instance = FindObjectOfType(typeof(MenuManager)) as MenuManager;
            }

			return instance;
		}
    }

	private bool[]                              useItem                         = new bool[(int)DataMaster.ItemType.End];

	private int                                 lastStage                       = 0;
	private int                                 lastStep                        = 0;
    private int                                 lastStepIndex                   = 0;
	private SlotStage                           lastStageSlot                   = null;
    
    private string                              addressWebLink                  = null;
	void SetDragThreshold()
	{
		if (eventSystem != null)
		{
			eventSystem.pixelDragThreshold = (int)( dragThresholdCM * Screen.dpi / inchToCm );
		}
	}
	void OnApplicationQuit() 
	{ 
		AnalyticsManager.getInstance.googleAnalytics.StopSession();
	}     

	void Awake() 
    {
	    
    }
	
	void Start() 
    {
		Init();    
		string uuid = SystemInfo.deviceUniqueIdentifier;
	}

	private void Init()
    {
		SetDragThreshold();
		DontDestroyOnLoad(objCanvas);

		float displayRatio = PlayerPrefs.GetFloat ("DisplayRatio", 1.78f);
		if (displayRatio >= 1.77f) {
			canvasScaler.referenceResolution = new Vector2(720f, 1280f * (displayRatio / 1.78f));
			canvasScaler.matchWidthOrHeight = 0f;
			Camera.main.orthographicSize = 5f + (displayRatio - 1.78f) * 2.77f;
		} else {
			canvasScaler.referenceResolution = new Vector2 (720f * ( 1.78f / displayRatio ), 1280f);
			canvasScaler.matchWidthOrHeight = 1f;
			Camera.main.orthographicSize = 5f;
		}

		scrollRect.enabled          = true;

		dragThresholdCM             = 0.5f;
		lastStage                   = 1;
		lastStep                    = 1;
        lastStepIndex               = 0;
            

		LoadRankBestScore ();
		LoadLocalData ();

		objInfoPopup.SetActive                  (false);
		objOurGamePopup.SetActive               (false);
		objMenuStageUI.SetActive                (false);
		objMainGame.SetActive                   (false);
		objMainGameUI.SetActive                 (false);
		objBackgroundBlack.SetActive            (false);
		objSplines.SetActive                    (false);
		objTitleButton.SetActive                (false);
		objUnlockStageFrame.SetActive           (false);
		objTouchBlockInvisible.SetActive        (true);
		objTouchBlockBlack.SetActive            (false);
		objDailyRewardPopup.SetActive           (false);
		objDailyRewardResultPopup.SetActive     (false);
		objEventPopup.SetActive					(false);
		objTipPopup.SetActive					(false);
		objUpdateGamePopup.SetActive            (false);
		objRankGamePopup.SetActive              (false);
		objUnlockModePopup.SetActive            (false);
		objExitGamePopup.SetActive              (false);
		objRankGameSelectPopup.SetActive        (false);
		objOptionPopup.SetActive                (false);
		objSavePopup.SetActive                  (false);
		objOptionLangPopup.SetActive            (false);
		objMissionStepTutoArrow.SetActive       (false);
		objFirstFocusHand.SetActive             (false);

		StartCoroutine (PlayFadeIn (0f));
		PlayerInfoManager.getInstance.HideChargePopup ();
		PlayerInfoManager.getInstance.HideItemAddPopup ();
		PlayerInfoManager.getInstance.HideRewardStepPopup ();
		PlayerInfoManager.getInstance.HideStarRewardPopup ();
		PlayerInfoManager.getInstance.HideErrorPopup ();
		PlayerInfoManager.getInstance.HideHeartUI ();

		textLastSaveTime.text = PlayerPrefs.GetString ("LastSaveTime", string.Empty);
		textLastSaveDay.text = PlayerPrefs.GetString ("LastSaveDay", string.Empty);

		textLastSaveTime.gameObject.SetActive (!textLastSaveTime.text.Equals (string.Empty));

		StopAllCoroutines ();
        
		if (fastStart) {
			StartCoroutine(PlayFastStart());
		}

		AudioManager.getInstance.PlayMainMenuBgm ();
		StartCoroutine (PlayTitleUI ());
    }

	private IEnumerator PlayTitleUI()
	{
		yield return new WaitForSeconds(0f);
		imageLoadBar.fillAmount = 0.6f;

		PlayerInfoManager.getInstance.Init ();
		SetLanguageUI ();

		textNowLoading.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.1f);
		AnalyticsManager.getInstance.googleAnalytics.StartSession();
		if(AdManager.getInstance)
		{
			AdManager.getInstance.Init();
			AdManager.getInstance.PreLoadInterstitialTitleAD();
		}

		imageLoadBar.fillAmount = 0.7f;
		string analyticsName = "Login";

		yield return new WaitForSeconds(0.1f);
		PlayerInfoManager.getInstance.CheckHaveRemoveAds ();

		imageLoadBar.fillAmount = 0.8f;
		objMenuStageUI.SetActive (true);

		yield return new WaitForSeconds(0.1f);
		imageLoadBar.fillAmount = 0.9f;

		InitStageSlots();

		yield return new WaitForSeconds(0.25f);

		imageLoadBar.fillAmount = 1f;

		Resources.UnloadUnusedAssets();
		Shader.WarmupAllShaders();

		yield return new WaitForSeconds(0f);

		objLoadBar.SetActive (false);
		objSplines.SetActive (true);
		PlayerInfoManager.getInstance.HideChargePopup ();
        
		objTitleButton.SetActive(true);
		objTouchBlockInvisible.SetActive (false);

		yield return new WaitForSeconds(0.5f);
		AnalyticsManager.getInstance.googleAnalytics.LogEvent(analyticsName, analyticsName, analyticsName, 1);
		AnalyticsManager.getInstance.googleAnalytics.LogScreen(analyticsName);
		LoginEventConnect ();
	}

	private IEnumerator PlayFadeOut(float delay=0f)
	{
		SetAllBlackFrame(true);
		yield return new WaitForSeconds(delay);
		tweenAlphaAllBlackFrame.PlayReverse ();
		yield return new WaitForSeconds(0.5f);
		SetAllBlackFrame(false);
    }

	private IEnumerator PlayFadeIn(float delay=0f)
	{
		SetAllBlackFrame(true);
		yield return new WaitForSeconds(delay);
		tweenAlphaAllBlackFrame.PlayForward ();
	}

	private void LoadAd()
	{
		AdManager.getInstance.PreLoadBannerAD ();
		AdManager.getInstance.PreLoadQuitBannerAD ();
		AdManager.getInstance.PreLoadInterstitialAD ();
		AdManager.getInstance.PreLoadInterstitialRankAD ();
		AdManager.getInstance.PreLoadRewardAD ();
	}

	private IEnumerator PlayFastStart()
	{
		yield return new WaitForSeconds(1f);
		PlayerInfoManager.getInstance.InitStageInfo (1, 1);
		ChangeGameMode ();
	}

	private void LoginEventConnect()
	{
		GPGManager.getInstance.LoginEventConnect (new GPGManager.MyLoginEventHandler (LoginSuccess));
		int loginLog = PlayerPrefs.GetInt ("LoginLog", 0);
		if (loginLog == 0) {
			PlayerPrefs.SetInt ("LoginLog", -1);
			PlayerPrefs.Save ();
			GPGManager.getInstance.LoginGooglePlayGames ();
		} else if(loginLog == 1){
			GPGManager.getInstance.LoginGooglePlayGames ();
		}
	}

	private void LoginSuccess(bool isSuccess)
	{
		if (isSuccess) {
			StartCoroutine (PlayLoginSuccess ());
		}
	}

	private IEnumerator PlayLoginSuccess()
	{
		PlayerPrefs.SetInt ("LoginLog", 1);
		PlayerPrefs.Save ();
		ImageOptionLogin.sprite = ResourceManager.getInstance.LogoutSprite;
		PlayerInfoManager.getInstance.CheckHaveRemoveAds ();
		yield return new WaitForSeconds (1f);
		LoadGameSavedTime ();
	}

	private IEnumerator PlayChangeGameMode()
	{
		StartCoroutine (PlayFadeIn ());
		yield return new WaitForSeconds (0.5f);
		objInfoPopup.SetActive (false);
		objRankGamePopup.SetActive (false);
		PlayerInfoManager.getInstance.HideHeartUI ();
		objMainMenuUI.SetActive (false);
		objMainGame.SetActive (true);
		objMainGameUI.SetActive (true);
		SetWaitFrameInvisible (false);
		if (PlayerInfoManager.getInstance.StageNum == 1) {
			string analyticsName = string.Format ("{0}_{1}startbutton", PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);
			AnalyticsManager.getInstance.googleAnalytics.LogEvent (analyticsName, analyticsName, analyticsName, 1);
			AnalyticsManager.getInstance.googleAnalytics.LogScreen (analyticsName);
		}
		if (GameMaster.getInstance) {
			GameMaster.getInstance.gameObject.SetActive (true);
			GameMaster.getInstance.StartGame ();
		}
		yield return new WaitForSeconds (0.25f);
		StartCoroutine (PlayFadeOut ());
		Resources.UnloadUnusedAssets ();
	}

	private void LoadLocalData()
	{
		int stageKey = 0;
		for (int i = 0; i < slotStage.Length; ++i) {
			stageKey = GameProgress.getInstance.GetStageKey (slotStage [i].StageNum, slotStage [i].StepNum);
			GameProgress.getInstance.InputData (stageKey, PlayerPrefs.GetInt (string.Format ("Stage_{0}_Star", stageKey), 0));
		}
		for (int i = 0; i < slotSpecialStage.Length; ++i) {
			stageKey = GameProgress.getInstance.GetStageKey (slotSpecialStage [i].StageNum, slotSpecialStage [i].StepNum);
			GameProgress.getInstance.InputData (stageKey, PlayerPrefs.GetInt (string.Format ("Stage_{0}_Star", stageKey), 0));
		}
	}

	private void LoadRankBestScore()
	{
		int rankScore = 0;
		rankScore = PlayerPrefs.GetInt ("RankTurnMaxScore", 0);
		GameProgress.getInstance.InputData (GameProgress.getInstance.GetStageKey (99, 1), rankScore);
		PlayerInfoManager.getInstance.SetRankTurnMaxScore (rankScore);
		rankScore = PlayerPrefs.GetInt ("RankTimeMaxScore", 0);
		GameProgress.getInstance.InputData (GameProgress.getInstance.GetStageKey (99, 2), rankScore);
		PlayerInfoManager.getInstance.SetRankTimeMaxScore (rankScore);
		rankScore = PlayerPrefs.GetInt ("RankComboMaxScore", 0);
		GameProgress.getInstance.InputData (GameProgress.getInstance.GetStageKey (99, 4), rankScore);
		PlayerInfoManager.getInstance.SetRankComboMaxScore (rankScore);
		rankScore = PlayerPrefs.GetInt ("RankSurviveMaxLevel", 0);
		GameProgress.getInstance.InputData (GameProgress.getInstance.GetStageKey (99, 3), rankScore);
		PlayerInfoManager.getInstance.SetRankSurviveLevelMax (rankScore);
		rankScore = PlayerPrefs.GetInt ("RankOverMaxScore", 0);
		GameProgress.getInstance.InputData (GameProgress.getInstance.GetStageKey (99, 5), rankScore);
		PlayerInfoManager.getInstance.SetRankOverMaxScore (rankScore);
		rankScore = PlayerPrefs.GetInt ("RankStageMax", 0);
		PlayerInfoManager.getInstance.SetRankMaxStage (rankScore);
	}

	private void CommitLocalData()
	{
		int stageKey = 0;
		for (int i = 0; i < slotStage.Length; ++i) {
			stageKey = GameProgress.getInstance.GetStageKey (slotStage [i].StageNum, slotStage [i].StepNum);
			PlayerPrefs.SetInt (string.Format ("Stage_{0}_Star", stageKey), slotStage [i].StarCount);
		}
		for (int i = 0; i < slotSpecialStage.Length; ++i) {
			stageKey = GameProgress.getInstance.GetStageKey (slotSpecialStage [i].StageNum, slotSpecialStage [i].StepNum);
			PlayerPrefs.SetInt (string.Format ("Stage_{0}_Star", stageKey), slotSpecialStage [i].StarCount);
		}

		int rankScore = 0;
		rankScore = GameProgress.getInstance.GetData (99, 1);
		PlayerPrefs.SetInt ("RankTurnMaxScore", rankScore);
		PlayerInfoManager.getInstance.SetRankTurnMaxScore (rankScore);
		rankScore = GameProgress.getInstance.GetData (99, 2);
		PlayerPrefs.SetInt ("RankTimeMaxScore", rankScore);
		PlayerInfoManager.getInstance.SetRankTimeMaxScore (rankScore);
		rankScore = GameProgress.getInstance.GetData (99, 4);
		PlayerPrefs.SetInt ("RankComboMaxScore", rankScore);
		PlayerInfoManager.getInstance.SetRankComboMaxScore (rankScore);
		rankScore = GameProgress.getInstance.GetData (99, 3);
		PlayerPrefs.SetInt ("RankSurviveMaxLevel", rankScore);
		PlayerInfoManager.getInstance.SetRankSurviveLevelMax (rankScore);
		rankScore = GameProgress.getInstance.GetData (99, 5);
		PlayerPrefs.SetInt ("RankOverMaxScore", rankScore);
		PlayerInfoManager.getInstance.SetRankOverMaxScore (rankScore);
		rankScore = lastStage;
		PlayerPrefs.SetInt ("RankStageMax", rankScore);
		PlayerInfoManager.getInstance.SetRankMaxStage (rankScore);

		PlayerPrefs.Save ();
	}

    #region Stage

	/// <summary>
	/// 다음 스테이지 로비화면 미리 설정.
	/// </summary>
	public void SetNextStageBackground()
    {
		for (int i = 0; i < slotStage.Length; ++i) {
			slotStage [i].Init (0);
		}
		for (int i = 0; i < slotSpecialStage.Length; ++i) {
			slotSpecialStage [i].Init (0);
		}

		for (int i = 0; i < slotStage.Length; ++i) {
			if (i == slotStage.Length - 1 || !slotStage [i].IsUnlock) {
                lastStepIndex = i;
				lastStage = slotStage [i].StageNum;
				lastStep = slotStage [i].StepNum;
				break;
			}
		}

		if(lastStep == 1)
		{
			switch (lastStage) {

			case 3:
				if (GameProgress.getInstance.GetData (98, 1) == 0) {
					lastStage = 2;
					lastStep = 9;
                    lastStepIndex--;
				}
				break;
			case 4:
				if (GameProgress.getInstance.GetData (98, 2) == 0) {
					lastStage = 3;
					lastStep = 9;
                    lastStepIndex--;
				}
				break;
			case 5:
				if (GameProgress.getInstance.GetData (98, 3) == 0) {
					lastStage = 4;
					lastStep = 8;
                    lastStepIndex--;
                }
				break;
			case 6:
				if (GameProgress.getInstance.GetData (98, 4) == 0) {
					lastStage = 5;
					lastStep = 12;
                    lastStepIndex--;
                }
				break;
			}
		}

		PlayerInfoManager.getInstance.SetItemUnlock (lastStage, lastStep);
		PlayerInfoManager.getInstance.InitStageInfo (lastStage, lastStep);
    }

	private void InitStageSlots()
	{
		for (int i = 0; i < slotStage.Length; ++i) {
			slotStage [i].Init (0);
		}
		for (int i = 0; i < slotSpecialStage.Length; ++i) {
			slotSpecialStage [i].Init (0);
		}

		objRankGameButtonArrow.SetActive (false);

		if (GameMaster.getInstance && GameMaster.getInstance.IsNewStageClear) {
			if (PlayerInfoManager.getInstance.StageNum == 98) {
				switch (PlayerInfoManager.getInstance.StepNum) {
				case 1:
					{
						objRankGameButtonArrow.SetActive (true);
						StartCoroutine (PlayUnlockNewMode ());
						GPGManager.getInstance.OnUnlockAchievement (11);
					}
					break;
				case 2:
					{
						objRankGameButtonArrow.SetActive (true);
						StartCoroutine (PlayUnlockNewMode ());
						GPGManager.getInstance.OnUnlockAchievement (12);
					}
					break;
				case 3:
					{
						objRankGameButtonArrow.SetActive (true);
						StartCoroutine (PlayUnlockNewMode ());
						GPGManager.getInstance.OnUnlockAchievement (13);
					}
					break;
				case 4:
					{
						objRankGameButtonArrow.SetActive (true);
						StartCoroutine (PlayUnlockNewMode ());
					}
					break;
				}
			}
		}

		UnlockLastStage ();
    }

	private void UnlockLastStage()
	{
		bool isNewStageClear = false;

		if (GameMaster.getInstance) {
			isNewStageClear = GameMaster.getInstance.IsNewStageClear;
		}

		lastStageSlot = null;

		for (int i = 0; i < slotStage.Length; ++i) {
			if (i == slotStage.Length - 1 || !slotStage [i].IsUnlock) {
				lastStepIndex = i;
				lastStageSlot = slotStage [i];
				lastStageSlot.SetReadyStage ();
				lastStage = lastStageSlot.StageNum;
				lastStep = lastStageSlot.StepNum;
				break;
			}
		}

		scrollRect.enabled = true;
		objFirstFocusHand.SetActive (false);

		if(lastStep == 1)
			{
			switch (lastStage) {

			case 3:
				if (GameProgress.getInstance.GetData (98, 1) == 0) {
					lastStage = 2;
					lastStep = 9;
					if (lastStageSlot) {
						lastStageSlot.Reset ();
					}
					lastStageSlot = slotSpecialStage [0];
					lastStepIndex--;
				}
				break;
			case 4:
				if (GameProgress.getInstance.GetData (98, 2) == 0) {
					lastStage = 3;
					lastStep = 9;

					if (lastStageSlot) { 
						lastStageSlot.Reset ();
					}
					lastStageSlot = slotSpecialStage [1];
					lastStepIndex--;
				}
				break;
			case 5:
				if (GameProgress.getInstance.GetData (98, 3) == 0) {
					lastStage = 4;
					lastStep = 8;
					if (lastStageSlot) {
						lastStageSlot.Reset ();
					}
					lastStageSlot = slotSpecialStage [2];
					lastStepIndex--;
				}
				break;
			case 6:
				if (GameProgress.getInstance.GetData (98, 4) == 0) {
					lastStage = 5;
					lastStep = 12;
					if (lastStageSlot) {
						lastStageSlot.Reset ();
					}
					lastStageSlot = slotSpecialStage [3];
					lastStepIndex--;
				}
				break;
			}
		}

		bool isActive = false;

		for (int i = 0; i < slotSpecialStage.Length; ++i) 
        {
			isActive = false;
			switch (i) {
			case 0:
				if (lastStage > 2 || (lastStage == 2 && lastStep == 9)) {
					isActive = true;
				}
				break;
			case 1:
				if (lastStage > 3 || (lastStage == 3 && lastStep == 9)) {
					isActive = true;
				}
				break;
			case 2:
				if (lastStage > 4 || (lastStage == 4 && lastStep == 8)) {
					isActive = true;
				}
				break;
			case 3:
				if (lastStage > 5 || (lastStage == 5 && lastStep == 12)) {
					isActive = true;
				}
				break;
			}
			slotSpecialStage[i].gameObject.SetActive(isActive);
			slotSpecialStage[i].SetUnlock(isActive);
		}
		if (PlayerInfoManager.getInstance.StageNum == 99) {
			
		} else {
			if (PlayerInfoManager.getInstance.StageNum == 98) {
			SlotStage specialSlot = null;
			switch (PlayerInfoManager.getInstance.StepNum) {

			case 1:
				{
					PlayerInfoManager.getInstance.InitStageInfo (2, 8);
					specialSlot = slotSpecialStage [0];
				}
				break;
			case 2:
				{
						PlayerInfoManager.getInstance.InitStageInfo (3, 8);
					specialSlot = slotSpecialStage [1];
				}
				break;
			case 3:
				{
						PlayerInfoManager.getInstance.InitStageInfo (4, 7);
					specialSlot = slotSpecialStage [2];
				}
				break;
			case 4:
				{
						PlayerInfoManager.getInstance.InitStageInfo (5, 11);
					specialSlot = slotSpecialStage [3];
				}
				break;
			}
		}
			if (isNewStageClear) {
				if (lastStageSlot.StageNum == 98) {
					ShowSpecialStageUnlockStep (lastStageSlot);
				} else {
					ShowStageUnlockStep ();
				}
			} else {
				if (lastStageSlot) {
					if (lastStepIndex != slotStage.Length - 1 || lastStageSlot.StarCount == 0) {

						imageCurrentStepMark.gameObject.SetActive (true);

						imageCurrentStepMark.rectTransform.position = lastStageSlot.GetComponent<RectTransform> ().position;
						imageCurrentStepMark.rectTransform.localPosition = imageCurrentStepMark.rectTransform.localPosition + Vector3.up * 15f;
						imageCurrentStepMark.color = lastStageSlot.StageNum != 98 ? new Color (0.16f, 0.69f, 0.98f) : new Color (0.91f, 0.47f, 0.95f);
					}
				} else {
					imageCurrentStepMark.gameObject.SetActive (false);
				}
			}
			SetScrollStagePosition (0f);
		}

		PlayerInfoManager.getInstance.SetItemUnlock (lastStage, lastStep);

		if(lastStepIndex == slotStage.Length - 1 && lastStageSlot.StarCount > 0)
		{
			imageCurrentStepMark.gameObject.SetActive(false);
			objEndStageMessage.SetActive (true);
			lastStageSlot.Init (0);
		}
		else {
			objEndStageMessage.SetActive (false);
		}

		objEndStageMessage.SetActive (lastStepIndex == slotStage.Length - 1 && lastStageSlot.StarCount > 0);
	}

	private void ShowStageUnlockStep()
	{
		StartCoroutine (PlayStageUnlockStep ());
	}

	private IEnumerator PlayStageUnlockStep()
	{
		if (lastStepIndex < 0 || slotStage.Length <= lastStepIndex) {
			yield break;
		}

		imageCurrentStepMark.gameObject.SetActive (false);
		slotStage [lastStepIndex].gameObject.SetActive (false);
		if (lastStepIndex > 0) {
			slotStage [lastStepIndex - 1].gameObject.SetActive (false);
			slotStage [lastStepIndex - 1].gameObject.SetActive (true);
		}

		slotStage [lastStepIndex].gameObject.SetActive (true);

		imageCurrentStepMark.gameObject.SetActive (true);

		imageCurrentStepMark.rectTransform.position = slotStage [lastStepIndex].GetComponent<RectTransform> ().position;
		imageCurrentStepMark.rectTransform.localPosition = imageCurrentStepMark.rectTransform.localPosition + Vector3.up * 15f;
		imageCurrentStepMark.color = new Color (0.16f, 0.69f, 0.98f);
	}

	private void ShowSpecialStageUnlockStep(SlotStage specialSlot)
	{
		StartCoroutine (PlaySpecialStageUnlockStep (specialSlot));
	}

	private IEnumerator PlaySpecialStageUnlockStep(SlotStage specialSlot)
	{
		if (lastStepIndex < 0 || slotStage.Length <= lastStepIndex) {
			yield break;
		}

		imageCurrentStepMark.gameObject.SetActive (false);
		specialSlot.gameObject.SetActive (false);
		slotStage [lastStepIndex].gameObject.SetActive (false);

		yield return new WaitForSeconds (1f);

		slotStage[lastStepIndex].gameObject.SetActive (true);
		
		yield return new WaitForSeconds (0.5f);

		specialSlot.gameObject.SetActive (true);
		specialSlot.SetReadyStage ();
		AudioManager.getInstance.PlayOpenStageSE ();
		imageCurrentStepMark.gameObject.SetActive (true);

		imageCurrentStepMark.rectTransform.position = specialSlot.GetComponent<RectTransform> ().position;
		imageCurrentStepMark.rectTransform.localPosition = imageCurrentStepMark.rectTransform.localPosition + Vector3.up * 15f;
		imageCurrentStepMark.color = new Color (0.91f, 0.47f, 0.95f);
	}

	private IEnumerator PlayUnlockNewMode()
	{
		objBackgroundBlack.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		AudioManager.getInstance.PlayOpenModeSE ();
		objUnlockModePopup.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		objUnlockModePopup.SetActive (false);
		objBackgroundBlack.SetActive (false);
	}

	private IEnumerator PlayUnlockNewStage(int stageNum)
	{
		float offset = 19840f - 1280f * stageNum;
		tweenPosScroll.from = Vector3.up * (offset + 1280f);
		tweenPosScroll.to = Vector3.up * offset;
		tweenPosScroll.ResetToBeginning ();

		objBackgroundBlack.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		AudioManager.getInstance.PlayOpenStageSE ();
		objUnlockStageFrame.SetActive (true);
		tweenPosScroll.PlayForward ();
		yield return new WaitForSeconds (3f);
		objUnlockStageFrame.SetActive (false);
		objBackgroundBlack.SetActive (false);

		yield return new WaitForSeconds (1f);
	}

	#endregion

	private IEnumerator PlayTitleTouch()
	{
		bool isLoadedTitleAd = false;
		tweenScaleTitleButtonNormal.enabled = false;
		tweenScaleTitleButtonClick.ResetToBeginning ();
		tweenScaleTitleButtonClick.PlayForward ();
		objTouchBlockInvisible.SetActive (true);
		StartCoroutine (PlayFadeIn ());

		objSplines.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		ObjTitleUI.SetActive (false);
		scrollRect.verticalNormalizedPosition = 0f;
		
		PlayerInfoManager.getInstance.ShowHeartUI ();
		isLoadedTitleAd = true;
		LoadAd();
		StartCoroutine (PlayFadeOut ());
		objOurGamePopup.SetActive (false);
		OpenDailyReward ();

		if (lastStage == 1 && lastStep == 1) {
			scrollRect.enabled = false;
			objFirstFocusHand.SetActive (false);
			tweenPosScroll.ResetToBeginning ();
			tweenPosScroll.PlayForward ();
			yield return new WaitForSeconds (0.2f);
			objTouchBlockInvisible.SetActive (false);
			objFirstFocusHand.SetActive (true);
			scrollRect.verticalNormalizedPosition = 0.01f;
		} else {
			if(slotStage.Length > 0 && slotStage[slotStage.Length - 1].StarCount > 0)
			{
				scrollRect.verticalNormalizedPosition = 0.998f;
				imageCurrentStepMark.gameObject.SetActive(false);
				objEndStageMessage.SetActive (true);
			}else{				
				OnClickedFocusButton ();
			}
			yield return new WaitForSeconds (0.2f);
			objTouchBlockInvisible.SetActive (false);
		}

		yield return new WaitForSeconds (0.5f);

		if (!isLoadedTitleAd && AdManager.getInstance && AdManager.getInstance.IsLoadedInterstitialTitleAD ()) {
			isLoadedTitleAd = true;
			AdManager.getInstance.LoadInterstitialTitleAD ();
			LoadAd ();
		} else {
			LoadAd ();
		}
    }

	public void StageStart()
	{
		PlayerInfoManager.getInstance.IsBackKeyBlock = true;
		SetWaitFrameInvisible(true);
		ChangeGameMode ();
	}

	public void ShowChargePopup()
	{
		PlayerInfoManager.getInstance.ShowChargePopup ();
	}

	public void ShowItemAddPopup(DataMaster.ItemType type)
	{
		PlayerInfoManager.getInstance.ShowItemAddPopup (type);
	}

	private IEnumerator PlayStageStart()
	{
		yield return new WaitForSeconds (0.75f);
		ChangeGameMode ();
    }

	private void SetOptionMusicButtonSprite()
    {
		ImageOptionMusic.sprite = AudioManager.getInstance.IsMusicOn ? ResourceManager.getInstance.bgmOnSprite : ResourceManager.getInstance.bgmOffSprite;
    }

	private void SetOptionSEButtonSprite()
	{
		ImageOptionSE.sprite = AudioManager.getInstance.IsSEOn ? ResourceManager.getInstance.SEOnSprite : ResourceManager.getInstance.SEOffSprite;
	}

	private IEnumerator ShareAndroidText()
	{
		string viaText = PlayerInfoManager.getInstance.LangType != DataMaster.LanguageType.Korean ? 
			"This is a one touch drawing Puzzle game about rescuing Pokkies stranded on planets.\n https://play.google.com/store/apps/details?id=com.RaltaNia.PokkiPop" :
			"한 붓 그리기 게임에서 볼 수 없었던 다양한 미션과 짜릿한 손맛을 경험하세요.\n https://play.google.com/store/apps/details?id=com.RaltaNia.PokkiPop";

		yield return new WaitForEndOfFrame();
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        //=> // 암시적 인텐트 정의
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "PokkiPop");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "PokkiPop");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), viaText);

        //=> // 현재 안드로이드 앱의 Context 호출
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        //=> // 인텐트 생성
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", jChooser);
    }

	private void LoadGameSavedTime()
	{
		GPGManager.getInstance.LoadLastSavedTime (new GPGManager.MyReadInfoEventHandler (OnLoadedInfoData));
	}

	public void SetWaitFrameBlack(bool isOn)
	{
		objTouchBlockBlack.SetActive (isOn);
	}

	public void SetWaitFrameInvisible(bool isOn)
	{
		objTouchBlockInvisible.SetActive (isOn);
	}

	public void ShowReviewPopup()
	{
		StartCoroutine (PlayReviewPopup());
	}

	private IEnumerator PlayReviewPopup()
	{
		bool isReview = true;

		if (isReview && PlayerInfoManager.getInstance.StageNum == 99) {
			isReview = false;
		}
		if (isReview) {
			if ((PlayerInfoManager.getInstance.StageNum % 3 != 0 && PlayerInfoManager.getInstance.StageNum < 10) || 
				(PlayerInfoManager.getInstance.StageNum % 6 != 0 && PlayerInfoManager.getInstance.StageNum >= 10) ||
				PlayerInfoManager.getInstance.StepNum != 1) {
				isReview = false;			
			}
		}
		if (isReview && PlayerPrefs.GetInt ("ReviewCheckTotal", 0) == 1) {
			isReview = false;	
		}
		if (isReview && PlayerPrefs.GetInt (string.Format ("ReviewCheck_{0}", PlayerInfoManager.getInstance.StageNum), 0) == 1) {
			isReview = false;
		}
		if (isReview) {
			yield return new WaitForSeconds (0.5f);
			PlayerPrefs.SetInt (string.Format("ReviewCheck_{0}", PlayerInfoManager.getInstance.StageNum), 1);
			PlayerPrefs.Save ();
			objEventPopup.SetActive (true);
		}
	}

	private IEnumerator PlayStageEndChange()
	{
		StartCoroutine (PlayFadeIn ());
		yield return new WaitForSeconds (0.5f);
		if (GameMaster.getInstance) {
			GameMaster.getInstance.EndStage ();
		}
		OnClickClosePopupButton ();
		SetAllBlackFrame(true);
		objMainGameUI.SetActive (false);
		objMainGame.SetActive (false);
		objMainMenuUI.SetActive (true);
		SetWaitFrameInvisible (false);
		PlayerInfoManager.getInstance.ShowHeartUI ();
		InitStageSlots ();
		AdManager.getInstance.AddAdCount ();
		yield return new WaitForSeconds (0.2f);
		StartCoroutine (PlayFadeOut ());
		Resources.UnloadUnusedAssets ();
		yield return new WaitForSeconds (0.5f);
		AdManager.getInstance.LoadBannerAD ();
		AudioManager.getInstance.PlayMainMenuBgm ();
		PlayerInfoManager.getInstance.IsBackKeyBlock = false;
	}

	public void LoadEndGameAd()
	{
		StartCoroutine (PlayLoadEndGameAd ());
	}

	private IEnumerator PlayLoadEndGameAd()
	{
		yield return new WaitForSeconds (0.5f);
		if (PlayerInfoManager.getInstance.StageNum > 1) {
			AdManager.getInstance.LoadInterstitialRankAD ();
		}
	}

	private void SetMissionInfoFrameUI(int missionStep)
	{
		long stepMaxScore = DBManager.getInstance.GetMaxScore (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, 0);
		textScoreStar[0].text = string.Format("{0}", Convert.ToInt64(stepMaxScore * 0.33f));
		textScoreStar[1].text = string.Format("{0}", Convert.ToInt64(stepMaxScore * 0.66f));
		textScoreStar[2].text = string.Format("{0}", Convert.ToInt64(stepMaxScore * 1f));

		int starCount = GameProgress.getInstance.GetData(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);
		for (int i = 0; i < objScoreStar.Length; ++i) {
			objScoreStar[i].gameObject.SetActive(i < starCount);
		}

		DataMaster.LimitType limitType = DBManager.getInstance.GetLimitType (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
	    
		textStagePopupLevelNum.text = string.Format("{0}", PlayerInfoManager.getInstance.StageNum);
		textStagePopupStageNum.text = string.Format("{0}", PlayerInfoManager.getInstance.StepNum);
		objInfoLimitTime.SetActive (limitType == DataMaster.LimitType.Time);
		objInfoLimitTurn.SetActive (limitType == DataMaster.LimitType.Turn);

		int limitValue = 0;

		if (limitType == DataMaster.LimitType.Time) {
			limitValue = DBManager.getInstance.GetLimitValue (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
			textLimitTimeCount.text = string.Format("{0}", limitValue);
		} else if(limitType == DataMaster.LimitType.Turn) {
			limitValue = DBManager.getInstance.GetLimitValue (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
			textLimitTurnCount.text = string.Format("{0}", limitValue);
		}

		HashSet<DataMaster.GoalType> goalType = DBManager.getInstance.GetGoalType (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
		objInfoGoalStars.SetActive (goalType.Contains (DataMaster.GoalType.Star) || goalType.Contains (DataMaster.GoalType.ClearAllStar));
		objInfoGoalSpecials.SetActive (goalType.Contains (DataMaster.GoalType.Special));
		objInfoGoalScore.SetActive (goalType.Contains (DataMaster.GoalType.Score));
		objInfoGoalBoss.SetActive (goalType.Contains (DataMaster.GoalType.Boss));
		objInfoGoalRock.SetActive (goalType.Contains (DataMaster.GoalType.Rock));
		objInfoGoalJelly.SetActive (goalType.Contains (DataMaster.GoalType.Jelly));
		objInfoGoalDrop.SetActive (goalType.Contains (DataMaster.GoalType.Drop));
		objInfoGoalUFO.SetActive (goalType.Contains (DataMaster.GoalType.UFO));
		objInfoGoalOver.SetActive (goalType.Contains (DataMaster.GoalType.Over));
		objInfoGoalCombo.SetActive (goalType.Contains (DataMaster.GoalType.Combo));

		int goalCount = 0;

		int goalStepCount = DBManager.getInstance.GetStepCount (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);
		for (int i = 0; i < objMissionInfoStepLock.Length; ++i) {
			objMissionInfoStepLock [i].SetActive (i > goalStepCount - 1);
		}
		for (int i = 0; i < objMissionInfoStepButtons.Length; ++i) {			
			objMissionInfoStepButtons [i].SetActive (i <= goalStepCount);
		}
		for (int i = 0; i < objMissionInfoCountImage.Length; ++i) {			
			objMissionInfoCountImage [i].SetActive (i == goalStepCount);
		}
        
		if (goalType.Contains (DataMaster.GoalType.Star) || goalType.Contains (DataMaster.GoalType.ClearAllStar)) {
			int[] starsGoalValue = DBManager.getInstance.GetStarGoalList (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
			int[] clearStarsGoalValue = DBManager.getInstance.GetClearStarList (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
			bool isStarGoal = false;
			bool isClearStarGoal = false;
			bool isClearAllStar = true;
			for (int i = 0; i < clearStarsGoalValue.Length; ++i) {
				if (clearStarsGoalValue[i] == 0) {
					isClearAllStar = false;
					break;
				}
			}
			for (int i = 0; i < textGoalStarsCount.Length; ++i) {
				isStarGoal = starsGoalValue[i] > 0;
				isClearStarGoal = clearStarsGoalValue[i] > 0;
				if (!isClearAllStar) {
					if (isStarGoal || isClearStarGoal) {
						goalCount++;
						transSlotGoalStars [i].gameObject.SetActive (true);
						textGoalStarsCount [i].gameObject.SetActive (isStarGoal);
						textGoalStarsCount [i].text = string.Format ("{0}", starsGoalValue [i]);
						objInfoStarAllClearMark [i].SetActive (isClearStarGoal);
					} else {
						transSlotGoalStars [i].gameObject.SetActive (false);
					}
				} else {
					transSlotGoalStars [i].gameObject.SetActive (false);
				}
			}
			transSlotGoalStars [transSlotGoalStars.Length - 1].gameObject.SetActive (isClearAllStar);
			if (isClearAllStar) goalCount++;
		}

		if (goalType.Contains (DataMaster.GoalType.Special)) {
			int[] specialsGoalValue = DBManager.getInstance.GetSpecialGoalList (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
			bool isSpecialGoal = false;
			for (int i = 0; i < textGoalSpecialsCount.Length; ++i) {
				isSpecialGoal = specialsGoalValue[i] > 0;
			                
				transSlotGoalSpecials [i].gameObject.SetActive (isSpecialGoal);
				if (isSpecialGoal) {
					goalCount++;
					textGoalSpecialsCount [i].text = string.Format ("{0}", specialsGoalValue [i]);
				}
			}
		}

		if (goalType.Contains (DataMaster.GoalType.Score)) {
			textGoalScoreCount.text = string.Format("{0}", DBManager.getInstance.GetGoalScore (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep));
		}

		if(goalType.Contains(DataMaster.GoalType.Combo))
		{
			int comboGoalCount = DBManager.getInstance.GetComboGoalCount (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
			int tenCount = (int)(comboGoalCount * 0.1f);
			int oneCount = comboGoalCount % 10;
			if (tenCount > 9) {
				tenCount = 9;
			} else if(tenCount < 0) {
				tenCount = 0;
			}
			if (oneCount > 9) {
				oneCount = 9;
			} else if (oneCount < 0) {
				oneCount = 0;
			}

			if (comboGoalCount >= 10) {
				imageGoalComboCountTen.gameObject.SetActive (true);
				imageGoalComboCountOne.gameObject.SetActive (true);
				imageGoalComboCountTen.sprite = ResourceManager.getInstance.comboCountSprites [tenCount];
				imageGoalComboCountOne.sprite = ResourceManager.getInstance.comboCountSprites [oneCount];
			} else {
				imageGoalComboCountTen.gameObject.SetActive (true);
				imageGoalComboCountTen.sprite = ResourceManager.getInstance.comboCountSprites [oneCount];
				imageGoalComboCountOne.gameObject.SetActive (false);
			}
		}

		if(goalType.Contains (DataMaster.GoalType.Boss))
		{
			goalCount++;
			textGoalBossCount.text = string.Format ("{0}", DBManager.getInstance.GetBossCount (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep));
		}

		if (goalType.Contains (DataMaster.GoalType.Rock)) {
			goalCount++;
			textGoalRockCount.text = string.Format ("{0}", DBManager.getInstance.GetRockGoalCount (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep));
		}

		if(goalType.Contains (DataMaster.GoalType.Jelly)) {
			textGoalJellyCount.text = string.Format ("{0}", DBManager.getInstance.GetJellyGoalCount (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep));
			goalCount++;
		}

		if(goalType.Contains (DataMaster.GoalType.Drop)) {
			textGoalDropCount.text = string.Format ("{0}", DBManager.getInstance.GetDropGoalCount (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep));
			goalCount++;
		}
        
		if(goalType.Contains (DataMaster.GoalType.UFO))
		{
			int[] UFOGoalValue = DBManager.getInstance.GetUFOGoalList (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
			int UFOGoalTotal = 0;
			for (int i = 0; i < UFOGoalValue.Length; ++i) {
				UFOGoalTotal += UFOGoalValue[i];
			}
			textGoalUFOCount.text = string.Format ("{0}", UFOGoalTotal);
			goalCount++;
		}

		if(goalType.Contains (DataMaster.GoalType.Over))
		{
			int overGoalCount = DBManager.getInstance.GetOverGoal (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
			int overCount = DBManager.getInstance.GetOverCount (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
			int overCountIndex = 0;
			textGoalOverCount.text = string.Format ("{0}", overGoalCount);
			switch (overCount) {
			case 4:
				overCountIndex = 0;
				break;
			case 5:
				overCountIndex = 1;
				break;
			case 6:
				overCountIndex = 2;
				break;
			case 7:
				overCountIndex = 3;
				break;
			case 8:
				overCountIndex = 4;
				break;
			case 9:
				overCountIndex = 5;
				break;
			case 10:
				overCountIndex = 6;
				break;
			case 11:
				overCountIndex = 7;
				break;
			case 12:
				overCountIndex = 8;
				break;
			case 13:
				overCountIndex = 9;
				break;
			case 14:
				overCountIndex = 10;
				break;
			case 15:
				overCountIndex = 11;
				break;
			}
			imageOverGoalInfo.sprite = ResourceManager.getInstance.overGoalSprite [overCountIndex];
			imageOverGoalInfo.SetNativeSize ();
			goalCount++;
		}

		int[] goalPositionList = new int[goalCount];
		int count = 0;
		switch (goalCount) {
		case 1:
			goalPositionList [0] = 0;
			break;
		case 2:
			goalPositionList [0] = -75;
			goalPositionList [1] = 75;
			break;
		case 3:
			goalPositionList [0] = -150;
			goalPositionList [1] = 0;
			goalPositionList [2] = 150;
			break;
		case 4:
			goalPositionList [0] = -180;
			goalPositionList [1] = -60;
			goalPositionList [2] = 60;
			goalPositionList [3] = 180;
			break;
		case 5:
			goalPositionList [0] = -200;
			goalPositionList [1] = -100;
			goalPositionList [2] = 0;
			goalPositionList [3] = 100;
			goalPositionList [4] = 200;
			break;
		}

		if (goalType.Contains (DataMaster.GoalType.Star) || goalType.Contains (DataMaster.GoalType.ClearAllStar)) {
			for (int i = 0; i < transSlotGoalStars.Length; ++i) {
				if (transSlotGoalStars [i].gameObject.activeSelf && count < goalPositionList.Length) {
					transSlotGoalStars [i].localPosition = new Vector3 (goalPositionList [count++], 0f);
				}
			}
		}
		if (goalType.Contains (DataMaster.GoalType.Special)) {
			for (int i = 0; i < transSlotGoalSpecials.Length; ++i) {
				if (transSlotGoalSpecials [i].gameObject.activeSelf && count < goalPositionList.Length) {
					transSlotGoalSpecials [i].localPosition = new Vector3 (goalPositionList [count++], 0f);
				}
			}
		}
		if (goalType.Contains (DataMaster.GoalType.Boss)) {
			transSlotGoalBoss.localPosition = new Vector3 (goalPositionList [count++], 0f);
		}
		if (goalType.Contains (DataMaster.GoalType.Rock)) {
			transSlotGoalRock.localPosition = new Vector3 (goalPositionList [count++], 0f);
		}
		if (goalType.Contains (DataMaster.GoalType.Jelly)) {
			transSlotGoalJelly.localPosition = new Vector3 (goalPositionList [count++], 0f);
		}
		if (goalType.Contains (DataMaster.GoalType.Drop)) {
			transSlotGoalDrop.localPosition = new Vector3 (goalPositionList [count++], 0f);
		}
		if (goalType.Contains (DataMaster.GoalType.UFO)) {
			transSlotGoalUFO.localPosition = new Vector3 (goalPositionList [count++], 0f);
		}
		if (goalType.Contains (DataMaster.GoalType.Over)) {
			transSlotGoalOver.localPosition = new Vector3 (goalPositionList [count++], 0f);
		}
    }
	private void OpenRankGameInfo(DataMaster.RankGameType type)
	{
		objRankGameSelectPopup.SetActive (false);
		objRankGamePopup.SetActive (true);
		objRankGameTurn.SetActive (type == DataMaster.RankGameType.Turn);
		objRankGameTime.SetActive (type == DataMaster.RankGameType.Time);
		objRankGameSurvive.SetActive (type == DataMaster.RankGameType.Survive);
		objRankGameLink.SetActive (type == DataMaster.RankGameType.Over);
		objRankGameCombo.SetActive (type == DataMaster.RankGameType.Combo);

		switch (type) {

		case DataMaster.RankGameType.Turn:
			textRankGameTurnBest.text = string.Format("{0}", PlayerInfoManager.getInstance.RankGameTurnMaxScore);
			break;
		case DataMaster.RankGameType.Time:
			textRankGameTimeBest.text = string.Format("{0}", PlayerInfoManager.getInstance.RankGameTimeMaxScore);
			break;
		case DataMaster.RankGameType.Survive:
			textRankGameLevelBest.text = string.Format("{0}", PlayerInfoManager.getInstance.RankGameSurvivalMaxLevel);
			break;
		case DataMaster.RankGameType.Over:
			textRankGameLinkBest.text = string.Format("{0}", PlayerInfoManager.getInstance.RankGameOverMaxScore);
			break;
		case DataMaster.RankGameType.Combo:
			textRankGameComboBest.text = string.Format("{0}", PlayerInfoManager.getInstance.RankGameComboMaxScore);
			break;
		}

		tweenPositionPopupRankInfo.ResetToBeginning ();
		tweenPositionPopupRankInfo.PlayForward ();
	}

    public void SetLanguageUI()
    {
		imageMultiLangNewMode.sprite = PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.English ? ResourceManager.getInstance.newRankModeOpenTextEN : ResourceManager.getInstance.newRankModeOpenTextKR;
		imageMultiLangNewMode.SetNativeSize ();
		imageMultiLangQuit.sprite = PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.English ? ResourceManager.getInstance.QuitGameTextEN : ResourceManager.getInstance.QuitGameTextKR;
		imageMultiLangQuit.SetNativeSize ();
		imageMultiLangNewConstellation.sprite = PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.English ? ResourceManager.getInstance.newStarTextEN : ResourceManager.getInstance.newStarTextKR;
		imageMultiLangNewConstellation.SetNativeSize ();
		imageMultiLangReviewLater.sprite = PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.English ? ResourceManager.getInstance.laterTextEN : ResourceManager.getInstance.laterTextKR;
		imageMultiLangReviewLater.SetNativeSize ();
		imageMultiLangRateNow.sprite = PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.English ? ResourceManager.getInstance.rateTextEN : ResourceManager.getInstance.rateTextKR;
		imageMultiLangRateNow.SetNativeSize ();
		imageMultiLangReview.sprite = PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.English ? ResourceManager.getInstance.reviewTextEN : ResourceManager.getInstance.reviewTextKR;
		imageMultiLangReview.SetNativeSize ();
		imageMultiLangNewChallenge.sprite = PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.English ? ResourceManager.getInstance.challengeTextEN : ResourceManager.getInstance.challengeTextKR;
		imageMultiLangNewChallenge.SetNativeSize ();
		imageMultiLangRankMode.sprite = PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.English ? ResourceManager.getInstance.newRankModeTextEN : ResourceManager.getInstance.newRankModeTextKR;
		imageMultiLangRankMode.SetNativeSize ();
		imageMultiLangRemoveAds.sprite = PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.English ? ResourceManager.getInstance.removeAdsTextEN : ResourceManager.getInstance.removeAdsTextKR;
		imageMultiLangRemoveAds.SetNativeSize ();
		imageMultiLangUpdateNow.sprite = PlayerInfoManager.getInstance.LangType == DataMaster.LanguageType.English ? ResourceManager.getInstance.removeAdsTextEN : ResourceManager.getInstance.removeAdsTextKR;
		imageMultiLangUpdateNow.SetNativeSize ();

		textNewModeOpen.text = TextMaster.getInstance.GetText(TextMaster.TextCode.NewModeOpen, PlayerInfoManager.getInstance.LangType);
		textReviewPopupTitle.text = TextMaster.getInstance.GetText(TextMaster.TextCode.ReviewPopupTitle, PlayerInfoManager.getInstance.LangType);
		textReviewPopupText.text = TextMaster.getInstance.GetText(TextMaster.TextCode.ReviewPopupText, PlayerInfoManager.getInstance.LangType);
		textRemoveAds.text = TextMaster.getInstance.GetText(TextMaster.TextCode.RemoveAds, PlayerInfoManager.getInstance.LangType);
		textNetworkError.text = TextMaster.getInstance.GetText(TextMaster.TextCode.NetworkError, PlayerInfoManager.getInstance.LangType);
		textPurchaseRestored.text = TextMaster.getInstance.GetText(TextMaster.TextCode.PurchaseRestored, PlayerInfoManager.getInstance.LangType);
		textChallengeNewRecord.text = TextMaster.getInstance.GetText(TextMaster.TextCode.ChallengeNewRecord, PlayerInfoManager.getInstance.LangType);
		textChallengeNewRecordInfo.text = textChallengeNewRecord.text;
		textLoadData.text = TextMaster.getInstance.GetText(TextMaster.TextCode.LoadData, PlayerInfoManager.getInstance.LangType);
		textLater.text = TextMaster.getInstance.GetText(TextMaster.TextCode.Later, PlayerInfoManager.getInstance.LangType);
		textRateNow.text = TextMaster.getInstance.GetText(TextMaster.TextCode.RateNow, PlayerInfoManager.getInstance.LangType);
		textMissionFailed.text = TextMaster.getInstance.GetText(TextMaster.TextCode.MissionFailed, PlayerInfoManager.getInstance.LangType);
		textQuit.text = TextMaster.getInstance.GetText(TextMaster.TextCode.Quit, PlayerInfoManager.getInstance.LangType);
		textLoadSuccess.text = TextMaster.getInstance.GetText(TextMaster.TextCode.LoadSuccess, PlayerInfoManager.getInstance.LangType);
		textSaveSuccess.text = TextMaster.getInstance.GetText(TextMaster.TextCode.SaveSuccess, PlayerInfoManager.getInstance.LangType);
		textQuitNow.text = TextMaster.getInstance.GetText(TextMaster.TextCode.QuitNow, PlayerInfoManager.getInstance.LangType);
		textWarningDeleteData.text = TextMaster.getInstance.GetText(TextMaster.TextCode.WarningDeleteData, PlayerInfoManager.getInstance.LangType);
		textWarningSave.text = TextMaster.getInstance.GetText(TextMaster.TextCode.WarningSave, PlayerInfoManager.getInstance.LangType);
		textSaveTime.text = TextMaster.getInstance.GetText(TextMaster.TextCode.SaveTime, PlayerInfoManager.getInstance.LangType);
		textRankMode.text = TextMaster.getInstance.GetText(TextMaster.TextCode.RankMode, PlayerInfoManager.getInstance.LangType);
		textTargetScore.text = TextMaster.getInstance.GetText(TextMaster.TextCode.TargetScore, PlayerInfoManager.getInstance.LangType);
		textNewChapterOpen.text = TextMaster.getInstance.GetText(TextMaster.TextCode.NewChapterOpen, PlayerInfoManager.getInstance.LangType);
		textNext.text = TextMaster.getInstance.GetText(TextMaster.TextCode.Next, PlayerInfoManager.getInstance.LangType);
		textNextRank.text = TextMaster.getInstance.GetText(TextMaster.TextCode.Next, PlayerInfoManager.getInstance.LangType);
		textNowLoading.text = TextMaster.getInstance.GetText(TextMaster.TextCode.NowLoading, PlayerInfoManager.getInstance.LangType);
		textPlay.text = TextMaster.getInstance.GetText(TextMaster.TextCode.Play, PlayerInfoManager.getInstance.LangType);
		textTitleText.text = TextMaster.getInstance.GetText(TextMaster.TextCode.TitleText, PlayerInfoManager.getInstance.LangType);
		textItemHammer.text = TextMaster.getInstance.GetText(TextMaster.TextCode.ItemHammer, PlayerInfoManager.getInstance.LangType);
		textItemRainbow.text = TextMaster.getInstance.GetText(TextMaster.TextCode.ItemRainbow, PlayerInfoManager.getInstance.LangType);
		textItemColorLight.text = TextMaster.getInstance.GetText(TextMaster.TextCode.ItemColorLight, PlayerInfoManager.getInstance.LangType);
		textItemBomb.text = TextMaster.getInstance.GetText(TextMaster.TextCode.ItemBomb, PlayerInfoManager.getInstance.LangType);
		textItemHammerText.text = TextMaster.getInstance.GetText(TextMaster.TextCode.ItemHammerText, PlayerInfoManager.getInstance.LangType);
		textItemRainbowText.text = TextMaster.getInstance.GetText(TextMaster.TextCode.ItemRainbowText, PlayerInfoManager.getInstance.LangType);
		textItemColorLightText.text = TextMaster.getInstance.GetText(TextMaster.TextCode.ItemColorLightText, PlayerInfoManager.getInstance.LangType);
		textItemBombText.text = TextMaster.getInstance.GetText(TextMaster.TextCode.ItemBombText, PlayerInfoManager.getInstance.LangType);
		textSelectItem.text = TextMaster.getInstance.GetText(TextMaster.TextCode.SelectItem, PlayerInfoManager.getInstance.LangType);
		textSelectBreakBall.text = TextMaster.getInstance.GetText(TextMaster.TextCode.SelectBreakBall, PlayerInfoManager.getInstance.LangType);
		textSelectReplaceBall.text = TextMaster.getInstance.GetText(TextMaster.TextCode.SelectReplaceBall, PlayerInfoManager.getInstance.LangType);
		textNoConnectBall.text = TextMaster.getInstance.GetText(TextMaster.TextCode.NoConnectBall, PlayerInfoManager.getInstance.LangType);
		textNewItem.text = TextMaster.getInstance.GetText(TextMaster.TextCode.NewItem, PlayerInfoManager.getInstance.LangType);
		textConnectMore.text = TextMaster.getInstance.GetText(TextMaster.TextCode.ConnectMore, PlayerInfoManager.getInstance.LangType);
		textLanguageSelect.text = TextMaster.getInstance.GetText(TextMaster.TextCode.LanguageSelect, PlayerInfoManager.getInstance.LangType);
		textLanguageOptionTitle.text = textLanguageSelect.text;
		textRewardStep.text = TextMaster.getInstance.GetText(TextMaster.TextCode.RewardStep, PlayerInfoManager.getInstance.LangType);
		SetImageOptionLang (PlayerInfoManager.getInstance.LangType);
    }

    public void SetLanguageText()
    {

    }

	private void OpenDailyReward()
	{
		int rewardValue = PlayerPrefs.GetInt ("DailyRewardNum", 0);
		int rewardTime = PlayerPrefs.GetInt ("DailyRewardTime", 0);
		int year = DateTime.Now.Year;
		int month = DateTime.Now.Month;
		int day = DateTime.Now.Day;
		int currentTime = Convert.ToInt32 (string.Format ("{0:D4}{1:D2}{2:D2}", year, month, day));
		if (currentTime <= rewardTime) {
			return;
		}
		if (rewardValue < 0 || rewardValue >= 7) {
			return;
		}

		objBackgroundBlack.SetActive (true);

		objDailyRewardPopup.SetActive (true);
		SetActiveRankGameFrame (false);

		for (int i = 0; i < objGetDailyRewardMarks.Length; ++i) {
			objGetDailyRewardMarks [i].SetActive (i < rewardValue);
		}
		objGetDailyRewardMarks [rewardValue].SetActive (true);
		tweenScaleGetDailyRewards [rewardValue].ResetToBeginning ();
		tweenScaleGetDailyRewards [rewardValue].PlayForward ();
		tweenAlphaGetDailyRewards [rewardValue].ResetToBeginning ();
		tweenAlphaGetDailyRewards [rewardValue].PlayForward ();

		int rewardImageValue = 0;

		switch (rewardValue) {
		case 0:
			rewardImageValue = 0;
			PlayerInfoManager.getInstance.AddGold (400);
			break;
		case 1:		
			rewardImageValue = 1;
			PlayerInfoManager.getInstance.AddGold (500);
			break;
		case 2:
			rewardImageValue = 2;
			PlayerInfoManager.getInstance.AddItemCount (DataMaster.ItemType.Hammer);
			break;
		case 3:
			rewardImageValue = 3;
			PlayerInfoManager.getInstance.AddGold (600);
			break;
		case 4:
			rewardImageValue = 4;
			PlayerInfoManager.getInstance.AddGold (700);
			break;
		case 5:
			rewardImageValue = 5;
			PlayerInfoManager.getInstance.AddItemCount (DataMaster.ItemType.Rainbow);
			break;
		case 6:
			switch (UnityEngine.Random.Range (0, 3)) {
			case 0:
				rewardImageValue = 6;
				PlayerInfoManager.getInstance.AddGold (2000);
				break;
			case 1:
				rewardImageValue = 7;
				PlayerInfoManager.getInstance.AddItemCount (DataMaster.ItemType.Hammer, 3);
				break;
			case 2:
				rewardImageValue = 8;
				PlayerInfoManager.getInstance.AddItemCount (DataMaster.ItemType.Rainbow, 3);
				break;
			default:
				rewardImageValue = 6;
				PlayerInfoManager.getInstance.AddGold (2000);
				break;
			}
			break;
		}

		rewardValue += 1;
		PlayerPrefs.SetInt ("DailyRewardNum", rewardValue);
		PlayerPrefs.SetInt ("DailyRewardTime", currentTime);
		PlayerPrefs.Save ();

		StartCoroutine (PlayShowDailyRewardResult (rewardImageValue));
	}

	private IEnumerator PlayShowDailyRewardResult(int rewardIndex=0)
	{
		yield return new WaitForSeconds (2f);
		AudioManager.getInstance.PlayRankPopupOpenSE ();
		objDailyRewardPopup.SetActive (false);
		objDailyRewardResultPopup.SetActive (true);

		switch (rewardIndex) {
		case 0:
			textDailyReward.text = "400";
			imageDailyReward.sprite = ResourceManager.getInstance.coinIconSprite;
			break;
		case 1:
			textDailyReward.text = "500";
			imageDailyReward.sprite = ResourceManager.getInstance.coinIconSprite;
			break;
		case 2:
			textDailyReward.text = "x1";
			imageDailyReward.sprite = ResourceManager.getInstance.itemIcons[0];
			break;
		case 3:
			textDailyReward.text = "600";
			imageDailyReward.sprite = ResourceManager.getInstance.coinIconSprite;
			break;
		case 4:
			textDailyReward.text = "700";
			imageDailyReward.sprite = ResourceManager.getInstance.coinIconSprite;
			break;
		case 5:
			textDailyReward.text = "x1";
			imageDailyReward.sprite = ResourceManager.getInstance.itemIcons[1];
			break;
		case 6:
			textDailyReward.text = "2000";
			imageDailyReward.sprite = ResourceManager.getInstance.coinIconSprite;
			break;
		case 7:
			textDailyReward.text = "x3";
			imageDailyReward.sprite = ResourceManager.getInstance.itemIcons[0];
			break;
		case 8:
			textDailyReward.text = "x3";
			imageDailyReward.sprite = ResourceManager.getInstance.itemIcons[1];
			break;
		}

		imageDailyReward.SetNativeSize ();
    }

	private void ChangeGameMode()
	{
		StartCoroutine(PlayChangeGameMode ());
	}

	private void SetScrollStagePosition(float upScrollValue = 0f)
	{
		if(slotStage.Length > 0 && slotStage[slotStage.Length - 1].StarCount > 0)
		{
			scrollRect.verticalNormalizedPosition = 0.998f;
		}else{
			Vector2 sizeDelta = scrollContentRectTrans.sizeDelta;
			float scrollContentHeight = sizeDelta.y;
			float mainFrameHeight = scrollRect.GetComponent<RectTransform>().sizeDelta.y;
        
			float stageButtonHeight = 640f;

			float mainFrameCenterPositionY = scrollContentHeight * 0.5f - mainFrameHeight * 0.5f - stageButtonHeight;

			float nowStageCenterPositionY = mainFrameCenterPositionY - mainFrameHeight * (PlayerInfoManager.getInstance.StageNum - 1) - upScrollValue;
			float mainFrameYRange = scrollContentHeight - mainFrameHeight;

			float nowStageVerticalScrollValue = nowStageCenterPositionY / mainFrameYRange + 0.5f;

			scrollRect.verticalNormalizedPosition = 1f - nowStageVerticalScrollValue;
		}
    }

	private void OnTransperWait()
	{
		SetWaitFrameBlack (true);
	}

	public bool IsActivedOurGamePopup()
	{
		return objOurGamePopup.activeSelf;
	}

	public bool IsActivedRewardPopup()
	{
		return objDailyRewardPopup.activeSelf || objDailyRewardResultPopup.activeSelf;
	}

	public bool IsActivedExitPopup()
	{
		return objExitGamePopup.activeSelf;
	}

	public bool IsActivedInfoPopup()
	{
		return objInfoPopup.activeSelf;
	}

	public bool IsActivedRankGamePopup()
	{
		return objRankGamePopup.activeSelf;
	}

	public bool IsActivedEventPopup()
	{
		return objEventPopup.activeSelf;
	}

	public bool IsActiveTitleUI()
	{
		return ObjTitleUI.activeSelf;
	}

	public bool IsActivedPopup()
	{
		return objInfoPopup.activeSelf || objUpdateGamePopup.activeSelf || objDailyRewardPopup.activeSelf || objEventPopup.activeSelf
			|| objRankGamePopup.activeSelf || objExitGamePopup.activeSelf || objRankGameSelectPopup.activeSelf
				|| objOptionPopup.activeSelf || objSavePopup.activeSelf || objTipPopup.activeSelf
			|| PlayerInfoManager.getInstance.IsActivedErrorPopup () || PlayerInfoManager.getInstance.IsActivedChargePopup();
	}

	private void OnSavedData(string day, string time, bool isSuccess)
	{
		SetWaitFrameBlack (false);
		if (isSuccess) {
			textLastSaveTime.gameObject.SetActive (!time.Equals (string.Empty));
			textLastSaveDay.text = day;
			textLastSaveTime.text = time;
			ShowSaveFinishPopup ();
			PlayerPrefs.SetString ("LastSaveDay", day);
			PlayerPrefs.SetString ("LastSaveTime", time);
			PlayerPrefs.Save ();
		} else {
			PlayerInfoManager.getInstance.ShowErrorPopup ();
		}
	}

	private void OnLoadedData(byte[] data, bool isSuccess)
	{
		SetWaitFrameBlack (false);
		if (isSuccess) {
			if (data != null) {
				GameProgress.getInstance.MergeWith (data);
			}
			InitStageSlots ();
			CommitLocalData ();
			ShowLoadFinishPopup ();
			objFirstFocusHand.SetActive (false);

			PlayerInfoManager.getInstance.Init();
		} else {
			PlayerInfoManager.getInstance.ShowErrorPopup ();
		}
	}

	private void OnLoadedInfoData(string day, string time, bool isSuccess)
	{
		if (isSuccess) {
			textLastSaveTime.gameObject.SetActive (!time.Equals (string.Empty));
			textLastSaveDay.text = day;
			textLastSaveTime.text = time;
			PlayerPrefs.SetString ("LastSaveDay", day);
			PlayerPrefs.SetString ("LastSaveTime", time);
			PlayerPrefs.Save ();
		}
	}

	public void ShowLoadQuestionPopup()
	{
		objSavePopup.SetActive (true);
		imageMultiLangOptionLoad.sprite = ResourceManager.getInstance.loadQuestionEN;
		imageMultiLangOptionLoad.SetNativeSize ();
		textLoadData.gameObject.SetActive (true);
		textLoadSuccess.gameObject.SetActive (false);
		textSaveSuccess.gameObject.SetActive (false);
		objOptionSaveOkButton.SetActive (false);
		objOptionSaveOkCancelButtons.SetActive (true);
	}

	public void ShowLoadFinishPopup()
	{
		objSavePopup.SetActive (true);
		imageMultiLangOptionLoad.sprite = ResourceManager.getInstance.loadSuccessEN;
		imageMultiLangOptionLoad.SetNativeSize ();
		textLoadData.gameObject.SetActive (false);
		textLoadSuccess.gameObject.SetActive (true);
		textSaveSuccess.gameObject.SetActive (false);
		objOptionSaveOkButton.SetActive (true);
		objOptionSaveOkCancelButtons.SetActive (false);
	}

	public void ShowSaveFinishPopup()
	{
		objSavePopup.SetActive (true);
		imageMultiLangOptionLoad.sprite = ResourceManager.getInstance.saveSuccessEN;
		imageMultiLangOptionLoad.SetNativeSize ();
		textLoadData.gameObject.SetActive (false);
		textLoadSuccess.gameObject.SetActive (false);
		textSaveSuccess.gameObject.SetActive (true);
		objOptionSaveOkButton.SetActive (true);
		objOptionSaveOkCancelButtons.SetActive (false);
	}

	public void ShowExitGamePopup()
	{
		AdManager.getInstance.LoadQuitBannerAD ();
		objExitGamePopup.SetActive (true);
	}

	public void ShowErrorPopup()
	{
		OnClickClosePopupButton ();
		objBackgroundBlack.SetActive (true);
		SetActiveRankGameFrame (false);
		PlayerInfoManager.getInstance.ShowErrorPopup ();
	}

	public void SetImageOptionLang(DataMaster.LanguageType type)
	{
		imageMultiLangOptionLang.sprite = type == DataMaster.LanguageType.English ? 
			ResourceManager.getInstance.optionLangEN :
			ResourceManager.getInstance.optionLangKR;
		imageMultiLangOptionLang.SetNativeSize ();
	}

	public void SetActiveRankGameFrame(bool isOn)
	{
		objRankGameFrame.SetActive (isOn);
		if (isOn) {
			objRankGameFrame.transform.Find ("Button_Start").gameObject.SetActive (true);
			objRankGameFrame.transform.Find ("Button_Share").gameObject.SetActive (false);
			objRankGameFrame.transform.Find ("Button_Rank").gameObject.SetActive (false);
			objRankGameFrame.transform.Find ("Button_Achievement").gameObject.SetActive (false);
			objRankGameFrame.transform.Find ("Button_More").gameObject.SetActive (false);
			objRankGameFrame.transform.Find ("Text_RankMode").gameObject.SetActive (false);
			objRankGameFrame.transform.Find ("Button_Tip").gameObject.SetActive (false);
			objRankGameFrame.transform.GetComponent<Image> ().enabled = false;
			objRankGameFrame.transform.GetComponent<Button> ().enabled = false;
		}
	}

	public void SetAllBlackFrame(bool isOn)
	{
		objAllBlackFrame.SetActive (isOn);
    }

	public void SetMissionInfoButtonMark(int index=0)
	{
		for (int i = 0; i < objMissionInfoStepMark.Length; ++i) {
			objMissionInfoStepMark[i].SetActive(i == index);
		}
    }

	public void OnClickedFocusButton()
	{
		PlayerInfoManager.getInstance.InitStageInfo (lastStage, lastStep);
		SetScrollStagePosition ();
    }

	public void OnClickedOpenLangPopup()
	{
		objOptionLangPopup.SetActive (true);
		for (int i = 0; i < imageLangCheckMarks.Length; ++i) {
			imageLangCheckMarks [i].gameObject.SetActive ((int)PlayerInfoManager.getInstance.LangType == i);
		}
    }

	public void OnClickedChangeLang(int index = 2)
	{
		for (int i = 0; i < imageLangCheckMarks.Length; ++i) {
			imageLangCheckMarks [i].gameObject.SetActive (index == i);
		}
		PlayerInfoManager.getInstance.SetLanguage (index);
		SetLanguageUI ();
	}

	public void OnClickedChangeLanguageEN()
	{
		PlayerInfoManager.getInstance.SetEnglish ();
		SetLanguageUI ();
		objOptionLangPopup.SetActive (false);
	}

	public void OnClickedChangeLanguageKR()
	{
		PlayerInfoManager.getInstance.SetKorean ();
		SetLanguageUI ();
		objOptionLangPopup.SetActive (false);
	}

	public void OnClickedCloseRewardButton()
	{
		OnClickClosePopupButton ();
		if (lastStage == 1 && lastStep == 1) {
			objFirstFocusHand.SetActive (false);
			StartCoroutine (PlayFadeIn ());
			PlayerInfoManager.getInstance.InitStageInfo (1, 1);
			StageStart ();
		}
	}

	public void OnClickedReviewOKButton()
	{
		Application.OpenURL ("market://details?id=com.RaltaNia.PokkiPop");
		PlayerPrefs.SetInt("ReviewCheckTotal", 1);
		PlayerPrefs.Save ();
	}
    
	public void OnClickedMoreGameButton()
	{
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
	}
    
	public void OnClickedUpdateGameButton()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.RaltaNia.PokkiPop");
	}

	public void OnClickedGoOurGameGameButton()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.RaltaNia.JewelStar");
	}
	///////////////////////////////////////////
	/// Button event 
	//////////////////////////////////////////

	public void OnClickedOpenRankGameSelectPopup()
	{        
		OnClickClosePopupButton ();
		objBackgroundBlack.SetActive(true);
		SetActiveRankGameFrame(false);
		objRankGameSelectPopup.SetActive (true);

		tweenPosRankGameSelect.ResetToBeginning ();
		tweenPosRankGameSelect.PlayForward ();
		AudioManager.getInstance.PlayRankPopupOpenSE ();
		for (int i = 0; i < objRankGameFrames.Length; ++i) {
			if (slotSpecialStage.Length > i) {
				objRankGameFrames [i].SetActive(!slotSpecialStage [i].gameObject.activeSelf);
			}
		}
		for (int i = 0; i < objRankGameButtons.Length; ++i) {
			if (slotSpecialStage.Length > i) {
				objRankGameButtons [i].SetActive(slotSpecialStage [i].gameObject.activeSelf);
			}
		}
		objRankGameButtonArrow.SetActive (false);
	}

	
	public void OnClickedClearDebugButton()
	{
		textDebug.text = string.Empty;
	}

	
	public void OnClickedCloseSavePopup()
	{
		objSavePopup.SetActive (false);
	}

	
	
	public void OnClickStartRankGame()
	{
		if (PlayerInfoManager.getInstance.StageNum == 98) {
			string analyticsName = string.Format ("{0}TRANK", PlayerInfoManager.getInstance.StepNum);
			AnalyticsManager.getInstance.googleAnalytics.LogEvent (analyticsName, analyticsName, analyticsName, 1);
			AnalyticsManager.getInstance.googleAnalytics.LogScreen (analyticsName);
			SetWaitFrameInvisible (true);
			ChangeGameMode ();
		} else if (PlayerInfoManager.getInstance.StageNum == 99) {
			string analyticsName = "TRANK";
			AnalyticsManager.getInstance.googleAnalytics.LogEvent (analyticsName, analyticsName, analyticsName, 1);
			AnalyticsManager.getInstance.googleAnalytics.LogScreen (analyticsName);
			SetWaitFrameInvisible (true);
			ChangeGameMode ();
		}
	}
	
	
	public void OnClickedCloseReviewPopup()
	{
		objEventPopup.SetActive (false);
	}

	
	public void OnClickedShowTipPopupButton()
	{
		objBackgroundBlack.SetActive (true);
		objTipPopup.SetActive (true);
	}
	
	
	public void OnClickedCloseQuitPopupButton()
	{
		AdManager.getInstance.HideQuitBannerAD ();
		OnClickClosePopupButton ();
	}

	
	public void OnClickedCloseOurGameButon()
	{
		objOurGamePopup.SetActive (false);
	}

	///////////////////////////
	/// Click Popup Button. 
	/// Close popup.
	///////////////////////////
	public void OnClickClosePopupButton()
	{
		PlayerInfoManager.getInstance.ShowHeartUI ();
		PlayerInfoManager.getInstance.HideErrorPopup ();
		objBackgroundBlack.SetActive (false);
		SetAllBlackFrame (false);
		objInfoPopup.SetActive (false);
		objDailyRewardPopup.SetActive(false);
		objDailyRewardResultPopup.SetActive(false);
		objRankGameSelectPopup.SetActive (false);
		objUpdateGamePopup.SetActive (false);
		objEventPopup.SetActive (false);
		objRankGamePopup.SetActive (false);
		objExitGamePopup.SetActive (false);
		objOptionPopup.SetActive (false);
		objSavePopup.SetActive (false);
		objOptionLangPopup.SetActive (false);
		objTipPopup.SetActive(false);
		PlayerInfoManager.getInstance.HideItemAddPopup ();
		PlayerInfoManager.getInstance.HideRewardStepPopup ();
		PlayerInfoManager.getInstance.HideStarRewardPopup ();
		SetActiveRankGameFrame (true);
	}    
    
	public void OnClickedExitGameButton()
    {
		Process.GetCurrentProcess().Kill();
		Application.Quit();
    }
    
	public void OnClickedOptionButton()
    {
		OnClickClosePopupButton ();
		objBackgroundBlack.SetActive (true);
		SetActiveRankGameFrame (false);
		ImageOptionLogin.sprite = GPGManager.getInstance.Authenticated ? ResourceManager.getInstance.LogoutSprite : ResourceManager.getInstance.LoginSprite;
		SetOptionMusicButtonSprite ();
		SetOptionSEButtonSprite ();
		PlayerInfoManager.getInstance.ShowOptionPopup ();
    }
    
	public void OnClickRankTurnGameButton()
    {
		PlayerInfoManager.getInstance.InitStageInfo (99, 1);
		OpenRankGameInfo (DataMaster.RankGameType.Turn);
    }
    
	public void OnClickRankTimeGameButton()
    {
		PlayerInfoManager.getInstance.InitStageInfo (99, 2);
		OpenRankGameInfo (DataMaster.RankGameType.Time);
    }
    
	public void OnClickRankSurviveGameButton()
    {
		PlayerInfoManager.getInstance.InitStageInfo (99, 3);
		OpenRankGameInfo (DataMaster.RankGameType.Survive);
    }
    
    public void OnClickRankOverGameButton()
	{
	}
    
	public void OnClickRankComboGameButton()
    {
		PlayerInfoManager.getInstance.InitStageInfo (99, 4);
		OpenRankGameInfo (DataMaster.RankGameType.Combo);
    }

	public void OnClickedMissionInfoStepButton(int index=0)
	{
		objMissionStepTutoArrow.SetActive (false);
		SetMissionInfoButtonMark (index);
		SetMissionInfoFrameUI (index);
	}

	public void OnClickedStartGame()
	{
		OnClickClosePopupButton ();
		if (lastStageSlot) {
			PlayerInfoManager.getInstance.InitStageInfo (lastStageSlot.StageNum, lastStageSlot.StepNum);
		} else {
			if (lastStage == 2) {
				if (lastStep == 9) {
					lastStep = 8;
				}
			} else if (lastStage == 3) {
				if (lastStep == 9) {
					lastStep = 8;
				}
			} else if (lastStage == 4) {
				if (lastStep == 8) {
					lastStep = 7;
				}
			} else if (lastStage == 5) {
				if (lastStep == 12) {
					lastStep = 11;
				}
			} else if (lastStage == 50 && lastStep == 11) {
				lastStep = 10;
			}
			PlayerInfoManager.getInstance.InitStageInfo (lastStage, lastStep);
		}
		PlayerInfoManager.getInstance.OnClickStageStartButton ();
	}

	public void OnClickPopupItemButton(int stage, int step)
	{
		PlayerInfoManager.getInstance.InitStageInfo (stage, step);
		if (stage < 98) {
			objMissionStepTutoArrow.SetActive (
				PlayerInfoManager.getInstance.StageNum == 4 &&
				PlayerInfoManager.getInstance.StepNum == 4);
			OnClickPopupInfoButton ();
		} else {
			if (stage == 1) {
				string analyticsName = string.Format ("stage{0}_{1}start", stage, step);
				AnalyticsManager.getInstance.googleAnalytics.LogEvent (analyticsName, analyticsName, analyticsName, 1);
				AnalyticsManager.getInstance.googleAnalytics.LogScreen (analyticsName);
			}
			SetAllBlackFrame (false);
			SetActiveRankGameFrame (false);
			objBackgroundBlack.SetActive (true);
			switch (step) {
			case 1:
				OpenRankGameInfo (DataMaster.RankGameType.Turn);
				break;
			case 2:	
				OpenRankGameInfo (DataMaster.RankGameType.Time);
				break;
			case 3:
				OpenRankGameInfo (DataMaster.RankGameType.Survive);
				break;
			case 4:
				OpenRankGameInfo (DataMaster.RankGameType.Combo);
				break;
			}
		}
	}

	public void OnClickItemSelect(int index)
	{
		if (index >= (int)DataMaster.ItemType.End) {
			return;
		}
	}

	public void OnClickPopupInfoButton()
	{        
		if (PlayerInfoManager.getInstance.StageNum > 50) {
			return;
		}
		SetAllBlackFrame (false);
		SetActiveRankGameFrame (false);
		objBackgroundBlack.SetActive (true);
		objInfoPopup.SetActive (true);

		tweenPositionPopupInfo.ResetToBeginning ();
		tweenPositionPopupInfo.PlayForward ();

		SetMissionInfoButtonMark ();
		SetMissionInfoFrameUI (0);
    }

	public void OnClickTitleButton()
	{
		objTitleButton.SetActive (false);
		StartCoroutine (PlayTitleTouch ());
    }

	public void OnClickShowLeaderBoardButton()
	{
		GPGManager.getInstance.ShowLeaderBoard ();
	}

	public void OnClickShowAchievementsButton()
	{
		GPGManager.getInstance.ShowAchievements ();
	}

	public void OnClickedLoginButton()
	{
		if (GPGManager.getInstance.Authenticated) {
			ImageOptionLogin.sprite = ResourceManager.getInstance.LoginSprite;
			GPGManager.getInstance.LogoutGooglePlayGames ();
			PlayerPrefs.SetInt("LoginLog", 0);
			PlayerPrefs.Save ();
		} else {
			GPGManager.getInstance.LoginEventConnect (new GPGManager.MyLoginEventHandler (LoginSuccess));
			GPGManager.getInstance.LoginGooglePlayGames ();
		}
	}

	public void OnClickedMailButton()
	{
		OnClickedSendMail ();
	}

	public void OnClickedSendMail()
	{
		Application.OpenURL ("mailto:support@studio.example?subject=Subject&body=");
		OnClickClosePopupButton ();
	}
    
	public void OnClickSaveGameButton()
	{
		GPGManager.getInstance.BackgroundSaveState (GameProgress.getInstance.ToBytes (), new GPGManager.MySaveEventHandler (OnSavedData), new GPGManager.MyWaitEventHandler (OnTransperWait));
    }
    
	public void OnClickLoadGameButton()
	{
		GPGManager.getInstance.BackgroundLoadState (new GPGManager.MyLoadEventHandler (OnLoadedData), new GPGManager.MyWaitEventHandler (OnTransperWait));
		OnClickedCloseSavePopup ();
    }
    
	public void OnClickedOptionMusicButton()
    {
        AudioManager.getInstance.ChangeMusicVolume();
		SetOptionMusicButtonSprite ();
    }
    
	public void OnClickOpenStoreButton()
	{

	}

	public void OnClickStageEndButton()
    {     
		Time.timeScale = 1f;
		SetWaitFrameInvisible (true);
		if (PlayerInfoManager.getInstance.StageNum == 1) {
			string analyticsName = string.Format("{0}_{1}clear mainstage", PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);
			AnalyticsManager.getInstance.googleAnalytics.LogEvent(analyticsName, analyticsName, analyticsName, 1);
			AnalyticsManager.getInstance.googleAnalytics.LogScreen(analyticsName);
		}
		StartCoroutine (PlayStageEndChange ());
    }
    
	public void OnClickedOptionSEButton()
    {
        AudioManager.getInstance.ChangeSEVolume();
		SetOptionSEButtonSprite ();
    }

	public void OnClickedSharedButton()
	{
		StartCoroutine (ShareAndroidText ());
	}
}
