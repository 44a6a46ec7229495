/*
 * Runs a boss enemy that chases the player, swings a melee attack, throws a hook skill and, after
 * a win, runs off to a set x position, all by switching Spine animation states. Update branches on
 * the game state and calls onCheckMonsterState, which moves or waits by bossState;
 * onCheckTargetPosition then picks between the skill, walking, and the found or not-found
 * handlers. onSetMonsterAnimation records bossState and plays the matching clip, and the Spine
 * start, complete and event callbacks move the state machine on as clips begin, end or fire
 * events. targetPosition is a snapshot of the player's position, refreshed only when an attack
 * lands, when the boss is within distance, and on appearing, so between refreshes the boss steers
 * toward a stale point. The timers timeCountFind, timeCountAttack and coolDown, and the flags
 * canUsingSkill and isRunning, are shared across these methods.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using UnityEngine;

public class BossButcherController : BossHandle
{
	/// <summary>
	/// Switched on when a skill starts and off again by the "onhook" Spine event.
	/// </summary>
	public Collider2D hookCollider;

	/// <summary>
	/// Asked at the end of the skill clip whether the player was caught, then reset so the next
	/// skill starts clear.
	/// </summary>
	public HookController hookController;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Leaves the skeleton set to the run clip while the object is inactive.
		skeletonAnimation.AnimationName = "run";
	}

	protected override void Start()
	{
		base.Start();
	}

	private void Update()
	{
		switch (GameManager.Instance.gameState)
		{
		case GameSupport.GAME_STATE.PLAYING:
			// Burning and chasing are skipped here, but the run-off movement below still runs.
			if (!isRunForYourLife)
			{
				onBurningMonster();
				onCheckMonsterState();
			}
			// isRunning is set when a "quit" or "quit1" clip ends; the run uses three times
			// speedMove and ignores RageEmpower, so with speedMove 2 at 0.02 s per frame it covers
			// 0.12 units per frame.
			if (isRunning)
			{
				if (isRunToRight)
				{
					onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT);
					base.transform.Translate(Vector3.left * speedMove * Time.deltaTime * 3f);
					// Past the left edge the boss stops and plays quit1 once; when that clip ends,
					// the player is set to the win state and this object is deactivated.
					if (base.transform.position.x <= leftHorizontalPos)
					{
						isRunning = false;
						onSetMonsterAnimation(GameSupport.BOSS_STATE.QUIT1_RIGHT, loop: false);
					}
				}
				else
				{
					onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT);
					base.transform.Translate(Vector3.right * speedMove * Time.deltaTime * 3f);
					if (base.transform.position.x >= rightHorizontalPos)
					{
						isRunning = false;
						onSetMonsterAnimation(GameSupport.BOSS_STATE.QUIT1_LEFT, loop: false);
					}
				}
			}
			break;
		// On game over, walking turns into idle facing the same way, and nothing moves.
		case GameSupport.GAME_STATE.GAMEOVER:
			if (bossState == GameSupport.BOSS_STATE.WALK_LEFT)
			{
				onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_LEFT);
			}
			else if (bossState == GameSupport.BOSS_STATE.WALK_RIGHT)
			{
				onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_RIGHT);
			}
			break;
		case GameSupport.GAME_STATE.WIN:
			// Appearing and fire or thunder death states return here, which also skips the skill
			// cooldown below for that frame.
			if (bossState == GameSupport.BOSS_STATE.APPEAR_LEFT || bossState == GameSupport.BOSS_STATE.APPEAR_RIGHT || bossState == GameSupport.BOSS_STATE.DEAD_FIRE || bossState == GameSupport.BOSS_STATE.DEAD_THUNDER)
			{
				return;
			}
			onBurningMonster();
			onCheckMonsterState();
			break;
		}
		// Cooldown runs in every game state not returned from above; with skillCoolDown 5,
		// canUsingSkill comes back after 5 s of summed frame time and coolDown restarts from zero.
		if (!canUsingSkill)
		{
			coolDown += Time.deltaTime;
			if (coolDown >= modelMonster.skillCoolDown)
			{
				coolDown = 0f;
				canUsingSkill = true;
			}
		}
	}

	public override void OnHit(int hp, bool fromRight, GameSupport.PLAYER_ARMS arm)
	{
		base.OnHit(hp, fromRight, arm);
	}

	public override void OnSetData(BossModel model, Vector3 startPos, Transform _target = null)
	{
		base.OnSetData(model, startPos, _target);
	}

	protected override void onCompleteEvent(TrackEntry trackEntry)
	{
		// Completion callbacks can arrive before OnSetData has supplied a model; those are
		// ignored.
		if (modelMonster == null)
		{
			return;
		}
		string name;
		// An attack ending returns to idle with the same facing and switches the collider back on,
		// since onSetMonsterAnimation switched it off when the attack began.
		if ((name = trackEntry.Animation.Name) != null && name == "atk")
		{
			if (bossState == GameSupport.BOSS_STATE.ATTACK_LEFT)
			{
				onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_LEFT);
			}
			else if (bossState == GameSupport.BOSS_STATE.ATTACK_RIGHT)
			{
				onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_RIGHT);
			}
			onEnableCollider();
			return;
		}
		string name2;
		if ((name2 = trackEntry.Animation.Name) != null)
		{
			switch (name2)
			{
			case "hit":
			{
				if (base.transform.position.x > targetTransform.position.x)
				{
					onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT);
				}
				else
				{
					onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT);
				}
				// Setting both timers to their limits counts the find window as used up and makes
				// the next idle tick recheck the target at once.
				timeCountFind = modelMonster.timeBeginFind;
				timeCountAttack = modelMonster.timeDelayAttack;
				break;
			}
			case "hit_thunder":
			{
				if (base.transform.position.x > targetTransform.position.x)
				{
					onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT);
				}
				else
				{
					onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT);
				}
				timeCountFind = modelMonster.timeBeginFind;
				timeCountAttack = modelMonster.timeDelayAttack;
				break;
			}
			case "die":
			case "die_thunder":
			case "die_fire":
				onDead();
				break;
			// The skill clip ending starts the cooldown and first turns the boss to walk toward
			// the player, so bossState is a walk state when the attack checks below run.
			case "skill":
			{
				if (base.transform.position.x > targetTransform.position.x)
				{
					onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT);
				}
				else
				{
					onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT);
				}
				timeCountFind = modelMonster.timeBeginFind;
				timeCountAttack = modelMonster.timeDelayAttack;
				canUsingSkill = false;
				// A caught player is struck at once toward their side; if the x positions are
				// exactly equal neither branch fires and the boss keeps walking.
				if (hookController.IsGetPlayer())
				{
					if (base.transform.position.x < targetTransform.position.x)
					{
						if (bossState != GameSupport.BOSS_STATE.ATTACK_RIGHT)
						{
							onSetMonsterAnimation(GameSupport.BOSS_STATE.ATTACK_RIGHT, loop: false);
						}
					}
					else if (base.transform.position.x > targetTransform.position.x && bossState != GameSupport.BOSS_STATE.ATTACK_LEFT)
					{
						onSetMonsterAnimation(GameSupport.BOSS_STATE.ATTACK_LEFT, loop: false);
					}
				}
				else
				{
					onCheckTargetPosition();
				}
				onEnableCollider();
				hookController.ResetIsGetPlayer();
				break;
			}
			// The entrance clip ending starts the chase by turning toward the player and setting
			// findTarget.
			case "income":
			{
				if (base.transform.position.x > targetTransform.position.x)
				{
					onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT);
				}
				else
				{
					onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT);
				}
				findTarget = true;
				break;
			}
			case "quit":
				isRunning = true;
				break;
			// quit1 ends the level: the player gets the win state and deactivating this object
			// sends it through OnDisable.
			case "quit1":
				isRunning = true;
				PlayerController.Instance.OnSetStateGameWin();
				base.gameObject.SetActive(value: false);
				break;
			}
		}
	}

	protected override void onStartEvent(TrackEntry trackEntry)
	{
		string name;
		if ((name = trackEntry.Animation.Name) != null)
		{
			switch (name)
			{
			case "die":
			case "die_fire":
				// The combo check runs only when the death clip starts with hp at zero or below;
				// the HP bar is hidden in every death case.
				if (modelMonster.hp.get() <= 0f)
				{
					ListMonsterHandle.Instance.OnCheckCombo();
				}
				onHideHP();
				break;
			case "die_thunder":
				if (modelMonster.hp.get() <= 0f)
				{
					ListMonsterHandle.Instance.OnCheckCombo();
				}
				onHideHP();
				break;
			}
		}
	}

	protected override void onHandleEvent(TrackEntry trackEntry, Spine.Event evt)
	{
		string name;
		if ((name = evt.Data.Name) != null)
		{
			// Three events are handled: the attack event tests for a hit and plays the melee
			// sound, the death event drops gold only if hp is depleted, and "onhook" frees a
			// caught player and switches the hook off.
			if (!(name == SpineEventAttack))
			{
				if (!(name == SpineEventOnDead))
				{
					if (name == "onhook")
					{
						if (hookController.IsGetPlayer())
						{
							PlayerController.Instance.OnReleaseHook();
						}
						hookCollider.enabled = false;
					}
				}
				else if (modelMonster.hp.get() <= 0f)
				{
					// Gold is dropped with the combo flag current at that moment.
					onSpawGold(ListMonsterHandle.Instance.isCombo);
				}
			}
			else
			{
				onCheckAttackTarget();
				SoundManager.Instance.OnPlaySFX("z_atk_melee");
			}
		}
	}

	private void onCheckAttackTarget()
	{
		// Resetting timeCountFind restarts the find window, and the target position is refreshed
		// before the range test.
		timeCountFind = 0f;
		targetPosition = targetTransform.position;
		if (Mathf.Abs(base.transform.position.x - targetPosition.x) < modelMonster.distance && Mathf.Abs(base.transform.position.y - targetPosition.y) <= modelMonster.deltaY)
		{
			// Damage is 50 scaled by RageEmpower, so a RageEmpower of 1.5 deals 75; it only lands
			// when the player is within distance on x and deltaY on y.
			PlayerController.Instance.OnHit(50f * RageEmpower);
		}
	}

	protected override void onCheckMonsterState()
	{
		base.onCheckMonsterState();
		switch (bossState)
		{
		case GameSupport.BOSS_STATE.IDLE_LEFT:
			// Idle waits until timeCountAttack passes timeDelayAttack; with 1 s that is the first
			// frame after 1 s, and the timer then starts over.
			timeCountAttack += Time.deltaTime;
			if (timeCountAttack > modelMonster.timeDelayAttack)
			{
				onCheckTargetPosition();
				timeCountAttack = 0f;
			}
			break;
		case GameSupport.BOSS_STATE.IDLE_RIGHT:
			timeCountAttack += Time.deltaTime;
			if (timeCountAttack > modelMonster.timeDelayAttack)
			{
				onCheckTargetPosition();
				timeCountAttack = 0f;
			}
			break;
		case GameSupport.BOSS_STATE.WALK_LEFT:
			// Walking moves, rescales and re-targets every frame, and adds to the find timer that
			// the move and target checks compare with timeBeginFind.
			onMoveLeft();
			onReScale();
			onFindTarget();
			timeCountFind += Time.deltaTime;
			break;
		case GameSupport.BOSS_STATE.WALK_RIGHT:
			onMoveRight();
			onReScale();
			onFindTarget();
			timeCountFind += Time.deltaTime;
			break;
		}
	}

	protected override void onNotFoundTarget()
	{
		// Idle becomes walking with the same facing; otherwise an expired find timer is reset to
		// zero, opening a new find window.
		if (bossState == GameSupport.BOSS_STATE.IDLE_LEFT)
		{
			onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT);
		}
		else if (bossState == GameSupport.BOSS_STATE.IDLE_RIGHT)
		{
			onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT);
		}
		else if (timeCountFind >= modelMonster.timeBeginFind)
		{
			timeCountFind = 0f;
		}
		// The vertical step always runs, aimed at the stored targetPosition.
		if (base.transform.position.y - targetPosition.y > 0f)
		{
			onMoveDown();
		}
		else
		{
			onMoveUp();
		}
	}

	protected override void onFoundTarget()
	{
		base.onFoundTarget();
	}

	public override void OnRunForYourLife()
	{
		base.OnRunForYourLife();
	}

	protected override void onMoveRight()
	{
		// Steps only while farther than deltaX from the target on x, or while still off by more
		// than deltaY on y inside the find window; once timeCountFind reaches timeBeginFind,
		// horizontal drift at close range stops.
		if (Mathf.Abs(base.transform.position.x - targetPosition.x) > modelMonster.deltaX)
		{
			base.transform.Translate(Vector3.right * speedMove * Time.deltaTime * RageEmpower);
		}
		else if (Mathf.Abs(base.transform.position.y - targetPosition.y) > modelMonster.deltaY && timeCountFind < modelMonster.timeBeginFind)
		{
			base.transform.Translate(Vector3.right * speedMove * Time.deltaTime * RageEmpower);
		}
		onCheckMonsterPositon();
	}

	protected override void onMoveLeft()
	{
		if (Mathf.Abs(base.transform.position.x - targetPosition.x) > modelMonster.deltaX)
		{
			base.transform.Translate(Vector3.left * speedMove * Time.deltaTime * RageEmpower);
		}
		else if (Mathf.Abs(base.transform.position.y - targetPosition.y) > modelMonster.deltaY && timeCountFind < modelMonster.timeBeginFind)
		{
			base.transform.Translate(Vector3.left * speedMove * Time.deltaTime * RageEmpower);
		}
		onCheckMonsterPositon();
	}

	protected override void onSetMonsterAnimation(GameSupport.BOSS_STATE state, bool loop = true)
	{
		// bossState is stored before the clip plays, so the callbacks read the new state.
		bossState = state;
		switch (state)
		{
		case GameSupport.BOSS_STATE.IDLE_LEFT:
			onPlayAnimation("idle", flip: true, loop);
			break;
		case GameSupport.BOSS_STATE.IDLE_RIGHT:
			onPlayAnimation("idle", flip: false, loop);
			break;
		case GameSupport.BOSS_STATE.WALK_LEFT:
			onPlayAnimation("run", flip: true, loop);
			break;
		case GameSupport.BOSS_STATE.WALK_RIGHT:
			onPlayAnimation("run", flip: false, loop);
			break;
		case GameSupport.BOSS_STATE.HIT_LEFT:
			onPlayAnimation("hit", flip: true, loop);
			break;
		case GameSupport.BOSS_STATE.HIT_RIGHT:
			onPlayAnimation("hit", flip: false, loop);
			break;
		case GameSupport.BOSS_STATE.HIT_LEFT_THUNDER:
			onPlayAnimation("hit_thunder", flip: true, loop);
			break;
		case GameSupport.BOSS_STATE.HIT_RIGHT_THUNDER:
			onPlayAnimation("hit_thunder", flip: false, loop);
			break;
		case GameSupport.BOSS_STATE.ATTACK_LEFT:
			// Attack and skill clips switch the collider off; the atk and skill completion
			// handlers switch it back on.
			onDisableCollider();
			onPlayAnimation("atk", flip: true, loop);
			break;
		case GameSupport.BOSS_STATE.ATTACK_RIGHT:
			onDisableCollider();
			onPlayAnimation("atk", flip: false, loop);
			break;
		case GameSupport.BOSS_STATE.SKILL_LEFT:
			onDisableCollider();
			onPlayAnimation("skill", flip: true, loop);
			break;
		case GameSupport.BOSS_STATE.SKILL_RIGHT:
			onDisableCollider();
			onPlayAnimation("skill", flip: false, loop);
			break;
		case GameSupport.BOSS_STATE.DEAD:
			// Death clips keep the current facing instead of forcing a flip.
			onPlayAnimation("die", skeleton.FlipX, loop);
			break;
		case GameSupport.BOSS_STATE.DEAD_THUNDER:
			onPlayAnimation("die_thunder", skeleton.FlipX, loop);
			break;
		case GameSupport.BOSS_STATE.DEAD_FIRE:
			onPlayAnimation("die_fire", skeleton.FlipX, loop);
			break;
		case GameSupport.BOSS_STATE.QUIT_LEFT:
			onPlayAnimation("quit", flip: true, loop);
			break;
		case GameSupport.BOSS_STATE.QUIT_RIGHT:
			onPlayAnimation("quit", flip: false, loop);
			break;
		case GameSupport.BOSS_STATE.QUIT1_LEFT:
			onPlayAnimation("quit1", flip: true, loop);
			break;
		case GameSupport.BOSS_STATE.QUIT1_RIGHT:
			onPlayAnimation("quit1", flip: false, loop);
			break;
		}
	}

	protected override void onFindTarget()
	{
		// A vertical step is taken only when off by more than deltaY, and the target decision
		// always follows.
		if (base.transform.position.y > targetPosition.y && Mathf.Abs(base.transform.position.y - targetPosition.y) > modelMonster.deltaY)
		{
			onMoveDown();
		}
		else if (base.transform.position.y < targetPosition.y && Mathf.Abs(base.transform.position.y - targetPosition.y) > modelMonster.deltaY)
		{
			onMoveUp();
		}
		onCheckTargetPosition();
	}

	protected override void onCheckTargetPosition()
	{
		// The skill fires only in a narrow ring: with skillDistance 4 the distance must be above
		// 3.5 and at most 4, vertically within deltaY, and off cooldown.
		if (Vector2.Distance(base.transform.position, targetPosition) > modelMonster.skillDistance - 0.5f && Vector2.Distance(base.transform.position, targetPosition) <= modelMonster.skillDistance && Mathf.Abs(base.transform.position.y - targetPosition.y) < modelMonster.deltaY && canUsingSkill)
		{
			DoSkill();
		}
		else if (Vector3.Distance(base.transform.position, targetPosition) > modelMonster.distance)
		{
			if (base.transform.position.x <= targetPosition.x)
			{
				// While walking left inside the find window, the boss does not turn right even
				// when the target is to its right; the mirrored check below does the same for
				// walking right.
				if (bossState != GameSupport.BOSS_STATE.WALK_LEFT || !(timeCountFind < modelMonster.timeBeginFind))
				{
					onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT);
				}
			}
			else if (base.transform.position.x > targetPosition.x && (bossState != GameSupport.BOSS_STATE.WALK_RIGHT || !(timeCountFind < modelMonster.timeBeginFind)))
			{
				onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT);
			}
		}
		else
		{
			// Within distance the target is refreshed; being found needs y within half of deltaY
			// and x within deltaX, and anything else counts as not found.
			targetPosition = targetTransform.position;
			if (Mathf.Abs(base.transform.position.y - targetPosition.y) < modelMonster.deltaY / 2f)
			{
				if (Mathf.Abs(base.transform.position.x - targetPosition.x) < modelMonster.deltaX)
				{
					onFoundTarget();
				}
				else
				{
					onNotFoundTarget();
				}
			}
			else
			{
				onNotFoundTarget();
			}
		}
	}

	private void DoSkill()
	{
		Debug.Log("DoSkill()");
		// The hook collider is switched on even when equal x positions leave the skill clip
		// unplayed.
		hookCollider.enabled = true;
		if (base.transform.position.x < targetTransform.position.x)
		{
			if (bossState != GameSupport.BOSS_STATE.SKILL_RIGHT)
			{
				onSetMonsterAnimation(GameSupport.BOSS_STATE.SKILL_RIGHT, loop: false);
			}
		}
		else if (base.transform.position.x > targetTransform.position.x && bossState != GameSupport.BOSS_STATE.SKILL_LEFT)
		{
			onSetMonsterAnimation(GameSupport.BOSS_STATE.SKILL_LEFT, loop: false);
		}
	}

	protected override IEnumerator onAppearMonster()
	{
		// The target is captured first, and the wait until end of frame comes before the appear
		// state is read and turned into walking.
		targetPosition = targetTransform.position;
		yield return new WaitForEndOfFrame();
		if (bossState == GameSupport.BOSS_STATE.APPEAR_LEFT)
		{
			skeleton.FlipX = true;
			// bossState is set directly here, so onSetMonsterAnimation's collider handling is
			// skipped; the collider is switched on just below.
			bossState = GameSupport.BOSS_STATE.WALK_LEFT;
			onPlayAnimation("run", flip: true);
		}
		else if (bossState == GameSupport.BOSS_STATE.APPEAR_RIGHT)
		{
			skeleton.FlipX = false;
			bossState = GameSupport.BOSS_STATE.WALK_RIGHT;
			onPlayAnimation("run", flip: false);
		}
		onEnableCollider();
		findTarget = true;
	}
}
