/*
 * Holds, in one scene component, the sprite and effect references other scripts read through the
 * static getInstance accessor; apart from three public boolean flags, nothing here changes at
 * runtime. Values come from the inspector, and the array sizes in the initializers are only
 * defaults that serialized scene data replaces. Several arrays are indexed elsewhere by enum
 * integer values, so their order and length in the inspector matter.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    static ResourceManager instance;
    public static ResourceManager getInstance
    {
        get
        {
            // The first access searches the scene with FindObjectOfType and caches the result;
            // Unity's overloaded equality also treats a destroyed component as null, so a later
            // access searches again. With no ResourceManager in the scene this returns null, and
            // member access through it throws NullReferenceException.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(ResourceManager)) as ResourceManager;
            }
            return instance;
        }
    }
    [SerializeField]
    public Sprite[] bombSprites = new Sprite[3];
    [SerializeField]
    public Sprite bombGlowSprite = null;
    [SerializeField]
    public Sprite[] rockSprites = new Sprite[3];
    [SerializeField]
    public Sprite ballLinkSprite = null;
    [SerializeField]
    public Sprite[] ballUFOSprites = new Sprite[3];
    [SerializeField]
    public Sprite[] ballUFOFrontSprites = new Sprite[3];
    [SerializeField]
    public Sprite ballUFOGlowSprite = null;
    /// <summary>
    /// ReleaseEffect shows this for the UFO ball type.
    /// </summary>
    [SerializeField]
    public Sprite ballUFOCompSprite = null;
    [SerializeField]
    public Sprite ballCoverA = null;
    [SerializeField]
    public Sprite ballCoverB = null;
    /// <summary>
    /// Fallback for a Drop ball when ReleaseEffect is given no sprite of its own.
    /// </summary>
    [SerializeField]
    public Sprite seedBallSprite = null;
    [SerializeField]
    public Sprite seedGroundSprite = null;
    /// <summary>
    /// Shown by ReleaseEffect for a bomb whose type is BombType.End, meaning no specific bomb type.
    /// </summary>
    [SerializeField]
    public Sprite itemBombSprite = null;
    [SerializeField]
    public Sprite[] flowerBallSprites = new Sprite[9];
    [SerializeField]
    public Sprite[] flowerGroundSprites = new Sprite[3];
    [SerializeField]
    public Sprite[] fruitsBallSprites = new Sprite[12];
    [SerializeField]
    public Sprite[] fruitsGroundSprites = new Sprite[4];
    [SerializeField]
    public Sprite[] groundSprites = new Sprite[4];
    [SerializeField]
    public Sprite[] ballSprites = new Sprite[5];
    [SerializeField]
    public Sprite[] ballFrontSprites = new Sprite[5];
    [SerializeField]
    public Sprite[] ballGlowSprites = new Sprite[5];
    /// <summary>
    /// Indexed without a bounds check by the integer value of the Yellow, Green, Red, Puple and
    /// Blue ball types, so entry order must follow those enum values.
    /// </summary>
    [SerializeField]
    public Sprite[] ballReleaseSprites = new Sprite[5];
    [SerializeField]
    public Sprite[] bombIconSprites = new Sprite[3];
    [SerializeField]
    public Sprite[] bossShieldSprites = new Sprite[3];
    [SerializeField]
    public Sprite[] chainEffectSprites = new Sprite[3];

    [SerializeField]
    public Sprite bossSprite = null;
    [SerializeField]
    public Sprite bossFrontSprite = null;
    [SerializeField]
    public Sprite bossGlowSprite = null;
    [SerializeField]
    public Sprite bossHitSprite = null;
    [SerializeField]
    public Sprite[] heartCountSprites = new Sprite[3];

    [SerializeField]
    public Sprite bgmOnSprite = null;
    [SerializeField]
    public Sprite bgmOffSprite = null;
    [SerializeField]
    public Sprite SEOnSprite = null;
    [SerializeField]
    public Sprite SEOffSprite = null;

    [SerializeField]
    public Sprite LoginSprite = null;
    [SerializeField]
    public Sprite LogoutSprite = null;
    [SerializeField]
    public Sprite[] tutotialImage = new Sprite[3];
    [SerializeField]
    public Sprite[] tutotialSmallImage = new Sprite[5];
    [SerializeField]
    public Sprite normalModeBG = null;
    [SerializeField]
    public Sprite seedModeBG = null;
    [SerializeField]
    public Sprite flowerModeBG = null;
    [SerializeField]
    public Sprite fruitsModeBG = null;

    [SerializeField]
    public Sprite[] countSprites = new Sprite[10];
    [SerializeField]
    public Sprite[] comboCountSprites = new Sprite[10];
    [SerializeField]
    public Sprite[] clearTypeTimeSprites = new Sprite[11];
    [SerializeField]
    public Sprite[] clearTypeTurnSprites = new Sprite[11];

    [SerializeField]
    public Sprite starRewardBoxCloseSprite = null;
    [SerializeField]
    public Sprite starRewardBoxOpenSprite = null;
    /// <summary>
    /// ReleaseEffect shows this for the Over ball type.
    /// </summary>
    [SerializeField]
    public Sprite overIconSprite = null;
    [SerializeField]
    public Sprite ufoStartMark = null;
    [SerializeField]
    public Sprite ufoCompMark = null;
    [SerializeField]
    public Sprite ufoHitMark = null;

    [SerializeField]
    public Sprite buttonSpriteBlue = null;
    [SerializeField]
    public Sprite buttonSpriteYellow = null;
    [SerializeField]
    public Sprite buttonJumpSpriteYellow = null;
    [SerializeField]
    public Sprite buttonJumpSpriteOrange = null;
    [SerializeField]
    public Sprite handClickSmallSprite = null;
    [SerializeField]
    public Sprite handClickBigSprite = null;
    [SerializeField]
    public Sprite coinIconSprite = null;

    [SerializeField]
    public Sprite[] itemNames = new Sprite[4];
    [SerializeField]
    public Sprite[] itemIcons = new Sprite[4];
    [SerializeField]
    public Sprite[] itemTexts = new Sprite[4];
    [SerializeField]
    public Sprite[] itemEffectTexts = new Sprite[4];
    /// <summary>
    /// Frame 0 sets the coin effect's size, and PlayCoinAnim cycles indices 0 to 6 with no bounds
    /// check, so seven entries are required.
    /// </summary>
    [SerializeField]
    public Sprite[] getCoinSprites = new Sprite[7];
    [SerializeField]
    public Sprite[] overGoalSprite = new Sprite[12];
    /// <summary>
    /// Same indexing as ballReleaseSprites; it is used in place of that array when the release
    /// comes from a UFO hit.
    /// </summary>
    [SerializeField]
    public Sprite[] ufoHitBallSprites = new Sprite[5];
    [SerializeField]
    public Sprite[] feverCountDownSprites = new Sprite[5];
    [SerializeField]
    public Sprite[] iconBombBornSprite = new Sprite[3];
    [SerializeField]
    public Sprite[] slotStageStarSprites = new Sprite[3];

    [SerializeField]
    public Sprite slotStageOpenSprite = null;
    [SerializeField]
    public Sprite slotStageSpecialOpenSprite = null;
    [SerializeField]
    public Sprite slotStageSpecialClearSprite = null;
    [SerializeField]
    public Sprite RewardCoinSprite = null;
    [SerializeField]
    public Sprite RewardContinueTimeSprite = null;
    [SerializeField]
    public Sprite RewardContinueTurnSprite = null;
    [SerializeField]
    public Sprite starRewardGoldSprite = null;


    //새로 추가된 텍스트 이미지
    //EN
    [SerializeField]
    public Sprite dailyTextEN = null;
    [SerializeField]
    public Sprite laterTextEN = null;
    [SerializeField]
    public Sprite levelFailTextEN = null;
    [SerializeField]
    public Sprite missionOutTextEN = null;
    [SerializeField]
    public Sprite challengeTextEN = null;
    [SerializeField]
    public Sprite newRankModeOpenTextEN = null;
    [SerializeField]
    public Sprite newRankModeTextEN = null;
    [SerializeField]
    public Sprite newStarTextEN = null;
    [SerializeField]
    public Sprite noLinkPokkiTextEN = null;
    [SerializeField]
    public Sprite QuitGameTextEN = null;
    [SerializeField]
    public Sprite rateTextEN = null;
    [SerializeField]
    public Sprite reviewTextEN = null;
    [SerializeField]
    public Sprite optionLangEN = null;
    //팝업 텍스트
    [SerializeField]
    public Sprite loadQuestionEN = null;
    [SerializeField]
    public Sprite loadSuccessEN = null;
    [SerializeField]
    public Sprite saveSuccessEN = null;
    [SerializeField]
    public Sprite errorTextEN = null;
    //인앱결제
    [SerializeField]
    public Sprite removeAdsTextEN = null;
    [SerializeField]
    public Sprite ownedTextEN = null;
    [SerializeField]
    public Sprite restoreTextEN = null;
    //KR
    [SerializeField]
    public Sprite dailyTextKR = null;
    [SerializeField]
    public Sprite laterTextKR = null;
    [SerializeField]
    public Sprite levelFailTextKR = null;
    [SerializeField]
    public Sprite missionOutTextKR = null;
    [SerializeField]
    public Sprite challengeTextKR = null;
    [SerializeField]
    public Sprite newRankModeOpenTextKR = null;
    [SerializeField]
    public Sprite newRankModeTextKR = null;
    [SerializeField]
    public Sprite newStarTextKR = null;
    [SerializeField]
    public Sprite noLinkPokkiTextKR = null;
    [SerializeField]
    public Sprite QuitGameTextKR = null;
    [SerializeField]
    public Sprite rateTextKR = null;
    [SerializeField]
    public Sprite reviewTextKR = null;
    [SerializeField]
    public Sprite optionLangKR = null;

    [SerializeField]
    public Sprite errorTextKR = null;

    //인앱결제
    [SerializeField]
    public Sprite removeAdsTextKR = null;
    [SerializeField]
    public Sprite ownedTextKR = null;
    [SerializeField]
    public Sprite restoreTextKR = null;

    //폭탄 이펙트
    [SerializeField]
    public GameObject bombSMiniEffect = null;
    [SerializeField]
    public GameObject bombMMiniEffect = null;
    [SerializeField]
    public GameObject bombLMiniEffect = null;
    [SerializeField]
    public GameObject bombLEffect = null;

    /// <summary>
    /// Public mutable flags on the shared instance; any script that reaches it through getInstance
    /// can set or read them.
    /// </summary>
    public bool effect_fever_coin1_on = false;
    public bool effect_fever_coin2_on = false;
    public bool effect_fever_coin3_on = false;

    void Start()
    {

    }

}
