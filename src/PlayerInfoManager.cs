/*
 * Holds the player's session and saved progress in one scene component: gold, four item counts,
 * the star reward counter, language, the ads-removed flag, the current stage and step, score and
 * the rank-mode values. Init reads the saved values once and pushes them to the UI. After that,
 * gold, item, star and ad changes are written to PlayerPrefs or SecurityPlayerPrefs as they
 * happen, while stage, score and rank values live only in fields. Update turns each Escape press
 * into closing the topmost open popup, asking UIManager, MenuManager and GameMaster which ones are
 * open. The star reward flow runs ShowStarRewardPopup, then OnClickedOpenStarReward, then
 * UseStarReward, which grants two prizes and starts the card animation. SetNextStageInit and
 * SetPrevStageInit move through stages, including the stage 98 interlude, and recompute item
 * unlocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using uTools;
using UnityEngine.UI;

/// <summary>
/// Other managers read state through getInstance and the read-only properties. Changes go through
/// the Set, Add, Use and Change methods, which keep the field, its label and storage in step.
/// </summary>
public class PlayerInfoManager : MonoBehaviour {
    /// <summary>
    /// Cached lazily by getInstance; nothing in this class assigns it otherwise.
    /// </summary>
    private static PlayerInfoManager instance;

    [SerializeField] private GameObject objHeartUI;
    [SerializeField] private GameObject objChargePopup;
    [SerializeField] private GameObject objItemAddPopup;
    [SerializeField] private GameObject objOptionPopup;
    [SerializeField] private GameObject objOptionLangPopup;
    [SerializeField] private GameObject objErrorPopup;
    [SerializeField] private GameObject objRewardStepPopup;
    [SerializeField] private GameObject objStarRewardPopup;
    /// <summary>
    /// The OK and close buttons double as a guard: IsActivedStarRewardButton reports whether either
    /// is visible, and Escape only closes the star popup when one is.
    /// </summary>
    [SerializeField] private GameObject objStarRewardOKButton;
    [SerializeField] private GameObject objStarRewardCloseButton;
    [SerializeField] private GameObject objStarRewardIconMark;

    [SerializeField] private Text textTimeCount;
    [SerializeField] private Text textGoldCount;
    [SerializeField] private Text textUseGoldCount;
    [SerializeField] private Image imageErrorText;
    [SerializeField] private Image imageItemName;
    [SerializeField] private Image imageItemIcon;
    [SerializeField] private Image imageItemText;
    [SerializeField] private Image imageRewardStepIcon;

    /// <summary>
    /// These four card arrays are indexed in parallel by the loops over
    /// imageStarRewardCards.Length. Each must be at least that long, or the loops throw
    /// IndexOutOfRangeException.
    /// </summary>
    [SerializeField] private Image[] imageStarRewardCards;
    [SerializeField] private Image[] imageStarRewardCardIcons;
    [SerializeField] private Image imageStarRewardBox;
    /// <summary>
    /// Indexed by (int)ItemType in ShowItemAddPopup. textItemText must be at least as long as
    /// textItemName.
    /// </summary>
    [SerializeField] private Text[] textItemName;
    [SerializeField] private Text[] textItemText;
    [SerializeField] private Text textstarRewardMain;
    [SerializeField] private Text textstarRewardGame;
    [SerializeField] private TweenScale tweenScaleStarRewardBoxEffect;
    [SerializeField] private TweenScale tweenScaleStarRewardIconEffect;
    [SerializeField] private TweenPosition[] tweenPositionStarRewardCards;
    [SerializeField] private TweenScale[] tweenScaleStarRewardCards;

    /// <summary>
    /// May be left null in the inspector; CheckHaveRemoveAds fills it from
    /// objiAPButtonAdRemoveCheck on first use.
    /// </summary>
    [SerializeField] private IAPButton iAPButtonAdRemove = null;
    /// <summary>
    /// SetRemoveAds moves this object's y position to show or hide the remove-ads button; it is
    /// never deactivated.
    /// </summary>
    [SerializeField] private GameObject objiAPButtonAdRemove = null;
    [SerializeField] private GameObject objiAPButtonAdRemoveCheck = null;
    [SerializeField] private uTweenPosition tweenPositionPopupItemAdd;
    [SerializeField] private TweenPosition tweenPositionRewardBox;
    /// <summary>
    /// Set for 0.5 s of real time by PlayClickDelayCheck after each handled Escape press. Init
    /// resets it, so a serialized true does not survive startup.
    /// </summary>
    [SerializeField] private bool isClickDelay = false;

    /// <summary>
    /// Saved under "RemoveAds" as 1. SetRemoveAds writes it only on a false-to-true change.
    /// </summary>
    private bool isRemovedAds = false;
    /// <summary>
    /// Stages below 98 count their steps from 1. Stage 98 is an interlude whose step 1 to 4 sits
    /// between stages 2/3, 3/4, 4/5 and 5/6.
    /// </summary>
    private int stageNum;
    private int stepNum;
    private int gold = 0;
    /// <summary>
    /// Reset by InitStageInfo, raised by AddScore, replaced by Setcore and lowered by
    /// LevelUpSurvive.
    /// </summary>
    private int score = 0;
    private int rankMaxStage = 0;
    private int rankGameTimeMaxScore = 0;
    private int rankGameTurnMaxScore = 0;
    private int rankGameSurvivalMaxLevel = 0;
    /// <summary>
    /// LevelUpSurvive uses these two together: the level counts level-ups, and the score is the
    /// threshold subtracted from score at the next level-up.
    /// </summary>
    private int rankGameSurviveLevel = 0;
    private int rankGameSurviveScore = 0;
    private int rankGameOverMaxScore = 0;
    private int rankGameComboMaxScore = 0;
    private int rankGameOverLevel = 0;
    private int rankGameOverScore = 0;
    private int rankGameComboScore = 0;
    private int selectedStageSlotIndex = 0;
    /// <summary>
    /// End means no item popup has been shown yet. ShowItemAddPopup sets it, and
    /// OnClickedReChargeButton and OnSuccessRechargedItem read it.
    /// </summary>
    private DataMaster.ItemType selectedItem = DataMaster.ItemType.End;
    private bool isGaming = false;
    private bool isBackKeyBlock = false;
    /// <summary>
    /// item1 to item4 are the counts for Hammer, Rainbow, Pallette and Bomb, saved under keys Item1
    /// to Item4.
    /// </summary>
    private int item1Count = 0;
    private int item2Count = 0;
    private int item3Count = 0;
    private int item4Count = 0;
    /// <summary>
    /// Not saved; SetItemUnlock derives them from a stage and step each time the stage changes.
    /// </summary>
    private bool item1Unlock = false;
    private bool item2Unlock = false;
    private bool item3Unlock = false;
    private bool item4Unlock = false;
    /// <summary>
    /// starRewardCount is the stars gathered toward the current box. starRewardCountNum is the
    /// number of boxes opened, and it picks the target: 0 gives 5, 1 gives 15, 2 gives 30, 3 or
    /// more gives 50.
    /// </summary>
    private int starRewardCount = 0;
    private int starRewardCountNum = 0;
    /// <summary>
    /// Display-only copy for the in-game label. SetStarReward resets it to the real count, and
    /// ChangeStarRewardTextGame moves it without touching storage.
    /// </summary>
    private int starRewardTextGameValue = 0;
    private DataMaster.LanguageType langType;


    /// <summary>
    /// Searches the scene on the first call, and again once the cached object has been destroyed,
    /// because Unity's == treats a destroyed object as null. Returns null when no PlayerInfoManager
    /// exists.
    /// </summary>
    public static PlayerInfoManager getInstance {
        get {
            if (instance == null) {
                instance = FindObjectOfType(typeof(PlayerInfoManager)) as PlayerInfoManager;
            }
            return instance;
        }
    }

    public bool IsRemovedAds {
        get {
            return isRemovedAds;
        }
    }

    public int StageNum {
        get {
            return stageNum;
        }
    }

    public int StepNum {
        get {
            return stepNum;
        }
    }

    public int Gold {
        get {
            return gold;
        }
    }

    public int Score {
        get {
            return score;
        }
    }

    public int RankMaxStage {
        get {
            return rankMaxStage;
        }
    }

    public int RankGameTimeMaxScore {
        get {
            return rankGameTimeMaxScore;
        }
    }

    public int RankGameTurnMaxScore {
        get {
            return rankGameTurnMaxScore;
        }
    }

    public int RankGameSurvivalMaxLevel {
        get {
            return rankGameSurvivalMaxLevel;
        }
    }

    public int RankGameSurviveLevel {
        get {
            return rankGameSurviveLevel;
        }
    }

    public int RankGameSurviveScore {
        get {
            return rankGameSurviveScore;
        }
    }

    public int RankGameOverMaxScore {
        get {
            return rankGameOverMaxScore;
        }
    }

    public int RankGameComboMaxScore {
        get {
            return rankGameComboMaxScore;
        }
    }

    public int RankGameOverLevel {
        get {
            return rankGameOverLevel;
        }
    }

    public int RankGameOverScore {
        get {
            return rankGameOverScore;
        }
    }

    public int RankGameComboScore {
        get {
            return rankGameComboScore;
        }
    }

    public int SelectedStageSlotIndex {
        get {
            return selectedStageSlotIndex;
        }
    }

    /// <summary>
    /// Chooses which Escape branch runs, and whether the charge and item popups pause the game
    /// timer and show the black frame.
    /// </summary>
    public bool IsGaming {
        get {
            return isGaming;
        }

        set {
            isGaming = value;
        }
    }

    /// <summary>
    /// While true, Update ignores Escape completely and does not start the click delay.
    /// </summary>
    public bool IsBackKeyBlock {
        get {
            return isBackKeyBlock;
        }

        set {
            isBackKeyBlock = value;
        }
    }

    public int Item1Count {
        get {
            return item1Count;
        }
    }

    public int Item2Count {
        get {
            return item2Count;
        }
    }

    public int Item3Count {
        get {
            return item3Count;
        }
    }

    public int Item4Count {
        get {
            return item4Count;
        }
    }

    public bool Item1Unlock {
        get {
            return item1Unlock;
        }
    }

    public bool Item2Unlock {
        get {
            return item2Unlock;
        }
    }

    public bool Item3Unlock {
        get {
            return item3Unlock;
        }
    }

    public bool Item4Unlock {
        get {
            return item4Unlock;
        }
    }

    public int StarRewardCount {
        get {
            return starRewardCount;
        }
    }

    public int StarRewardCountNum {
        get {
            return starRewardCountNum;
        }
    }

    public DataMaster.LanguageType LangType {
        get {
            return langType;
        }
        set {
            langType = value;
        }
    }

    void Start () {
    }

    /// <summary>
    /// Loads the language, gold, items, star counters and ads flag, then refreshes the UI. Until it
    /// runs, the fields hold their defaults and the labels are not set.
    /// </summary>
    public void Init() {
        // A missing "Language" key gives -1, as in Title, so the first start takes the device
        // language.
        int langSaveType = PlayerPrefs.GetInt("Language", -1);
        Debug.Log(("默认语言" + langSaveType));
        // Only a first run reaches this branch. SetLanguage below saves the detected value, so the
        // device language is read once.
        if (langSaveType == -1) {
            SystemLanguage lang = Application.systemLanguage;
            Debug.Log(("默认语言ddd" + lang));
            // For example, a Korean device maps to LanguageType.Korean. A Dutch device matches no
            // case and ends up English through the default branch.
            switch (lang) {
                case SystemLanguage.Indonesian:
                    langSaveType = (int)DataMaster.LanguageType.Indonesian;
                    break;
                case SystemLanguage.Italian:
                    langSaveType = (int)DataMaster.LanguageType.Italian;
                    break;
                case SystemLanguage.Japanese:
                    langSaveType = (int)DataMaster.LanguageType.Japanese;
                    break;
                case SystemLanguage.Korean:
                    langSaveType = (int)DataMaster.LanguageType.Korean;
                    break;

                case SystemLanguage.Portuguese:
                    langSaveType = (int)DataMaster.LanguageType.Portuguese;
                    break;
                case SystemLanguage.Russian:
                    langSaveType = (int)DataMaster.LanguageType.Russian;
                    break;

                case SystemLanguage.Spanish:
                    langSaveType = (int)DataMaster.LanguageType.Spanish;
                    break;
                case SystemLanguage.Thai:
                    langSaveType = (int)DataMaster.LanguageType.Thai;
                    break;
                case SystemLanguage.Vietnamese:
                    langSaveType = (int)DataMaster.LanguageType.Vietnamese;
                    break;
               

                case SystemLanguage.ChineseSimplified:
                    langSaveType = (int)DataMaster.LanguageType.ChineseSm;
                    break;
                case SystemLanguage.ChineseTraditional:
                    langSaveType = (int)DataMaster.LanguageType.ChineseTr;
                    break;
                // French, German, Arabic and plain Chinese are tested here instead of as cases.
                // Plain Chinese maps to simplified Chinese, and everything else maps to English.
                default:
                    if (lang == SystemLanguage.French) {
                        langSaveType = (int)DataMaster.LanguageType.French;
                    } else if (lang == SystemLanguage.German) {
                        langSaveType = (int)DataMaster.LanguageType.German;
                    }else if (lang == SystemLanguage.Arabic) {
                        langSaveType = (int)DataMaster.LanguageType.Arabic;
                    }else if (lang == SystemLanguage.Chinese) {
                        langSaveType = (int)DataMaster.LanguageType.ChineseSm;
                    } else {
                        langSaveType = (int)DataMaster.LanguageType.English;
                    }
                    break;
            }
        }

        // Also saves the value, so a detected language is stored the same way as a chosen one.
        SetLanguage(langSaveType);
        // Gold, items and the ads flag use SecurityPlayerPrefs, while the star counters use plain
        // PlayerPrefs. The keys must match those written by ChangeGoldCount, the item methods,
        // SetStarReward and UseStarReward.
        gold = SecurityPlayerPrefs.GetInt("Gold", 0);
        item1Count = SecurityPlayerPrefs.GetInt("Item1", 0);
        item2Count = SecurityPlayerPrefs.GetInt("Item2", 0);
        item3Count = SecurityPlayerPrefs.GetInt("Item3", 0);
        item4Count = SecurityPlayerPrefs.GetInt("Item4", 0);
        starRewardCount = PlayerPrefs.GetInt("StarReward", 0);
        // Must be loaded before SetStarReward runs below, because that method picks its target
        // from starRewardCountNum.
        starRewardCountNum = PlayerPrefs.GetInt("StarRewardNum", 0);
        isRemovedAds = SecurityPlayerPrefs.GetInt("RemoveAds", 0) == 1;

        isClickDelay = false;
        isGaming = false;
        isBackKeyBlock = false;
        SetGoldUI(gold);
        // Writes the loaded count back to PlayerPrefs and lights the box icon if the count already
        // meets the target.
        SetStarReward(starRewardCount);
        // If ads were already removed, the field is already true, so SetRemoveAds skips saving and
        // HideAllAds and only places the button and informs AdManager.
        SetRemoveAds(isRemovedAds);
        textTimeCount.gameObject.SetActive(false);
    }

    /// <summary>
    /// Defaults to stage 1, step 1. It does not call SetItemUnlock, so the unlock flags keep
    /// whatever they were before.
    /// </summary>
    public void InitStageInfo(int stageNum = 1, int stepNum = 1) {
        this.stageNum = stageNum;
        this.stepNum = stepNum;
        this.score = 0;
    }

    /// <summary>
    /// No upper bound; a negative value lowers the score.
    /// </summary>
    public void AddScore(int value) {
        this.score += value;
    }

    public void Setcore(int value) {
        this.score = value;
    }

    public void SetRankMaxStage(int value) {
        this.rankMaxStage = value;
    }

    public void SetRankTimeMaxScore(int value) {
        this.rankGameTimeMaxScore = value;
    }

    public void SetRankTurnMaxScore(int value) {
        this.rankGameTurnMaxScore = value;
    }

    public void SetRankSurviveLevelMax(int value) {
        this.rankGameSurvivalMaxLevel = value;
    }

    public void SetRankSurviveLevel(int value) {
        this.rankGameSurviveLevel = value;
    }

    public void SetRankSurviveScore(int value) {
        this.rankGameSurviveScore = value;
    }

    public void SetRankOverMaxScore(int value) {
        this.rankGameOverMaxScore = value;
    }

    public void SetRankComboMaxScore(int value) {
        this.rankGameComboMaxScore = value;
    }

    public void SetRankOverLevel(int value) {
        this.rankGameOverLevel = value;
    }

    public void SetRankOverScore(int value) {
        this.rankGameOverScore = value;
    }

    public void SetRankComboScore(int value) {
        this.rankGameComboScore = value;
    }

    public void SetSelectedStageSlotIndex(int value) {
        this.selectedStageSlotIndex = value;
    }

    /// <summary>
    /// Writes the stage, then the step padded to two digits. Stage 12 step 3 gives "1203", which
    /// becomes 1203; stage 98 step 4 gives 9804.
    /// </summary>
    public int GetStageKey() {
        return Convert.ToInt32(string.Format("{0}{1:d2}", stageNum, stepNum));
    }

    /// <summary>
    /// Uses the ratio score / scoreMax. With scoreMax 3000, a score of 2000 gives 0.667 and 2
    /// stars, and 1900 gives 0.633 and 1 star. The result is never below 1.
    /// </summary>
    public int GetStarNum(int scoreMax) {
        // Float division: scoreMax 0 gives Infinity for a positive score (3 stars), or NaN for a
        // score of 0, which fails every comparison (1 star).
        float scorePercent = (float)score / scoreMax;
        int star;

        if (scorePercent >= 1.0f) {
            star = 3;
        } else  if (scorePercent < 1.0f && scorePercent >= 0.66f){
            star = 2;
        } else {
            star = 1;
        }

        return star;
    }

    /// <summary>
    /// The score carries over, minus the current threshold. At level 4 with threshold 1000 and
    /// score 1100, the result is score 100, level 5, threshold 1500. The method does not check that
    /// score reached the threshold.
    /// </summary>
    public void LevelUpSurvive() {
        score -= rankGameSurviveScore;
        rankGameSurviveLevel++;
        // The increment happens first, so raises up to and including the one that reaches level 4
        // add 250, and later ones add 500.
        rankGameSurviveScore += (rankGameSurviveLevel <= 4 ? 250 : 500);
    }

    public void LevelUpOver() {
        rankGameOverLevel++;
    }

    void Update() {
        // GetKey stays true every frame while the key is held. The 0.5 s delay below limits
        // handling to about one press per half second.
        if (!isClickDelay && Input.GetKey(KeyCode.Escape)) {
            if (isBackKeyBlock) {
                return;
            }

            // Started before any popup check, so even a press that closes nothing is throttled.
            // WaitForSecondsRealtime keeps counting while timeScale is 0, such as during pause.
            StartCoroutine(PlayClickDelayCheck());

            // In a game, the pause popup is checked first, then this class's popups, then
            // UIManager's result popups, then MenuManager's popups. The first match handles the
            // press. With nothing open, Escape pauses the game.
            if (isGaming) {
                if (UIManager.getInstance.IsActivedPausePopup()) {
                    GameMaster.getInstance.OnClickedResumeButton();
                } else if (IsActivedChargePopup()) {
                    HideChargePopup();
                } else if (IsActivedErrorPopup()) {
                    HideErrorPopup();
                } else if (IsActivedErrorPopup()) {
                    HideErrorPopup();
                } else if (IsActivedItemAddPopup()) {
                    HideItemAddPopup();
                } else if (IsActivedRewardStepPopup()) {
                    HideRewardStepPopup();
                } else if (IsActivedStarRewardPopup()) {
                    HideStarRewardPopup();
                } else if (UIManager.getInstance.IsActivedTipPopup()) {
                    GameMaster.getInstance.OnClickedCloseTip();
                } else if (UIManager.getInstance.IsActivedClearPopup()) {
                    MenuManager.getInstance.OnClickStageEndButton();
                } else if (UIManager.getInstance.IsActivedContinuePopup()) {
                    GameMaster.getInstance.OnClickedGiveUpButton();
                } else if (UIManager.getInstance.IsActivedGameOverPopup()) {
                    MenuManager.getInstance.OnClickStageEndButton();
                } else if (UIManager.getInstance.IsActivedRankGameClearPopup()) {
                    MenuManager.getInstance.OnClickStageEndButton();
                } else if(MenuManager.getInstance.IsActivedEventPopup()) {
                    MenuManager.getInstance.OnClickedCloseReviewPopup();
                } else if (MenuManager.getInstance.IsActivedInfoPopup()) {
                    // The info and rank game popups both close through
                    // OnClickedCloseReadyInfoButton, which in a game also steps the stage back.
                    OnClickedCloseReadyInfoButton();
                } else if (MenuManager.getInstance.IsActivedRankGamePopup()) {
                    OnClickedCloseReadyInfoButton();
                } else {
                    GameMaster.getInstance.OnClickedPauseButton();
                }
            } else {
                // Out of a game, only popups are closed. The exit popup appears only when no
                // listed popup is open and the heart UI object is active.
                if (IsActivedChargePopup()) {
                    HideChargePopup();
                } else if (IsActivedErrorPopup()) {
                    HideErrorPopup();
                } else if (IsActivedItemAddPopup()) {
                    HideItemAddPopup();
                } else if (IsActivedRewardStepPopup()) {
                    HideRewardStepPopup();
                }else if (IsActivedStarRewardPopup()) {
                    if (IsActivedStarRewardButton()) {
                        HideStarRewardPopup();
                    }
                } else if(MenuManager.getInstance.IsActivedOurGamePopup()) {
                    MenuManager.getInstance.OnClickedCloseOurGameButon();
                } else if (MenuManager.getInstance.IsActivedRewardPopup()) {
                    MenuManager.getInstance.OnClickedCloseRewardButton();
                } else if(MenuManager.getInstance.IsActivedExitPopup()) {
                    MenuManager.getInstance.OnClickedCloseQuitPopupButton();
                } else if (MenuManager.getInstance.IsActivedPopup()) {
                    MenuManager.getInstance.OnClickClosePopupButton();
                } else if (objHeartUI.activeSelf) {
                    MenuManager.getInstance.ShowExitGamePopup();
                }
            }
        }
    }

    /// <summary>
    /// Keeps isClickDelay true for half a second of real time. If DestroyManager stops it midway,
    /// the flag stays true until Init runs again.
    /// </summary>
    private IEnumerator PlayClickDelayCheck() {
        isClickDelay = true;

        yield return new WaitForSecondsRealtime(0.5f);

        isClickDelay = false;
    }

    private void GetBackGroundTimeHeart() {
    }

    /// <summary>
    /// Casts without a range check, so any int is saved and becomes langType as is.
    /// </summary>
    public void SetLanguage(int index) {
        PlayerPrefs.SetInt("Language", index);
        PlayerPrefs.Save();
        langType = (DataMaster.LanguageType)index;
        Debug.Log(("默认语言" + langType));
    }

    /// <summary>
    /// Same effect as SetLanguage(0), apart from the log text. SetKorean below is the same with
    /// index 1.
    /// </summary>
    public void SetEnglish() {
        int index = 0;
        PlayerPrefs.SetInt("Language", index);
        PlayerPrefs.Save();
        langType = (DataMaster.LanguageType)index;
        Debug.Log("默认语言英文");
    }

    public void SetKorean() {
        int index = 1;
        PlayerPrefs.SetInt("Language", index);
        PlayerPrefs.Save();
        langType = (DataMaster.LanguageType)index;
        Debug.Log("默认语言韩文");
    }

    /// <summary>
    /// Stops every coroutine on this component: the click delay and both star reward animations.
    /// </summary>
    public void DestroyManager() {
        StopAllCoroutines();
    }

    private void SetGoldUI(int count) {
        textGoldCount.text = (count).ToString();
    }

    public void ChangeGold(int count) {
        ChangeGoldCount(count);
    }

    /// <summary>
    /// The one place gold is written: field, then label, then secure storage. It applies no bounds
    /// of its own.
    /// </summary>
    private void ChangeGoldCount(int count) {
        gold = count;

        SetGoldUI(gold);

        SecurityPlayerPrefs.SetInt("Gold", gold);
        SecurityPlayerPrefs.Save();
    }

    /// <summary>
    /// A count below 1 returns before Save, and nothing changes. A type outside the four cases
    /// skips the switch but still calls Save.
    /// </summary>
    public void UseItem(DataMaster.ItemType type) {
        switch(type) {
            case DataMaster.ItemType.Hammer:
                if (item1Count < 1) {
                    return;
                }

                item1Count--;
                SecurityPlayerPrefs.SetInt("Item1", item1Count);
                break;
            case DataMaster.ItemType.Rainbow:
                if (item2Count < 1) {
                    return;
                }

                item2Count--;
                SecurityPlayerPrefs.SetInt("Item2", item2Count);
                break;
            case DataMaster.ItemType.Pallette:
                if (item3Count < 1) {
                    return;
                }

                item3Count--;
                SecurityPlayerPrefs.SetInt("Item3", item3Count);
                break;
            case DataMaster.ItemType.Bomb:
                if (item4Count < 1) {
                    return;
                }

                item4Count--;
                SecurityPlayerPrefs.SetInt("Item4", item4Count);
                break;
        }

        SecurityPlayerPrefs.Save();
    }

    /// <summary>
    /// Uses the item from the last ShowItemAddPopup. With no popup shown yet, selectedItem is End
    /// and ReChargeItem does nothing.
    /// </summary>
    public void OnClickedReChargeButton() {
        ReChargeItem (selectedItem);
    }

    /// <summary>
    /// Closes the item popup first, which in a game resumes the timer and removes the black frame,
    /// then updates UIManager's count label for selectedItem.
    /// </summary>
    public void OnSuccessRechargedItem() {
        HideItemAddPopup();
        AudioManager.getInstance.PlayRankPopupOpenSE();

        switch (selectedItem) {
            case DataMaster.ItemType.Hammer:
                UIManager.getInstance.SetItemCountText(selectedItem, item1Count);
                break;
            case DataMaster.ItemType.Rainbow:
                UIManager.getInstance.SetItemCountText(selectedItem, item2Count);
                break;
            case DataMaster.ItemType.Pallette:
                UIManager.getInstance.SetItemCountText(selectedItem, item3Count);
                break;
            case DataMaster.ItemType.Bomb:
                UIManager.getInstance.SetItemCountText(selectedItem, item4Count);
                break;
        }
    }

    /// <summary>
    /// Refills only an item whose count is 0. The prices 1500, 2100, 2700 and 3000 match the labels
    /// set in ShowItemAddPopup. With gold 2000 and no Rainbow, 2000 &lt; 2100 opens the charge
    /// popup; with gold 1500 and no Hammer, gold drops to 0 and Hammer becomes 3.
    /// </summary>
    public void ReChargeItem(DataMaster.ItemType type) {
        switch (type) {
            case DataMaster.ItemType.Hammer:
                if (item1Count > 0) {
                    return;
                } else if (gold >= 1500) {        
                    // The gold check above guarantees UseGold succeeds, because gold minus the
                    // price is at least 0.
                    MaxItemCount(type);
                    UseGold(1500);
                    OnSuccessRechargedItem();
                } else {
                    ShowChargePopup();
                }
                break;
            case DataMaster.ItemType.Rainbow:
                if (item2Count > 0) {
                    return;
                } else if (gold >= 2100) {        
                    MaxItemCount(type);
                    UseGold(2100);
                    OnSuccessRechargedItem();
                } else {
                    ShowChargePopup();
                }
                break;
            case DataMaster.ItemType.Pallette:
                if (item3Count > 0) {
                    return;
                } else if (gold >= 2700) {        
                    MaxItemCount(type);
                    UseGold(2700);
                    OnSuccessRechargedItem();
                } else {
                    ShowChargePopup();
                }
                break;
            case DataMaster.ItemType.Bomb:
                if (item4Count > 0) {
                    return;
                } else if (gold >= 3000) {        
                    MaxItemCount(type);
                    UseGold(3000);
                    OnSuccessRechargedItem();
                } else {
                    ShowChargePopup();
                }
                break;
        }
           
    }

    /// <summary>
    /// Sets the count to 3 rather than adding to it.
    /// </summary>
    public void MaxItemCount(DataMaster.ItemType type) {
        switch (type) {
            case DataMaster.ItemType.Hammer:
                item1Count = 3;
                SecurityPlayerPrefs.SetInt("Item1", item1Count);
                break;
            case DataMaster.ItemType.Rainbow:
                item2Count = 3;
                SecurityPlayerPrefs.SetInt("Item2", item2Count);
                break;
            case DataMaster.ItemType.Pallette:
                item3Count = 3;
                SecurityPlayerPrefs.SetInt("Item3", item3Count);
                break;
            case DataMaster.ItemType.Bomb:
                item4Count = 3;
                SecurityPlayerPrefs.SetInt("Item4", item4Count);
                break;
        }

        SecurityPlayerPrefs.Save();
    }

    /// <summary>
    /// No upper bound; a negative count lowers the stored value.
    /// </summary>
    public void AddItemCount(DataMaster.ItemType type, int count = 1) {
        switch (type) {
            case DataMaster.ItemType.Hammer:
                item1Count += count;
                SecurityPlayerPrefs.SetInt("Item1", item1Count);
                break;
            case DataMaster.ItemType.Rainbow:
                item2Count += count;
                SecurityPlayerPrefs.SetInt("Item2", item2Count);
                break;
            case DataMaster.ItemType.Pallette:
                item3Count += count;
                SecurityPlayerPrefs.SetInt("Item3", item3Count);
                break;
            case DataMaster.ItemType.Bomb:
                item4Count += count;
                SecurityPlayerPrefs.SetInt("Item4", item4Count);
                break;
        }

        SecurityPlayerPrefs.Save();
    }

    /// <summary>
    /// Overwrites the count; the default of 1 applies when no count is passed.
    /// </summary>
    public void SetItemCount(DataMaster.ItemType type, int count = 1) {
        switch (type) {
            case DataMaster.ItemType.Hammer:
                item1Count = count;
                SecurityPlayerPrefs.SetInt("Item1", item1Count);
                break;
            case DataMaster.ItemType.Rainbow:
                item2Count = count;
                SecurityPlayerPrefs.SetInt("Item2", item2Count);
                break;
            case DataMaster.ItemType.Pallette:
                item3Count = count;
                SecurityPlayerPrefs.SetInt("Item3", item3Count);
                break;
            case DataMaster.ItemType.Bomb:
                item4Count = count;
                SecurityPlayerPrefs.SetInt("Item4", item4Count);
                break;
        }

        SecurityPlayerPrefs.Save();
    }

    public void AddGold(int count = 1) {
        ChangeGoldCount(gold + count);
    }

    /// <summary>
    /// Silently leaves gold unchanged when it is 0 or would go below 0; with gold 100, UseGold(150)
    /// does nothing. Spending exactly all of it is allowed: 1500 - 1500 = 0 passes.
    /// </summary>
    public void UseGold(int count = 1) {
        if (gold <= 0 || gold - count < 0) {
            return;
        }

        ChangeGoldCount(gold - count);
    }

    /// <summary>
    /// Sets and saves the count, rewrites both labels as "count /target", and resets the in-game
    /// display value. The icon mark and its tween are reset on every call.
    /// </summary>
    public void SetStarReward(int count = 1) {
        starRewardTextGameValue = count;
        starRewardCount = count;
        PlayerPrefs.SetInt("StarReward", starRewardCount);
        PlayerPrefs.Save();
        bool isBoxActive = false;
        switch (starRewardCountNum) {
            case 0:
                textstarRewardGame.text = textstarRewardMain.text = string.Format("{0} /{1}", starRewardCount, 5);
                // The icon mark lights once the count reaches the target, as opening does.
                isBoxActive = starRewardCount >= 5;
                break;
            case 1:
                textstarRewardGame.text = textstarRewardMain.text = string.Format("{0} /{1}", starRewardCount, 15);
                isBoxActive = starRewardCount >= 15;
                break;
            case 2:
                textstarRewardGame.text  = textstarRewardMain.text = string.Format("{0} /{1}", starRewardCount, 30);
                isBoxActive = starRewardCount >= 30;
                break;
            default:
                textstarRewardGame.text =  textstarRewardMain.text = string.Format("{0} /{1}", starRewardCount,50);
                isBoxActive = starRewardCount >= 50;
                break;
        }
        objStarRewardIconMark.SetActive(isBoxActive);
        tweenScaleStarRewardIconEffect.enabled = isBoxActive;
        // Resetting before playing restarts the pulse from its start pose. When the box is not
        // ready, the tween is disabled and stays at that pose.
        tweenScaleStarRewardIconEffect.ResetToBeginning();

        if (isBoxActive) {
            tweenScaleStarRewardIconEffect.PlayForward();
        }
    }

    /// <summary>
    /// Delegates to SetStarReward, so labels, storage and the icon mark all follow.
    /// </summary>
    public void AddStarReward(int count = 1) {
        SetStarReward(starRewardCount + count);
    }

    /// <summary>
    /// Spends one box's worth of stars and grants two prizes. It returns without any change when
    /// the count is below the current target.
    /// </summary>
    public void UseStarReward() {
        int useStarScore = 0;
        switch (starRewardCountNum) {
            case 0:
                useStarScore = 5;
                break;
            case 1:
                useStarScore = 15;
                break;
            case 2:
                useStarScore = 30;
                break;
            default:
                useStarScore = 50;
                break;
        }

        if (starRewardCount < useStarScore) {
            return;
        }

        // The open count rises before SetStarReward, so the label shows the next target. Count 7
        // with none opened gives count 2 and the label "2 /15".
        starRewardCountNum++;
        PlayerPrefs.SetInt("StarRewardNum", starRewardCountNum);
        PlayerPrefs.Save();
        SetStarReward(starRewardCount - useStarScore);

        int[] openItemIndex = new int[2];
        // Out of 6200: 0 to 199 gives 0, 200 to 699 gives 1, 700 to 1699 gives 2, 1700 to 3699
        // gives 3, and 3700 to 6199 gives 4. The rand >= 700 test is already true at that point.
        int rand = UnityEngine.Random.Range(0, 6200);
        if (rand < 200) {
            openItemIndex[0] = 0;
        } else if (rand >= 200 && rand < 700) {
            openItemIndex[0] = 1;
        } else if (rand >= 700 && rand < 1700) {
            openItemIndex[0] = 2;
        } else if (rand >= 700 && rand < 3700) {
            openItemIndex[0] = 3;
        } else {
            openItemIndex[0] = 4;
        }

        // Out of 9200: 0 to 199 gives 0, 200 to 699 gives 1, 1200 to 1699 gives 2, 3200 to 3699
        // gives 3, and 3700 to 6199 gives 4. The ranges 700 to 1199, 1700 to 3199 and 6200 to 9199
        // match no test and give 5.
        rand = UnityEngine.Random.Range(0, 9200);
        if (rand < 200) {
            openItemIndex[1] = 0;
        } else if (rand < 700) {
            openItemIndex[1] = 1;
        } else if (rand >= 1200 && rand < 1700) {
            openItemIndex[1] = 2;
        } else if (rand >= 3200 && rand < 3700) {
            openItemIndex[1] = 3;
        } else if (rand >= 3200 && rand < 6200) {
            openItemIndex[1] = 4;
        } else {
            openItemIndex[1] = 5;
        }

        // When both draws match, the second index is lowered by one (0 wraps to 5), so the two
        // cards differ.
        if (openItemIndex[0] == openItemIndex[1]) {
            openItemIndex[1] = (openItemIndex[1] + 5) % 6;
        }

        Debug.Log(openItemIndex[0]);
        Debug.Log(openItemIndex[1]);

        // Indexes 0 to 3 add one Bomb, Pallette, Rainbow or Hammer; 4 and 5 each add 200 gold. A
        // draw of (4, 5) gives 400 gold, and (4, 4) becomes (4, 3), giving 200 gold and a Hammer.
        for (int i = 0; i < openItemIndex.Length; i++) {
            switch (openItemIndex[i]) {
                case 0:
                    AddItemCount(DataMaster.ItemType.Bomb, 1);
                    break;
                case 1:
                    AddItemCount(DataMaster.ItemType.Pallette, 1);
                    break;
                case 2:
                    AddItemCount(DataMaster.ItemType.Rainbow, 1);
                    break;
                case 3:
                    AddItemCount(DataMaster.ItemType.Hammer, 1);
                    break;
                case 4:
                case 5:
                    AddGold(200);
                    break;
                default:
                    break;
            }
        }

        // Prizes are already added and saved before the animation starts, so closing the popup
        // early loses nothing.
        StartCoroutine(PlayOpenStarRewardPopup(openItemIndex[0], openItemIndex[1]));
    }

    /// <summary>
    /// Checks the same target as UseStarReward but spends nothing; stars are spent only when the OK
    /// button reaches UseStarReward.
    /// </summary>
    public void ShowStarRewardPopup() {
        int useStarScore = 0;
        switch (starRewardCountNum) {
            case 0:
                useStarScore = 5;
                break;
            case 1:
                useStarScore = 15;
                break;
            case 2:
                useStarScore = 30;
                break;
            default:
                useStarScore = 50;
                break;
        }

        if (starRewardCount < useStarScore) {
            return;
        }

        StartCoroutine(PlayShowStarRewardPopup());
    }

    /// <summary>
    /// Shows the closed box with the cards hidden and both buttons off, then shows OK after 0.5 s.
    /// WaitForSeconds uses scaled time, so it stalls while timeScale is 0.
    /// </summary>
    private IEnumerator PlayShowStarRewardPopup() {
        objStarRewardPopup.SetActive(true);
        objStarRewardOKButton.SetActive(false);
        objStarRewardCloseButton.SetActive(false);
        imageStarRewardBox.sprite = ResourceManager.getInstance.starRewardBoxCloseSprite;

        tweenScaleStarRewardBoxEffect.ResetToBeginning();
        tweenScaleStarRewardBoxEffect.enabled = false;
        tweenPositionRewardBox.ResetToBeginning();
        tweenPositionRewardBox.PlayForward();

        for (int i = 0; i < imageStarRewardCards.Length; i++) {
            tweenScaleStarRewardCards[i].ResetToBeginning();
            tweenPositionStarRewardCards[i].ResetToBeginning();
            imageStarRewardCards[i].gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(0.3f);

        AudioManager.getInstance.PlayGiftBoxInSE();

        yield return new WaitForSeconds(0.2f);

        objStarRewardOKButton.SetActive(true);
    }

    /// <summary>
    /// Shows the open box, then reveals cards 0.2 s apart, then the close button after a further
    /// 0.8 s. With two cards, close appears 0.2 + 0.4 + 0.8 = 1.4 s after the call. The defaults of
    /// 4 and 5 both show gold.
    /// </summary>
    private IEnumerator PlayOpenStarRewardPopup(int firstPrize = 4, int secondPrize = 5) {
        yield return new WaitForSeconds(0.2f);

        AudioManager.getInstance.PlayGiftBoxOpenSE();
        imageStarRewardBox.sprite = ResourceManager.getInstance.starRewardBoxOpenSprite;
        tweenScaleStarRewardBoxEffect.ResetToBeginning();
        tweenScaleStarRewardBoxEffect.PlayForward();

        for (int i = 0; i < imageStarRewardCards.Length; i++) {
            // The first card shows firstPrize and every later card shows secondPrize.
            switch (i == 0 ? firstPrize : secondPrize) {
                // Prize indexes 0 to 3 use itemIcons[3] down to itemIcons[0] raised by 20 units;
                // both gold prizes use the gold sprite centred.
                case 0:
                    imageStarRewardCardIcons[i].sprite = ResourceManager.getInstance.itemIcons[3];
                    imageStarRewardCardIcons[i].transform.localPosition = Vector2.up * 20;
                    break;
                case 1:
                    imageStarRewardCardIcons[i].sprite = ResourceManager.getInstance.itemIcons[2];
                    imageStarRewardCardIcons[i].transform.localPosition = Vector2.up * 20;
                    break;
                case 2:
                    imageStarRewardCardIcons[i].sprite = ResourceManager.getInstance.itemIcons[1];
                    imageStarRewardCardIcons[i].transform.localPosition = Vector2.up * 20;
                    break;
                case 3:
                    imageStarRewardCardIcons[i].sprite = ResourceManager.getInstance.itemIcons[0];
                    imageStarRewardCardIcons[i].transform.localPosition = Vector2.up * 20;
                    break;
                case 4:
                case 5:
                    imageStarRewardCardIcons[i].sprite = ResourceManager.getInstance.starRewardGoldSprite;
                    imageStarRewardCardIcons[i].transform.localPosition = Vector2.zero;
                    break;
                default:
                    break;
            }
            imageStarRewardCardIcons[i].SetNativeSize();
            imageStarRewardCards[i].gameObject.SetActive(true);
            tweenScaleStarRewardCards[i].ResetToBeginning();
            tweenScaleStarRewardCards[i].PlayForward();
            tweenPositionStarRewardCards[i].ResetToBeginning();
            tweenPositionStarRewardCards[i].PlayForward();

            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.8f);

        objStarRewardCloseButton.SetActive(true);
    }

    public void HideStarRewardPopup() {
        objStarRewardPopup.SetActive(false);
    }

    public void OnClickedGetStarReward() {
        ShowStarRewardPopup();
    }

    /// <summary>
    /// Hiding both buttons first stops Escape closing the popup mid-animation and stops a second
    /// tap on OK while the box opens.
    /// </summary>
    public void OnClickedOpenStarReward() {
        objStarRewardOKButton.SetActive(false);
        objStarRewardCloseButton.SetActive(false);
        UseStarReward();
    }

    public void OnClickedCloseStarReward() {
        HideStarRewardPopup();
    }

    /// <summary>
    /// Changes only the in-game label. With count 3, none opened, two calls with 1 show "5 /5"
    /// while StarRewardCount stays 3, until the next SetStarReward resets the display.
    /// </summary>
    public void ChangeStarRewardTextGame(int value = 0) {
        starRewardTextGameValue += value;

        switch (starRewardCountNum) {
            case 0:
                textstarRewardGame.text = string.Format("{0} /{1}", starRewardTextGameValue, 5);
                break;
            case 1:
                textstarRewardGame.text = string.Format("{0} /{1}", starRewardTextGameValue, 15);
                break;
            case 2:
                textstarRewardGame.text = string.Format("{0} /{1}", starRewardTextGameValue, 30);
                break;
            default:
                textstarRewardGame.text = string.Format("{0} /{1}", starRewardTextGameValue, 50);
                break;
        }
    }

    /// <summary>
    /// Shows and hides by moving the object, not deactivating it, so the objHeartUI.activeSelf test
    /// in Update is not affected by these two methods.
    /// </summary>
    public void ShowHeartUI() {
        objHeartUI.transform.localPosition = new Vector3(-175f, 490f, 0.0f);
    }

    public void HideHeartUI() {
        objHeartUI.transform.localPosition = new Vector3(-175f, 2110f, 0.0f);
    }

    /// <summary>
    /// Expects a child named "Button_Buy6" and hides it on every call. In a game it pauses the
    /// timer and shows the black frame, then refreshes the remove-ads button from the store
    /// receipt.
    /// </summary>
    public void ShowChargePopup() {
        objChargePopup.SetActive(true);
        Debug.Log(("名字" + objChargePopup));
        objChargePopup.transform.Find("Button_Buy6").gameObject.SetActive(false);

        if (isGaming) {
            GameMaster.getInstance.SetGameTimePass(false);
            UIManager.getInstance.SetActiveAllBlackFrame(true);
        }

        ShowHeartUI();
        CheckHaveRemoveAds();
    }

    public void HideChargePopup() {
        objChargePopup.SetActive(false);

        if (isGaming) {
            // The black frame and heart UI stay while any result, info or rank popup, or the item
            // popup, still needs them.
            if (!UIManager.getInstance.IsActivedClearPopup() && !UIManager.getInstance.IsActivedContinuePopup() && !UIManager.getInstance.IsActivedGameOverPopup() && !UIManager.getInstance.IsActivedRankGameClearPopup() && !MenuManager.getInstance.IsActivedInfoPopup() && !MenuManager.getInstance.IsActivedRankGamePopup() && !IsActivedItemAddPopup()) {
                UIManager.getInstance.SetActiveAllBlackFrame(false);
                HideHeartUI();
            }

            // The timer stays paused while the item popup is open; HideItemAddPopup resumes it.
            if (!objItemAddPopup.activeSelf) {
                GameMaster.getInstance.SetGameTimePass(true);
            }
        } else {
            // Out of a game, closing the charge popup turns the rank game frame back on.
            MenuManager.getInstance.SetActiveRankGameFrame(true);
        }
    }

    private void ShowOwnedProductPopup() {
        objErrorPopup.SetActive(true);
        // English gets the EN sprite and every other language gets the KR one.
        imageErrorText.sprite = (LangType == DataMaster.LanguageType.English ? ResourceManager.getInstance.ownedTextEN : ResourceManager.getInstance.ownedTextKR);
        imageErrorText.SetNativeSize();
    }

    private void ShowRestorePopup() {
        objErrorPopup.SetActive(true);
        imageErrorText.sprite = (LangType == DataMaster.LanguageType.English ? ResourceManager.getInstance.restoreTextEN : ResourceManager.getInstance.restoreTextKR);
        imageErrorText.SetNativeSize();
    }

    public void ShowErrorPopup() {
        objErrorPopup.SetActive(true);
        imageErrorText.sprite = LangType == DataMaster.LanguageType.English ? ResourceManager.getInstance.errorTextEN : ResourceManager.getInstance.errorTextKR;
        imageErrorText.SetNativeSize();
    }

    public void HideErrorPopup() {
        objErrorPopup.SetActive(false);
    }

    /// <summary>
    /// Records Gold as AdManager's request type before the step popup opens, with the coin icon.
    /// </summary>
    public void OnClickedRewardToGoldButton() {
        AdManager.getInstance.SetAdRequestType(DataMaster.AdRequestType.Gold);
        imageRewardStepIcon.sprite = ResourceManager.getInstance.RewardCoinSprite;
        imageRewardStepIcon.SetNativeSize();
        ShowRewardStepPopup();
    }

    public void OnClickedRewardToContinueButton() {
        AdManager.getInstance.SetAdRequestType(DataMaster.AdRequestType.ContinueGame);
        // The time-limit sprite is used when GameMaster reports LimitType.Time, and the turn
        // sprite for any other limit type.
        imageRewardStepIcon.sprite = GameMaster.getInstance.GetLimitType() == DataMaster.LimitType.Time ? ResourceManager.getInstance.RewardContinueTimeSprite : ResourceManager.getInstance.RewardContinueTurnSprite;
        imageRewardStepIcon.SetNativeSize();
        ShowRewardStepPopup();
    }

    public void ShowRewardStepPopup() {
        objRewardStepPopup.SetActive(true);
    }

    public void HideRewardStepPopup() {
        objRewardStepPopup.SetActive(false);
    }

    /// <summary>
    /// Remembers the item for the recharge button and shows the same price ReChargeItem charges.
    /// Only the name and text entries whose index equals (int)type stay active.
    /// </summary>
    public void ShowItemAddPopup(DataMaster.ItemType type) {
        if (isGaming) {
            UIManager.getInstance.SetActiveAllBlackFrame(true);
            GameMaster.getInstance.SetGameTimePass(false);
            ShowHeartUI();
        }

        objItemAddPopup.SetActive(true);

        tweenPositionPopupItemAdd.ResetToBeginning();
        tweenPositionPopupItemAdd.PlayForward();

        selectedItem = type;

        switch (type) {
            case DataMaster.ItemType.Hammer:
                textUseGoldCount.text = 1500.ToString();
                break;
            case DataMaster.ItemType.Rainbow:
                textUseGoldCount.text = 2100.ToString();
                break;
            case DataMaster.ItemType.Pallette:
                textUseGoldCount.text = 2700.ToString();
                break;
            case DataMaster.ItemType.Bomb:
                textUseGoldCount.text = 3000.ToString();
                break;
        }

        for (int i = 0; i < textItemName.Length; i++) {
            textItemName[i].gameObject.SetActive((int)type == i);
            textItemText[i].gameObject.SetActive((int)type == i);
        }

        // An item whose index is past itemIcons keeps the previous sprite.
        if ((int)type < ResourceManager.getInstance.itemIcons.Length) {
            imageItemIcon.sprite = ResourceManager.getInstance.itemIcons[(int)type];
        }
            
        imageItemName.SetNativeSize();
        imageItemIcon.SetNativeSize();
        imageItemText.SetNativeSize();
    }

    /// <summary>
    /// In a game this undoes ShowItemAddPopup unconditionally: the black frame goes off, the timer
    /// resumes and the heart UI hides.
    /// </summary>
    public void HideItemAddPopup() {
        if (isGaming) {
            UIManager.getInstance.SetActiveAllBlackFrame(false);
            GameMaster.getInstance.SetGameTimePass(true);
            HideHeartUI();
        }
        objItemAddPopup.SetActive(false);
    }

    public string GetTimeCountersText() {
        return textTimeCount.text;
    }

    public bool IsActivedChargePopup() {
        return objChargePopup.activeSelf;
    }

    public bool IsActivedErrorPopup() {
        return objErrorPopup.activeSelf;
    }

    public bool IsActivedRewardStepPopup() {
        return objRewardStepPopup.activeSelf;
    }

    public bool IsActivedItemAddPopup() {
        return objItemAddPopup.activeSelf;
    }

    public bool IsActivedStarRewardPopup() {
        return objStarRewardPopup.activeSelf;
    }

    /// <summary>
    /// False while the star popup animates, because both buttons are hidden then.
    /// </summary>
    public bool IsActivedStarRewardButton() {
        return objStarRewardOKButton.activeSelf || objStarRewardCloseButton.activeSelf;
    }

    public void BuyItemFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason reason) {

    }

    /// <summary>
    /// Maps product ids to gold: gold_01 to gold_05 add 1000, 5500, 12000, 39000 and 150000, and
    /// remove_ads turns ads off. Any other id is ignored.
    /// </summary>
    public void BuyItem(UnityEngine.Purchasing.Product product) {
        switch (product.definition.id) {
            case "gold_01":
                AddGold(1000);
                break;
            case "gold_02":
                AddGold(5500);
                break;
            case "gold_03":
                AddGold(12000);
                break;
            case "gold_04":
                AddGold(39000);
                break;
            case "gold_05":
                AddGold(150000);
                break;
            case "remove_ads":
                SetRemoveAds(true);
                break;
        }
    }

    /// <summary>
    /// Does nothing once ads are removed. Otherwise it finds the IAPButton, looks up its product in
    /// CodelessIAPStoreListener, and adopts the product's receipt state. A null product leaves
    /// everything as it was.
    /// </summary>
    public void CheckHaveRemoveAds(bool isRestore = false) {
        if (isRemovedAds) {
            return;
        }

        if (!iAPButtonAdRemove && objiAPButtonAdRemoveCheck) {
            iAPButtonAdRemove = objiAPButtonAdRemoveCheck.GetComponent<IAPButton>();
        }

        if (!iAPButtonAdRemove){
            return;
        }

        Product product = UnityEngine.Purchasing.CodelessIAPStoreListener.Instance.GetProduct(iAPButtonAdRemove.productId);

        if (product != null) {
            // The restore popup appears only for an explicit restore that finds a receipt; a plain
            // refresh with a receipt removes ads silently.
            if (isRestore && product.hasReceipt && !isRemovedAds) {
                ShowRestorePopup();
            }

            SetRemoveAds(product.hasReceipt);
        }
    }

    public void OnClickedRemoveAdsButton() {
        // Reacts only when ads are already removed, by showing the owned-product popup.
        if (isRemovedAds) {
            ShowOwnedProductPopup();
        }
    }

    public void OnClickedRestoreBuyButton() {
        // Runs the receipt check in restore mode, so a found receipt shows the restore popup.
        if (!isRemovedAds) {
            CheckHaveRemoveAds(true);
        }
    }

    /// <summary>
    /// Saving and HideAllAds happen only on a change from false to true. A later false call clears
    /// the field but not the saved 1.
    /// </summary>
    private void SetRemoveAds(bool isOn) {
        if (!isRemovedAds && isOn) {
            SecurityPlayerPrefs.SetInt("RemoveAds", 1);
            SecurityPlayerPrefs.Save();
            AdManager.getInstance.HideAllAds();
        }

        isRemovedAds = isOn;
        // y -405 when ads are on and 1800 once they are removed.
        objiAPButtonAdRemove.transform.localPosition = Vector2.up * (!isOn ? -405.0f : 1800.0f);
        AdManager.getInstance.SetRemoveAds(isOn);
    }

    /// <summary>
    /// Closes the language subpopup and hides six buttons by child name on every open. A missing
    /// child makes Find return null and the call throw.
    /// </summary>
    public void ShowOptionPopup() {
        objOptionPopup.SetActive(true);
        objOptionLangPopup.SetActive(false);
        objOptionPopup.transform.Find("Button_Rank").gameObject.SetActive(false);
        objOptionPopup.transform.Find("Button_Achievement").gameObject.SetActive(false);
        objOptionPopup.transform.Find("Button_Save").gameObject.SetActive(false);
        objOptionPopup.transform.Find("Button_Load").gameObject.SetActive(false);
        objOptionPopup.transform.Find("Button_Mail").gameObject.SetActive(false);
        objOptionPopup.transform.Find("Button_Login").gameObject.SetActive(false);
        Debug.Log(("名字"+objOptionPopup.name));
    }

    public void HideOptionPopup() {
        objOptionPopup.SetActive(false);
        objOptionLangPopup.SetActive(false);
    }

    public void ShowOptionLangPopup() {
        objOptionLangPopup.SetActive(true);
    }

    public void OnClickedGoRankGame() {
        // Only outside a game. Closing the charge popup first also turns the rank game frame back
        // on, before the rank select popup opens.
        if (!isGaming) {
            HideChargePopup();
            MenuManager.getInstance.OnClickedOpenRankGameSelectPopup();
        }
    }

    public void HideOptionLangPopup() {
        objOptionLangPopup.SetActive(false);
    }

    /// <summary>
    /// Always closes the MenuManager popup. In a game it then steps the stage back one with
    /// SetPrevStageInit, ends the stage and turns the black frame on.
    /// </summary>
    public void OnClickedCloseReadyInfoButton() {
        MenuManager.getInstance.OnClickClosePopupButton();
        if (isGaming) {
            SetPrevStageInit();
            MenuManager.getInstance.OnClickStageEndButton();
            UIManager.getInstance.SetActiveAllBlackFrame(true);
        }
    }

    /// <summary>
    /// In a game it closes the popup and starts the next stage through GameMaster; otherwise
    /// MenuManager starts the stage.
    /// </summary>
    public void OnClickStageStartButton() {
        if (isGaming) {
            MenuManager.getInstance.OnClickClosePopupButton();
            GameMaster.getInstance.StartNextStage();
        } else {
            MenuManager.getInstance.StageStart();
        }
    }

    public void SetNextStageInit() {
        // Stage 98 does not advance its step here; its step picks the next stage in the switch
        // below.
        if (stageNum < 98) {
            stepNum++;
        }

        int maxLoop = 0;

        // maxLoop is the step count of the stage. Stages above 50 other than 98 get 0, so their
        // step only counts up, and stage 98 also leaves maxLoop at 0, skipping the overflow check.
        switch (stageNum) {
            case 1:
                maxLoop = 4;
                break;
            case 2:
            case 3:
            case 8:
            case 18:
            case 30:
                maxLoop = 8;
                break;
            case 4:
                maxLoop = 7;
                break;
            case 5:
            case 6:
            case 9:
            case 16:
                maxLoop = 11;
                break;
            case 7:
            case 10:
            case 11:
            case 13:
            case 14:
            case 15:
            case 17:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 27:
            case 28:
            case 29:
            case 31:
            case 32:
            case 33:
            case 34:
            case 35:
            case 36:
            case 37:
            case 39:
            case 40:
            case 41:
            case 42:
            case 43:
            case 44:
            case 45:
            case 46:
            case 47:
            case 48:
            case 49:
            case 50:
                maxLoop = 10;
                break;
            case 12:
                maxLoop = 14;
                break;
            case 26:
            case 38:
                maxLoop = 9;
                break;
            case 98:
                // Stage 98 step n leads to stage n + 2 step 1; stage 98 step 2, for example, goes
                // to stage 4 step 1. A step outside 1 to 4 leaves the position unchanged.
                switch (stepNum) {
                    case 1:
                        stageNum = 3;
                        stepNum = 1;
                        break;
                    case 2:
                        stageNum = 4;
                        stepNum = 1;
                        break;
                    case 3:
                        stageNum = 5;
                        stepNum = 1;
                        break;
                    case 4:
                        stageNum = 6;
                        stepNum = 1;
                        break;
                    default:
                        break;
                }
                break;
        }

        // Stage 2 step 8 becomes step 9 > 8, which leads to stage 98 step 1. Stage 1 step 4
        // becomes step 5 > 4, which leads to stage 2 step 1.
        if (maxLoop > 0 && stepNum > maxLoop) {
            switch (stageNum) {
                case 2:
                    stageNum = 98;
                    stepNum = 1;
                    break;
                case 3:
                    stageNum = 98;
                    stepNum = 2;
                    break;
                case 4:
                    stageNum = 98;
                    stepNum = 3;
                    break;
                case 5:
                    stageNum = 98;
                    stepNum = 4;
                    break;
                default:
                    stageNum++;
                    stepNum = 1;
                    break;
            }
        }

        // Unlocks follow the new position immediately.
        PlayerInfoManager.getInstance.SetItemUnlock(stageNum, stepNum);
    }

    /// <summary>
    /// Mirror of SetNextStageInit that steps back. Stepping back from step 1 of stage 3, 4, 5 or 6
    /// goes to stage 98 with step 1 to 4, from stage 98 step 1 to 4 to the last step of stage 2,
    /// 3, 4 or 5, and from other stages to the last step of the previous stage.
    /// </summary>
    public void SetPrevStageInit() {
        // Stage 98 is not decremented; its current step picks the target stage in the switch
        // below.
        if (stageNum < 98) {
            stepNum--;
        }

        int maxLoop = 0;

        // Stepping back past step 1 takes the step count of the stage before, whose last step
        // comes next.
        switch (stepNum < 1 ? stageNum - 1 : stageNum) {
            case 1:
                maxLoop = 4;
                break;
            case 2:
            case 3:
            case 8:
            case 18:
            case 30:
                maxLoop = 8;
                break;
            case 4:
                maxLoop = 7;
                break;
            case 5:
            case 6:
            case 9:
            case 16:
                maxLoop = 11;
                break;
            case 7:
            case 10:
            case 11:
            case 13:
            case 14:
            case 15:
            case 17:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 27:
            case 28:
            case 29:
            case 31:
            case 32:
            case 33:
            case 34:
            case 35:
            case 36:
            case 37:
            case 39:
            case 40:
            case 41:
            case 42:
            case 43:
            case 44:
            case 45:
            case 46:
            case 47:
            case 48:
            case 49:
            case 50:
                maxLoop = 10;
                break;
            case 12:
                maxLoop = 14;
                break;
            case 26:
            case 38:
                maxLoop = 9;
                break;
            case 98:
                // For example, stage 98 step 2 leads back to stage 3 step 8, the last step of
                // stage 3.
                switch (stepNum) {
                    case 1:
                        stageNum = 2;
                        stepNum = 8;
                        break;
                    case 2:
                        stageNum = 3;
                        stepNum = 8;
                        break;
                    case 3:
                        stageNum = 4;
                        stepNum = 7;
                        break;
                    case 4:
                        stageNum = 5;
                        stepNum = 11;
                        break;
                    default:
                        break;
                }
                break;
        }

        // Stage 7 step 1 becomes step 0, takes maxLoop 11 from stage 6 and ends at stage 6 step
        // 11. Stage 1 step 1 becomes step 0 with no stage 0 case, so maxLoop is 0 and the position
        // stays stage 1 step 0.
        if (maxLoop > 0 && stepNum < 1) {
            switch (stageNum) {
                case 3:
                    stageNum = 98;
                    stepNum = 1;
                    break;
                case 4:
                    stageNum = 98;
                    stepNum = 2;
                    break;
                case 5:
                    stageNum = 98;
                    stepNum = 3;
                    break;
                case 6:
                    stageNum = 98;
                    stepNum = 4;
                    break;
                default:
                    stageNum--;
                    stepNum = maxLoop;
                    break;
            }
        }

        PlayerInfoManager.getInstance.SetItemUnlock(stageNum, stepNum);
    }

    /// <summary>
    /// Item1 unlocks after stage 1. Item2 unlocks from stage 2 step 7, item3 from stage 4 step 3 or
    /// stage 98 step 3, and item4 from stage 5 step 4 or stage 98 step 4. At stage 98 step 3, items
    /// 1 to 3 are unlocked and item4 is not.
    /// </summary>
    public void SetItemUnlock(int lastStage = 1, int lastStep = 1) {
        item1Unlock = lastStage > 1;
        item2Unlock = lastStage > 2 || (lastStage == 2 && lastStep >= 7);

        // && binds tighter than ||, so stage 98 counts for item3 and item4 only through its own
        // step tests, while any stage above 1 or 2 counts for item1 and item2.
        item3Unlock = lastStage > 4 && lastStage < 98 || (lastStage == 4 && lastStep >= 3) || (lastStage == 98 && lastStep >= 3);
        item4Unlock = lastStage > 5 && lastStage < 98 || (lastStage == 5 && lastStep >= 4) || (lastStage == 98 && lastStep >= 4);
    }

    public Image GetImageRewardStepIcon {
        get {
            return imageRewardStepIcon;
        }
    }

    /// <summary>
    /// int.Parse throws FormatException for text that is not a whole number and OverflowException
    /// for one outside the int range; valid text goes through AddGold.
    /// </summary>
    public void AddGoldS(string count) {
        AddGold(int.Parse(count));
    }
}
