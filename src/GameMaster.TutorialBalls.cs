/*
 * Spawns the tutorial's preset row of balls as a coroutine, one ball per yield, using
 * CreateTypeBall and CreateLinkBall and then placing each ball at a fixed local position on the
 * row y = 4. Step 0 builds seven balls and step 1 builds eight; any other step value ends the
 * coroutine without creating anything.
 */
using UnityEngine;
using System.Collections;

public partial class GameMaster : MonoBehaviour {

	IEnumerator EffectCreateBalls (int step)
	{
		Ball ball = null;

		// One zero-length wait is reused for every yield; it still suspends the coroutine until a
		// later frame, so the balls appear one after another.
		WaitForSeconds wait = new WaitForSeconds (0f);

		if (step == 0) {
			for (int i = 0; i < 7; i++) {

				if (i != 3) {
					// Integer Random.Range excludes its maximum, so slots 4 to 6 get type 0 or 1
					// and slots 0 to 2 get type 1 or 2.
					ball = CreateTypeBall ((DataMaster.BallType)(i >= 4 ? Random.Range (0, 2) : Random.Range (1, 3)));
				} else {
					// The centre slot (index 3, x = 0) always holds the link ball.
					ball = CreateLinkBall ();

				}

				// Step 0 places the balls symmetrically about x = 0 at -2.4, -1.7, -1.0, 0, 1.0,
				// 1.7 and 2.4.
				switch (i) {
				case 0:
					{
						ball.transform.localPosition = new Vector2 (-2.4f, 4f);
					}
					break;
				case 1:
					{
						ball.transform.localPosition = new Vector2 (-1.7f, 4f);
					}
					break;
				case 2:
					{
						ball.transform.localPosition = new Vector2 (-1.0f, 4f);
					}
					break;
				case 3:
					{
						ball.transform.localPosition = new Vector2 (0.0f, 4f);
					}
					break;
				case 4:
					{
						ball.transform.localPosition = new Vector2 (1.0f, 4);
					}
					break;
				case 5:
					{
						ball.transform.localPosition = new Vector2 (1.7f, 4f);
					}
					break;
				case 6:
					{
						ball.transform.localPosition = new Vector2 (2.4f, 4f);
					}
					break;
				default:
					{

					}
					break;
				}
				yield return wait;
			}
		} else if (step == 1) {
			for (int i = 0; i < 8; i++) {

				// Gives four red balls (i = 0 to 3), a blue ball at i = 4 (x = 0) and three yellow
				// balls (i = 5 to 7).
				if (i < 4) {
					ball = CreateTypeBall (DataMaster.BallType.Red);
				} else if (i > 4) {
					ball = CreateTypeBall (DataMaster.BallType.Yellow);
				} else {
					ball = CreateTypeBall (DataMaster.BallType.Blue);
				}

				switch (i) {
				case 0:
					{
						// This extra red ball sits at -2.05, between the -2.4 and -1.7 slots,
						// which is how step 1 fits eight balls.
						ball.transform.localPosition = new Vector2 (-2.05f, 4f);
					}
					break;
				case 1:
					{
						ball.transform.localPosition = new Vector2 (-2.4f, 4f);
					}
					break;
				case 2:
					{
						ball.transform.localPosition = new Vector2 (-1.7f, 4f);
					}
					break;
				case 3:
					{
						ball.transform.localPosition = new Vector2 (-1.0f, 4f);
					}
					break;
				case 4:
					{
						ball.transform.localPosition = new Vector2 (0.0f, 4f);
					}
					break;
				case 5:
					{
						ball.transform.localPosition = new Vector2 (1.0f, 4f);
					}
					break;
				case 6:
					{
						ball.transform.localPosition = new Vector2 (1.7f, 4f);
					}
					break;
				case 7:
					{
						ball.transform.localPosition = new Vector2 (2.4f, 4f);
					}
					break;
				default:
					{

					}
					break;
				}
				yield return wait;
			}
		}
	}
}
