/*
 * Passes 2D collision enter and exit events from layer-8 objects whose Ball is of Drop type on to
 * the GameMaster instance.
 */
using UnityEngine;

public class DropCollisionManager : MonoBehaviour
{
    private Ball ball = null;

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.layer == 8)
        {
            // Expects each layer-8 collider to carry a Ball; ball keeps the latest one.
            ball = coll.gameObject.GetComponent<Ball>();
            if (ball.BallType == DataMaster.BallType.Drop)
            {
                GameMaster.getInstance.OnColEnterDropBall(ball);
            }
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.layer == 8)
        {
            ball = coll.gameObject.GetComponent<Ball>();
            if (ball.BallType == DataMaster.BallType.Drop)
            {
                GameMaster.getInstance.OnColExitDropBall(ball);
            }
        }
    }

    void Start()
    {
       
    }
}
