/*
 * Coroutines that run GameMaster's timed sequences: filling the board at stage start with shuffled
 * coloured balls, rocks and jelly covers; setting off bombs one by one with effect animations;
 * playing boss and UFO hit effects and UFO damage ticks; and, after delays, adding score or ending
 * the game. BombFlowNew holds isBombPlaying true while it runs, and both BombFlow and GameSet poll
 * isBombPlaying and isDestroyPlaying until both are false before going on. bombList is a stack
 * drained by popping, so bombs go off in reverse push order. Effect objects taken from pools are
 * pushed back after their animation delay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class GameMaster : MonoBehaviour {

	/// <summary>
	/// Places 45 pieces in total: 45 minus rockCount coloured balls plus rockCount rocks. The
	/// per-type counts in ballTypeNumList are decremented only when the type index is in range.
	/// </summary>
	IEnumerator CreateStageMissionBall(){
		List<DataMaster.BallType> list = new List<DataMaster.BallType> ();
		int[] jellys = DBManager.getInstance.GetJellyStarList (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
		int[] rocks = DBManager.getInstance.GetRockCountList (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
		int rockCount = 0;
		for (int i = 0; i < rocks.Length; i++) {
			rockCount += rocks[i];
		}
		// Average gap between rocks. With 5 rocks it is 45 / 5 = 9. With no rocks it is 1, which
		// avoids dividing by zero.
		int createRockStep = rockCount > 0 ? 45 / rockCount : 1;

		for (int i = 0; i < 45 - rockCount; i++) {
			DataMaster.BallType ballType = GetRandomBallType (true);
			if (ballTypeNumList.Length > (int)ballType)
				ballTypeNumList [(int)ballType]--;
			
			list.Add (ballType);
		}

		Ball ball = null;

		WaitForSeconds wait = new WaitForSeconds (0.05f);
		yield return wait;
		Shuffle (list);
		yield return wait;
		Shuffle (list);
		yield return wait;
		
		int rockSpacing = 0;
		for(int i = 0; i < list.Count; i++){
			ball = CreateTypeBall (list [i]);
			if (ball && rockCount > 0) {
				// System.Random.Next excludes its upper bound, so the spacing is step-2 to step,
				// e.g. 7 to 9 for a step of 9. For a step of 1 or 2 the result can be 0 or less,
				// and it is clamped to 1 so that i % rockSpacing never divides by zero.
				rockSpacing = rand.Next (createRockStep - 2, createRockStep + 1);
				if (rockSpacing <= 0)
					rockSpacing = 1;
				// i = 0 always passes, so the first rock follows the first ball. Each rock is
				// taken from the lowest rock type index that still has a count left.
				if (i % rockSpacing == 0) {
					for (int k = 0; k < rocks.Length; k++) {
						if (rocks [k] > 0) {
							CreateRockBall (k);
							rocks [k]--;
							rockCount--;
							break;
						}
					}
				}
			}
		}

		// Rocks not placed between balls are added after all balls. rockCount is not decremented
		// in this loop, so exactly that many more rocks are attempted.
		if (rockCount > 0) {
			for (int i = 0; i < rockCount; i++) {
				for (int k = 0; k < rocks.Length; k++) {
					if (rocks [k] > 0) {
						CreateRockBall (k);
						rocks [k]--;
						break;
					}
				}
			}
		}
			
		// A jelly is tried only after four eligible balls have been skipped, so the fifth eligible
		// ball gets the first try. A failed try leaves failCount above 3, so the next eligible
		// ball tries at once. Jelly index k matches colour k % End: indices below End add a cover
		// of 1, and higher indices add a cover of 2.
		int failCount = 0;
		for(int i = 0; i < ballList.Count; i++){
			// Only plain coloured balls (Yellow to Blue) with no Hp can carry a jelly cover; rocks,
			// bosses and UFOs are skipped.
			if (ballList [i].BallType > DataMaster.BallType.Blue || ballList[i].Hp > 0) {
				continue;
			}

			if (failCount > 3) {
				for (int k = 0; k < jellys.Length; k++) {
					if (jellys [k] > 0 && (int)ballList [i].BallType == k % (int)DataMaster.BallType.End) {
						ballList [i].AddCover (k < (int)DataMaster.BallType.End ? 1 : 2);
						jellys [k]--;
						failCount = 0;
						break;
					}
				}
			} else
				failCount++;
		}
			
		bool isLeft = false;
		for (int i = 0; i < jellys.Length; i++) {
			if (jellys [i] > 0) {
				isLeft = true;
				break;
			}
		}
		
		// Jellies still left are placed on eligible balls in list order. The inner loop has no
		// break, so one ball can receive more than one cover, one for each matching index.
		if (isLeft) {
			for (int i = 0; i < ballList.Count; i++) {
				if (ballList[i].BallType > DataMaster.BallType.Blue || ballList[i].Hp > 0) {
					continue;
				}
				
				for (int k = 0; k < jellys.Length; k++) {
					if (jellys [k] > 0 && (int)ballList [i].BallType == k % (int)DataMaster.BallType.End) {
						ballList [i].AddCover (k < (int)DataMaster.BallType.End ? 1 : 2);
						jellys [k]--;
					} 
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns count random balls, one every 0.05 s.
	/// </summary>
	IEnumerator CreateBall(int count){
		WaitForSeconds wait = new WaitForSeconds (0.05f);
		for (int i = 0; i < count; i++) {
			CreateRandomBall (false);
			yield return wait;
		}
	}
	
	IEnumerator BombFlow(){
		WaitForSeconds waitNone = new WaitForSeconds (0.3f);
		WaitForSeconds waitBomb = new WaitForSeconds (0.2f);
		WaitForSeconds waitBack = new WaitForSeconds (0.2f);

		// Polls every 0.3 s until no bomb or destroy sequence is running, then stacks every bomb
		// ball currently on the board.
		while (isBombPlaying || isDestroyPlaying) {
			yield return waitNone;
		}

		for (int i = 0; i < ballList.Count; i++) {
			if (ballList [i].BallType == DataMaster.BallType.Bomb) {
				bombList.Push (ballList [i]);
			}
		}

		while (bombList.Count > 0) {
			Ball ball = bombList.Pop ();
			UIManager.getInstance.SetActiveBlackFrame(false);
			SetBombArea (ball);
			yield return waitBomb;
			Bomb(GetBombModel(selectBomb));
			yield return waitBack;
			DisableBombArea (ball);
		}
		
		UIManager.getInstance.SetActiveBlackFrame (true);

		AudioManager.getInstance.StopBgm ();
		AudioManager.getInstance.PlayFeverOverSE ();

		objPhysicFrames.SetActive (false);
		yield return new WaitForSeconds (1f);

		// Called only after the last stacked bomb has exploded and a further 1 s delay.
		GameClear ();
	}
	
	/// <summary>
	/// The first bomb popped skips the 0.75 s pause and the SetBombArea call, while each later bomb
	/// gets both. isBombPlaying stays true for the whole chain.
	/// </summary>
	IEnumerator BombFlowNew(){
		WaitForSeconds waitNone = new WaitForSeconds (0.75f);
		WaitForSeconds waitBomb = new WaitForSeconds (0.2f);
		WaitForSeconds waitBack = new WaitForSeconds (0.2f);
		
		isBombPlaying = true;

		bool isFirst = true;

		while (bombList.Count > 0) {
			Ball ball = bombList.Pop ();

			if (!isFirst) {
				yield return waitNone;
				SetBombArea (ball);
			}

			yield return waitBomb;
			Bomb(GetBombModel(selectBomb));
			aniBombDestroy.transform.position = ball.transform.position;
			aniBombDestroy.gameObject.SetActive (true);
			aniBombDestroy.Play("Bomb Event", -1, 0f);
			yield return waitBack;
			aniBombDestroy.gameObject.SetActive (false);
			DisableBombArea (ball);

			if (isFirst)
				isFirst = false;
		}
		
		isBombPlaying = false;
	}
	
	IEnumerator HitBoss(Ball ball){
		if (ball) {
			aniHitBoss.transform.position = ball.transform.position;
			aniHitBoss.gameObject.SetActive (true);
			aniHitBoss.Play ("Hit Boss", -1, 0f);
			yield return new WaitForSeconds (0.3f);
			aniHitBoss.gameObject.SetActive (false);
		}
	}
	
	IEnumerator HitBossBomb(Ball ball){
		// A ball is taken from the pool whether or not the ball is valid. If the ball is gone, it
		// is pushed back at once. It is also pushed onto rockHitEffectList, which is not popped
		// here.
		GameObject obj = rockHitEffectPool.Pop ();
		if (ball && obj) {
			rockHitEffectList.Push (obj);
			obj.transform.localScale = Vector2.one * 0.5f;
			obj.transform.position = ball.transform.position;
			obj.GetComponent<Animator> ().Play ("Hit Boss Bomb", -1, 0f);
			yield return new WaitForSeconds (0.5f);
			rockHitEffectPool.Push (obj);
		} else if (obj) {
			rockHitEffectPool.Push (obj);
		}
	}
	
	IEnumerator HitBossBombNew(Ball ball){
		if (ball) {
			aniHitBossBomb.transform.position = ball.transform.position;
			aniHitBossBomb.gameObject.SetActive (true);
			aniHitBossBomb.Play ("Hit Boss Bomb", -1, 0f);
			yield return new WaitForSeconds (0.5f);
			aniHitBossBomb.gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Each tick deals 1 damage, until damageCount is used up or Hp reaches 0. The jelly effect
	/// shows when the remaining count is even: a damageCount of 3 leaves 2, 1 and 0, so it shows on
	/// the first and last ticks.
	/// </summary>
	IEnumerator HitUFO(Ball ball, int damageCount){
		if (ball) {
			int count = 0;
			WaitForSeconds waitUfo = new WaitForSeconds (0.125f);
			WaitForSeconds waitHelpMark = new WaitForSeconds (0.05f);

			UIManager.getInstance.ShowUFODamage(ball, damageCount);

			while (damageCount > 0 && ball.Hp > 0) {
				damageCount--;
				ball.Damage(1);
				ChangeUFOHpUI(ball);
				if (damageCount % 2 == 0)
					ball.ShowJellyEffect();

				AudioManager.getInstance.PlayUfoGetScoreSE ();
				if (ball.Hp <= 0) {
					KillBall (ball);
					UIManager.getInstance.SetActiveHelpMark (true, 1);
					// The help mark follows the dead UFO for 20 × 0.05 s = 1 s before the ball is
					// destroyed.
					while (count < 20) {
						UIManager.getInstance.SetTargetHelpMark ((Vector2)ball.transform.position);
						count++;
						yield return waitHelpMark;
					}
								
					UIManager.getInstance.SetActiveHelpMark (false);
					AudioManager.getInstance.PlayUfoClearSE ();
					UIManager.getInstance.ShowReleaseEffect (ball.BallType, ball.transform.position, null, DataMaster.BombType.End);
					ChangeUFOGoalCount (1);
					DestroyBall (ball, false);
					ResetUFOHpUI (ball.BallNum);
					// A replacement UFO spawns only while ufoCountAll is above zero and outside
					// the tutorial mission.
					if (ufoCountAll > 0 && (!isTuturialMission)) {
						StartCoroutine(PlayCreateUFOBall (0f));
					}
					CheckCompleteUFOGoal ();
				} else {
					AudioManager.getInstance.PlayUfoGetScoreSE ();
				}

				yield return waitUfo;
			}
		}
	}
	
	IEnumerator GameSet(){
		// isWaitGameOver stays true from here until the goals are checked, after the bomb and
		// destroy sequences end and a further 1 s passes.
		isWaitGameOver = true;
		WaitForSeconds wait = new WaitForSeconds (0.1f);
		
		if (checkList.Count > 0) {
			UnMarkAll ();
		}
		
		ResetFindMatchWaitTime ();
		
		while (isBombPlaying || isDestroyPlaying) {
			yield return wait;
		}
		
		yield return new WaitForSeconds(1f);
		
		CheckCompleteAllGoal ();
		isWaitGameOver = false;
		
		if(!isStageClear){
			HideWarningEffect();
			
			UIManager.getInstance.DrawLeftTurn(0);
			if(isComboMode) comboCountTemp = comboCount;
			// A retryCount of -1 marks a game in which not all star goals were cleared.
			if(!isClearAllStarGoal) retryCount = -1;
			
			// Stage numbers of 98 and above take the rank game ending.
			if(PlayerInfoManager.getInstance.StageNum >= 98)
				FinishRankGame();
			else
				GameSetReady();
		}
	}
	
	IEnumerator ReturnBombEffect(GameObject bombEffect, DataMaster.BombType type){
		// After 1 s the effect goes back to the pool for its bomb size. Any other type is only
		// deactivated, and a null effect does nothing.
		if (bombEffect) {
			yield return new WaitForSeconds (1f);
			switch (type) {
			case DataMaster.BombType.BombS:
				bombSPool.Push (bombEffect);
				break;
			case DataMaster.BombType.BombM:
				bombMPool.Push (bombEffect);
				break;
			case DataMaster.BombType.BombL:
				bombLPool.Push (bombEffect);
				break;
			default:
				bombEffect.gameObject.SetActive (false);
				break;
			}
		}
	}
	
	IEnumerator ScorePlus(int value){
		yield return new WaitForSeconds (1f);
		PlayerInfoManager.getInstance.AddScore (value);
		// The score is added 1 s later. In Survive mode, reaching the survive score threshold
		// triggers a level-up.
		if (rankGameType == DataMaster.RankGameType.Survive && PlayerInfoManager.getInstance.Score >= PlayerInfoManager.getInstance.RankGameSurviveScore) {
			LevelUpSurvive();
		}
	}
	
	IEnumerator LevelUpSurviveCoroutine(){
		UIManager.getInstance.SetLevelUpTextAnim();
		// Uses real time, so the text stays for 2 s even if Time.timeScale is changed.
		yield return new WaitForSecondsRealtime(2f);
		UIManager.getInstance.SetActiveLevelUpText(false);
	}
	
	/// <summary>
	/// Awards 500 points. Waiting 0 s still yields at least one frame before the boss is destroyed.
	/// leftBoss is not changed here: while it is above zero, a new boss is spawned with Hp reloaded
	/// from the database; otherwise the boss goal is marked complete.
	/// </summary>
	IEnumerator KillBoss(){
		if (bossBall) {
			KillBall (bossBall);
			AddScore (500);
			UIManager.getInstance.ShowScoreUpUI ((Vector2)bossBall.transform.position, 500);
			yield return new WaitForSeconds (0f);
			DestroyBall (bossBall, false);
			bossBall = null;
			UIManager.getInstance.SetTargetBossCount (leftBoss);
			if (leftBoss > 0) {
				bossHp = DBManager.getInstance.GetBossHp (PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, missionStep);
				ChangeBossHpUI (bossHp);
				ballList.Add (CreateBossBall ());
			} else {
				isClearBossGoal = true;
				ResetBossHpUI ();
				CheckCompleteAllGoal ();
			}
		}
	}
}
