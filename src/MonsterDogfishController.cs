/*
 * Drives one monster through a per-frame state machine and through callbacks from its Spine
 * animations. Update reads the game state and, when the monster is active, calls onBurningMonster
 * and onCheckMonsterState. While idle, the monster counts toward its next attack check. While
 * walking, it moves and steers toward targetPosition. onCheckTargetPosition refreshes
 * targetPosition from targetTransform only once the monster is within modelMonster.distance, then
 * hands off to onFoundTarget or onNotFoundTarget. Animation completion chains states: the "income"
 * animation leads to walking, attack leads to idle, a hit leads back to walking, and each death
 * animation ends in onDead. timeCountFind and timeCountAttack are shared timers that these paths
 * reset.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;

public class MonsterDogfishController : MonsterHandle
{
	protected override void Awake ()
	{
		base.Awake ();
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		// Resetting AnimationName to "run" on disable means the object, when enabled again, starts
		// on the run animation instead of the one it was on when disabled.
		skeletonAnimation.AnimationName = "run";
	}
		
	protected override void Start ()
	{
		base.Start ();
	}

	private void Update ()
	{
		switch (GameManager.Instance.gameState) {
		case GameSupport.GAME_STATE.PLAYING:
			// While isRooting is set, neither burning nor the state machine runs this frame.
			if (!isRooting) {
				onBurningMonster ();
				onCheckMonsterState ();
			}
			break;
		case GameSupport.GAME_STATE.GAMEOVER:
			// On game over only walking monsters are changed, to idle facing the same side; every
			// other state is left as it is.
			if (monsterState == GameSupport.MONSTER_STATE.WALK_LEFT) {
				onSetMonsterAnimation (GameSupport.MONSTER_STATE.IDLE_LEFT, true);
			} else if (monsterState == GameSupport.MONSTER_STATE.WALK_RIGHT) {
				onSetMonsterAnimation (GameSupport.MONSTER_STATE.IDLE_RIGHT, true);
			}
			break;
		case GameSupport.GAME_STATE.WIN:
			// After a win, monsters still appearing or playing a fire or thunder death are left
			// alone; all others keep burning and running the state machine.
			if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT || monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT ||
			    monsterState == GameSupport.MONSTER_STATE.DEAD_FIRE || monsterState == GameSupport.MONSTER_STATE.DEAD_THUNDER) {
				return;
			} else {
				onBurningMonster ();
				onCheckMonsterState ();
			}
			break;
		}
	}

	public override void OnHit (int hp, bool fromRight, GameSupport.PLAYER_ARMS arm)
	{
		base.OnHit (hp, fromRight, arm);
	}

	public override void OnSetData (ModelMonster model, Vector3 startPos, Transform _target)
	{
		base.OnSetData (model, startPos, _target);
	}

	protected override void onCompleteEvent (TrackEntry trackEntry)
	{
		// Every branch below reads modelMonster or depends on it, so a completion callback with no
		// model does nothing.
		if (modelMonster == null)
			return;
		
		// The switch keys on the name of the animation that finished, not on a Spine event.
		string eventName = trackEntry.Animation.Name;
		switch (eventName) {
		case "income":
			{
				// When "income" completes, the collider is enabled and the monster starts walking
				// toward the side it appeared from.
				onEnableCollider ();
				if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT) {
					onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_LEFT, true);
				} else if (monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT) {
					onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_RIGHT, true);
				}

				// Khi quay target thì hiển thị icon quay target.
				if (modelMonster.name == GameManager.Instance.modelLevel.idMonster) {
					// The target marker shows only when this model's name equals the level's
					// idMonster, and it is drawn at the same sorting order as the monster's mesh.
					spriteRendererTarget.gameObject.SetActive (true);
					spriteRendererTarget.sortingOrder = meshRenderer.sortingOrder;
				} else {
					spriteRendererTarget.gameObject.SetActive (false);
				}
			}
			break;
		case "attack":
			{
				// When an attack finishes, the monster idles on the same side, so the idle timer
				// in onCheckMonsterState decides when it next checks the target.
				if (monsterState == GameSupport.MONSTER_STATE.ATTACK_LEFT) {
					onSetMonsterAnimation (GameSupport.MONSTER_STATE.IDLE_LEFT, true);
				} else if (monsterState == GameSupport.MONSTER_STATE.ATTACK_RIGHT) {
					onSetMonsterAnimation (GameSupport.MONSTER_STATE.IDLE_RIGHT, true);
				}

				onEnableCollider ();
			}
			break;
		case "hit":
			{
				// After a hit the monster walks toward targetTransform along x. For example, with
				// the monster at x=3 and the target at x=1 it walks left.
				if (transform.position.x > targetTransform.position.x) {
					onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_LEFT, true);
				} else {
					onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_RIGHT, true);
				}

				// With timeCountFind at timeBeginFind, the "timeCountFind < timeBeginFind" guards
				// in the move and target checks no longer hold, so the monster may turn at once.
				// With timeCountAttack at timeDelayAttack, the next idle frame passes the delay
				// test immediately.
				timeCountFind = modelMonster.timeBeginFind;
				timeCountAttack = modelMonster.timeDelayAttack;
				onEnableCollider ();
			}
			break;
		case "hit_thunder":
			{
				// Same as "hit", except the collider is not re-enabled here.
				if (transform.position.x > targetTransform.position.x) {
					onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_LEFT, true);
				} else {
					onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_RIGHT, true);
				}

				timeCountFind = modelMonster.timeBeginFind;
				timeCountAttack = modelMonster.timeDelayAttack;
			}
			break;
		// All three death animations end in onDead when they complete.
		case "die":
			onDead ();
			break;
		case "die_thunder":
			onDead ();
			break;
		case "die_fire":
			onDead ();
			break;
		}
	}

	protected override void onStartEvent (TrackEntry trackEntry)
	{
		string eventName = trackEntry.Animation.Name;
		switch (eventName) {
		case "die":
			{
				// The combo check runs only if hp has really reached zero or below, but the HP bar
				// is hidden whenever a death animation starts.
				if (modelMonster.hp.get () <= 0) {
					ListMonsterHandle.Instance.OnCheckCombo ();
				}
				onHideHP ();
			}
			break;
		case "die_fire":
			{
				if (modelMonster.hp.get () <= 0) {
					ListMonsterHandle.Instance.OnCheckCombo ();
				}
				onHideHP ();
			}
			break;
		case "die_thunder":
			{
				if (modelMonster.hp.get () <= 0) {
					ListMonsterHandle.Instance.OnCheckCombo ();
				}
				onHideHP ();
			}
			break;
		}
	}

	protected override void onHandleEvent (TrackEntry trackEntry, Spine.Event evt)
	{
		// Xử lý tấn công
		if (evt.Data.Name == SpineEventAttack) {
			onCheckAttackTarget ();
			SoundManager.Instance.OnPlaySFX ("z_atk_melee");
		} else if (evt.Data.Name == SpineEventOnDead) {
			// Gold spawns on the death event only when hp is at or below zero, passing along
			// ListMonsterHandle's current combo flag.
			if (modelMonster.hp.get () <= 0) {
				onSpawGold (ListMonsterHandle.Instance.isCombo);
			}
		}
	}

	/// <summary>
	/// Kiếm tra tấn công đúng target.
	/// </summary>
	private void onCheckAttackTarget ()
	{
		// Each attack restarts the find timer, which re-arms the guards that stop a walking
		// monster from turning.
		timeCountFind = 0;
		// A Player target takes 50 damage only if it is still within modelMonster.distance when
		// the event fires. Any other target is passed to EnergyContainerManager with 50, with no
		// distance check.
		if (targetTransform.tag == "Player") {
			if (Vector3.Distance (targetTransform.position, transform.position) < modelMonster.distance) {
				PlayerController.Instance.OnHit (50f);
			}
		} else {
			EnergyContainerManager.Instance.OnHit (targetTransform, 50);
		}
	}

	// Xứ lý trạng thái của quái vật
	protected override void onCheckMonsterState ()
	{
		base.onCheckMonsterState ();
		switch (monsterState) {
		case GameSupport.MONSTER_STATE.IDLE_LEFT:
			// Idle time accumulates until it exceeds timeDelayAttack, then the target is rechecked
			// and the count restarts. For example, with a delay of 1.5 s at 60 fps, this happens
			// about every 90 frames.
			timeCountAttack += Time.deltaTime;
			if (timeCountAttack > modelMonster.timeDelayAttack) {
				onCheckTargetPosition ();
				timeCountAttack = 0;
			}
			break;
		case GameSupport.MONSTER_STATE.IDLE_RIGHT:
			timeCountAttack += Time.deltaTime;
			if (timeCountAttack > modelMonster.timeDelayAttack) {
				onCheckTargetPosition ();
				timeCountAttack = 0;
			}
			break;
		case GameSupport.MONSTER_STATE.WALK_LEFT:
			// Walking moves horizontally, rescales, steers vertically and rechecks the target
			// through onFindTarget, then advances timeCountFind.
			onMoveLeft ();
			onReScale ();
			onFindTarget ();
			timeCountFind += Time.deltaTime;
			break;
		case GameSupport.MONSTER_STATE.WALK_RIGHT:
			onMoveRight ();
			onReScale ();
			onFindTarget ();
			timeCountFind += Time.deltaTime;
			break;
		}

	}

	/// <summary>
	/// Khi đuổi theo target.
	/// </summary>
	protected override void onNotFoundTarget ()
	{
		// An idle monster resumes walking on the same side. A walking monster only has
		// timeCountFind wrapped to 0 once it has reached timeBeginFind.
		if (monsterState == GameSupport.MONSTER_STATE.IDLE_LEFT) {
			onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_LEFT, true);
		} else if (monsterState == GameSupport.MONSTER_STATE.IDLE_RIGHT) {
			onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_RIGHT, true);
		} else {
			if (timeCountFind >= modelMonster.timeBeginFind) {
				timeCountFind = 0;
			}
		}
	}

	protected override void onFoundTarget ()
	{
		base.onFoundTarget ();
	}

	protected override void onMoveRight ()
	{
		// The monster moves while the x gap exceeds deltaX. Inside deltaX it keeps creeping only
		// while the y gap exceeds deltaY and timeCountFind is below timeBeginFind. For example,
		// with deltaX 0.5, an x gap of 0.3, a large y gap and a fresh timer, it still moves. The
		// position check always runs afterwards.
		if (Mathf.Abs (transform.position.x - targetPosition.x) > modelMonster.deltaX) {
			transform.Translate (Vector3.right * speedMove * Time.deltaTime);
		} else if (Mathf.Abs (transform.position.y - targetPosition.y) > modelMonster.deltaY && timeCountFind < modelMonster.timeBeginFind) {
			transform.Translate (Vector3.right * speedMove * Time.deltaTime);
		}
		onCheckMonsterPositon ();
	}

	protected override void onMoveLeft ()
	{
		// This mirrors onMoveRight, translating left instead.
		if (Mathf.Abs (transform.position.x - targetPosition.x) > modelMonster.deltaX) {
			transform.Translate (Vector3.left * speedMove * Time.deltaTime);
		} else if (Mathf.Abs (transform.position.y - targetPosition.y) > modelMonster.deltaY && timeCountFind < modelMonster.timeBeginFind) {
			transform.Translate (Vector3.left * speedMove * Time.deltaTime);
		}
		onCheckMonsterPositon ();
	}

	protected override void onSetMonsterAnimation (GameSupport.MONSTER_STATE state, bool loop)
	{
		// monsterState is assigned before the switch, so states without a case (such as the APPEAR
		// states) change state but play nothing. The flip argument is true for left states and
		// follows skeleton.FlipX for deaths.
		monsterState = state;
		switch (state) {
		case GameSupport.MONSTER_STATE.IDLE_LEFT:
			onPlayAnimation ("idle", true, loop);
			break;
		case GameSupport.MONSTER_STATE.IDLE_RIGHT:
			onPlayAnimation ("idle", false, loop);
			break;
		case GameSupport.MONSTER_STATE.WALK_LEFT:
			onPlayAnimation ("run", true, loop);
			break;
		case GameSupport.MONSTER_STATE.WALK_RIGHT:
			onPlayAnimation ("run", false, loop);
			break;
		case GameSupport.MONSTER_STATE.HIT_LEFT:
			onPlayAnimation ("hit", true, loop);
			break;
		case GameSupport.MONSTER_STATE.HIT_RIGHT:
			onPlayAnimation ("hit", false, loop);
			break;
		case GameSupport.MONSTER_STATE.HIT_LEFT_THUNDER:
			onPlayAnimation ("hit_thunder", true, loop);
			break;
		case GameSupport.MONSTER_STATE.HIT_RIGHT_THUNDER:
			onPlayAnimation ("hit_thunder", false, loop);
			break;
		case GameSupport.MONSTER_STATE.ATTACK_LEFT:
			onPlayAnimation ("attack", true, loop);
			break;
		case GameSupport.MONSTER_STATE.ATTACK_RIGHT:
			onPlayAnimation ("attack", false, loop);
			break;
		case GameSupport.MONSTER_STATE.DEAD:
			onPlayAnimation ("die", skeleton.FlipX, loop);
			break;
		case GameSupport.MONSTER_STATE.DEAD_THUNDER:
			onPlayAnimation ("die_thunder", skeleton.FlipX, loop);
			break;
		case GameSupport.MONSTER_STATE.DEAD_FIRE:
			onPlayAnimation ("die_fire", skeleton.FlipX, loop);
			break;
		}

	}

	protected override void onFindTarget ()
	{
		// Outside defense levels, the monster moves vertically only when the y gap exceeds deltaY.
		// In defense levels, a monster above the target always moves down; one below it moves up
		// only when more than deltaY away and otherwise still moves down.
		if (GameManager.Instance.modelLevel.type != GameSupport.LEVEL_TYPE.DEFENSE) {
			if (transform.position.y > targetPosition.y) {
				if (Mathf.Abs (transform.position.y - targetPosition.y) > modelMonster.deltaY) {
					onMoveDown ();
				}
			} else if (transform.position.y < targetPosition.y) {
				if (Mathf.Abs (transform.position.y - targetPosition.y) > modelMonster.deltaY) {
					onMoveUp ();
				}
			}
		} else {
			if (transform.position.y > targetPosition.y) {
				onMoveDown ();
			} else if (transform.position.y < targetPosition.y) {
				if (Mathf.Abs (transform.position.y - targetPosition.y) > modelMonster.deltaY) {
					onMoveUp ();
				} else {
					onMoveDown ();
				}
			}
		}
		onCheckTargetPosition ();
	}

	protected override void onCheckTargetPosition ()
	{
		if (GameManager.Instance.modelLevel.type != GameSupport.LEVEL_TYPE.DEFENSE) {
			// While far from targetPosition, the walk direction follows x, but a monster already
			// walking the other way keeps going while timeCountFind is below timeBeginFind.
			// targetPosition is not refreshed on this branch.
			if (Vector3.Distance (transform.position, targetPosition) > modelMonster.distance) {
				if (transform.position.x <= targetPosition.x) {
					if (monsterState == GameSupport.MONSTER_STATE.WALK_LEFT && timeCountFind < modelMonster.timeBeginFind)
						return;

					onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_RIGHT, true);
				} else if (transform.position.x > targetPosition.x) {
					if (monsterState == GameSupport.MONSTER_STATE.WALK_RIGHT && timeCountFind < modelMonster.timeBeginFind) {
						return;
					}
					onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_LEFT, true);
				}
			} else {
				targetPosition = targetTransform.position;
				// Found requires both the y gap to be under deltaY and the x gap to be under
				// deltaX.
				if (Mathf.Abs (transform.position.y - targetPosition.y) < modelMonster.deltaY && 
				    Mathf.Abs (transform.position.x - targetPosition.x) < modelMonster.deltaX) {
					onFoundTarget ();
				} else {
					onNotFoundTarget ();
				}
			}
		} else {
			if (Vector3.Distance (transform.position, targetPosition) > modelMonster.distance) {
				if (transform.position.x <= targetPosition.x) {
					if (monsterState == GameSupport.MONSTER_STATE.WALK_LEFT && timeCountFind < modelMonster.timeBeginFind)
						return;
					
					onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_RIGHT, true);
				} else if (transform.position.x > targetPosition.x) {
					if (monsterState == GameSupport.MONSTER_STATE.WALK_RIGHT && timeCountFind < modelMonster.timeBeginFind) {
						return;
					}
					onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_LEFT, true);
				}
			} else {
				targetPosition = targetTransform.position;
				if (Mathf.Abs (transform.position.y - targetPosition.y) < modelMonster.deltaY && 
				    Mathf.Abs (transform.position.x - targetPosition.x) < modelMonster.deltaX && transform.position.y < targetPosition.y - 0.1f) {
					onFoundTarget ();
				} else {
					onNotFoundTarget ();
				}
			}
		}
	}

	// Xuất hiện quái vật
	protected override IEnumerator onAppearMonster ()
	{
		// targetPosition is captured before waiting for the end of the frame. An APPEAR state then
		// becomes the matching walk with the right flip. The collider is enabled in every case.
		targetPosition = targetTransform.position;
		yield return new WaitForEndOfFrame ();
		if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT) {
			skeleton.FlipX = true;
			monsterState = GameSupport.MONSTER_STATE.WALK_LEFT;
			onPlayAnimation ("run", true, true);
		} else if (monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT) {
			skeleton.FlipX = false;
			monsterState = GameSupport.MONSTER_STATE.WALK_RIGHT;
			onPlayAnimation ("run", false, true);
		}
		onEnableCollider ();
		yield break;
	}
}
