/*
 * Turns one GameObject into one of several board pieces: colored ball, bomb, item bomb, boss,
 * rock, drop, link or UFO. Each Init* method first calls the shared Init reset, then sets sprites
 * from ResourceManager, collider radii, rigidbody settings and a sorting-order base. Damage lowers
 * hp and swaps sprites according to the current kind. Marking, glow and bomb-area calls move the
 * sprites between three sorting layers: default, front and focus. DestroyBall plays an animation
 * and then hands the object to GameMaster.ReturnBall. Because Init resets ballType and hp,
 * ChangeBallType must read them before re-initialising.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Hides the inherited Component.transform property. It is assigned only in Start; the rest of
    /// the class goes through gameObject.transform.
    /// </summary>
    private Transform transform;

    [SerializeField]
    private SpriteRenderer spriteBall;
    [SerializeField]
    private SpriteRenderer spriteBallFront;
    [SerializeField]
    private SpriteRenderer spriteMark;
    [SerializeField]
    private SpriteRenderer spriteMarkBack;
    [SerializeField]
    private SpriteRenderer spriteLine;
    [SerializeField]
    private SpriteRenderer spriteGlow;

    /// <summary>
    /// The physical collider: radius 0.4, or 0.6 for a boss.
    /// </summary>
    [SerializeField]
    private CircleCollider2D col;
    /// <summary>
    /// A second, slightly larger collider (0.45, boss 0.6). BlockTouchBall switches it off for 0.25
    /// s.
    /// </summary>
    [SerializeField]
    private CircleCollider2D checkCol;
    [SerializeField]
    private Rigidbody2D rigid;

    [SerializeField]
    private Animator aniHitBall;
    [SerializeField]
    private Animator aniFocusBall;
    [SerializeField]
    private Animator aniDestroyBall;
    [SerializeField]
    private Animator aniDestroyJelly;

    [SerializeField]
    private GameObject objBombEffect;

    /// <summary>
    /// The object the line sprite stretches toward in FixedUpdate while the ball is marked.
    /// UnMarkBall and Init clear it.
    /// </summary>
    private GameObject objLineTarget;

    private DataMaster.BallType ballType;
    private DataMaster.BombType bombType;

    /// <summary>
    /// The distance to objLineTarget, recomputed on every physics step while a line is shown.
    /// </summary>
    private float dist;
    
    /// <summary>
    /// The base sorting order, index * 3 + 10, set by SetSortingOrder. For example, ballNum 4 gives
    /// 22.
    /// </summary>
    private int depthTemp;

    /// <summary>
    /// The focus-layer base computed by MarkBall with the same index * 3 + 10 formula.
    /// </summary>
    private int focusIndex;
    private int ballNum;
    private bool isItemBomb;

    /// <summary>
    /// Chooses the drop family: 0 is a seed, 1 uses flowerBallSprites, 2 uses fruitsBallSprites.
    /// Init does not reset it.
    /// </summary>
    private int dropTypeIndex;
    private int seedIndex;

    /// <summary>
    /// For a UFO, holds the clamped sprite index cast to BallType. Init sets it back to End.
    /// </summary>
    private DataMaster.BallType ufoType;

    /// <summary>
    /// Its meaning depends on the kind: cover layers on a colored ball, crack stage 0–2 on a rock,
    /// growth stage on a drop, 1 for a shielded boss, and whatever the caller passes for a UFO.
    /// </summary>
    private int hp;

    private bool isDead;
    private bool isMarked;

    #region Properties
    public DataMaster.BallType BallType
    {
        get { return ballType; }
        set { ballType = value; }
    }

    public DataMaster.BombType BombType
    {
        get { return bombType; }
        set { bombType = value; }
    }

    public Sprite SpriteBall
    {
        get { return spriteBall.sprite; }
    }

    public int BallNum
    {
        get { return ballNum; }
    }

    public bool IsItemBomb
    {
        get { return isItemBomb; }
    }

    public int DropTypeIndex
    {
        get { return dropTypeIndex; }
    }

    public int SeedIndex
    {
        get { return seedIndex; }
    }

    public DataMaster.BallType UFOType
    {
        get { return ufoType; }
    }

    public int Hp
    {
        get { return hp; }
    }

    public bool IsDead
    {
        get { return isDead; }
    }

    public bool IsMarked
    {
        get { return isMarked; }
    }
    #endregion

    #region Method
    /// <summary>
    /// Indexes three parallel sprite arrays by the enum's numeric value. Each array therefore needs
    /// an entry at every color's position.
    /// </summary>
    private void SelectBallType(DataMaster.BallType type)
    {
        int index = (int)type;

        ballType = type;

        spriteBall.sprite = ResourceManager.getInstance.ballSprites[index];
        spriteBallFront.sprite = ResourceManager.getInstance.ballFrontSprites[index];
        spriteGlow.sprite = ResourceManager.getInstance.ballGlowSprites[index];
    }

    /// <summary>
    /// The shared reset that every Init* method runs first. StopAllCoroutines cancels effects left
    /// over from the previous use, such as a pending PlayDestroyBall that would otherwise call
    /// ReturnBall later.
    /// </summary>
    private void Init()
    {
        // 임시 값 초기화
        dist = 0;
        depthTemp = 0;
        focusIndex = 0;
        hp = 0;
        seedIndex = 0;
        ufoType = DataMaster.BallType.End;
        objLineTarget = null;

        isMarked = false;
        isDead = false;
        isItemBomb = false;

        StopAllCoroutines();

        // Force-hides the glow, even on a bomb, before UnMarkBall runs. UnMarkBall then sees no
        // glow and picks the default layer, using the old depthTemp until SetSortingOrder replaces
        // it.
        HideGlowEffect(true);
        UnMarkBall();
        EnableCheckCol();

        // Undoes PlayDestroyBall, which hid spriteBall, and hides any cover or front sprite from
        // the previous kind.
        aniDestroyBall.gameObject.SetActive(false);
        aniDestroyJelly.gameObject.SetActive(false);
        spriteBall.gameObject.SetActive(true);
        spriteBallFront.gameObject.SetActive(false);

        objBombEffect.SetActive(false);

        if(aniHitBall)
        {
            aniHitBall.gameObject.transform.localScale = Vector2.one;
        }

        if(aniFocusBall)
        {
            aniFocusBall.gameObject.transform.localScale = Vector2.one;
        }
    }

    /// <summary>
    /// The checkCol.enabled test stops a second call inside the 0.25 s window from starting another
    /// overlapping coroutine.
    /// </summary>
    public void BlockTouchBall()
    {
        // 중복 실행 방지
        if (checkCol.enabled)
        {
            StartCoroutine(PlayBornTouchBlock());
        }
    }

    private IEnumerator PlayBornTouchBlock()
    {
        DisableCheckCol();
        yield return new WaitForSeconds(0.25f);
        EnableCheckCol();
    }
    #endregion

    #region Init
    public void InitBall(DataMaster.BallType type, int ballNum)
    {
        Init();

        SelectBallType(type);
        SizeDefalut();

        col.isTrigger = false;

        col.radius = 0.4f;
        checkCol.radius = 0.45f;

        rigid.freezeRotation = false;
        rigid.bodyType = RigidbodyType2D.Dynamic;

        this.ballNum = ballNum;

        SetSortingOrder(ballNum);

        StopAllCoroutines();
    }

    /// <summary>
    /// hp 1 or lower shows ballCoverA, and higher values show ballCoverB. Example: AddCover(2)
    /// shows B; one Damage leaves hp 1 and switches to A; a second leaves hp 0 and restores the
    /// color sprites.
    /// </summary>
    public void AddCover(int hp = 1)
    {
        this.hp = hp;

        spriteBallFront.sprite = (hp <= 1) ? ResourceManager.getInstance.ballCoverA : ResourceManager.getInstance.ballCoverB;

        StopAllCoroutines();
        spriteBallFront.gameObject.SetActive(true);
    }

    /// <summary>
    /// The base and front sprites both get the bomb sprite. Rotation is frozen and reset so the
    /// bomb stays upright, and the fixed order 333 gives depth 1009, above the usual balls. The
    /// final BlockTouchBall disables checkCol for 0.25 s after spawning.
    /// </summary>
    public void InitBomb(DataMaster.BombType bombType)
    {
        Init();

        ballType = DataMaster.BallType.Bomb;
        this.bombType = bombType;

        spriteBall.sprite = spriteBallFront.sprite = ResourceManager.getInstance.bombSprites[(int)bombType];
        spriteGlow.sprite = ResourceManager.getInstance.bombGlowSprite;
        isItemBomb = false;

        SizeDefalut();

        col.isTrigger = false;

        col.radius = 0.4f;
        checkCol.radius = 0.45f;

        rigid.freezeRotation = true;
        rigid.bodyType = RigidbodyType2D.Dynamic;

        gameObject.transform.localRotation = Quaternion.identity;

        SetSortingOrder(333);

        objBombEffect.SetActive(true);

        BlockTouchBall();
    }

    /// <summary>
    /// Without a shield (End), hp is 0 and the front sprite is set to bossFrontSprite but stays
    /// hidden from Init; BlinkEye or PlayBlinkEye toggle it. With a shield, hp is 1 and the shield
    /// sprite is shown. BombL uses index 0, BombM index 1, and any other type index 2.
    /// </summary>
    public void InitBoss(DataMaster.BombType shieldType = DataMaster.BombType.End)
    {
        Init();

        ballType = DataMaster.BallType.Boss;
        this.bombType = shieldType;

        spriteBall.sprite = ResourceManager.getInstance.bossSprite;
        spriteGlow.sprite = ResourceManager.getInstance.bossGlowSprite;

        SizeBoss();

        col.isTrigger = false;

        col.radius = 0.6f;
        checkCol.radius = 0.6f;

        rigid.freezeRotation = true;
        rigid.bodyType = RigidbodyType2D.Dynamic;

        gameObject.transform.localRotation = Quaternion.identity;

        SetSortingOrder(300);

        if(shieldType != DataMaster.BombType.End)
        {
            hp = 1;

            switch (shieldType)
            {
                case DataMaster.BombType.BombL:
                    spriteBallFront.sprite = ResourceManager.getInstance.bossShieldSprites[0];
                    break;
                case DataMaster.BombType.BombM:
                    spriteBallFront.sprite = ResourceManager.getInstance.bossShieldSprites[1];
                    break;
                case DataMaster.BombType.BombS:
                default:
                    spriteBallFront.sprite = ResourceManager.getInstance.bossShieldSprites[2];
                    break;
            }

            spriteBallFront.gameObject.SetActive(true);
        }
        else
        {
            hp = 0;

            spriteBallFront.sprite = ResourceManager.getInstance.bossFrontSprite;
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// hp is clamped to at most 2. Values below 0 match no switch case and leave spriteBall as it
    /// was.
    /// </summary>
    public void InitRock(int hp = 0)
    {
        Init();

        if (hp > 2)
            hp = 2;

        this.hp = hp;

        ballType = DataMaster.BallType.Rock;

        switch (hp)
        {
            case 2:
                spriteBall.sprite = ResourceManager.getInstance.rockSprites[2];
                break;
            case 1:
                spriteBall.sprite = ResourceManager.getInstance.rockSprites[1];
                break;
            case 0:
                spriteBall.sprite = ResourceManager.getInstance.rockSprites[0];
                break;
        }
        spriteGlow.sprite = ResourceManager.getInstance.bombGlowSprite;
        SizeDefalut();

        col.isTrigger = false;
        
        col.radius = 0.4f;
        checkCol.radius = 0.45f;

        rigid.freezeRotation = false;
        rigid.bodyType = RigidbodyType2D.Dynamic;

        SetSortingOrder(300);
    }

    /// <summary>
    /// The index argument is always overwritten by a random seed. Random.Range with ints excludes
    /// the maximum, so flower and seed get 0–2 and fruit gets 0–3.
    /// </summary>
    public void InitDrop(int dropTypeNum = 0, int index = 0)
    {
        Init();

        if (dropTypeNum > 2)
            dropTypeNum = 2;

        dropTypeIndex = dropTypeNum;
        index = (dropTypeNum != 2) ? UnityEngine.Random.Range(0, 3) : UnityEngine.Random.Range(0, 4);
        seedIndex = index;

        // Flower and fruit drops start fully grown at hp 3; a seed starts at hp 0.
        if (dropTypeIndex > 0)
        {
            hp = 3;
        }
        else
        {
            hp = 0;
        }

        ballType = DataMaster.BallType.Drop;
        
        switch (dropTypeNum)
        {
            // The sprite arrays hold three stages per seed, at seedIndex * 3 + stage. Fruit seed 3
            // at full growth uses index 11.
            case 2:
                spriteBall.sprite = ResourceManager.getInstance.fruitsBallSprites[seedIndex * 3 + 2];
                break;
            case 1:
                spriteBall.sprite = ResourceManager.getInstance.flowerBallSprites[seedIndex * 3 + 2];
                break;
            case 0:
                spriteBall.sprite = ResourceManager.getInstance.seedBallSprite;
                break;
        }
        spriteGlow.sprite = ResourceManager.getInstance.bombGlowSprite;
        SizeDefalut();

        col.isTrigger = false;

        col.radius = 0.4f;
        checkCol.radius = 0.45f;

        rigid.freezeRotation = false;
        rigid.bodyType = RigidbodyType2D.Dynamic;

        SetSortingOrder(300);
    }

    public void InitLink()
    {
        Init();

        ballType = DataMaster.BallType.Link;
        
        spriteBall.sprite = ResourceManager.getInstance.ballLinkSprite;
        spriteGlow.sprite = ResourceManager.getInstance.bombGlowSprite;
        SizeDefalut();

        col.isTrigger = false;

        col.radius = 0.4f;
        checkCol.radius = 0.45f;

        rigid.freezeRotation = false;
        rigid.bodyType = RigidbodyType2D.Dynamic;

        SetSortingOrder(300);
    }

    /// <summary>
    /// Clamps typeIndex into the ballUFOSprites range. With 5 sprites, 9 becomes 4 and -1 becomes
    /// 0. ballNum is reused here to hold ufoIndex.
    /// </summary>
    public void InitUFO(int typeIndex = 0, int hp = 0, int ufoIndex = 0)
    {
        Init();

        this.hp = hp;
        this.ballNum = ufoIndex;

        if (typeIndex >= ResourceManager.getInstance.ballUFOSprites.Length)
            typeIndex = ResourceManager.getInstance.ballUFOSprites.Length - 1;

        if (typeIndex < 0)
            typeIndex = 0;

        ufoType = (DataMaster.BallType)typeIndex;

        ballType = DataMaster.BallType.UFO;

        spriteBall.sprite = ResourceManager.getInstance.ballUFOSprites[typeIndex];
        spriteBallFront.sprite = ResourceManager.getInstance.ballUFOFrontSprites[typeIndex];
        spriteGlow.sprite = ResourceManager.getInstance.ballUFOGlowSprite;

        SizeDefalut();

        col.isTrigger = false;

        col.radius = 0.4f;
        checkCol.radius = 0.45f;

        rigid.freezeRotation = true;
        rigid.bodyType = RigidbodyType2D.Dynamic;

        gameObject.transform.localRotation = Quaternion.identity;

        // Each UFO type gets its own base. typeIndex 0 gives 305, which SetSortingOrder turns into
        // depth 925.
        SetSortingOrder(300 + 5 * (typeIndex + 1));

        StopAllCoroutines();
    }

    /// <summary>
    /// isItemBomb is set after InitBomb, because InitBomb clears it. The item sprite then replaces
    /// the BombL sprites.
    /// </summary>
    public void InitBombItem()
    {
        InitBomb(DataMaster.BombType.BombL);
        spriteBall.sprite = spriteBallFront.sprite = ResourceManager.getInstance.itemBombSprite;
        isItemBomb = true;
    }
    #endregion

    #region UnityEvent
    void Start ()
    {
        transform = GetComponent<Transform>();
	}
	
	/// <summary>
	/// LookAt points the line parent's local z axis at the target. The line is therefore pushed
	/// half the distance along z and stretched along x. Example: dist 2 gives scale x 2 and local z
	/// 1.
	/// </summary>
	void FixedUpdate ()
    {
        if(isMarked && objLineTarget)
        {
            spriteLine.transform.parent.LookAt(objLineTarget.transform);

            dist = Vector3.Distance(gameObject.transform.position, objLineTarget.transform.position);

            spriteLine.transform.localScale = new Vector3(dist * 1, 1, 1);
            spriteLine.transform.localPosition = new Vector3(0, 0, dist * .5f);
        }
    }
    #endregion

    #region About Damage
    /// <summary>
    /// hp is lowered first, and each branch picks sprites from the new value. Types with no branch,
    /// such as Bomb and Link, only lose hp.
    /// </summary>
    public void Damage(int damage = 1)
    {
        hp -= damage;
        
        switch(ballType)
        {
            case DataMaster.BallType.Yellow:
            case DataMaster.BallType.Green:
            case DataMaster.BallType.Red:
            case DataMaster.BallType.Puple:
            case DataMaster.BallType.Blue:

                // A colored ball that still has cover shows ballCoverA. At 0 or below,
                // SelectBallType restores the color's own sprites.
                if(hp > 0)
                    spriteBallFront.sprite = ResourceManager.getInstance.ballCoverA;
                else
                {
                    SelectBallType(ballType);

                    StopAllCoroutines();
                }

                ShowJellyEffect();

                break;

            // Any damage to a boss hides the front sprite, whether it shows the shield or the eye
            // layer.
            case DataMaster.BallType.Boss:
                spriteBallFront.gameObject.SetActive(false);
                break;

            // Rock hp below 0 matches no case and keeps the last crack sprite.
            case DataMaster.BallType.Rock:
                switch(hp)
                {
                    case 2:
                        spriteBall.sprite = ResourceManager.getInstance.rockSprites[2];
                        break;
                    case 1:
                        spriteBall.sprite = ResourceManager.getInstance.rockSprites[1];
                        break;
                    case 0:
                        spriteBall.sprite = ResourceManager.getInstance.rockSprites[0];
                        break;
                }
                break;
            // The growth stage maps to the sprite index: hp 3 uses seedIndex * 3 + 2, hp 2 uses
            // +1, hp 1 uses +0, and hp 0 falls back to the seed sprite. Example: flower seed 1
            // going from hp 3 to hp 2 shows flowerBallSprites[4].
            case DataMaster.BallType.Drop:
                switch(hp)
                {
                    case 3:
                        spriteBall.sprite
                            = (dropTypeIndex == 2) ? ResourceManager.getInstance.fruitsBallSprites[seedIndex * 3 + 2] : ResourceManager.getInstance.flowerBallSprites[seedIndex * 3 + 2];
                        break;
                    case 2:
                        spriteBall.sprite
                            = (dropTypeIndex == 2) ? ResourceManager.getInstance.fruitsBallSprites[seedIndex * 3 + 1] : ResourceManager.getInstance.flowerBallSprites[seedIndex * 3 + 1];
                        break;
                    case 1:
                        spriteBall.sprite
                            = (dropTypeIndex == 2) ? ResourceManager.getInstance.fruitsBallSprites[seedIndex * 3] : ResourceManager.getInstance.flowerBallSprites[seedIndex * 3];
                        break;
                    case 0:
                        spriteBall.sprite = ResourceManager.getInstance.seedBallSprite;
                        break;
                }
                break;
            case DataMaster.BallType.UFO:
                PlayHitAnimation();
                StartCoroutine(PlayUFOEffect());
                break;
        }
    }

    /// <summary>
    /// Flashes the glow for 0.1 s. ShowGlowEffect sets the front sorting layer unless the ball is
    /// marked, and HideGlowEffect restores the default layer.
    /// </summary>
    private IEnumerator PlayUFOEffect()
    {
        ShowGlowEffect();
        yield return new WaitForSeconds(.1f);
        HideGlowEffect();
    }
    
    #region Jelly Color
    public void ShowJellyEffect()
    {
        StartCoroutine(PlayJellyEffect());
    }

    /// <summary>
    /// Play with layer -1 and time 0 restarts the clip from the beginning each time, even if it is
    /// already running.
    /// </summary>
    private IEnumerator PlayJellyEffect()
    {
        aniDestroyJelly.gameObject.SetActive(true);

        aniDestroyJelly.Play("Jelly Effect", -1, 0);

        yield return new WaitForSeconds(.25f);

        aniDestroyJelly.gameObject.SetActive(false);
    }
    #endregion
    #endregion

    #region About Sorting Order
    /// <summary>
    /// Stores the base for the default and front layers. Offsets keep glow below the ball, the
    /// front sprite above it, and the mark back and line higher still.
    /// </summary>
    private void SetSortingOrder(int ballIndex)
    {
        depthTemp = ballIndex * 3 + 10;

        SetSortingOrderDefault();
    }

    private void SetSortingOrderDefault()
    {
        spriteBall.sortingOrder = depthTemp + 1;
        spriteBallFront.sortingOrder = depthTemp + 2;
        spriteGlow.sortingOrder = depthTemp;
        spriteLine.sortingOrder = depthTemp + 203;
        // The mark uses fixed orders in every layer (600, 700, 1000) rather than a per-ball base.
        spriteMark.sortingOrder = 600;
        spriteMarkBack.sortingOrder = depthTemp + 102;
    }

    /// <summary>
    /// The front layer adds 320 to every per-ball order, so a highlighted ball is drawn above
    /// unhighlighted ones.
    /// </summary>
    private void SetSortingOrderFront()
    {
        spriteBall.sortingOrder = 320 + depthTemp + 1;
        spriteBallFront.sortingOrder = 320 + depthTemp + 2;
        spriteGlow.sortingOrder = 320 + depthTemp;
        spriteLine.sortingOrder = 320 + depthTemp + 203;
        spriteMark.sortingOrder = 700;
        spriteMarkBack.sortingOrder = 320 + depthTemp + 102;
    }

    /// <summary>
    /// The focus layer adds 640 to focusIndex. MarkBall(2) gives ball order 657, for example.
    /// </summary>
    private void SetSortingOrderFocus(int index)
    {
        spriteBall.sortingOrder = 320 * 2 + index + 1;
        spriteBallFront.sortingOrder = 320 * 2 + index + 2;
        spriteGlow.sortingOrder = 320 * 2 + index;
        spriteLine.sortingOrder = 320 * 2 + index + 203;
        spriteMark.sortingOrder = 1000;
        spriteMarkBack.sortingOrder = 320 * 2 + index + 102;
    }
    #endregion
    
    #region About Dead
    /// <summary>
    /// Only sets the flag; the visuals are untouched until DestroyBall.
    /// </summary>
    public void Dead()
    {
        isDead = true;
    }

    public void CancelDead()
    {
        isDead = false;
    }

    /// <summary>
    /// The activeSelf check matters because Unity cannot start a coroutine on an inactive
    /// GameObject. StopAllCoroutines first stops pending effects from changing sprites during the
    /// destroy animation.
    /// </summary>
    public void DestroyBall()
    {
        if(gameObject.activeSelf)
        {
            StopAllCoroutines();
            StartCoroutine(PlayDestroyBall());
        }
    }

    /// <summary>
    /// After 0.33 s the object goes back to GameMaster. spriteBall stays hidden until the next Init
    /// re-enables it.
    /// </summary>
    private IEnumerator PlayDestroyBall()
    {
        spriteBall.gameObject.SetActive(false);
        aniDestroyBall.gameObject.SetActive(true);

        aniDestroyBall.Play("Destroy Event", -1, 0);
        
        yield return new WaitForSeconds(0.33f);

        GameMaster.getInstance.ReturnBall(this);
    }
    #endregion

    #region About Mark
    /// <summary>
    /// Marking shows only the mark. The line appears once DrawLine supplies a target, and
    /// FixedUpdate updates it only while both isMarked and a target are set.
    /// </summary>
    public void MarkBall(int index)
    {
        focusIndex = index * 3 + 10;
        SetSortingOrderFocus(focusIndex);
        
        isMarked = true;

        spriteMark.gameObject.SetActive(true);
    }

    /// <summary>
    /// Chooses the layer from the glow state, so a ball that is still highlighted stays in the
    /// front layer after unmarking.
    /// </summary>
    public void UnMarkBall()
    {
        if (spriteGlow.gameObject.activeSelf)
            SetSortingOrderFront();
        else
            SetSortingOrderDefault();

        isMarked = false;

        spriteMark.gameObject.SetActive(false);
        spriteLine.gameObject.SetActive(false);

        objLineTarget = null;
    }

    public void DrawLine(GameObject objTarget)
    {
        objLineTarget = objTarget;

        spriteLine.gameObject.SetActive(true);
    }
    #endregion

    #region About Glow
    public bool IsGlowEffect
    {
        get { return spriteGlow.gameObject.activeSelf; }
    }

    /// <summary>
    /// Does nothing if the glow is already on, for bombs, and for drops below hp 2. A marked ball
    /// keeps its focus sorting.
    /// </summary>
    public void ShowGlowEffect()
    {
        // 하이라이트효과를 보여줄 필요가 없는 색에 대한 예외처리
        if (spriteGlow.gameObject.activeSelf) return;
        if (ballType == DataMaster.BallType.Bomb) return;
        if(ballType == DataMaster.BallType.Drop && hp < 2) return;

        if (!isMarked)
        {
            SetSortingOrderFront();
        }

        spriteGlow.gameObject.SetActive(true);

        PlayFocusAnimation();
    }

    /// <summary>
    /// Like ShowGlowEffect but without the focus animation and without the already-visible check.
    /// </summary>
    public void ShowBombArea()
    {
        if (ballType == DataMaster.BallType.Bomb) return;
        if (ballType == DataMaster.BallType.Drop && hp < 2) return;

        if (!isMarked)
        {
            SetSortingOrderFront();
        }

        spriteGlow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Has no drop hp check, so it hides glow on drops of any stage. Only bombs are skipped.
    /// </summary>
    public void HideBombArea()
    {
        if (ballType == DataMaster.BallType.Bomb) return;

        if (!isMarked)
        {
            SetSortingOrderDefault();
        }

        spriteGlow.gameObject.SetActive(false);
    }

    /// <summary>
    /// isForce lets Init hide a bomb's glow, which normal calls leave on. The early return means an
    /// already hidden glow keeps its current sorting.
    /// </summary>
    public void HideGlowEffect(bool isForce = false)
    {
        if (spriteGlow.gameObject.activeSelf == false) return;

        if (!isForce && ballType == DataMaster.BallType.Bomb) return;

        if (!isMarked)
        {
            SetSortingOrderDefault();
        }

        spriteGlow.gameObject.SetActive(false);

        StopFocusAnimation();
    }
    #endregion
    
    #region About Animation
    public void PlayHitAnimation()
    {
        aniHitBall.Play("AniBallAni", -1, 0);
    }

    public void PlayFocusAnimation()
    {
        aniFocusBall.SetBool("IsFocusBall", true);
    }

    public void StopFocusAnimation()
    {
        aniFocusBall.SetBool("IsFocusBall", false);
    }

    #region Size Change
    /// <summary>
    /// 0.75 * 1.1 gives a sprite scale of 0.825, 10% above SizeDefalut.
    /// </summary>
    public void SizeUp()
    {
        PlayHitAnimation();
        
        spriteBall.transform.localScale = Vector2.one * .75f * 1.1f;
    }

    public void SizeDefalut()
    {
        spriteBall.transform.localScale = Vector2.one * .75f;
    }

    public void SizeBoss()
    {
        spriteBall.transform.localScale = Vector2.one * .6f;
    }
    #endregion

    #region Collider Enable

    public void EnableCheckCol()
    {
        checkCol.enabled = true;
    }

    public void DisableCheckCol()
    {
        checkCol.enabled = false;
    }
    #endregion

    #region Tutorial
    /// <summary>
    /// Toggles only the glow object, without changing sorting order or the focus animation.
    /// </summary>
    public void ShowBombFireMark()
    {
        spriteGlow.gameObject.SetActive(true);
    }

    public void HideBombFireMark()
    {
        spriteGlow.gameObject.SetActive(false);
    }
    #endregion
    #endregion

    #region About Boss
    /// <summary>
    /// Re-rolls the front sprite's visibility every 2 s. Random.Range(1, 6) yields 1–5, so it is
    /// shown one time in five. One WaitForSeconds instance is reused on every loop.
    /// </summary>
    private IEnumerator PlayBlinkEye()
    {
        WaitForSeconds delay = new WaitForSeconds(2f);

        while (gameObject.activeSelf)
        {
            spriteBallFront.gameObject.SetActive(UnityEngine.Random.Range(1, 6) == 1);

            yield return delay;
        }
    }

    public bool IsClosedEye()
    {
        return spriteBallFront.gameObject.activeSelf;
    }

    public void BlinkEye()
    {
        spriteBallFront.gameObject.SetActive(!spriteBallFront.gameObject.activeSelf);
    }

    public void ShowBossDamageEffect()
    {
        if (!gameObject.activeSelf) return;

        StartCoroutine(PlayBossDamageEffect());
    }

    /// <summary>
    /// Both sprites show bossHitSprite for 0.5 s. The front sprite is then set to bossFrontSprite
    /// even if a shield sprite was set before.
    /// </summary>
    private IEnumerator PlayBossDamageEffect()
    {
        PlayHitAnimation();
        spriteBall.sprite = ResourceManager.getInstance.bossHitSprite;
        spriteBallFront.sprite = ResourceManager.getInstance.bossHitSprite;

        yield return new WaitForSeconds(.5f);

        spriteBall.sprite = ResourceManager.getInstance.bossSprite;
        spriteBallFront.sprite = ResourceManager.getInstance.bossFrontSprite;
    }
    #endregion

    #region Trans Form
    /// <summary>
    /// Colored targets keep the current ballNum and, if the old piece was a colored ball with cover
    /// left, get one cover layer back. Other targets use fixed default arguments, and End leaves
    /// the piece unchanged.
    /// </summary>
    public void ChangeBallType(DataMaster.BallType type)
    {
        // This reads the old type and hp before any Init call resets them. Comparing with Blue
        // counts the first five enum values as colored balls, which only holds while Yellow
        // through Blue come first in BallType.
        bool isWithJelly = (ballType <= DataMaster.BallType.Blue && hp > 0);

        switch(type)
        {
            case DataMaster.BallType.Yellow:
            case DataMaster.BallType.Green:
            case DataMaster.BallType.Red:
            case DataMaster.BallType.Puple:
            case DataMaster.BallType.Blue:
                InitBall(type, ballNum);
                if (isWithJelly)
                    AddCover(1);
                break;

            case DataMaster.BallType.End:
                break;

            case DataMaster.BallType.Bomb:
                InitBomb(DataMaster.BombType.BombL);
                break;

            case DataMaster.BallType.Boss:
                InitBoss(DataMaster.BombType.End);
                break;

            case DataMaster.BallType.Rock:
                InitRock(0);
                break;

            case DataMaster.BallType.Drop:
                InitDrop(0, 0);
                break;

            case DataMaster.BallType.Link:
                InitLink();
                break;

            case DataMaster.BallType.UFO:
                InitUFO(0, 0, 0);
                break;
        }
    }

    /// <summary>
    /// Only ItemType.Bomb has an effect; every other item type leaves the ball unchanged.
    /// </summary>
    public void ChangeBallType(DataMaster.ItemType type)
    {
        if(type == DataMaster.ItemType.Bomb)
        {
            InitBombItem();
        }
    }
    #endregion
}
