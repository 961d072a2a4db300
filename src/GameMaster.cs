using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public partial class GameMaster : MonoBehaviour
{
    private static GameMaster instance;
    
    [SerializeField]
    private GameObjectPool ballPool;
    [SerializeField]
    private GameObjectPool sparkPool;
    [SerializeField]
    private GameObjectPool sparkCoinPool;
    [SerializeField]
    private GameObjectPool bombSPool;
    [SerializeField]
    private GameObjectPool bombMPool;
    [SerializeField]
    private GameObjectPool bombLPool;
    [SerializeField]
    private GameObjectPool rockHitEffectPool;
    
    [SerializeField]
    private GameObject objectsParent;
    [SerializeField]
    private GameObject bombSAreaPrefab;
    [SerializeField]
    private GameObject bombMAreaPrefab;
    [SerializeField]
    private GameObject bombLAreaPrefab;
    [SerializeField]
    private GameObject objPhysicFrames;
    [SerializeField]
    private GameObject objShuffleGauge;
    [SerializeField]
    private GameObject objWall;
    [SerializeField]
    private GameObject objFlower;
    [SerializeField]
    private GameObject objMissionClearEffect;
    [SerializeField]
    private GameObject objTouchBlockInvisibleFrame;
    [SerializeField]
    private GameObject objTouchBlockBlackFrame;
    [SerializeField]
    private GameObject objTutoboxButton;
    [SerializeField]
    private GameObject objTutoFrameButton;
    [SerializeField]
    private GameObject objImageBossHp;
    [SerializeField]
    private GameObject[] objImageUFOHps = new GameObject[5];
    [SerializeField]
    private GameObject objAllClearBlock;
    [SerializeField]
    private GameObject objAllClearBlockTop;
    [SerializeField]
    private GameObject objMissionStepTutoArrow;

    //Effect
    [SerializeField]
    private GameObject[] objBombEffect = new GameObject[(int)DataMaster.BombType.End];

    [SerializeField]
    private SpriteRenderer spriteBossHPTen;
    [SerializeField]
    private SpriteRenderer spriteBossHPOne;
    [SerializeField]
    private SpriteRenderer spriteBG;
    [SerializeField]
    private SpriteRenderer spriteGround;
    [SerializeField]
    private SpriteRenderer[] spriteUFOHPTens = new SpriteRenderer[5];
    [SerializeField]
    private SpriteRenderer[] spriteUFOHPOnes = new SpriteRenderer[5];

    //Ball
    private DataMaster.BombType selectBomb;
    private List<Ball> ballList = new List<Ball>();
    private List<Ball> checkList = new List<Ball>();
    private List<Ball> recommandList = new List<Ball>();
    private List<Ball> recommandListTemp = new List<Ball>();
    private List<Ball> rockList = new List<Ball>();
    private List<Ball> rockCheckList = new List<Ball>();
    private List<GameObject> wallList = new List<GameObject>();
    private List<GameObject> seedList = new List<GameObject>();
    private List<Ball> seedBallList = new List<Ball>();
    private List<Ball> seedCheckList = new List<Ball>();
    private List<Ball> seedDropList = new List<Ball>();

    private Stack<Ball> deadList = new Stack<Ball>();
    private Stack<Ball> bombList = new Stack<Ball>();

    private Stack<GameObject> destroyEffectList = new Stack<GameObject>();
    private Stack<GameObject> bombSEffectList = new Stack<GameObject>();
    private Stack<GameObject> bombMEffectList = new Stack<GameObject>();
    private Stack<GameObject> bombLEffectList = new Stack<GameObject>();
    private Stack<GameObject> rockHitEffectList = new Stack<GameObject>();

    private bool isTouched = false;
    private bool isPlayable = false;
    private bool isStageClear = false;
    private bool isBombPlaying = false;
    private bool isDestroyPlaying = false;
    private bool isWarning = false;
    private bool isClearStarGoal = false;
    private bool isClearSpecialGoal = false;
    private bool isClearScoreGoal = false;
    private bool isClearBossGoal = false;
    private bool isClearRockGoal = false;
    private bool isClearJellyGoal = false;
    private bool isClearDropGoal = false;
    private bool isClearUFOGoal = false;
    private bool isClearOverGoal = false;
    private bool isClearComboGoal = false;
    private bool isClearAllStarGoal = false;
    private bool isTargetBoss = false;
    private bool isTargetUFO = false;
    private bool isFeverTime = false;
    private bool isTuturialMission = false;
    private bool isEnableRebornBall = false;
    private bool isGameMode = false;
    private bool isWaitGameOver = false;
    private bool isWaitTurnDelay = false;
    private bool isUseItemMode = false;
    private bool isEnableFreeForce = false;
    private bool isOpenNextStage = false;
    private bool isComboMode = false;

    [SerializeField]
    private bool isDebugMode = false;

    private bool isNewStageClear = false;

    private int[] ballTypePerList = new int[(int)DataMaster.BallType.End];
    private int[] ballTypeNumList = new int[(int)DataMaster.BallType.End];
    private int[] bombGoalCounts = new int[(int)DataMaster.BombType.End];
    private int[] bombGoalCountsMax = new int[(int)DataMaster.BombType.End];
    private int[] starGoalCounts = new int[(int)DataMaster.BallType.End];
    private int[] starGoalCountsMax = new int[(int)DataMaster.BallType.End];
    private int[] ufoGoalCounts = new int[(int)DataMaster.BallType.End];
    private int[] clearStarGoalCounts = new int[(int)DataMaster.BallType.End];
    private int bossHp = 0;
    private int leftBoss = 0;
    private int ufoHpMax = 0;
    private int leftUFOMax = 0;
    private int ufoCountAll = 0;
    private int leftUFO = 0;
    private int overCountLine = 0;
    private int leftOverMax = 0;
    private int leftOver = 0;
    private int autoFindTime = 0;
    private int leftTurn = 0;
    private int leftTurnMax = 0;
    private int leftTime = 0;
    private int leftTimeMax = 0;
    private int ballCreateCount = 0;
    private int ballTypePerSum = 0;
    private int retryCount = 0;
    private int shuffleCount = 0;
    private int tutorialStep = 0;
    private int rockGoalCount = 0;
    private int rockGoalCountMax = 0;
    private int jellyGoalCount = 0;
    private int jellyGoalCountMax = 0;
    private int dropGoalCount = 0;
    private int dropGoalCountAll = 0;
    private int dropGoalCountMax = 0;
    private int comboGoalCountMax = 0;
    private int rescueStarCount = 0;
    private int findMatchDelay = 0;
    private int seCount = 0;
    private int getCoin = 0;
    private int feverCount = 0;
    private int comboCount = 0;
    private int comboCountTemp = 0;
    private int comboTimeCounter = 0;
    private int comboTimeMax = 0;
    private int failCount = 0;
    private int seedTypeNum = 0;
    private int scoreGoal = 0;
    private int scoreMax = 0;
    private int matchSuccessCount = 0;
    private int missionStep = 0;
    private int missionStepMax = 0;
    private int itemTutorialStep = 0;

    private float shuffleGaugeValue = 0f;

    private Vector2 clickPos;
    private Vector2 createPos;

    private RaycastHit2D hit;
    private DataMaster.BallType lastBallType;
    private DataMaster.RankGameType rankGameType = DataMaster.RankGameType.End;
    private DataMaster.LimitType limitType;
    private DataMaster.ItemType itemType;

    private Ball touchBall;
    private Ball lastCheckBall;
    private Ball bossBall;

    private System.Random rand = new System.Random();
    private HashSet<DataMaster.GoalType> goalTypes;

    [SerializeField]
    private Animator aniHitBoss;
    [SerializeField]
    private Animator aniPokkiTime;
    [SerializeField]
    private Animator aniStarBombEffect;
    [SerializeField]
    private Animator aniMoonBombEffect;
    [SerializeField]
    private Animator aniSunBombEffect;
    [SerializeField]
    private Animator aniBombDestroy;
    [SerializeField]
    private Animator aniHitBossBomb;

    public static GameMaster getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GameMaster)) as GameMaster;
            }
            return instance;
        }
    }

    public bool IsGameMode
    {
        get
        {
            return isGameMode;
        }
    }

    public bool IsNewStageClear
    {
        get
        {
            return isNewStageClear;
        }
    }

    private void OnApplicationPause(bool pauseState)
    {
        if (isPlayable && isGameMode)
        {
            if (pauseState)
            {
                OnClickedPauseButton();
                objTouchBlockInvisibleFrame.SetActive(false);
                objTouchBlockBlackFrame.SetActive(false);
            }
        }
    }

    private void FixedUpdate()
    {
        if (isPlayable && !isWaitGameOver && !isWaitTurnDelay)
        {
            CheckTouchInput();
        }
    }

    private void SetBallTypePercent()
    {
        int[] starPerList = DBManager.getInstance.GetStarPerList(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);

        for (int i = 0; i < starPerList.Length; i++)
        {
            if (starPerList[i] > 200)
            {
                float per = 1;

                if (failCount >= 3)
                {
                    per = 1.15f;
                }

                if (PlayerInfoManager.getInstance.StageNum > 30)
                {
                    if (failCount >= 7)
                    {
                        per *= 1.15f;
                    }
                }
                else if (PlayerInfoManager.getInstance.StageNum >= 16 && PlayerInfoManager.getInstance.StageNum <= 30)
                {
                    if (failCount >= 5)
                    {
                        per *= 1.15f;
                    }
                }
                else if (PlayerInfoManager.getInstance.StageNum < 16)
                {
                    per *= 1.15f;
                }

                starPerList[i] = Convert.ToInt32(200 * per);
            }

            ballTypeNumList[i] = Convert.ToInt32(starPerList[i] * 45 * 0.001f);
            ballTypePerSum += starPerList[i];

            if (ballTypePerList.Length > i)
            {
                ballTypePerList[i] = ballTypePerSum;
            }
        }
    }

    private void SaveGameData()
    {
        //GameProgress 를 사용한 클리어 저장

        int before = PlayerPrefs.GetInt(string.Format("Stage_{0}_Star", PlayerInfoManager.getInstance.GetStageKey()), 0);
        int after = PlayerInfoManager.getInstance.GetStarNum(scoreMax);

        if (PlayerInfoManager.getInstance.StageNum < 98)
        {
            for (int i = 0; i < after; i++)
            {
                if (i >= before)
                {
                    switch (i)
                    {
                        case 0:
                            GetCoin(2);
                            break;
                        case 1:
                            GetCoin(3);
                            break;
                        case 2:
                            GetCoin(5);
                            break;
                    }
                }
            }
        }
        else
        {
            after = 3;
        }
        
        if (before < after)
        {
            PlayerPrefs.SetInt(string.Format("Stage_{0}_Star", PlayerInfoManager.getInstance.GetStageKey()), after);
            PlayerPrefs.Save();

            GameProgress.getInstance.InputData(PlayerInfoManager.getInstance.GetStageKey(), after);
            PlayerInfoManager.getInstance.AddStarReward(after - before);
        }
        #if UNITY_ANDROID || UNITY_EDITOR || UNITY_IOS
        string title = string.Format("{0}CH{1}CR"
                                    , PlayerInfoManager.getInstance.StageNum
                                    , PlayerInfoManager.getInstance.StepNum);

        AnalyticsManager.getInstance.googleAnalytics.LogEvent(title, title, title, 1);
        AnalyticsManager.getInstance.googleAnalytics.LogScreen(title);
        #endif
      
        failCount = 0;
        PlayerPrefs.SetInt("FailCount", failCount);

        PlayerPrefs.Save();
    }

    private void SetGameLimitType()
    {
        limitType = DBManager.getInstance.GetLimitType(PlayerInfoManager.getInstance.StageNum
            , PlayerInfoManager.getInstance.StepNum
            , missionStep);

        UIManager.getInstance.SetGameLimitUI(limitType);

        if (limitType == DataMaster.LimitType.Turn)
        {
            objShuffleGauge.SetActive(true);
        }
        else
        {
            objShuffleGauge.SetActive(false);
        }
    }

    private void SetBackground()
    {
        switch(DBManager.getInstance.GetDropType(PlayerInfoManager.getInstance.StageNum
                                                 , PlayerInfoManager.getInstance.StepNum
                                                 , missionStep))
        {
            case 'A':
                spriteBG.sprite = ResourceManager.getInstance.seedModeBG;
                spriteGround.sprite = ResourceManager.getInstance.groundSprites[1];
                seedTypeNum = 0;
                break;
            case 'B':
                spriteBG.sprite = ResourceManager.getInstance.flowerModeBG;
                spriteGround.sprite = ResourceManager.getInstance.groundSprites[2];
                seedTypeNum = 1;
                break;
            case 'C':
                spriteBG.sprite = ResourceManager.getInstance.fruitsModeBG;
                spriteGround.sprite = ResourceManager.getInstance.groundSprites[3];
                seedTypeNum = 2;
                break;
            default:
                spriteBG.sprite = ResourceManager.getInstance.normalModeBG;
                spriteGround.sprite = ResourceManager.getInstance.groundSprites[1];
                seedTypeNum = 0;
                break;
        }
    }

    private void SetGameGoalTypeMode()
    {
        goalTypes = DBManager.getInstance.GetGoalType(PlayerInfoManager.getInstance.StageNum 
                                                    , PlayerInfoManager.getInstance.StepNum 
                                                    , missionStep);

        UIManager.getInstance.SetGameGoalUI(goalTypes);
        UIManager.getInstance.SetRankGameGoalUI(rankGameType);
    }

    private bool IsEndAllClearMission()
    {
        if (recommandList.Count >= matchSuccessCount)
        {
            return false;
        }

        bool isExistBomb = false;
        bool isExistLink = false;
        bool isExistMatch = false;

        int[] ballTypeCounts = new int[(int)DataMaster.BallType.End];
        int ballIndex = 0;
        int totalBallCount = 0;

        for (int i = 0; i < ballList.Count; i++)
        {
            if (!isExistBomb && ballList[i].BallType == DataMaster.BallType.Bomb)
            {
                isExistBomb = true;
            }
            else if (!isExistLink && ballList[i].BallType == DataMaster.BallType.Link)
            {
                isExistLink = true;
            }

            ballIndex = (int)ballList[i].BallType;

            if ((int)DataMaster.BallType.End > ballIndex && ballTypeCounts.Length > ballIndex)
            {
                ballTypeCounts[ballIndex]++;
                totalBallCount++;
            }
        }

        for (int i = 0; i < ballTypeCounts.Length; i++)
        {
            if (!isExistMatch)
            {
                if (ballTypeCounts[i] >= 3 && clearStarGoalCounts[i] > 0)
                {
                    isExistMatch = true;
                    break;
                }
                else if (ballTypeCounts[i] >= 6 && clearStarGoalCounts[i] <= 0)
                {
                    isExistMatch = true;
                    break;
                }
            }
        }
        
        return !(isExistBomb || isExistMatch || (isExistLink && totalBallCount >= 2)); 
    }

    private void ShowWarningEffect()
    {
        isWarning = true;

        if (leftTime == 5 || leftTurn == 5)
        {
            UIManager.getInstance.ShowWarning(limitType);
        }

        if (limitType == DataMaster.LimitType.Turn)
        {
            UIManager.getInstance.ShowTimeWarnCharEffect();
        }
        AudioManager.getInstance.PlayWarningSE();
    }

    private void HideWarningEffect()
    {
        isWarning = false;
        UIManager.getInstance.HideWarning();
        AudioManager.getInstance.StopWarningSE();
    }

    IEnumerator DebugCounter()
    {
        while(true)
        {
            for (int i = 0; i < ballList.Count; i++)
            {
                if (!ballList[i].IsGlowEffect && ballList[i].BallType <= DataMaster.BallType.Star)
                {
                    ballList[i].ShowGlowEffect();
                }
            }
            yield return new WaitForSeconds(3f);
        }
    }

    private void CreateNormalBalls(int ballCount = 0)
    {
        for (int i = 0; i < ballCount; i++)
        {
            CreateTypeBall(GetRandomBallType(false));
        }
    }

    private void CreateRockBall(int hp)
    {
        GameObject obj = ballPool.Pop();

        if (!obj)
        {
            return;
        }

        Ball ball = obj.GetComponent<Ball>();

        if (ball)
        {
            SetBallCreatePos(ball);

            ball.InitRock(hp);

            rockList.Add(ball);
            ballList.Add(ball);
        }
    }

    private Ball CreateUFOBall(int typeIndex)
    {
        GameObject obj = ballPool.Pop();

        if (!obj)
        {
            return null;
        }

        Ball ball = obj.GetComponent<Ball>();

        if (ball)
        {
            int targetHpIndex = 0;

            for (int i = 0; i < objImageUFOHps.Length; i++)
            {
                if (!objImageUFOHps[i].activeSelf)
                {
                    targetHpIndex = i;
                    break;
                }
            }

            ball.InitUFO(typeIndex, ufoHpMax, targetHpIndex);
            ball.transform.localPosition = new Vector2(-1.5f + (targetHpIndex % 3) * 2f, 4f);

            ballList.Add(ball);
            
            SetUFOHpTarget(ball);
            ChangeUFOHpUI(ball);

            ufoCountAll--;
        }
        return ball;
    }

    public void Shuffle<T>(IList<T> list)
    {
        int n = list.Count;

        while (n > 1)
        {
            n--;
            int k = rand.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
    
    IEnumerator AddBalls(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            if (0 <= --leftBoss)
            {
                CreateTypeBall(DataMaster.BallType.Boss);
                
                yield return new WaitForSeconds(0.05f);
            }
            else
            {
                break;
            }
        }
    }
    
    private void DisableCheckCol(DataMaster.BallType type)
    {
        foreach (Ball ball in ballList)
        {
            if(ball.BallType < DataMaster.BallType.End)
            {
                if (ball.BallType != type)
                {
                    ball.DisableCheckCol();
                }
            }
        }
    }

    private void EnableCheckCol()
    {
        foreach (Ball ball in ballList)
        {
            ball.EnableCheckCol();
        }
    }

    private void ShowBossHitEffect(Ball ball)
    {
        StartCoroutine(HitBoss(ball));
    }

    private void ShowRockHitEffect(Ball ball)
    {
        StartCoroutine(PlayRockHitEffect(ball));
    }

    IEnumerator PlayRockHitEffect(Ball ball)
    {
        GameObject obj = rockHitEffectPool.Pop();
        if (obj)
        {
            rockHitEffectList.Push(obj);
            obj.transform.position = ball.transform.position;

            yield return new WaitForSeconds(0.3f);

            if(rockHitEffectList.Contains(obj))
            {
                // Only this effect leaves the list; a later hit's effect may be on top.
                rockHitEffectList = new Stack<GameObject>(rockHitEffectList.Where(e => e != obj).Reverse());
            }
            rockHitEffectPool.Push(obj);
        }
    }

    private void ShowBossHitBombEffect(Ball ball)
    {
        StartCoroutine(HitBossBombNew(ball));
    }

    private bool IsAttackRock(Ball ball)
    {
        Collider2D[] col = Physics2D.OverlapCircleAll(ball.transform.position, 0.8970001f, 256);
        Ball tempBall;

        foreach (Collider2D target in col)
        {
            tempBall = target.gameObject.GetComponent<Ball>();
            if (tempBall && tempBall.BallType == DataMaster.BallType.Rock)
            {
                return true;
            }
        }
        return false;
    }

    private void CheckAttackBoss(Ball ball)
    {
        if (bossBall && !bossBall.IsDead && !isTargetBoss)
        {
            Collider2D[] col = Physics2D.OverlapCircleAll(ball.transform.position, 0.8970001f, 256);
            Ball tempBall;

            foreach (Collider2D target in col)
            {
                tempBall = target.gameObject.GetComponent<Ball>();
                if (tempBall && tempBall.BallType == DataMaster.BallType.Boss)
                {
                    isTargetBoss = true;
                    tempBall.ShowGlowEffect();
                }
            }
        }
    }

    private void CheckAttackRock(Ball ball)
    {
        if (rockList.Count > 0)
        {
            Collider2D[] col = Physics2D.OverlapCircleAll(ball.transform.position, 0.8970001f, 256);
            Ball tempBall;

            foreach (Collider2D target in col)
            {
                tempBall = target.gameObject.GetComponent<Ball>();
                if (tempBall && tempBall.BallType == DataMaster.BallType.Rock && !rockCheckList.Contains(tempBall))
                {
                    rockCheckList.Add(tempBall);
                    tempBall.ShowGlowEffect();
                }
            }
        }
    }
    private void CheckAttackSeed(Ball ball)
    {
        if (seedBallList.Count > 0)
        {
            Collider2D[] col = Physics2D.OverlapCircleAll(ball.transform.position, 0.8970001f, 256);
            Ball tempBall;

            foreach (Collider2D target in col)
            {
                tempBall = target.gameObject.GetComponent<Ball>();
                if (tempBall && tempBall.BallType == DataMaster.BallType.Drop && !seedCheckList.Contains(tempBall) && tempBall.Hp > 1)
                {
                    seedCheckList.Add(tempBall);
                    tempBall.ShowGlowEffect();
                }
            }
        }
    }

    private void AttackRock(Ball ball)
    {
        if (!ball)
        {
            return;
        }
        bool isCoinBall = false;

        AddScore(30);
        UIManager.getInstance.ShowScoreUpUI(ball.transform.position, 30);

        KillBall(ball);
        AudioManager.getInstance.PlayRockSE();
        ShowSparkEffect(ball.transform.position, ball.BallType);
        ShowRockHitEffect(ball);
        ChangeRockGoalCount(1);

        if (isEnableRebornBall)
        {
            RebornBall(ball, isCoinBall);
        }
        else
        {
            DestroyBall(ball, isCoinBall);
        }

        CheckCompleteRockGoal();
    }

    private void AttackSeed(Ball ball)
    {
        if (!ball)
        {
            return;
        }

        if (ball.IsDead || ball.Hp < 2)
        {
            return;
        }

        AddScore(200);
        UIManager.getInstance.ShowScoreUpUI(ball.transform.position, 200);
        AudioManager.getInstance.PlayBubbleSE();
        ball.Damage(1);
        ball.HideGlowEffect();
        ShowRockHitEffect(ball);

        if(seedDropList.Contains(ball))
        {
            seedDropList.Remove(ball);
            OnColEnterDropBall(ball);
        }
    }

    private void BreakBall(Ball ball, bool isShowScore = true, bool isCoinBall = false)
    {
        if (!ball)
        {
            return;
        }

        AddScore(10);
        KillBall(ball);

        if(isShowScore)
        {
            UIManager.getInstance.ShowScoreUpUI(ball.transform.position, 10);
        }

        ShowSparkEffect(ball.transform.position, ball.BallType);
        UIManager.getInstance.ShowReleaseEffect(ball.BallType, ball.transform.position, null, DataMaster.BombType.End, null);

        if (isEnableRebornBall)
        {
            RebornBall(ball, isCoinBall);
        }
        else
        {
            DestroyBall(ball, isCoinBall);
        }

        ChangeGoalCount(ball.BallType, 1);
    }

    private void BreakRock(Ball ball)
    {
        if (!ball)
        {
            return;
        }

        if (!rockCheckList.Contains(ball))
        {
            AddScore(30);
            UIManager.getInstance.ShowScoreUpUI(ball.transform.position, 30);

            KillBall(ball);

            if (isEnableRebornBall)
            {
                RebornBall(ball, false);
            }
            else
            {
                DestroyBall(ball, false);
            }
        }
    }

    private void ChangeToLinkBall(Ball ball)
    {
        if(!ball)
        {
            return;
        }

        ball.ChangeBallType(DataMaster.BallType.Link);

        GameObject obj = bombSPool.Pop();

        if(obj)
        {
            bombSEffectList.Push(obj);
            obj.transform.position = ball.transform.position;

            StartCoroutine(PlayBombEffect(obj, DataMaster.BombType.BombS));
        }
    }

    private void ChangeToItemBomb(Ball ball)
    {
        if (!ball)
        {
            return;
        }

        AudioManager.getInstance.PlayLinkBallSE();
        ball.ChangeBallType(DataMaster.ItemType.Bomb);
        GameObject obj = bombSPool.Pop();

        if (obj)
        {
            bombSEffectList.Push(obj);
            obj.transform.position = ball.transform.position;

            StartCoroutine(PlayBombEffect(obj, DataMaster.BombType.BombS));
        }
    }

    private void AttackJelly(Ball ball, bool isPlaySE = true)
    {
        if (!ball)
        {
            return;
        }
        if(isPlaySE)
        {
            AudioManager.getInstance.PlayBlackJellySE();
        }

        AddScore(50);
        UIManager.getInstance.ShowScoreUpUI(ball.transform.position, 50);

        if(ball.Hp == 1)
        {
            ChangeJellyGoalCount(1);
        }

        ball.Damage(1);
    }

    private void CancelAttackBoss()
    {
        isTargetBoss = false;

        if (bossBall)
        {
            bossBall.HideGlowEffect();
        }
    }

    private void CancelAttackRock()
    {
        for (int i = 0; i < rockCheckList.Count; i++)
        {
            rockCheckList[i].HideGlowEffect();
        }
        rockCheckList.Clear();
    }

    private void CancelAttackSeed()
    {
        if(seedCheckList.Count < 1)
        {
            return;
        }
        for (int i = 0; i < seedCheckList.Count; i++)
        {
            seedCheckList[i].HideGlowEffect();
        }
        seedCheckList.Clear();
    }

    private void CheckAllAttackBoss()
    {
        CancelAttackBoss();

        if (checkList.Count >= 3)
        {
            for (int i = 0; i < checkList.Count; i++)
            {
                CheckAttackBoss(checkList[i]);
            }
        }
    }

    private void CheckAllAttackRock()
    {
        CancelAttackRock();

        if (checkList.Count >= 3)
        {
            for (int i = 0; i < checkList.Count; i++)
            {
                CheckAttackRock(checkList[i]);
            }
        }
    }

    private void CheckAllAttackSeed()
    {
        CancelAttackSeed();

        if (checkList.Count >= 3)
        {
            for (int i = 0; i < checkList.Count; i++)
            {
                CheckAttackSeed(checkList[i]);
            }
        }
    }
    
    private void FindMatchBalls(Ball ball, bool isGlowImmediately)
    {
        if (!ball)
        {
            return;
        }

        recommandList.Clear();

        StartFindMatchBalls(ball, isGlowImmediately);
    }
}
