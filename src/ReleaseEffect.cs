/*
 * Drives one pooled flying icon: the caller passes a pool and start and end points, a sprite is
 * taken from ResourceManager, and a position tween plays, with a scale tween for releases. When
 * the position tween ends, the handler registered in Init reports the ball type to UIManager, hits
 * the boss for bombs, and pushes the object back into the pool. The coin variant also cycles coin
 * frames in a coroutine until that handler stops it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using uTools;

public class ReleaseEffect : MonoBehaviour
{
    [SerializeField]
    TweenPosition tweenPos = null;
    [SerializeField]
    TweenScale tweenScale = null;
    [SerializeField]
    Image imageBall = null;

    DataMaster.BallType type;
    DataMaster.BombType bombType;
    GameObjectPool pool;

    bool isUfoHit;

    void Awake()
    {
        Init();
    }
    /// <summary>
    /// Awake already calls this, so any further call registers the finish handler one more time.
    /// </summary>
    public void Init()
    {
        if (tweenPos)
        {
            tweenPos.onFinished.AddListener(OnFinishedReleaseEffect);
        }
    }
    public void ShowReleaseEffect(GameObjectPool pool, DataMaster.BallType type, Vector2 fromPos, Vector2 toPos, DataMaster.BombType bombType = DataMaster.BombType.End, bool isUfoHit = false, Sprite spritePick = null)
    {
        this.pool = pool;
        this.type = type;
        this.bombType = bombType;
        this.isUfoHit = isUfoHit;
        switch (type)
        {
            case DataMaster.BallType.Yellow:
            case DataMaster.BallType.Green:
            case DataMaster.BallType.Red:
            case DataMaster.BallType.Puple:
            case DataMaster.BallType.Blue:
                // The enum's integer value indexes the five-entry arrays directly, so these five
                // types must map to valid indices there.
                imageBall.sprite = isUfoHit ? ResourceManager.getInstance.ufoHitBallSprites[(int)type] : ResourceManager.getInstance.ballReleaseSprites[(int)type];
                break;
            case DataMaster.BallType.Drop:
                if (spritePick != null)
                {
                    imageBall.sprite = spritePick;
                }
                else
                {
                    imageBall.sprite = ResourceManager.getInstance.seedBallSprite;
                }
                break;
            case DataMaster.BallType.UFO:
                imageBall.sprite = ResourceManager.getInstance.ballUFOCompSprite;
                break;
            case DataMaster.BallType.Bomb:
                // BombType.End, the parameter's default, means no specific bomb and shows the item
                // bomb; an index outside bombSprites leaves whatever sprite this pooled image
                // showed last.
                if (bombType == DataMaster.BombType.End)
                {
                    imageBall.sprite = ResourceManager.getInstance.itemBombSprite;
                }
                else
                {
                    if (ResourceManager.getInstance.bombSprites.Length > (int)bombType && (int)bombType >= 0)
                    {
                        imageBall.sprite = ResourceManager.getInstance.bombSprites[(int)bombType];
                    }
                }
                break;
            case DataMaster.BallType.Over:
                imageBall.sprite = ResourceManager.getInstance.overIconSprite;
                break;
            // No tween is started on this path, so the finish handler never runs and the object is
            // not pushed back to the pool.
            default:
                return;
        }
        imageBall.SetNativeSize();

        if (tweenPos)
        {
            tweenPos.delay = 0f;
            // Bombs fly in 0.4 s and everything else in 0.8 s; the scale tween gets the same value
            // so both end together.
            tweenPos.duration = type == DataMaster.BallType.Bomb ? 0.4f : 0.8f;
            tweenPos.from = fromPos;
            tweenPos.to = toPos;
            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();
        }
        if (tweenScale)
        {
            tweenScale.delay = 0f;
            tweenScale.duration = type == DataMaster.BallType.Bomb ? 0.4f : 0.8f;
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }
    }

    public void ShowGetCoinEffect(GameObjectPool pool, Vector2 fromPos, Vector3 toPos)
    {
        this.pool = pool;
        // End keeps the bomb branch of the finish handler from running; isUfoHit keeps its value
        // from the previous use.
        type = DataMaster.BallType.End;

        fromPos = fromPos + Vector2.up * 125f;

        imageBall.sprite = ResourceManager.getInstance.getCoinSprites[0];
        imageBall.SetNativeSize();
        // Sized once from frame 0, so a 40×40 native frame becomes 60×60; later frames swap the
        // sprite without resizing.
        imageBall.rectTransform.sizeDelta = imageBall.rectTransform.sizeDelta * 1.5f;


        if (tweenPos)
        {
            // Duration and delay are not set here, so they keep what the inspector or the last
            // ShowReleaseEffect left.
            tweenPos.from = fromPos;
            tweenPos.to = toPos;
            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();
        }
        if (tweenScale)
        {
            // The scale tween is only rewound, not played, so the coin stays at the tween's
            // starting scale.
            tweenScale.ResetToBeginning();
        }
        if (gameObject.activeSelf)
        {
            StartCoroutine(PlayCoinAnim());
        }
    }
    IEnumerator PlayCoinAnim()
    {
        int i = 0;
        WaitForSeconds ws = new WaitForSeconds(0.02f);
        while (gameObject.activeSelf)
        {
            imageBall.sprite = ResourceManager.getInstance.getCoinSprites[i];
            i++;
            // Frames 0 to 6 repeat every 0.14 s, so getCoinSprites needs at least seven entries.
            if (i > 6)
            {
                i = 0;
            }
            yield return ws;
        }
    }

    void OnFinishedReleaseEffect()
    {
        // Ends the coin frame loop, which would otherwise keep running while the object stays
        // active.
        StopAllCoroutines();
        UIManager.getInstance.OnFinishedReleaseEffect(type, isUfoHit);
        if (type == DataMaster.BallType.Bomb)
        {
            GameMaster.getInstance.HitBossBomb(bombType);
        }
        pool.Push(gameObject);
    }
}
