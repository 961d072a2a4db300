using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The blast area of an armed bomb ball. It is moved onto the bomb and holds the balls that its
/// circle collider covers; those are the balls the explosion takes. It shows while the bomb is
/// armed.
/// </summary>
public class Bomb : MonoBehaviour
{
    [SerializeField]
    private CircleCollider2D areaCollider;

    private Ball syncBall;
    private List<Ball> areaBalls = new List<Ball>();

    public void InitBomb(Ball ball)
    {
        ClearBallList();
        syncBall = ball;
        transform.position = ball.transform.position;

        // Mask 256 is layer 8, where the balls' own colliders are.
        float radius = areaCollider.radius * transform.lossyScale.x;
        foreach (Collider2D col in Physics2D.OverlapCircleAll(transform.position, radius, 256))
        {
            Ball target = col.gameObject.GetComponent<Ball>();
            if (target && target != ball && !target.IsDead)
            {
                AddBombArea(target);
            }
        }
    }

    public void ClearBallList()
    {
        foreach (Ball ball in areaBalls)
        {
            if (ball)
            {
                ball.HideBombArea();
            }
        }
        areaBalls.Clear();
        syncBall = null;
        gameObject.SetActive(false);
    }

    public void AddBombArea(Ball ball)
    {
        if (ball && !areaBalls.Contains(ball))
        {
            areaBalls.Add(ball);
        }
    }

    public void ShowBombArea()
    {
        gameObject.SetActive(true);
        foreach (Ball ball in areaBalls)
        {
            if (ball && !ball.IsDead)
            {
                ball.ShowBombArea();
            }
        }
    }

    public Ball GetSyncBall()
    {
        return syncBall;
    }

    public Ball[] GetBombAreaBalls()
    {
        return areaBalls.ToArray();
    }
}
