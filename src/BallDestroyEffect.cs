using System.Collections;
using UnityEngine;

/// <summary>
/// A pooled spark shown where a ball went. It goes back to its pool when its time is up, or at
/// once through DestroyEffect.
/// </summary>
public class BallDestroyEffect : MonoBehaviour
{
    [SerializeField]
    private float lifeTime = 0.5f;
    [SerializeField]
    private SpriteRenderer spriteEffect;

    private GameObjectPool pool;

    /// <summary>
    /// The plain colours tint the spark with their release sprite; End (a coin) keeps its own.
    /// </summary>
    public void StartDestroyEffect(GameObjectPool pool, DataMaster.BallType type)
    {
        this.pool = pool;
        if ((int)type < ResourceManager.getInstance.ballReleaseSprites.Length)
        {
            spriteEffect.sprite = ResourceManager.getInstance.ballReleaseSprites[(int)type];
        }
        StopAllCoroutines();
        StartCoroutine(PlayDestroyEffect());
    }

    IEnumerator PlayDestroyEffect()
    {
        yield return new WaitForSeconds(lifeTime);
        DestroyEffect();
    }

    public void DestroyEffect()
    {
        StopAllCoroutines();
        if (pool)
        {
            pool.Push(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
