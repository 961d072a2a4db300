/*
 * Reads mouse or touch input every frame to build a chain of adjacent balls, select bombs or apply
 * an item to the touched ball, and on release decides whether the chain goes to MatchCheck. Goal
 * counters are lowered by the Change* methods and clamped at zero. Each CheckComplete* method
 * latches its own isClear flag and then calls CheckCompleteAllGoal, which ends the stage or rank
 * game only once every flag is set. StartGame sends tutorial stages to their own coroutines and
 * sets the rank mode before starting StartProcess. Init resets the lists, effects and goal UI, but
 * clears the board only when missionStep is 0. Shared state between frames lives in isTouched,
 * touchBall, lastCheckBall, checkList, bombList and the item-mode fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameMaster : MonoBehaviour {
	/// <summary>
	/// Returns the mode StartGame chose; StartGame sets it to End first and replaces it only for
	/// stages 98 and 99 with steps 1 to 4, so End means a normal stage.
	/// </summary>
	public DataMaster.RankGameType GetRankGameType() { return this.rankGameType; }
	
	#region [ Check in play ]
	/// <summary>
	/// 터치 입력 확인
	/// </summary>
	private void CheckTouchInput() {
		// 터치 값을 가져옴

		if (Input.GetMouseButton(0) || Input.touchCount > 0) {
			// isTouched marks the first frame of a press, and the boss and UFO target flags are
			// cleared only then, so they persist while the finger drags.
			if (!this.isTouched) {
				this.isTouched = true;
				this.isTargetBoss = false;
				this.isTargetUFO = false;
			}

			// The mouse is read before touch when both are active, and only the first touch is
			// used, so extra fingers have no effect.
			if (Input.GetMouseButton(0)) {
				this.clickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			} else if (Input.touchCount > 0) {
				this.clickPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			}

			// A zero-direction ray with infinite length works as a point test, and the mask 1 <<
			// 10 limits it to layer 10 only.
			this.hit = Physics2D.Raycast(this.clickPos, Vector2.zero, Mathf.Infinity, 1 << 10);

			if (this.hit && this.hit.collider) {
				// The Ball component is taken from the collider's parent, so a collider on that
				// layer whose parent has no Ball leaves touchBall null and nothing below runs.
				this.touchBall = this.hit.collider.transform.parent.GetComponent<Ball>();

				// Dead balls are ignored; touching a live ball also resets the find-match wait
				// timer whenever autoFindTime has fallen below 1.
				if (this.touchBall && !this.touchBall.IsDead) {
					if (this.autoFindTime < 1) {
						this.ResetFindMatchWaitTime();
					}

					// While a bomb is selected no chain is built; outside tutorials, touching any
					// other ball drops that selection, clearing bombList, the bomb area and all
					// glows.
					if (this.bombList.Count > 0) {
						// 폭파볼 연쇄 불가능
						if (!this.isTuturialMission) {
							if (this.touchBall != this.lastCheckBall && this.lastCheckBall.BallType == DataMaster.BallType.Bomb) {
								this.lastCheckBall.HideBombFireMark();
								this.bombList.Clear();
								this.DisableBombArea(this.lastCheckBall);
								this.HideAllGlowBall();
							}
						}
					} else {
						// Only types up to Bomb, Link or UFO can be chained. Types below End are
						// the plain colours, and several checks below rely on that split.
						if (this.touchBall.BallType <= DataMaster.BallType.Bomb || this.touchBall.BallType == DataMaster.BallType.Link || this.touchBall.BallType == DataMaster.BallType.UFO) {
							// An unmarked ball can extend or start the chain; touching an already
							// marked ball goes to the else branch below, which shortens the chain.
							if (!this.touchBall.IsMarked) {
								if (this.checkList.Count > 0) {
									// lastCheckBall is the chain's tail, and the touched ball must
									// connect to it by type.
									this.lastCheckBall = this.checkList[this.checkList.Count - 1];

									// Same types connect except two UFOs, which need equal
									// UFOType; a Link on either side connects to anything; a UFO
									// connects to a plain ball whose type equals its UFOType, in
									// either order. Example: tail Blue, touch a UFO whose UFOType
									// is Blue, and the third clause passes.
									if ((this.lastCheckBall.BallType == this.touchBall.BallType && this.lastCheckBall.BallType != DataMaster.BallType.UFO) ||
										this.lastCheckBall.BallType == DataMaster.BallType.Link || this.touchBall.BallType == DataMaster.BallType.Link ||
										(this.touchBall.BallType == DataMaster.BallType.UFO && this.lastCheckBall.BallType == this.touchBall.UFOType) ||
										(this.lastCheckBall.BallType == DataMaster.BallType.UFO && this.touchBall.BallType != DataMaster.BallType.UFO && this.touchBall.BallType == this.lastCheckBall.UFOType) ||
										(this.lastCheckBall.BallType == DataMaster.BallType.UFO && this.touchBall.BallType == DataMaster.BallType.UFO && this.lastCheckBall.UFOType == this.touchBall.UFOType)) {
										
										// 공, 체크한마지막공 사이의 거리가 1.3 을 넘는경우는 체크하지 않는다 (간격이 떨어진 공을 체크하는경우)
										if (Vector2.Distance(this.lastCheckBall.transform.localPosition, this.touchBall.transform.localPosition) <= 1.3000001f) {
											// A ball farther than the limit from the tail is
											// skipped without breaking the chain, so the finger
											// can slide past it and reach a neighbour.
											this.checkList.Add(this.touchBall);

											if (this.touchBall.BallType < DataMaster.BallType.End) {
												// 일반공 (색별)일경우 다른 색은 체크 못함
												this.DisableCheckCol(this.touchBall.BallType);
											} else if (this.touchBall.BallType == DataMaster.BallType.Link) {
												// 연결볼일경우 맨 붙어나갈수있는지를 체크하기때문에 자기는 포함이안됨
												this.EnableCheckCol();
											} else if (this.touchBall.BallType == DataMaster.BallType.UFO) {
												// isTargetUFO makes the release threshold one ball
												// higher, as checked when the touch ends.
												this.isTargetUFO = true;
											}

											AudioManager.getInstance.PlayLineSE();

											// After marking, boss, rock and seed attacks are
											// re-evaluated against the new chain; each check runs
											// only when that target is present.
											this.MarkBall(this.touchBall);

											if (this.bossHp > 0) {
												this.CheckAllAttackBoss();
											}
											if (this.rockList.Count > 0) {
												this.CheckAllAttackRock();
											}
											if (this.seedBallList.Count > 0) {
												this.CheckAllAttackSeed();
											}
										}
									}
								} else {
									// 체크포인트에 아무것도 없는경우 : 맨처음공을 체크하는 시간
									if (this.touchBall.BallType == DataMaster.BallType.Bomb) {
										// 폭파공
										if (this.isUseItemMode) { // 아이템 폭파 공모드
											// In item mode a bomb reacts only to the Hammer, and
											// item bombs made by the Bomb item are left alone;
											// KillBall runs before DestroyBall removes it.
											if (this.itemType == DataMaster.ItemType.Hammer) {
												if (!this.touchBall.IsItemBomb) {
													this.KillBall(this.touchBall);
													this.DestroyBall(this.touchBall, false);
													this.OnUsedItem(this.itemType);

													// From tutorial step 26 on, the item is consumed
													// without touching the stored count, and the return
													// skips the item cancel at the end of this branch.
													if (this.isTuturialMission && this.tutorialStep >= 26) {
														this.AddTutorialStep();
														return;
													} else {
														// 아이템 사용하고 튜토가 아님.
														PlayerInfoManager.getInstance.UseItem(this.itemType);
														// Each item shows its own counter: Hammer uses
														// Item1Count, Rainbow Item2Count, Pallette
														// Item3Count and the Bomb item Item4Count.
														UIManager.getInstance.SetItemCountText(this.itemType, PlayerInfoManager.getInstance.Item1Count);
													}
												}
											} else {
												// 일반 폭파공 시전 불가
												if (!this.isTuturialMission) {
													// Any other item on a bomb is refused: outside
													// tutorials the item mode ends, and the ball plays
													// its blocked-touch feedback.
													this.CancelUseItem();
												}
												this.touchBall.BlockTouchBall();
											}
										} else { // 일반
											// A new bomb is selected only while no bomb sequence
											// plays and only once; in fever time it blasts at
											// once, otherwise it waits for the release branch
											// below.
											if (!this.isBombPlaying) {
												if (!this.bombList.Contains(this.touchBall)) {
													this.lastCheckBall = this.touchBall;
													this.bombList.Push(this.touchBall);
													this.SetBombArea(this.touchBall);

													if (this.isFeverTime) {
														this.StartCoroutine(this.BombFlowNew());
													} else {
														this.touchBall.ShowBombFireMark();
													}
													UIManager.getInstance.SetActiveForceButtonEffect(false);
												}
											}
										}
									} else {
										// In fever time a first plain touch starts no chain;
										// clearing by holding is handled in the held-touch branch
										// further down.
										if (!this.isFeverTime) {
											if (this.isUseItemMode) {
												// 아이템 사용모드
												bool isUseItem = false;

												// isUseItem records whether the switch used the
												// item, and after the switch it decides between
												// OnUsedItem and CancelUseItem.
												switch (this.itemType) {
													case DataMaster.ItemType.Rainbow: {
														// In the tutorial Rainbow works only on a Blue ball
														// from step 20 on, and this path always returns, so
														// a miss leaves item mode on.
														if (this.isTuturialMission) {
															if (this.tutorialStep >= 20) {
																if (this.touchBall.BallType == DataMaster.BallType.Blue) {
																	AudioManager.getInstance.PlayLinkBallSE();
																	this.ChangeToLinkBall(this.touchBall);
																	this.OnUsedItem(this.itemType);
																	this.AddTutorialStep();
																}
															}
															return;
														} else {
															// Outside tutorials Rainbow turns only a plain ball
															// with Hp 0 into a Link ball.
															if (this.touchBall.Hp == 0 && this.touchBall.BallType < DataMaster.BallType.End) {
																AudioManager.getInstance.PlayLinkBallSE();
																this.ChangeToLinkBall(this.touchBall);
																isUseItem = true;
																PlayerInfoManager.getInstance.UseItem(this.itemType);
																UIManager.getInstance.SetItemCountText(this.itemType, PlayerInfoManager.getInstance.Item2Count);
															}
														}
													}
													break;
														
													case DataMaster.ItemType.Hammer: {
														// 장애물 제거
														if (this.touchBall.BallType < DataMaster.BallType.End) {
															AudioManager.getInstance.PlayHammerSE();

															if (this.touchBall.Hp > 0) {
																// The loop bound touchBall.Hp + 1 is read again on
																// every pass, so the number of jelly hits depends on
																// how AttackJelly changes Hp before BreakBall
																// removes the ball.
																for (int d = 0; d < this.touchBall.Hp + 1; d++) {
																	this.AttackJelly(this.touchBall, false);
																}
															}
															this.BreakBall(this.touchBall, true, false);

															if (this.isTuturialMission && this.tutorialStep >= 26) {
																this.OnUsedItem(this.itemType);
																this.AddTutorialStep();
																return;
															} else {
																isUseItem = true;
																PlayerInfoManager.getInstance.UseItem(this.itemType);
																UIManager.getInstance.SetItemCountText(this.itemType, PlayerInfoManager.getInstance.Item1Count);
																// Goals are rechecked because the hammer removes a
																// ball outside the normal match flow.
																this.CheckCompleteAll();
															}
														}
													}
													break;

													case DataMaster.ItemType.Pallette: {
														// 일반공 일괄제거
														if (this.touchBall.BallType < DataMaster.BallType.End) {
															bool isDestroy = false;
															bool isSuccessEffect = false;

															// Balls of the touched colour are gathered first and
															// broken afterwards, so ballList is never enumerated
															// while BreakBall runs.
															Stack<Ball> sameColBall = new Stack<Ball>();
															foreach (Ball ball in this.ballList) {
																if (ball.BallType == this.touchBall.BallType) {
																	sameColBall.Push(ball);
																}
															}

															// Each gathered ball takes the same Hp + 1 jelly
															// hits as with the Hammer before it breaks.
															foreach (Ball ball in sameColBall) {
																if (ball.Hp > 0) {
																	for (int n = 0; n < ball.Hp + 1; n++) {
																		this.AttackJelly(ball, false);
																	}
																}
																this.BreakBall(ball, true, isSuccessEffect);
															}

															if (isDestroy) {
																AudioManager.getInstance.PlayGetCoinSE();
															}
															AudioManager.getInstance.PlayColorLightSE();

															if (this.isTuturialMission && this.tutorialStep >= 26) {
																this.OnUsedItem(this.itemType);
																this.AddTutorialStep();
																return;
															} else {
																isUseItem = true;
																PlayerInfoManager.getInstance.UseItem(this.itemType);
																UIManager.getInstance.SetItemCountText(this.itemType, PlayerInfoManager.getInstance.Item3Count);
																this.CheckCompleteAll();
															}
														}
													}
													break;

													case DataMaster.ItemType.Bomb: {
														// 폭파공으로 변경
														if (this.touchBall.Hp == 0 && this.touchBall.BallType < DataMaster.BallType.End) {
															AudioManager.getInstance.PlayLinkBallSE();
															this.ChangeToItemBomb(this.touchBall);

															if (this.isTuturialMission && this.tutorialStep >= 26) {
																this.OnUsedItem(this.itemType);
																this.AddTutorialStep();
																return;
															} else {
																isUseItem = true;
																PlayerInfoManager.getInstance.UseItem(this.itemType);
																UIManager.getInstance.SetItemCountText(this.itemType, PlayerInfoManager.getInstance.Item4Count);
															}
														}
													}
													break;
												}

												if (isUseItem) {
													this.OnUsedItem(this.itemType);
												} else {
													this.CancelUseItem();
												}
											} else {
												// Normal first touch: the ball starts the chain as
												// its tail, and a plain colour locks the selectable
												// colliders to that colour through DisableCheckCol.
												this.lastCheckBall = this.touchBall;
												this.checkList.Add(this.touchBall);
												if (this.touchBall.BallType < DataMaster.BallType.End) {
													// 일반공
													this.DisableCheckCol(this.touchBall.BallType);
												}
												if (this.touchBall.BallType == DataMaster.BallType.UFO) {
													this.isTargetUFO = true;
												}

												this.MarkBall(this.touchBall);
												if (this.bossHp > 0) {
													this.CheckAllAttackBoss();
												}
												if (this.rockList.Count > 0) {
													this.CheckAllAttackRock();
												}
												if (this.seedBallList.Count > 0) {
													this.CheckAllAttackSeed();
												}

												UIManager.getInstance.SetActiveForceButtonEffect(false);

												if (this.touchBall.BallType < DataMaster.BallType.End) {
													// The BallType value is used as the sound index,
													// which is only valid for plain types below End.
													AudioManager.getInstance.PlayBallCharSE((int)this.touchBall.BallType);
												}
											}
										}
									}
								}
							} else {
								// 체크포인트 2개 이상이며 이미 체크한 공임.
								if (this.checkList.Count > 1) {
									// With at least two balls, touching a marked ball other than
									// the tail removes one tail ball per frame. Example: chain
									// A,B,C,D with the finger on B removes D, then C on the next
									// frame, then stops once B is the tail.
									this.lastCheckBall = this.checkList[this.checkList.Count - 1];

									if (this.lastCheckBall != this.touchBall) {
										this.UnMarkBall(this.lastCheckBall);
										this.checkList.RemoveAt(this.checkList.Count - 1);

										this.FocusBall(this.checkList[this.checkList.Count - 1]);

										// A Link tail can connect to any colour, so all colliders
										// are enabled again.
										if (this.checkList[this.checkList.Count - 1].BallType == DataMaster.BallType.Link) {
											this.EnableCheckCol();
										}
										
										if (this.bossHp > 0) {
											this.CheckAllAttackBoss();
										}
										if (this.rockList.Count > 0) {
											this.CheckAllAttackRock();
										}
										if (this.seedBallList.Count > 0) {
											this.CheckAllAttackSeed();
										}

										// isTargetUFO is cleared only when the removed ball was a
										// UFO.
										if (this.lastCheckBall.BallType == DataMaster.BallType.UFO) {
											this.isTargetUFO = false;
										}
									}
								}
							}
						} else if (this.touchBall.BallType == DataMaster.BallType.Rock) {
							// A rock breaks at once during fever time; otherwise only the Hammer
							// item affects it.
							if (this.isFeverTime) {
								this.BreakRock(this.touchBall);
							} else {
								if (this.isUseItemMode) {
									if (this.itemType == DataMaster.ItemType.Hammer) {
										AudioManager.getInstance.PlayHammerSE();
										this.AttackRock(this.touchBall);
										this.OnUsedItem(this.itemType);

										// 튜토용
										if (this.isTuturialMission && this.tutorialStep >= 26) {
											this.AddTutorialStep();
											return;
										} else {
											// 아이템 사용하고 튜토가 아님.
											PlayerInfoManager.getInstance.UseItem(this.itemType);
											UIManager.getInstance.SetItemCountText(this.itemType, PlayerInfoManager.getInstance.Item1Count);
											this.CheckCompleteAll();
										}
									}
								}
							}
						}

						// Outside tutorials any touch that reaches here in item mode ends it; the
						// tutorial item paths return earlier and skip this.
						if (this.isUseItemMode) {
							if (!this.isTuturialMission) {
								this.CancelUseItem();
							}
						}
					}
				}
			}
		} 

		// Release is the first frame after a press with neither a mouse button nor a touch down.
		if (this.isTouched) {
			if (!Input.GetMouseButton(0) && Input.touchCount < 1) {
				// 터치해제

				// 체인폭파 실행
				this.isTouched = false;
				// Bombs selected outside fever time blast here on release unless a bomb sequence
				// is already running.
				if (!this.isBombPlaying) {
					if (this.bombList.Count > 0) {
						this.StartCoroutine(this.BombFlowNew());
					}
				}

				// Tutorial steps use fixed chain lengths instead of matchSuccessCount, and steps
				// not listed never match on release.
				if (this.isTuturialMission) {
					if (this.tutorialStep == 0) {
						if (this.checkList.Count >= 3) {
							MatchCheck();
						}
					} else if (this.tutorialStep == 1) {
						if (this.checkList.Count >= 6) {
							MatchCheck();
						}
					} else if (this.tutorialStep == 9) {
						if (this.checkList.Count >= 7) {
							MatchCheck();
						}
					} else if (this.tutorialStep == 20) {
						if (this.checkList.Count >= 6) {
							MatchCheck();
						}
					} else if (this.tutorialStep >= 23 && this.tutorialStep < 28) {
						if (this.checkList.Count >= 6) {
							MatchCheck();
						}
					} else if (this.tutorialStep == 28) {
						if (this.checkList.Count > 3) {
							MatchCheck();
						}
					} else if (this.tutorialStep == 29) {
						if (this.checkList.Count > 4) {
							MatchCheck();
						}
					}
				} else {
					if (this.touchBall) {
						// A chain with a UFO needs one ball more: with matchSuccessCount 3 it
						// needs 4 entries. touchBall holds the result of the last raycast that hit
						// a ball collider.
						if (this.checkList.Count >= (!this.isTargetUFO ? this.matchSuccessCount : this.matchSuccessCount + 1)) {
							MatchCheck();
						}
					} else {
						if (this.checkList.Count >= this.matchSuccessCount) {
							MatchCheck();
						}
					}
				}
				// After the match attempt marks are cleared, seed attacks cancelled and all
				// colliders enabled again, leaving a clean state for the next press.
				if (this.checkList.Count > 0) {
					this.UnMarkAll();
				}
				if (this.seedCheckList.Count > 0) {
					this.CancelAttackSeed();
				}

				// 마지막 체크볼지정타이머 초기화
				this.ResetFindMatchWaitTime();

				this.EnableCheckCol();
			} else if (this.touchBall) {
				// 터치중
				if (this.touchBall.BallType == DataMaster.BallType.Bomb) {
					if (!this.isFeverTime) {
						// The bomb's area is redrawn every held frame, but not in fever time,
						// where the bomb already went off when touched.
						this.ShowBombArea();
					}
				} else if (this.touchBall.BallType < DataMaster.BallType.End) {
					// In fever time, holding on a plain ball destroys its whole match group at
					// once and scores it by deadList's size; isDestroyPlaying and the empty
					// deadList keep it to one destruction at a time.
					if (this.isFeverTime) {
						if (!this.isDestroyPlaying) {
							if (this.deadList.Count == 0) {
								if (this.touchBall && !this.touchBall.IsDead) {
									if (!this.touchBall.IsMarked) {
										if (this.touchBall.BallType < DataMaster.BallType.End || this.touchBall.BallType == DataMaster.BallType.Link || this.touchBall.BallType == DataMaster.BallType.UFO) {
											this.DestroyMatchBalls(this.touchBall);
											this.AddScore(this.GetBallsScore(this.deadList.Count));
											this.StartCoroutine(this.WaitBallReleaseComplete(this.deadList, true));
										}
									}
								}
							}
						}
					} else {
						if (this.touchBall.IsMarked && !this.touchBall.IsDead) {
							// findMatchDelay counts held frames, and every 20 frames the glow of
							// valid next balls is rebuilt from the touched ball.
							this.findMatchDelay--;
							if (this.findMatchDelay <= 0) {
								// 유효공 다시체크
								this.findMatchDelay = 20;
								this.HideAllUnCheckedGlowBall();
								this.GlowMatchBall(this.touchBall);
							}
						}
					}
				}
			}
		}
	}
	#endregion

	#region [ Change count per goal ]
	/// <summary>
	/// 스타박스 연쇄소거 수 변경
	/// </summary>
	private void ChangeGoalCount(DataMaster.BallType type, int value) {
		// The type value indexes starGoalCounts, and types past its end are ignored. A count is
		// lowered only while positive and clamped at 0: 2 lowered by 5 becomes 0.
		int index = (int)type;
		if (index >= this.starGoalCounts.Length) {
			return;
		}

		if (this.starGoalCounts[index] > 0) {
			this.starGoalCounts[index] -= value;
		}
		if (this.starGoalCounts[index] < 0) {
			this.starGoalCounts[index] = 0;
		}
	}

	/// <summary>
	/// 별박스 연쇄폭파 수 변경
	/// </summary>
	/// <param name="type"></param>
	/// <param name="value"></param>
	private void ChangeBombGoalCount(DataMaster.BombType type, int value = 1) {
		// Same lower-and-clamp rule by bomb type, and the UI always receives the clamped value.
		int index = (int)type;
		if (index >= this.bombGoalCounts.Length) {
			return;
		}

		if (this.bombGoalCounts[index] > 0) {
			this.bombGoalCounts[index] -= value;
		}
		if (this.bombGoalCounts[index] < 0) {
			this.bombGoalCounts[index] = 0;
		}

		UIManager.getInstance.ChangeBombCount(type, this.bombGoalCounts[index]); // UI
	}

	/// <summary>
	/// 가로, 세로 라인 소거 수 변경
	/// </summary>
	/// <param name="value"></param>
	private void ChangeOverGoalCount(int value = 1) {
		// leftOver follows the same clamp at 0, with no UI update here.
		if (this.leftOver > 0) {
			this.leftOver -= value;
		}
		if (this.leftOver < 0) {
			this.leftOver = 0;
		}
	}

	/// <summary>
	/// 목표 점수 수 변경
	/// </summary>
	private void ChangeScoreGoalCount() {
		// The shown target is the score still needed, which goes negative once the score passes
		// the goal.
		UIManager.getInstance.SetTargetScore(this.scoreGoal - PlayerInfoManager.getInstance.Score);
	}
	
	/// <summary>
	/// 석화볼 소거 수 변경
	/// </summary>
	private void ChangeRockGoalCount(int value = 1) {
		// Clamped at 0 before the UI shows it, so the rock goal never counts below zero.
		if (this.rockGoalCount > 0) {
			this.rockGoalCount -= value;
		}
		if (this.rockGoalCount < 0) {
			this.rockGoalCount = 0;
		}

		UIManager.getInstance.ChangeRockGoalCount(this.rockGoalCount); // UI
	}

	/// <summary>
	/// 젤리볼 소거 수 변경
	/// </summary>
	private void ChangeJellyGoalCount(int value = 1) {
		// Same clamp as the rock goal, applied to the jelly counter.
		if (this.jellyGoalCount > 0) {
			this.jellyGoalCount -= value;
		}
		if (this.jellyGoalCount < 0) {
			this.jellyGoalCount = 0;
		}

		UIManager.getInstance.ChangeJellyGoalCount(this.jellyGoalCount); // UI
	}

	/// <summary>
	/// 생명볼 회수 수 변경
	/// </summary>
	private void ChangeDropGoalCount(int value = 1) {
		// Same clamp; the drop counter is only used by CheckCompleteDropGoal.
		if (this.dropGoalCount > 0) {
			this.dropGoalCount -= value;
		}

		if (this.dropGoalCount < 0) {
			this.dropGoalCount = 0;
		}

		// UI는 없음
	}

	/// <summary>
	/// UFO 소거 수 변경
	/// </summary>
	private void ChangeUFOGoalCount(int value = 1) {
		// Same clamp; leftUFO reaching 0 satisfies CheckCompleteUFOGoal.
		if (this.leftUFO > 0) {
			this.leftUFO -= value;
		}
		if (this.leftUFO < 0) {
			this.leftUFO = 0;
		}
		UIManager.getInstance.ChangeUFOGoalCount(this.leftUFO); // UI
	}

	/// <summary>
	/// 보스 HP 변경
	/// </summary>
	private void ChangeBossHpUI(int hp) {
		// hp is split into two digit sprites: 47 gives 4 and 7. Values over 99 show 9 tens with
		// the real ones digit, so 123 shows 9 and 3, and negative values show 0.
		int tens = (int)(hp * 0.1f);
		int ones = hp % 10;

		if (tens > 9) {
			tens = 9;
		} else if (tens < 0) {
			tens = 0;
		}

		if (ones > 9) {
			ones = 9;
		} else if (ones < 0) {
			ones = 0;
		}

		this.spriteBossHPTen.sprite = ResourceManager.getInstance.countSprites[tens];
		this.spriteBossHPOne.sprite = ResourceManager.getInstance.countSprites[ones];
	}

	/// <summary>
	/// UFO HP 변경 : 숫자 출력
	/// </summary>
	private void ChangeUFOHpUI(Ball ufoBall) {
		if (!ufoBall) {
			return;
		}

		// BallNum chooses the UFO's display slot; a UFO without a slot shows no number.
		if (ufoBall.BallNum >= this.spriteUFOHPTens.Length) {
			return;
		}

		int tens = (int)(ufoBall.Hp * 0.1f);
		int ones = ufoBall.Hp % 10;

		if (tens > 9) {
			tens = 9;
		} else if (tens < 0) {
			tens = 0;
		}

		if (ones > 9) {
			ones = 9;
		} else if (ones < 0) {
			ones = 0;
		}

		if (this.spriteUFOHPTens.Length > ufoBall.BallNum && ResourceManager.getInstance.countSprites.Length > tens) {
			// A zero tens digit is hidden and the ones digit moved to centre: Hp 7 shows 7 at (0,
			// -0.2), while Hp 15 shows both digits with the ones at (0.08, -0.2).
			this.spriteUFOHPTens[ufoBall.BallNum].gameObject.SetActive(tens != 0);
			if (tens != 0) {
				this.spriteUFOHPTens[ufoBall.BallNum].sprite = ResourceManager.getInstance.countSprites[tens];
			}
		}

		if (this.spriteUFOHPOnes.Length > ufoBall.BallNum && ResourceManager.getInstance.countSprites.Length > ones) {
			this.spriteUFOHPOnes[ufoBall.BallNum].sprite = ResourceManager.getInstance.countSprites[ones];
			this.spriteUFOHPOnes[ufoBall.BallNum].transform.localPosition = tens != 0 ? new Vector2(0.08f, -0.20f): Vector2.down * 0.2f;
		}
	}

	/// <summary>
	/// 스코어 최대값 갱신
	/// </summary>
	private void RefreshMaxScoreUI() {
		// Rank modes take their best score from PlayerInfoManager and hide the star bar; Survive
		// instead resets its level to 1 and its score to 250 on every call; normal stages read the
		// maximum from DBManager by stage, step and missionStep.
		switch (this.rankGameType) {
			case DataMaster.RankGameType.Turn: {
				this.scoreMax = PlayerInfoManager.getInstance.RankGameTurnMaxScore;
				UIManager.getInstance.ShowScoreBarStar(false);
			} break;
			case DataMaster.RankGameType.Time: {
				this.scoreMax = PlayerInfoManager.getInstance.RankGameTimeMaxScore;
				UIManager.getInstance.ShowScoreBarStar(false);
			} break;
			case DataMaster.RankGameType.Survive: {
				PlayerInfoManager.getInstance.SetRankSurviveLevel(1);
				PlayerInfoManager.getInstance.SetRankSurviveScore(250);
				this.scoreMax = 250;
				UIManager.getInstance.ShowScoreBarStar(false);
			} break;
			case DataMaster.RankGameType.Over: {
				this.scoreMax = PlayerInfoManager.getInstance.RankGameOverMaxScore;
				UIManager.getInstance.ShowScoreBarStar(false);
			} break;
			case DataMaster.RankGameType.Combo: {
				this.scoreMax = PlayerInfoManager.getInstance.RankGameComboMaxScore;
				UIManager.getInstance.ShowScoreBarStar(false);
			} break;

			default: {
				this.scoreMax = DBManager.getInstance.GetMaxScore(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, this.missionStep);
				UIManager.getInstance.ShowScoreBarStar(true);
			}
			break;
        }
		UIManager.getInstance.SetMaxScore(this.scoreMax);
	}
	
	/// <summary>
	/// 목표스코어 갱신
	/// </summary>
	private void RefreshTargetScoreUI() {
		// The goal depends on missionStep, so it must be refreshed whenever the mission step
		// changes.
		this.scoreGoal = DBManager.getInstance.GetGoalScore(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, this.missionStep);
		UIManager.getInstance.SetTargetScore(this.scoreGoal);
	}

	/// <summary>
	/// 목표콤보 갱신
	/// </summary>
	private void ResetTargetCombo() {
		// The combo goal is read per stage, step and missionStep and shown before play starts.
		this.comboGoalCountMax = DBManager.getInstance.GetComboGoalCount(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum, this.missionStep);
		UIManager.getInstance.SetTargetComboCount(this.comboGoalCountMax);
	}
	#endregion

	#region [ Mission Clear Check In Play Time ]
	/// <summary>
	/// [미션 클리어 확인]
	/// 별소거 목표 달성했는가?
	/// </summary>
	private void CheckCompleteGoal() {
		if (this.isClearStarGoal) {
			return;
		} else {
			bool isClear = true;

			// The loop stops at the first colour still needing balls; slots whose max is 0 never
			// block, and an empty array counts as cleared.
			for (int i = 0; i < this.starGoalCounts.Length; i++) {
				isClear = !(this.starGoalCountsMax[i] > 0 && this.starGoalCounts[i] > 0); // 하나라도 미달성한경우 빠져나감
				if (!isClear) {
					break;
				}
			}

			if (isClear) {
				this.isClearStarGoal = true;
				this.CheckCompleteAllGoal(); // 전체 미션 클리어 확인
			}
		}
	}
	
	/// <summary>
	/// [미션 클리어 확인]
	/// 별박스 연쇄폭파 목표 달성했는가?
	/// </summary>
	private void CheckCompleteBombGoal() {
		if (this.isClearSpecialGoal) {
			return;
		} else {
			bool isClear = true;

			// Same rule over bomb types: only types with a non-zero max must reach 0.
			for (int i = 0; i < this.bombGoalCounts.Length; i++) {
				isClear = !(this.bombGoalCountsMax[i] > 0 && this.bombGoalCounts[i] > 0); // 하나라도 미달성한경우 빠져나감
				if (!isClear) {
					break;
				}
			}

			if (isClear) {
				this.isClearSpecialGoal = true;
				this.CheckCompleteAllGoal(); // 전체 미션 클리어 확인
			}
		}
	}

	/// <summary>
	/// [미션 클리어 확인]
	/// 점수 목표 달성했는가?
	/// </summary>
	private void CheckCompleteScoreGoal() {
		if (this.isClearScoreGoal) {
			return;
		} else {
			// The score is read from PlayerInfoManager, so this must be checked after each score
			// change.
			if (PlayerInfoManager.getInstance.Score >= this.scoreGoal) {
				this.isClearScoreGoal = true; 
				UIManager.getInstance.SetClearScoreGoalUI(); // 점수 목표 달성 UI
				this.CheckCompleteAllGoal(); // 전체 미션 클리어 확인
			}
		}
	}
	
	/// <summary>
	/// [미션 클리어 확인]
	/// 석화볼 목표 달성했는가?
	/// </summary>
	private void CheckCompleteRockGoal() {
		if (this.isClearRockGoal) {
			return;
		} else {
			// The count is clamped at 0, so reaching 0 clears the goal; a goal that starts at 0 is
			// cleared on the first check.
			if (this.rockGoalCount <= 0) {
				this.isClearRockGoal = true;
				UIManager.getInstance.SetClearScoreGoalUI(); // 점수 목표 달성 UI
				this.CheckCompleteAllGoal(); // 전체 미션 클리어 확인
			}
		}
	}
	
	/// <summary>
	/// [미션 클리어 확인]
	/// 젤리볼 목표 달성했는가?
	/// </summary>
	private void CheckCompleteJellyGoal() {
		if (this.isClearJellyGoal) {
			return;
		} else {
			// Cleared once jellyGoalCount reaches 0, after which the flag keeps this check from
			// running again.
			if (this.jellyGoalCount <= 0) {
				this.isClearJellyGoal = true;
				UIManager.getInstance.SetClearScoreGoalUI(); // 점수 목표 달성 UI
				this.CheckCompleteAllGoal(); // 전체 미션 클리어 확인
			}
		}
	}
	
	/// <summary>
	/// [미션 클리어 확인]
	/// 생명볼 목표 달성했는가?
	/// </summary>
	private void CheckCompleteDropGoal() {
		if (this.isClearDropGoal) {
			return;
		} else {
			// Cleared once dropGoalCount reaches 0; the flag then stays set for the rest of the
			// stage.
			if (this.dropGoalCount <= 0) {
				this.isClearDropGoal = true;
				UIManager.getInstance.SetClearScoreGoalUI(); // 점수 목표 달성 UI
				this.CheckCompleteAllGoal(); // 전체 미션 클리어 확인
			}
		}
	}
	
	/// <summary>
	/// [미션 클리어 확인]
	/// UFO 볼 목표 달성했는가?
	/// </summary>
	private void CheckCompleteUFOGoal() {
		if (this.isClearUFOGoal) {
			return;
		} else {
			// Cleared once leftUFO reaches 0, latching isClearUFOGoal before the overall check.
			if (this.leftUFO <= 0) {
				this.isClearUFOGoal = true;
				UIManager.getInstance.SetClearScoreGoalUI(); // 점수 목표 달성 UI
				this.CheckCompleteAllGoal(); // 전체 미션 클리어 확인
			}
		}
	}
	
	/// <summary>
	/// [미션 클리어 확인]
	/// 가로 세로 줄삭 목표 달성했는가?
	/// </summary>
	private void CheckCompleteOverGoal() {
		if (this.isClearOverGoal) {
			return;
		} else {
			// Cleared once leftOver reaches 0, after which this check returns at once.
			if (this.leftOver <= 0) {
				this.isClearOverGoal = true;
				UIManager.getInstance.SetClearScoreGoalUI(); // 점수 목표 달성 UI
				this.CheckCompleteAllGoal(); // 전체 미션 클리어 확인
			}
		}
	}
	
	/// <summary>
	/// [미션 클리어 확인]
	/// 콤보 목표 달성했는가?
	/// </summary>
	private void CheckCompleteComboGoal() {
		if (this.isClearComboGoal) {
			return;
		} else {
			// Cleared when comboCount reaches comboGoalCountMax; a max of 0 clears on the first
			// check.
			if (this.comboCount >= this.comboGoalCountMax) {
				this.isClearComboGoal = true;
				UIManager.getInstance.ChangeComboGoalClear(); // 콤보 목표 달성 UI
				this.CheckCompleteAllGoal(); // 전체 미션 클리어 확인
			}
		}
	}
	
	/// <summary>
	/// [미션 클리어 확인]
	/// 일정 별라인 유지 목표 달성했는가?
	/// </summary>
	private void CheckCompleteClearStarGoal() {
		if (this.isClearAllStarGoal) {
			return;
		} else {
			bool isClear = true;
			bool isAllClear = true;

			// 클리어해야하는 별 수만큼 돌면서
			for (int i = 0; i < this.clearStarGoalCounts.Length; i++) {
				// Each index with a non-zero goal is a BallType value; that colour counts as clear
				// when no living ball of that type is left, and its UI mark is updated on every
				// call.
				if (this.clearStarGoalCounts[i] > 0) {
					// 체크 초기화하고
					isClear = true;
					for (int j = 0; j < this.ballList.Count; j++) {
						if (!this.ballList[j].IsDead) {
							// 현재 업데이트 하는 타입의 공이 있는 경우만 업데이트하도록 한다 - 바뀌지 않을 수도 있기 때문에
							if ((int)this.ballList[j].BallType == i) {
								// 모두 클리어가 안됨.
								isAllClear = false;

								// 지워야되는 색의 공이 하나라도 있다.
								isClear = false;
							}						
						}
					}

					UIManager.getInstance.ChangeAllClearGoalCount(i, isClear);
				}
			}
			
			// 모두 클리어 되었다. 미션 클리어 가능 블럭 제거
			if (isAllClear) {
				this.isClearAllStarGoal = true;
				this.objAllClearBlock.SetActive(false);
				this.CheckCompleteAllGoal(); // 전체 미션 클리어 확인
			}
		}
	}
	
	/// <summary>
	/// [미션 클리어 확인]
	/// 목표달성 갱신
	/// </summary>
	private void CheckCompleteAllGoal() {
		// Debug mode, a non-playable state and fever time stop completion, while the goal flags
		// stay latched so a later call can still finish the stage.
		if (this.isDebugMode) {
			return;
		}

		if (!this.isPlayable) {
			return;
		}

		if (this.isFeverTime) {
			return;
		}

		// 미션 클리어.
		if (this.isClearStarGoal && this.isClearSpecialGoal && this.isClearScoreGoal && this.isClearBossGoal
			&& this.isClearRockGoal && this.isClearJellyGoal && this.isClearDropGoal && this.isClearUFOGoal && this.isClearOverGoal
			&& this.isClearComboGoal && this.isClearAllStarGoal) {
			// Stage numbers from 98 up are rank games and end through FinishRankGame instead of
			// StageClear.
			if (PlayerInfoManager.getInstance.StageNum >= 98) { // 랭크전
				// 랭크 클리어
				this.FinishRankGame();
			} else {
				// 미션 클리어
				this.StageClear();
			}
		}
	}
	
	/// <summary>
	/// [미션 클리어 확인]
	/// 모든 미션 달성을 확인한다 - 일부 변경된 경우 사용
	/// </summary>
	private void CheckCompleteAll() {
		// Every goal is checked in turn; one that clears calls CheckCompleteAllGoal itself, so the
		// stage ends on the first call after the last flag is set.
		this.CheckCompleteGoal();
		this.CheckCompleteBombGoal();
		this.CheckCompleteScoreGoal();
		this.CheckCompleteRockGoal();
		this.CheckCompleteJellyGoal();
		this.CheckCompleteDropGoal();
		this.CheckCompleteUFOGoal();
		this.CheckCompleteOverGoal();
		this.CheckCompleteComboGoal();
		this.CheckCompleteClearStarGoal();
	}
	#endregion

	#region [ Initialize ]
	/// <summary>
	/// 게임을 시작한다.
	/// 게임 시작 시켜주는 메소드
	/// </summary>
	public void StartGame() {
		AudioManager.getInstance.StopBgm();
		AdManager.getInstance.HideBannerAD();

		// Stopping every coroutine keeps the flows of a previous game from running into the new
		// one.
		this.StopAllCoroutines();

		this.ResetMissionStepUI();

		UIManager.getInstance.Init();
		UIManager.getInstance.SetStageNumText(PlayerInfoManager.getInstance.StageNum, PlayerInfoManager.getInstance.StepNum);

		this.createPos = new Vector2(0.0f, 5.0f);

		// 클리어 여부
		this.isNewStageClear = PlayerPrefs.GetInt(string.Format("Stage_{0}_Star", PlayerInfoManager.getInstance.GetStageKey()), 0) == 0;

		// 실패횟수
		this.failCount = !this.isNewStageClear ? 0 : PlayerPrefs.GetInt("FailCount", 0);

		this.isTuturialMission = false;
		PlayerInfoManager.getInstance.IsBackKeyBlock = false;
		PlayerInfoManager.getInstance.IsGaming = true;

		// 랭크 게임 타입 초기화
		this.rankGameType = DataMaster.RankGameType.End;

		// 포스버튼 초기화
		UIManager.getInstance.MoveDefaultDepthForceButton();

		// [ Tutorial ]
		switch(PlayerInfoManager.getInstance.StageNum) {
			case 1: {
				if (PlayerInfoManager.getInstance.StepNum == 1) { // 1-1
					// Tutorial stages start their own coroutine and return, so StartProcess is not
					// run for them here; the UFO and drop stages show their help beside StartProcess.
					this.StartCoroutine(this.TutorialProcess());
					return;
				}
			}
			break;

			case 2: {
				if (PlayerInfoManager.getInstance.StepNum == 7) { // 2-7
					this.StartCoroutine(this.SetTutorialItemPlay());
					return;
				}
			}
			break;

			case 3: {
				if (PlayerInfoManager.getInstance.StepNum == 4) { // 3-4
					this.StartCoroutine(this.StartIceMessExtendMission());
					return;
				}
			}
			break;

			case 7: {
				if (PlayerInfoManager.getInstance.StepNum == 1) { // 7-1
					this.StartCoroutine(this.SetTutorialUFOPlay());
				}
			}
			break;

			case 11: {
				if (PlayerInfoManager.getInstance.StepNum == 1) { // 11-1
					this.StartCoroutine(this.StartRewardSeedMission());
				}
			}
			break;

			case 15: {
				if (PlayerInfoManager.getInstance.StepNum == 1) { // 15-1
					this.StartCoroutine(this.StartRewardSeedMission());
				} else if (PlayerInfoManager.getInstance.StepNum == 2) { // 15-2
					this.StartCoroutine(this.StartRewardSeedMission());
				}
			}
			break;

			// 랭크 게임
			case 98:
			// Rank stages map steps 1 to 4 to Turn, Time, Survive and Combo; any other step keeps
			// End, and all of them fall through to StartProcess.
			case 99: {
				switch(PlayerInfoManager.getInstance.StepNum) {
					case 1: {
						this.rankGameType = DataMaster.RankGameType.Turn;
					}
					break;

					case 2: {
						this.rankGameType = DataMaster.RankGameType.Time;
					}
					break;

					case 3: {
						this.rankGameType = DataMaster.RankGameType.Survive;
					}
					break;

					case 4: {
						this.rankGameType = DataMaster.RankGameType.Combo;
					}
					break;
				}
			}
			break;
		} // [Tutorial]

		this.StartCoroutine(this.StartProcess());
	}

	/// <summary>
	/// 몽땅 초기화시킨다
	/// </summary>
	private void Init() {
		// Variables are reset first; only missionStep 0 clears the board, lists, effects, timer
		// and turn, so later mission steps keep the current balls.
		this.InitVariable(); // 게임 관련 내부 변수 초기화

		// [ Clear Data ]
		if (this.missionStep == 0) { //처음시작할때만.
			// 현재 씬 내에 존재하는 모든 볼 제거
			this.ClearAllBall();
			this.ClearAllWall();
			this.ClearAllSeed();
			this.ClearAllDestroyEffect();
			this.ClearAllBombEffect();

			// 볼 체크 리스트 초기화
			this.ballList.Clear();
			this.rockList.Clear();
			this.seedDropList.Clear();
			this.seedBallList.Clear();
			this.seedList.Clear();
			this.bombList.Clear();

			this.checkList.Clear();
			this.deadList.Clear();
			this.rockCheckList.Clear();
			this.seedCheckList.Clear();
			this.recommandList.Clear();
			this.recommandListTemp.Clear();

			this.bombSEffectList.Clear();
			this.bombMEffectList.Clear();
			this.bombLEffectList.Clear();
			this.rockHitEffectList.Clear();
			this.destroyEffectList.Clear();

			this.ResetTimer();
			this.ResetTurn();
		}
		// [ Clear Data ]

		// 클리어 및 게임오버 이펙트 관련
		this.InitInfoUI();
		
		// 게이지 관련
		this.ResetShuffleGauge();

		// [버튼관련]
		for (int i = 0; i < (int)DataMaster.ItemType.End; i++) {
			// Item buttons start disabled for every type below ItemType.End.
			UIManager.getInstance.SetItemButton(i, false);
		}

		// [UI이펙트 관련]
		this.aniBombDestroy.gameObject.SetActive(false);
		this.aniHitBoss.gameObject.SetActive(false);
		this.aniPokkiTime.gameObject.SetActive(false);
		this.aniHitBossBomb.gameObject.SetActive(false);
		this.objPhysicFrames.SetActive(true);

		// 레이어상에서 안보이게
		this.objMissionClearEffect.SetActive(false);
		this.objImageBossHp.SetActive(false);

		// 튜토버튼 프레임 끄기
		this.objTutoboxButton.SetActive(false);

		// 목표스코어 모두 없앨 수 있는 블럭 끄기
		this.objAllClearBlockTop.SetActive(false);
		this.objAllClearBlock.SetActive(false);

		// 튜토버튼 프레임 끄기
		this.objTutoFrameButton.SetActive(false);

		// 미션스텝 튜토 이펙트 끄기
		this.objMissionStepTutoArrow.SetActive(false);

		// Goal counters and their UI are reset last, after the effects and buttons are hidden.
		this.ResetAllUFOHpUI();
		this.ResetBossHpUI();
		this.ResetTargetCount();
		this.ResetBombTargetCount();
		this.ResetBossCount();
		this.ResetUFOCount();
		this.ResetOverCount();
		this.ResetRockTargetCount();
		this.ResetJellyTargetCount();
		this.ResetDropTargetCount();
		this.ResetScoreCountUI();
		this.ResetTargetCombo();
		this.ResetBestScoreCount();
		this.ResetItemCountText();
	}
	#endregion
}
