/*
 * Runs the ball side of a chain-matching board game: it finds groups of touching compatible balls,
 * spawns balls, bombs, bosses, walls and drop balls from a shared pool, scores chains, and ends
 * turns and levels. Neighbour searches call Physics2D.OverlapCircleAll around a ball and recurse
 * into matching neighbours, collecting results in the shared lists recommandList,
 * recommandListTemp and deadList. Balls the player has linked sit in checkList, and MatchCheck
 * resolves that chain. It kills or damages balls, spawns a bomb for long chains, updates goals and
 * score, then clears the marks and ends the turn. ballTypeNumList is decremented when a random
 * ball is created and incremented in DestroyBall, so the two must stay paired.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class GameMaster : MonoBehaviour {

	/// <summary>
	/// Depth-first flood fill from ball. A neighbour is followed only if it is alive, compatible,
	/// and not already in recommandList or checkList, so each ball is entered once. Recursion depth
	/// equals the size of the connected group.
	/// </summary>
	private void StartFindMatchBalls(Ball ball, bool isGlowImmediately) {
		if (!ball) { return; }
		if (isGlowImmediately) { ball.ShowGlowEffect(); }
		// The ball is added before its neighbours are searched; otherwise two adjacent matching
		// balls would keep recursing into each other.
		recommandList.Add(ball);

		// StartIsMatchedBalls and DestroyMatchBalls use this same radius and layer mask; changing
		// only one makes the searches disagree about which balls touch.
		Collider2D[] searchList = Physics2D.OverlapCircleAll(ball.transform.position, 0.8970001f, 256);
		foreach (Collider2D col in searchList) {
			Ball target = col.gameObject.GetComponent<Ball>();
			if (target && !target.IsDead) {
				// Four ways to match: two ordinary balls (below Over) of the same type; an
				// ordinary source and a UFO target whose UFOType is the source's type; two UFOs
				// with equal UFOType; or a UFO source and a non-UFO target whose type equals the
				// source's UFOType.
				if ((target.BallType < DataMaster.BallType.Over && target.BallType == ball.BallType) || (target.BallType == DataMaster.BallType.UFO && ball.BallType != DataMaster.BallType.UFO && target.UFOType == ball.BallType) || (target.BallType == DataMaster.BallType.UFO && ball.BallType == DataMaster.BallType.UFO && target.UFOType == ball.UFOType) || (target.BallType != DataMaster.BallType.UFO && ball.BallType == DataMaster.BallType.UFO && ball.UFOType == target.BallType)) {
					if (!recommandList.Contains(target) && !checkList.Contains(target)) {
						StartFindMatchBalls(target, isGlowImmediately);
					}
				}
			}
		}
	}

	/// <summary>
	/// Re-runs the search with only the plain same-type rule and returns true when it reaches
	/// exactly as many balls as recommandList holds now. It clears recommandListTemp first, so
	/// earlier results don't count.
	/// </summary>
	private bool IsMatchedBalls(Ball ball) {
		if (!ball) { return false; }
		recommandListTemp.Clear();
		return StartIsMatchedBalls(ball);
	}

	/// <summary>
	/// The return values of the recursive calls are ignored; only the outermost call's final count
	/// comparison decides the result.
	/// </summary>
	private bool StartIsMatchedBalls(Ball ball) {
		if (!ball) { return false; }
		recommandListTemp.Add(ball);

		Collider2D[] searchList = Physics2D.OverlapCircleAll(ball.transform.position, 0.8970001f, 256);
		foreach (Collider2D col in searchList) {
			Ball target = col.gameObject.GetComponent<Ball>();
			if (target && !target.IsDead) {
				// Unlike StartFindMatchBalls, UFO links are not followed here, so a group joined
				// through a UFO comes out smaller.
				if (target.BallType < DataMaster.BallType.Over && target.BallType == ball.BallType && !recommandListTemp.Contains(target) && !checkList.Contains(target)) {
					StartIsMatchedBalls(target);
				}
			}
		}

		// Example: if recommandList holds 7 balls because a UFO joined two groups, and this search
		// reaches only 5, the result is false.
		if (recommandListTemp.Count == recommandList.Count) { return true; }
		else { return false; }
	}

	/// <summary>
	/// Kills ball, pushes it onto deadList, then recurses into live neighbours of exactly the same
	/// BallType that are neither checked nor already in deadList. deadList doubles as the visited
	/// set.
	/// </summary>
	private void DestroyMatchBalls(Ball ball) {
		if (!ball) { return; }
		KillBall(ball);
		deadList.Push(ball);

		Collider2D[] searchList = Physics2D.OverlapCircleAll(ball.transform.position, 0.8970001f, 256);
		foreach (Collider2D col in searchList) {
			Ball target = col.gameObject.GetComponent<Ball>();
			if (target && !target.IsDead && target.BallType == ball.BallType) {
				if (!checkList.Contains(target) && !deadList.Contains(target)) {
					DestroyMatchBalls(target);
				}
			}
		}
	}

	/// <summary>
	/// Types at or past Over get no spark. An empty pool also skips the effect. The effect is given
	/// the pool it came from and is tracked in destroyEffectList.
	/// </summary>
	private void ShowSparkEffect(Vector2 pos, DataMaster.BallType type) {
		if(type >= DataMaster.BallType.Over) { return; }

		GameObject obj = sparkPool.Pop();
		if(!obj) { return; }
		BallDestroyEffect effect = obj.GetComponent<BallDestroyEffect>();
		if (effect) {
			effect.StartDestroyEffect(sparkPool, type);
			effect.transform.position = pos;
			destroyEffectList.Push(obj);
		}
	}

	/// <summary>
	/// Same flow as ShowSparkEffect, but with the coin pool, and BallType.End is passed as the
	/// type.
	/// </summary>
	private void ShowSparkCoinEffect(Vector2 pos) {
		GameObject obj = sparkCoinPool.Pop();
		if (!obj) { return; }
		BallDestroyEffect effect = obj.GetComponent<BallDestroyEffect>();
		if (effect) {
			effect.StartDestroyEffect(sparkCoinPool, DataMaster.BallType.End);
			effect.transform.position = pos;
			destroyEffectList.Push(obj);
		}
	}

	private void GlowMatchBall(Ball ball) {
		FindMatchBalls(ball, true);
	}

	/// <summary>
	/// Sums GetBallScore over indices 0..matchBallCount-1. Example with matchSuccessCount 3 and 5
	/// balls: 10+10+10+20+30 = 80. A count of zero or less gives 0.
	/// </summary>
	private int GetBallsScore(int matchBallCount) {
		int ballScore = 0;
		for (int i = 0; i < matchBallCount; i++) {
			ballScore += GetBallScore(i);
		}
		return ballScore;
	}

	/// <summary>
	/// Indices below matchSuccessCount score a flat 10. Each later index adds another 10, so the
	/// first index past the threshold scores 20.
	/// </summary>
	private int GetBallScore(int matchIndex) {
		if (matchIndex >= matchSuccessCount) {
			return 10 + 10 * (matchIndex - matchSuccessCount + 1);
		}
		return 10;
	}

	/// <summary>
	/// SetBallCreatePos increments ballCreateCount before InitBall reads it, so the ball gets the
	/// post-increment value. This path does not touch ballTypeNumList.
	/// </summary>
	private Ball CreateTypeBall(DataMaster.BallType ballType = DataMaster.BallType.Yellow) {
		GameObject ballObj = ballPool.Pop();
		if (!ballObj) { return null; }
		Ball ball = ballObj.GetComponent<Ball>();
		if (ball) {
			SetBallCreatePos(ball);
			ball.InitBall(ballType, ballCreateCount);
			ballList.Add(ball);
		}
		return ball;
	}

	private Ball CreateRandomBall(bool isFirstSet = false) {
		GameObject ballObj = ballPool.Pop();
		if (!ballObj) { return null; }
		Ball ball = ballObj.GetComponent<Ball>();
		// The type is drawn and its remaining count decremented even when the popped object has no
		// Ball component. The bounds check skips types outside ballTypeNumList.
		DataMaster.BallType ballType = GetRandomBallType(isFirstSet);
		if (ballTypeNumList.Length > (int)ballType) {
			ballTypeNumList[(int)ballType]--;
		}
		if (ball) {
			SetBallCreatePos(ball);
			ball.InitBall(ballType, ballCreateCount);
			ballList.Add(ball);
		}
		return ball;
	}

	/// <summary>
	/// In debug mode it returns lastBallType unchanged. The result is always written to and read
	/// from lastBallType, so a roll that selects nothing repeats the previous type.
	/// </summary>
	private DataMaster.BallType GetRandomBallType(bool isFirstSet, DataMaster.BallType denyType = DataMaster.BallType.End) {
		if(!isDebugMode) {
			if(isFirstSet) {
				// First set: picks the type with the largest positive remaining count, and ties go
				// to the lowest index. If no count is above 0, lastBallType is kept.
				int maxNum = 0;
				for (int i = 0; i < ballTypeNumList.Length; i++) {
					if (ballTypeNumList[i] > maxNum) {
						maxNum = ballTypeNumList[i];
						lastBallType = (DataMaster.BallType)i;
					}
				}
			}
			else {
				// Random.Next excludes its upper bound, so the roll runs from 1 to
				// ballTypePerSum+50.
				int random = rand.Next(1, ballTypePerSum + 1 + 50);
				for (int i = 0; i < ballTypePerList.Length; i++) {
					if (ballTypePerList[i] != 0) {
						// The roll is compared with each nonzero entry in order, and the first
						// entry at least as large wins. Example with entries 0,30,60,100 and sum
						// 100: a roll of 45 gives index 2, and a roll of 120 matches nothing.
						if (random <= ballTypePerList[i]) {
							// Hitting the denied type triggers a fresh roll through recursion
							// instead of returning it.
							if (i == (int)denyType)
							{
								lastBallType = GetRandomBallType(isFirstSet, denyType);
							}
							else
							{
								lastBallType = (DataMaster.BallType)i;
							}
							break;
						}
					}
				}
			}
		}
		return lastBallType;
	}

	/// <summary>
	/// The boss type letter from DBManager picks the boss's bomb: A gives small, B medium, C large.
	/// Any other letter leaves End, meaning the boss gets an HP display instead. The boss is stored
	/// in bossBall, not ballList. leftBoss is decremented once a pool object was obtained, even if
	/// it has no Ball component.
	/// </summary>
	private Ball CreateBossBall() {
		GameObject ballObj = ballPool.Pop();
		if (!ballObj) { return null; }
		//보스종류에 따른 폭탄
		DataMaster.BombType bombType = DataMaster.BombType.End;
		char bossType = DBManager.getInstance.GetBossType(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
		switch (bossType) {
			case ('A'):
				bombType = DataMaster.BombType.BombS;
				break;
			case ('B'):
				bombType = DataMaster.BombType.BombM;
				break;
			case ('C'):
				bombType = DataMaster.BombType.BombL;
				break;
			default:
				break;
		}
		Ball ball = ballObj.GetComponent<Ball>();
		if (ball) {
			ball.transform.localPosition = new Vector2(0, 4f);
			ball.InitBoss(bombType);		
			objImageBossHp.SetActive(bombType == DataMaster.BombType.End);
			if(bombType == DataMaster.BombType.End) {
				SetBossHpTarget(ball);
			}
			bossBall = ball;
		}
		leftBoss--;
		return ball;
	}

	/// <summary>
	/// Re-rolls every ordinary or Over ball that still has Hp to a different type. The current type
	/// is passed as denyType, so a roll that lands on it is redrawn inside GetRandomBallType.
	/// </summary>
	public void CheckChangeBall()
	{
		foreach (Ball ball in ballList)
		{
			if (ball.BallType <= DataMaster.BallType.Over && ball.Hp > 0)
			{
				// A roll that matches nothing keeps the last type, so it is drawn again.
				DataMaster.BallType newType;
				do { newType = GetRandomBallType(false, ball.BallType); } while (newType == ball.BallType);
				ball.ChangeBallType(newType);
			}
		}
	}

	/// <summary>
	/// Link balls start at (0, 4) and are tracked in ballList, so ClearAllBall returns them to the
	/// pool.
	/// </summary>
	private Ball CreateLinkBall() {
		GameObject ballObj = ballPool.Pop();
		if (!ballObj) { return null; }
		Ball ball = ballObj.GetComponent<Ball>();
		if (ball) {
			ball.transform.localPosition = new Vector2(0, 4f);
			ball.InitLink();		
			ballList.Add(ball);
		}
		return ball;
	}

	/// <summary>
	/// Walls are real instances, not pooled. wallList is what lets ClearAllWall destroy them. The
	/// world position is set after parenting, so it isn't offset by the pool's transform.
	/// </summary>
	private void CreateWall() {
		var wall = Instantiate(objWall);
		wallList.Add(wall);
		wall.transform.parent = ballPool.transform;
		wall.transform.position = Vector2.up * -0.5f;
	}
	
	/// <summary>
	/// The column cycles with the remaining drop count. For counts 5, 4 and 3, x is 2.5, 0.5 and
	/// -1.5. The ball is added to both seedBallList and ballList.
	/// </summary>
	private Ball CreateDropBall() {
		GameObject ballObj = ballPool.Pop();
		if (!ballObj) { return null; }
		Ball ball = ballObj.GetComponent<Ball>();
		if (ball) {
			ball.transform.localPosition = new Vector2(-1.5f + (dropGoalCountAll%3) * 2 , 4f);
			ball.InitDrop(seedTypeNum);
			seedBallList.Add(ball);
			ballList.Add(ball);
			dropGoalCountAll--;
		}
		return ball;
	}

	/// <summary>
	/// Records the selected bomb type and prepares the matching area's Bomb component. Types other
	/// than S, M and L change only selectBomb.
	/// </summary>
	private void SetBombArea(Ball bomb) {
		if (!bomb) { return; }
		selectBomb = bomb.BombType;
		switch (bomb.BombType) {
		case DataMaster.BombType.BombS:
			bombSAreaPrefab.GetComponent<Bomb>().InitBomb(bomb);
			break;
		case DataMaster.BombType.BombM:
			bombMAreaPrefab.GetComponent<Bomb>().InitBomb(bomb);
			break;
		case DataMaster.BombType.BombL:
			bombLAreaPrefab.GetComponent<Bomb>().InitBomb(bomb);
			break;
		}
	}

	/// <summary>
	/// End in selectBomb means no bomb is selected, which ShowBombArea checks before drawing.
	/// </summary>
	private void DisableBombArea(Ball bomb) {
		if (!bomb) { return; }
		selectBomb = DataMaster.BombType.End;
		switch (bomb.BombType) {
		case DataMaster.BombType.BombS:
			bombSAreaPrefab.GetComponent<Bomb>().ClearBallList();
			break;
		case DataMaster.BombType.BombM:
			bombMAreaPrefab.GetComponent<Bomb>().ClearBallList();
			break;
		case DataMaster.BombType.BombL:
			bombLAreaPrefab.GetComponent<Bomb>().ClearBallList();
			break;
		}
	}

	/// <summary>
	/// Hides glow on recommended balls that are not in any check list before drawing the area. A
	/// live boss is added to the area before it is shown.
	/// </summary>
	private void ShowBombArea() {
		HideAllUnCheckedGlowBall();
		if(selectBomb != DataMaster.BombType.End) {
			Bomb bomb = GetBombModel(selectBomb);
			if(bossBall && !bossBall.IsDead) {
				bomb.AddBombArea(bossBall);
			}
			bomb.ShowBombArea();
		}
	}

	/// <summary>
	/// Returns null for any type other than the three bomb sizes.
	/// </summary>
	private Bomb GetBombModel(DataMaster.BombType type) {
		switch (type) {
		case DataMaster.BombType.BombS:
			return bombSAreaPrefab.GetComponent<Bomb>();
		case DataMaster.BombType.BombM:
			return bombMAreaPrefab.GetComponent<Bomb>();
		case DataMaster.BombType.BombL:
			return bombLAreaPrefab.GetComponent<Bomb>();
		}
		return null;
	}

	/// <summary>
	/// BallNum selects which UFO HP image to use, and indices past the array are ignored. The image
	/// is reparented onto the ball with local position and rotation reset, so it moves with that
	/// ball.
	/// </summary>
	private void SetUFOHpTarget(Ball ball) {
		if (!ball) { return; }
		int ufoIndex = ball.BallNum;
		if (ufoIndex >= objImageUFOHps.Length) { return; }
		objImageUFOHps[ufoIndex].SetActive(true);
		objImageUFOHps[ufoIndex].transform.SetParent(ball.transform);
		objImageUFOHps[ufoIndex].transform.localPosition = Vector2.zero;
		objImageUFOHps[ufoIndex].transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// The single boss HP image is moved under the boss ball the same way, so it follows the boss.
	/// </summary>
	private void SetBossHpTarget(Ball ball) {
		if (!ball) { return; }
		objImageBossHp.SetActive(true);
		objImageBossHp.transform.SetParent(ball.transform);
		objImageBossHp.transform.localPosition = Vector2.zero;
		objImageBossHp.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Spawns a bomb at the target ball's world position and tracks it in ballList. An empty pool
	/// or null target spawns nothing.
	/// </summary>
	private void CreateBomb(Ball targetBall, DataMaster.BombType bombType) {
		if (!targetBall) { return; }
		GameObject ballObj = ballPool.Pop();
		if (!ballObj) { return; }
		Ball ball = ballObj.GetComponent<Ball>();
		if (ball) {
			ball.InitBomb(bombType);
			ball.transform.position = targetBall.transform.position;
			ballList.Add(ball);
		}
	}

	/// <summary>
	/// Same as the ball-targeted overload, but at an explicit world position.
	/// </summary>
	private void CreateBomb(Vector2 pos, DataMaster.BombType bombType) {
		GameObject ballObj = ballPool.Pop();
		if (!ballObj) { return; }
		Ball ball = ballObj.GetComponent<Ball>();
		if (ball) {
			ball.InitBomb(bombType);
			ball.transform.position = pos;
			ballList.Add(ball);
		}
	}

	/// <summary>
	/// x steps through 7 columns from -2.4 to 2.4, 0.8 apart. y rises 0.05 per spawn so new balls
	/// stack. Example count 9: x = 0.8*2-2.4 = -0.8, y = 4.45. The count wraps from 101 back to 1,
	/// which keeps y at most 9.
	/// </summary>
	private void SetBallCreatePos(Ball ball) {
		if(!ball) { return; }
		float moveX = 0.8f * (ballCreateCount % 7.0f) - 2.4f;
		float moveY = 4f + (ballCreateCount * 0.125f * 0.4f);
		ballCreateCount++;
		if (ballCreateCount > 100) { ballCreateCount = 1; }
		ball.transform.localPosition = new Vector2(moveX, moveY);
	}

	/// <summary>
	/// In Survive mode, crossing the current target score levels up, and LevelUpSurvive raises that
	/// target.
	/// </summary>
	private void AddScore(int value = 1) {
		PlayerInfoManager.getInstance.AddScore(value);
		if (rankGameType == DataMaster.RankGameType.Survive) {
			if (PlayerInfoManager.getInstance.Score >= PlayerInfoManager.getInstance.RankGameSurviveScore) {
				LevelUpSurvive();
			}
		}
	}

	/// <summary>
	/// Adds the score in about 20 increments, 0.02 s apart. Example 45: steps of 2 twenty-two
	/// times, then a final 1. Values of zero or less add nothing.
	/// </summary>
	IEnumerator PlayAddScore(int value = 1) {
		int addValue = value / 20; //20분할
		if (addValue < 1) { addValue = 1; }

		while (value > 0) {
			if (addValue > value) { addValue = value; }
			value -= addValue;
			AddScore(addValue);
			yield return new WaitForSeconds(0.02f);
		}
	}

	/// <summary>
	/// PlayerInfoManager levels up first, so the RankGameSurviveScore read afterwards is the new
	/// target. The score is redrawn only if the animated UI score has already caught up.
	/// </summary>
	private void LevelUpSurvive() {
		AudioManager.getInstance.PlayLevelUpSE();
		PlayerInfoManager.getInstance.LevelUpSurvive();
		UIManager.getInstance.ResetUIScore();
		scoreMax = PlayerInfoManager.getInstance.RankGameSurviveScore;
		UIManager.getInstance.SetMaxScore(scoreMax);
		if (UIManager.getInstance.UiScore == PlayerInfoManager.getInstance.Score) {
			UIManager.getInstance.DrawScore(PlayerInfoManager.getInstance.Score);
		}
		UIManager.getInstance.ChangeSurviveLevelCount(PlayerInfoManager.getInstance.RankGameSurviveLevel);
		UIManager.getInstance.ChangeSurviveScoreCount(PlayerInfoManager.getInstance.RankGameSurviveScore);
		ResetTimer();

		StartCoroutine(PlayLevelUp());
	}

	/// <summary>
	/// The chain length needed to clear an Over level grows by one per level, up to 15. The slots
	/// reset to one remaining, and the gauge is emptied.
	/// </summary>
	private void LevelUpOver() {
		AudioManager.getInstance.PlayLevelUpSE();
		PlayerInfoManager.getInstance.LevelUpOver();
		if (overCountLine < 15) {
			overCountLine++;
		}
		leftOver = 1;
		UIManager.getInstance.InitOverCountSlots(leftOver, overCountLine);
		UIManager.getInstance.SetOverLinkGauge(0, overCountLine);
		ResetTimer();

		StartCoroutine(PlayLevelUp());
	}

	IEnumerator PlayLevelUp() {
		yield return new WaitForSeconds(1);
	}

	/// <summary>
	/// Each checked ball is unmarked before the lists are cleared, because clearing first would
	/// lose the references needed to unmark them.
	/// </summary>
	private void UnMarkAll() {
		for (int i = 0; i < checkList.Count; i++) {
			UnMarkBall(checkList[i]);
		}
		HideAllGlowBall();
		recommandList.Clear();
		checkList.Clear();
		UIManager.getInstance.HideChainUI();
	}

	private void UnFocusAllCheckedBall() {
		for (int i = 0; i < checkList.Count; i++) {
			UnFocusBall(checkList[i]);
		}
	}

	/// <summary>
	/// Resolves the chain in checkList. The tutorial branch kills or damages balls and makes
	/// scripted bombs. The normal branch also scores, spawns bombs by chain length, updates goals,
	/// rocks, seeds and UFOs, and ends the turn.
	/// </summary>
	private void MatchCheck() {
		bool isBombBorn = false;
		int deadCount = 0;
		Dictionary<DataMaster.BallType, int> killDic = new Dictionary<DataMaster.BallType, int>();
		if (isTuturialMission) {
			for (int i = 0; i < checkList.Count; i++) {
				
				// Balls at Hp 0 die and go onto deadList; others take a hit through AttackJelly.
				if (checkList[i].Hp == 0) {
					KillBall(checkList[i]);
					deadList.Push(checkList[i]);
					deadCount++;
				}
				else {
					AttackJelly(checkList[i], true);
				}
			}
			//튜토리얼 폭탄만들기
			if(tutorialStep == 1) {
				// Tutorial steps 1, 20 and 23 always make a scripted bomb. At step 23, a chain of
				// 8 or more makes a medium bomb instead of a small one.
				CreateBomb(new Vector2(0, -2.45f), DataMaster.BombType.BombS);
			}
			else if (tutorialStep == 20) {
				if (checkList.Count > 0) {
					CreateBomb(checkList[checkList.Count - 1], DataMaster.BombType.BombS);
				}
			}
			else if (tutorialStep == 23) {
				if (checkList.Count >= 8) {
					CreateBomb(checkList[checkList.Count - 1], DataMaster.BombType.BombM);
					ChangeBombGoalCount(DataMaster.BombType.BombM, 1);
				}
				else if (checkList.Count > 0) {
					CreateBomb(checkList[checkList.Count - 1], DataMaster.BombType.BombS);
				}
			}
			// The coroutine receives the value isTargetBoss has at this point, before it is reset
			// just below.
			StartCoroutine(WaitBallReleaseComplete(deadList, isTargetBoss));
			if (bossBall && bossHp > 0 && !bossBall.IsDead && isTargetBoss) {
				if (bossBall.Hp <= 0) {
					HitBoss(1);
				}
				isTargetBoss = false;
			}

			//UFO damage
			if (leftUFO > 0 && isTargetUFO) {
				//UFO찾기
				List<Ball> ufoBalls = new List<Ball>();
				int nonUFOCount = 0;
				for (int i = 0; i < checkList.Count; i++) {
					if (checkList[i].BallType == DataMaster.BallType.UFO) {
						ufoBalls.Add(checkList[i]);
					}
				}
				//UFO제외 숫자 세기
				for (int i = 0; i < checkList.Count; i++) {
					if (checkList[i].BallType != DataMaster.BallType.UFO) {
						nonUFOCount++;
					}
				}
				//UFO 대미지 주기
				for (int i = 0; i < ufoBalls.Count; i++) {
					DamageToUFO(ufoBalls[i], nonUFOCount);
				}
				isTargetUFO = false;
			}
			UnFocusAllCheckedBall();
			UnMarkAll();
			AddTutorialStep();
		}
		else {
			// UFOs at Hp 0 are skipped here; PlayDamageUFO kills them once its delayed hits
			// finish.
			for (int i = 0; i < checkList.Count; i++) {
				if (checkList[i].Hp == 0) {
					if(checkList[i].BallType == DataMaster.BallType.UFO) { continue; }
					KillBall(checkList[i]);
					deadList.Push(checkList[i]);
					// deadCount counts ordinary balls and Link balls. killDic counts every killed
					// type except Link and feeds the goal counters.
					if (checkList[i].BallType < DataMaster.BallType.Over || checkList[i].BallType == DataMaster.BallType.Link) {
						if(checkList[i].BallType != DataMaster.BallType.UFO) {
							deadCount++;
						}
					}

					if(checkList[i].BallType != DataMaster.BallType.Link) {
						if(killDic.ContainsKey(checkList[i].BallType)) {
							killDic[checkList[i].BallType]++;
						}
						else {
							killDic.Add(checkList[i].BallType, 1);

						}
					}
				}
				else if (checkList[i].BallType < DataMaster.BallType.Over) {
					AttackJelly(checkList[i], true);
				}
			}

			rescueStarCount += deadCount;

			//폭탄 몇개가 나오나 확인하고 새로 만들 폭탄 타입을 정하자.
			DataMaster.BombType bombType = DataMaster.BombType.BombS;
			// Bomb size follows deadCount: 6-7 small, 8-9 medium, 10 or more large. Example: 9
			// kills shows Amazing and makes a medium bomb. The Good sound plays on every other
			// qualifying chain through seCount.
			isBombBorn = deadCount >= 6;
			if (deadCount >= 10) {
				AudioManager.getInstance.PlayPerfectSE();
				UIManager.getInstance.ShowChainEffect(DataMaster.KillEffectType.Perfect);
				bombType = DataMaster.BombType.BombL;
			} else if (deadCount >= 8) {
				AudioManager.getInstance.PlayAmagingSE();
				UIManager.getInstance.ShowChainEffect(DataMaster.KillEffectType.Amazing);
				bombType = DataMaster.BombType.BombM;
			} else if (deadCount >= 6) {
				if(seCount % 2 == 0) {
					AudioManager.getInstance.PlayGoodSE();
				}
				seCount++;
				UIManager.getInstance.ShowChainEffect(DataMaster.KillEffectType.Good);
				bombType = DataMaster.BombType.BombS;
			}

			//push질 마지막 index
			Ball targetBall = null;
			// The bomb spawns at the last dead ball in chain order. If none died, it spawns at the
			// last checked ball.
			for (int i = checkList.Count - 1; i >= 0; i--) {
				if (checkList[i].IsDead) {
					targetBall = checkList[i];
					break;
				}
			}
			if (!targetBall) {
				if(checkList.Count > 0) {
					targetBall = checkList[checkList.Count - 1];
				}
			}

			//폭탄 몇개가 나오나 설정
			if(isBombBorn) {
				AudioManager.getInstance.PlayBombBornSE();
				CreateBomb(targetBall, bombType);
				ChangeBombGoalCount(bombType, 1);
			}

			foreach (var dic in killDic)
			{
				ChangeGoalCount(dic.Key, dic.Value);
			}

			//계층 없애기
			if (deadCount >= overCountLine) {
				if (rankGameType == DataMaster.RankGameType.Over) {
					AddScore(GetBallsScore(deadCount));
					LevelUpOver();
				}
				if (!isClearOverGoal) {
					ChangeOverGoalCount(1);
					AudioManager.getInstance.PlayLevelUpSE();
					if (checkList.Count > 0) {
						UIManager.getInstance.ShowReleaseEffect(DataMaster.BallType.Over, checkList[0].transform.position);
					}
				}
			}

			// Combo multiplier is 1 + 0.2 per combo step after the first. Example: base 80 with
			// combo 3 gives 80*1.4 = 112. A combo below 1 zeroes the score. It is skipped once the
			// stage is clear, or when the combo goal is cleared outside Combo mode.
			int ballsScore = GetBallsScore(deadCount);
			if(!isClearComboGoal || rankGameType == DataMaster.RankGameType.Combo) {
				if(!isStageClear) {
					if (comboCount > 1) {
						ballsScore = Convert.ToInt32(ballsScore * (1 + (comboCount - 1) * 0.2f));
					}
					if (comboCount < 1) {
						ballsScore = 0;
					}
				}
			}

			// In Over mode this AddScore is skipped, so only the overCountLine branch above adds
			// score.
			if(rankGameType != DataMaster.RankGameType.Over) {//Over게임은 위에서 스코어 처리
				AddScore(ballsScore); 
			}
			UIManager.getInstance.DrawScoreUpExpect(ballsScore, targetBall.transform.position);

			StartCoroutine(WaitBallReleaseComplete(deadList, isTargetBoss));
			if (bossBall && bossHp > 0 && !bossBall.IsDead && isTargetBoss) {
				if(bossBall.Hp <= 0) {
					HitBoss(1);
				}
				isTargetBoss = false;
			}

			//UFO damage
			if(leftUFO > 0 && isTargetUFO) {
				//UFO찾기
				List<Ball> ufoBalls = new List<Ball>();
				// Each UFO in the chain takes one hit per non-UFO ball in the chain (HitUFO).
				int nonUFOCount = 0;
				for (int i = 0; i < checkList.Count; i++) {
					if (checkList[i].BallType == DataMaster.BallType.UFO) {
						ufoBalls.Add(checkList[i]);
					}
				}
				//UFO제외 숫자 세기
				for (int i = 0; i < checkList.Count; i++) {
					if (checkList[i].BallType != DataMaster.BallType.UFO) {
						nonUFOCount++;
					}
				}
				//UFO 대미지 주기
				for (int i = 0; i < ufoBalls.Count; i++) {
					DamageToUFO(ufoBalls[i], nonUFOCount);
				}
				isTargetUFO = false;
			}
			// Each checked rock scores 30. A rock with Hp left takes 1 damage; one already at 0 is
			// removed from rockList, killed and counted toward the rock goal.
			if (rockList.Count > 0 && rockCheckList.Count > 0) {
				for (int i = 0; i < rockCheckList.Count; i++) {
					AudioManager.getInstance.PlayRockSE();
					AddScore(30);
					UIManager.getInstance.ShowScoreUpUI(rockCheckList[i].transform.position, 30);
					if (rockCheckList[i].Hp > 0) {
						rockCheckList[i].Damage(1);
						rockCheckList[i].HideGlowEffect(false);
						ShowRockHitEffect(rockCheckList[i]);
					} else {
						if (rockList.Contains(rockCheckList[i])) {
							rockList.Remove(rockCheckList[i]);
						}
						KillBall(rockCheckList[i]);
						deadList.Push(rockCheckList[i]);
						ChangeRockGoalCount(1);
					}
				}
			rockCheckList.Clear();
			}
			// Each checked seed scores 200 but takes damage only while Hp is above 1. A damaged
			// seed still waiting in seedDropList is removed from it and handed to
			// OnColEnterDropBall.
			if (seedBallList.Count > 0 && seedCheckList.Count > 0) {
				for (int i = 0; i < seedCheckList.Count; i++) {
					AudioManager.getInstance.PlayBubbleSE();
					AddScore(200);
					UIManager.getInstance.ShowScoreUpUI(seedCheckList[i].transform.position, 200);
					if (seedCheckList[i].Hp > 1) {
						seedCheckList[i].Damage(1);
						seedCheckList[i].HideGlowEffect(false);
						ShowRockHitEffect(seedCheckList[i]);
						if (seedDropList.Contains(seedCheckList[i])) {
							seedDropList.Remove(seedCheckList[i]);
							OnColEnterDropBall(seedCheckList[i]);
						}
					}
				}
				seedCheckList.Clear();
			}
			// Goal checks run only during play, before the stage is cleared and outside fever
			// time.
			if(isPlayable && !isStageClear && !isFeverTime) {
				CheckCompleteGoal();
				CheckCompleteBombGoal();
				CheckCompleteScoreGoal();
				CheckCompleteRockGoal();
				CheckCompleteJellyGoal();
				CheckCompleteOverGoal();
				CheckCompleteClearStarGoal();
			}
			UnFocusAllCheckedBall();
			UnMarkAll();

			checkList.Clear();
			// Only turn-limited stages spend a turn per chain.
			if (limitType == DataMaster.LimitType.Turn) {
				FinishTurn();
				UIManager.getInstance.SetVisibleMoveMinusMark(false);
			}
		}
	}

	/// <summary>
	/// Only starts the HitUFO coroutine; the damage arrives later, over several frames.
	/// </summary>
	private void DamageToUFO(Ball ball, int damage = 1) {
		StartCoroutine(HitUFO(ball, damage));
	}

	/// <summary>
	/// Applies damageCount hits 0.2 s apart, at least one even when damageCount is 0 or less. Each
	/// hit scores 30. Example with 3: hits at 0.2, 0.4 and 0.6 s, 90 points. The position is
	/// captured before KillBall for the release effect.
	/// </summary>
	IEnumerator PlayDamageUFO(Ball ball, int damageCount) {
		yield return new WaitForSeconds(0.2f);
		ball.Damage(1);
		AddScore(30);
		AudioManager.getInstance.PlayRockSE();
		UIManager.getInstance.ShowScoreUpUI(ball.transform.position, 30);
		for (int i = 1; i < damageCount; i++) {
			yield return new WaitForSeconds(0.2f);
			ball.Damage(1);
			AddScore(30);
			AudioManager.getInstance.PlayRockSE();
			UIManager.getInstance.ShowScoreUpUI(ball.transform.position, 30);
		}
		if (ball.Hp <= 0) {
			var pos = ball.transform.position;
			KillBall(ball);
			deadList.Push(ball);
			leftUFO--;
			UIManager.getInstance.ShowReleaseEffect(DataMaster.BallType.UFO, pos);
		}
	}

	/// <summary>
	/// Any real item ends item mode and clears touch state, so the next touch starts a new chain.
	/// </summary>
	private void OnUsedItem(DataMaster.ItemType type) {
		if (type == DataMaster.ItemType.End) { return; }
		CancelUseItem();
		lastCheckBall = touchBall = null;
		isTouched = false;
	}

	/// <summary>
	/// Adds 100 points, then stages numbered 98 and up end the rank game; lower stages run the
	/// normal clear.
	/// </summary>
	public void TestWin(bool isWithFever = false) {
		if (!isStageClear) {
			AddScore(100);
			if(PlayerInfoManager.getInstance.StageNum >= 98) {
				FinishRankGame();
			}
			else {
				StageClear();
			}
		}
		
	}

	public void TestLose() {
	}

	/// <summary>
	/// Spends one turn and is a no-op in debug mode or with no turns left. The tutorial object
	/// hides exactly when 5 turns have been used. The shuffle gauge refills to 2 every turn.
	/// </summary>
	private void FinishTurn() {
		if(isDebugMode) { return; }
		if (leftTurn <= 0) { return; }
		leftTurn--;
		UIManager.getInstance.DrawLeftTurn(leftTurn);
		if(leftTurnMax - leftTurn == 5) {
			UIManager.getInstance.HideTutoObject();
		}
		// With 5 or fewer turns left the warning starts, unless the stage is already clear, in
		// which case it is hidden.
		if (leftTurn <= 5) {//5이하로 남으면 보초 울림
			if (!isStageClear && !isWarning) {
				ShowWarningEffect();
			}
			else if (isStageClear && isWarning) {//목표 달성했으면 종료
				HideWarningEffect();
			}
		}
		else {//아니면 보초 종료
			if(isWarning) {
				HideWarningEffect();
			}
		}
		ResetShuffleGauge();
		// At zero turns without a clear, item use is cancelled and game over is checked after a
		// delay.
		if(!isStageClear && leftTurn <= 0) {
			CancelUseItem();
			StartCoroutine(PlayWaitCheckGameOver());
		}
	}

	/// <summary>
	/// isStageClear is checked again after 0.6 s, so a clear that lands during the wait prevents
	/// GameSet.
	/// </summary>
	IEnumerator PlayWaitCheckGameOver() {
		yield return new WaitForSeconds(0.6f);
		if(!isStageClear) {
			StartCoroutine(GameSet());
		}
	}

	/// <summary>
	/// A short click spends one gauge point; any other use empties the gauge.
	/// </summary>
	private void UseShuffle(bool isShotClick) {
		if (isShotClick) {
			shuffleGaugeValue--;
		}
		else {
			shuffleGaugeValue = 0;
		}
		UIManager.getInstance.DrawShuffleGauge(shuffleGaugeValue);
	}

	private void ResetShuffleGauge() {
		shuffleGaugeValue = 2;
		UIManager.getInstance.DrawShuffleGauge(shuffleGaugeValue);
	}

	/// <summary>
	/// Rejects balls at or past Over, except Link and UFO. The line is drawn to checkList[Count-2],
	/// which is the previous ball only when this ball has already been appended to checkList.
	/// </summary>
	private void MarkBall(Ball ball) {
		if (!ball) { return; }
		if(ball.BallType >= DataMaster.BallType.Over && ball.BallType != DataMaster.BallType.Link && ball.BallType != DataMaster.BallType.UFO) {
			return;
		}
		UnFocusAllCheckedBall();
		FocusBall(ball);
		ball.MarkBall(checkList.Count);
		if (checkList.Count > 1)
			ball.DrawLine(checkList[checkList.Count - 2].gameObject);
	}

	private void UnMarkBall(Ball ball) {
		if (!ball) { return; }
		UnFocusBall(ball);
		ball.UnMarkBall();
	}

	private void HideGlowBall(Ball ball) {
		if (!ball) { return; }
		ball.HideGlowEffect(false);
	}

	/// <summary>
	/// Clears glow on every tracked ball and on both recommendation and check lists.
	/// </summary>
	private void HideAllGlowBall() {
		foreach (var ball in ballList) {
			ball.HideGlowEffect(false);
		}
		foreach (var ball in recommandList) {
			HideGlowBall(ball);
		}
		foreach (var ball in checkList) {
			ball.HideGlowEffect(false);
		}
	}
	/// <summary>
	/// Keeps glow on balls that are in checkList, rockCheckList or seedCheckList, and hides it on
	/// other recommended balls.
	/// </summary>
	private void HideAllUnCheckedGlowBall() {
		foreach (var ball in recommandList) {
			if (!checkList.Contains(ball) && !rockCheckList.Contains(ball) && !seedCheckList.Contains(ball)) {
				HideGlowBall(ball);
			}
		}
	}

	/// <summary>
	/// Replaces a destroyed ball with a random one, keeping the board count steady. Its type is
	/// returned to ballTypeNumList before the new type is drawn.
	/// </summary>
	private void RebornBall(Ball ball, bool isCoin = false) {
		if (!ball) { return; }
		DestroyBall(ball, isCoin);
		CreateRandomBall();
	}

	/// <summary>
	/// Gives the ball's type back to ballTypeNumList, undoing the decrement made in
	/// CreateRandomBall. Coin destruction also raises the fever count and updates the fever UI.
	/// </summary>
	private void DestroyBall(Ball ball, bool isCoin = false) {
		if (!ball) { return; }
		if (ballTypeNumList.Length > (int)ball.BallType) {
			ballTypeNumList[(int)ball.BallType]++;
		}
		if(isCoin) {
			feverCount++;
			UIManager.getInstance.SetActiveFeverHand(false);
			UIManager.getInstance.SetFeverCountText(feverCount);
			ball.DestroyBall();
		} else {
			ball.DestroyBall();
		}
	}

	/// <summary>
	/// Returns every tracked ball to the pool, taking from the front until ballList is empty.
	/// </summary>
	private void ClearAllBall() {
		while (ballList.Count > 0) {
			ballPool.Push(ballList[0].gameObject);
			ballList.RemoveAt(0);
		}
	}

	/// <summary>
	/// Walls are destroyed rather than pooled, since CreateWall instantiates them.
	/// </summary>
	private void ClearAllWall() {
		while (wallList.Count > 0) {
			Destroy(wallList[0].gameObject);
			wallList.RemoveAt(0);
		}
	}
}
