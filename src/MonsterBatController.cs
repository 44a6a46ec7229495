/*
 * Drives a bat enemy through a Spine-animated state machine. Update chooses what runs from the
 * game state, onCheckMonsterState ticks idle and walk states, and the movement, targeting and
 * attack methods change state through onSetMonsterAnimation, which stores monsterState before
 * playing the matching clip. Spine callbacks close the loop: finishing income, atk or hit returns
 * the bat to walking or idle, die clips end in onDead, and timed events deal damage and spawn
 * gold. The timers timeCountFind and timeCountAttack, the cached targetPosition and the collider
 * are shared state across all of these methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
public class MonsterBatController: MonsterHandle
{
	protected override void Awake ()
	{
		base.Awake ();
	}
	/// <summary>
	/// After the base teardown, the skeleton's animation name is set back to run.
	/// </summary>
	protected override void OnDisable ()
	{
		base.OnDisable ();
		this.skeletonAnimation.AnimationName = "run";
	}
	protected override void Start ()
	{
		base.Start ();
	}
	private void Update()
	{
		switch (GameManager.Instance.gameState)
		{
		case GameSupport.GAME_STATE.PLAYING:
			// While rooting, neither burning nor any state logic runs, so the bat stays frozen in
			// place.
			if (!this.isRooting)
			{
				this.onBurningMonster ();
				this.onCheckMonsterState ();
			}
			break;
		case GameSupport.GAME_STATE.GAMEOVER:
			// On game over only walking bats change, switching to idle facing the same side; all
			// other states are left untouched.
			if (this.monsterState == GameSupport.MONSTER_STATE.WALK_LEFT)
			{
				this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.IDLE_LEFT, true);
			} 
			else if (this.monsterState == GameSupport.MONSTER_STATE.WALK_RIGHT)
			{
				this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.IDLE_RIGHT, true);
			}
			break;
		case GameSupport.GAME_STATE.WIN:
			// After a win, bats that are still appearing or dying by fire or thunder return early;
			// the rest keep burning and moving.
			if (this.monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT
			    || this.monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT
			    || this.monsterState == GameSupport.MONSTER_STATE.DEAD_FIRE
                ||this.monsterState == GameSupport.MONSTER_STATE.DEAD_THUNDER)
			{
				return;
			}
			this.onBurningMonster ();
			this.onCheckMonsterState ();
			break;
		default:
			break;
		}
	}
	public override void OnHit (int hp, bool fromRight, GameSupport.PLAYER_ARMS arm)
	{
        // Bow hits are dropped entirely; every other arm goes to the base handler.
        if(arm!=GameSupport.PLAYER_ARMS.BOW)
		    base.OnHit (hp, fromRight, arm);
	}
	public override void OnSetData (ModelMonster model, Vector3 startPos,Transform _target)
	{
		base.OnSetData (model, startPos,_target);
	}
	// HANDLE EVENT
	protected override void onCompleteEvent (TrackEntry trackEntry)
	{
		// Returns before any case reads modelMonster when none is set.
		if (this.modelMonster == null)
		{
			return;
		}
		switch (trackEntry.Animation.Name)
		{
		// Entry finished: the collider turns on and the bat walks in the direction it appeared
		// from.
		case "income":
			this.onEnableCollider ();
			if (this.monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT)
			{
				this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_LEFT, true);
			} 
			else if (this.monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT)
			{
				this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_RIGHT, true);
			}
			// The target marker shows only on the monster whose name matches the level's
			// idMonster, and it is drawn at the bat's own sorting order.
			if(this.modelMonster.name==GameManager.Instance.modelLevel.idMonster)
			{
				this.spriteRendererTarget.gameObject.SetActive(true);
						this.spriteRendererTarget.sortingOrder=this.meshRenderer.sortingOrder;
			}
			else
				this.spriteRendererTarget.gameObject.SetActive(false);
			break;
		// Once the attack clip ends, the bat idles facing the same side and its collider, turned
		// off when the attack started, is turned back on.
		case "atk":
			if (this.monsterState == GameSupport.MONSTER_STATE.ATTACK_LEFT)
			{
				this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.IDLE_LEFT, true);
			} 
			else if (this.monsterState == GameSupport.MONSTER_STATE.ATTACK_RIGHT)
			{
				this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.IDLE_RIGHT, true);
			}
			this.onEnableCollider ();
			break;
		// After a hit the bat walks toward the target by x: a bat standing to the right of it
		// walks left. Setting timeCountFind to timeBeginFind closes the turn-lock window in
		// onCheckTargetPosition, and setting timeCountAttack to timeDelayAttack lets the next idle
		// frame check the target at once.
		case "hit":
			Vector3 posMonster = this.transform.position;
			if (posMonster.x > this.targetTransform.position.x)
			{
				this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_LEFT, true);
			} 
			else
			{
				this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_RIGHT, true);
			}
			this.timeCountFind = this.modelMonster.timeBeginFind;
			this.timeCountAttack = this.modelMonster.timeDelayAttack;
			this.onEnableCollider ();
			break;
		// Same steering and timer reset as hit.
		case "hit_thunder":
			{
				Vector3 posMonster1 = this.transform.position;
				if (posMonster1.x > this.targetTransform.position.x)
				{
					this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_LEFT, true);
				} 
				else
				{
					this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_RIGHT, true);
				}
				this.timeCountFind = this.modelMonster.timeBeginFind;
				this.timeCountAttack = this.modelMonster.timeDelayAttack;
				break;
			}
		// Each of the three death clips ends in onDead.
		case "die":
			this.onDead ();
			break;
		case "die_thunder":
			this.onDead ();
			break;
		case "die_fire":
			this.onDead ();
			break;
		}
	}
	protected override void onStartEvent (TrackEntry trackEntry)
	{
		switch (trackEntry.Animation.Name)
		{
		// At the start of each death clip, OnCheckCombo is called only if hp is at or below 0,
		// before the dead event later in the clip reads isCombo; the HP display is hidden in every
		// case.
		case "die":
			if (this.modelMonster.hp.get() <= 0)
			{
				ListMonsterHandle.Instance.OnCheckCombo ();
			}
			this.onHideHP ();
			break;
		case "die_fire":
			if (this.modelMonster.hp.get() <= 0)
			{
				ListMonsterHandle.Instance.OnCheckCombo ();
			}
			this.onHideHP ();
			break;
		case "die_thunder":
			if (this.modelMonster.hp.get() <= 0)
			{
				ListMonsterHandle.Instance.OnCheckCombo ();
			}
			this.onHideHP ();
			break;
		}
	}
	protected override void onHandleEvent (TrackEntry trackEntry, Spine.Event evt)
	{
		switch (evt.Data.Name)
		{
		// The attack clip's event applies damage and plays the melee sound.
		case SpineEventAttack:
			this.onCheckAttackTarget ();
			SoundManager.Instance.OnPlaySFX("z_atk_melee",1);
			break;
		// Gold is spawned only for a bat whose hp is at or below 0, passing the combo flag.
		case SpineEventOnDead:
			if (this.modelMonster.hp.get() <= 0)
			{
				this.onSpawGold (ListMonsterHandle.Instance.isCombo);
			}
			break;
		}
	}
	/// <summary>
	/// Resetting timeCountFind reopens the turn-lock window. A Player target takes 50 damage only
	/// within modelMonster.distance, while any other target is hit for 50 through
	/// EnergyContainerManager with no distance check.
	/// </summary>
	private void onCheckAttackTarget()
	{
		this.timeCountFind = 0;
		if (this.targetTransform.tag == "Player")
		{
			if (Vector3.Distance (this.targetTransform.position, this.transform.position) < this.modelMonster.distance)
			{
				PlayerController.Instance.OnHit (50);
			}
		} 
		else
		{
			EnergyContainerManager.Instance.OnHit (this.targetTransform,50);
		}
	}
	/// <summary>
	/// The base check runs first, then the per-state tick.
	/// </summary>
	protected override void onCheckMonsterState ()
	{
		base.onCheckMonsterState ();
		switch (this.monsterState)
		{
		// While idle, time builds up until it passes timeDelayAttack. For example, with a delay of
		// 1.5, the target is checked on the first frame past 1.5 s and the counter goes back to 0.
		case GameSupport.MONSTER_STATE.IDLE_LEFT:
			this.timeCountAttack += Time.deltaTime;
			if (this.timeCountAttack > this.modelMonster.timeDelayAttack)
			{
				this.onCheckTargetPosition ();
				this.timeCountAttack = 0;
			}
			break;
		case GameSupport.MONSTER_STATE.IDLE_RIGHT:
			this.timeCountAttack += Time.deltaTime;
			if (this.timeCountAttack > this.modelMonster.timeDelayAttack)
			{
				this.onCheckTargetPosition ();
				this.timeCountAttack = 0;
			}
			break;
		// A walk frame moves the bat horizontally, then vertically toward the target, and advances
		// timeCountFind.
		case GameSupport.MONSTER_STATE.WALK_LEFT:
			this.onMoveLeft ();
			this.onReScale ();
			this.onFindTarget ();
			this.timeCountFind += Time.deltaTime;
			break;
		case GameSupport.MONSTER_STATE.WALK_RIGHT:
			this.onMoveRight ();
			this.onReScale ();
			this.onFindTarget ();
			this.timeCountFind += Time.deltaTime;
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// An idle bat starts walking toward the side it faces. A walking bat keeps walking, and its
	/// find timer resets to 0 once it has reached timeBeginFind.
	/// </summary>
	protected override void onNotFoundTarget ()
	{
		if (this.monsterState == GameSupport.MONSTER_STATE.IDLE_LEFT)
		{
			this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_LEFT, true);
		} 
		else if (this.monsterState == GameSupport.MONSTER_STATE.IDLE_RIGHT)
		{
			this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_RIGHT, true);
		} 
		else
		{
			if (this.timeCountFind >= this.modelMonster.timeBeginFind)
			{
				this.timeCountFind = 0;
			}
		}
	}
	protected override void onFoundTarget ()
	{
		base.onFoundTarget ();
	}

	/// <summary>
	/// The bat moves while the x gap is above deltaX. Inside that gap it keeps moving only while
	/// the y gap is above deltaY and the find window is still open. A position check follows every
	/// move.
	/// </summary>
	protected override void onMoveRight ()
	{
		Vector3 posMonster = this.transform.position;
		if (Mathf.Abs (posMonster.x - this.targetPosition.x) > this.modelMonster.deltaX)
		{
			this.transform.Translate (Vector3.right * this.speedMove * Time.deltaTime);
		}
		else if (Mathf.Abs (this.transform.position.y - this.targetPosition.y) > this.modelMonster.deltaY&&this.timeCountFind<modelMonster.timeBeginFind)
		{
			this.transform.Translate (Vector3.right * this.speedMove * Time.deltaTime);
		}
		this.onCheckMonsterPositon ();
	}
	protected override void onMoveLeft ()
	{
		Vector3 posMonster = this.transform.position;
		if (Mathf.Abs (posMonster.x - this.targetPosition.x) > this.modelMonster.deltaX)
		{
			this.transform.Translate (Vector3.left * this.speedMove * Time.deltaTime);
		} 
		else if (Mathf.Abs (this.transform.position.y - this.targetPosition.y) > this.modelMonster.deltaY&&this.timeCountFind<this.modelMonster.timeBeginFind)
		{
			this.transform.Translate (Vector3.left * this.speedMove * Time.deltaTime);
		}
		this.onCheckMonsterPositon ();
	}
	/// <summary>
	/// monsterState is set before the clip plays so that callbacks see the new state. Left states
	/// pass true as the flip argument, matching FlipX being set true for left in onAppearMonster.
	/// </summary>
	protected override void onSetMonsterAnimation (GameSupport.MONSTER_STATE state, bool loop)
	{
		this.monsterState=state;
		switch (state)
		{
		case GameSupport.MONSTER_STATE.IDLE_LEFT:
			this.onPlayAnimation ("idle", true, loop);
			break;
		case GameSupport.MONSTER_STATE.IDLE_RIGHT:
			this.onPlayAnimation ("idle", false, loop);
			break;
		case GameSupport.MONSTER_STATE.WALK_LEFT:
			this.onPlayAnimation ("run", true, loop);
			break;
		case GameSupport.MONSTER_STATE.WALK_RIGHT:
			this.onPlayAnimation ("run", false, loop);
			break;
		case GameSupport.MONSTER_STATE.HIT_LEFT:
			this.onPlayAnimation ("hit", true, loop);
			break;
		case GameSupport.MONSTER_STATE.HIT_RIGHT:
			this.onPlayAnimation ("hit", false, loop);
			break;
		case GameSupport.MONSTER_STATE.HIT_LEFT_THUNDER:
			this.onPlayAnimation ("hit_thunder", true, loop);
			break;
		case GameSupport.MONSTER_STATE.HIT_RIGHT_THUNDER:
			this.onPlayAnimation ("hit_thunder", false, loop);
			break;
		case GameSupport.MONSTER_STATE.ATTACK_LEFT:
			// The collider is off for the whole attack and comes back when atk completes.
			this.onDisableCollider ();
			this.onPlayAnimation ("atk", true, loop);
			break;
		case GameSupport.MONSTER_STATE.ATTACK_RIGHT:
			this.onDisableCollider();
			this.onPlayAnimation ("atk", false, loop);
			break;
		case GameSupport.MONSTER_STATE.DEAD:
			// Death clips pass the current FlipX, so the bat dies facing the way it already faces.
			this.onPlayAnimation ("die", this.skeleton.FlipX, loop);
			break;
		case GameSupport.MONSTER_STATE.DEAD_THUNDER:
			this.onPlayAnimation ("die_thunder", this.skeleton.FlipX, loop);
			break;
		case GameSupport.MONSTER_STATE.DEAD_FIRE:
			this.onPlayAnimation ("die_fire", this.skeleton.FlipX, loop);
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Outside defense levels the bat moves vertically only while the y gap exceeds deltaY.
	/// </summary>
	protected override void onFindTarget ()
	{
		if (GameManager.Instance.modelLevel.type != GameSupport.LEVEL_TYPE.DEFENSE)
		{
			if (this.transform.position.y > this.targetPosition.y)
			{
				if (Mathf.Abs (this.transform.position.y - this.targetPosition.y) > this.modelMonster.deltaY)
				{
					this.onMoveDown ();
				}
			} 
			else if (this.transform.position.y < this.targetPosition.y)
			{
				if (Mathf.Abs (this.transform.position.y - this.targetPosition.y) > this.modelMonster.deltaY)
				{						
					this.onMoveUp ();
				}
			}
		}
		else
		{
			// In defense levels a bat above the target always moves down, and a bat below it moves
			// up only when the gap exceeds deltaY, otherwise down, so it hovers about deltaY below
			// the target.
			if (this.transform.position.y > this.targetPosition.y)
			{
				this.onMoveDown ();
			} 
			else if (this.transform.position.y < this.targetPosition.y)
			{
				if (Mathf.Abs (this.transform.position.y - this.targetPosition.y) > this.modelMonster.deltaY)
				{						
					this.onMoveUp ();
				}
				else
				{
					this.onMoveDown ();
				}
			}
		}
		// Every find step ends by re-evaluating the target position.
		this.onCheckTargetPosition ();
	}
	/// <summary>
	/// Beyond distance, the bat turns to face the cached targetPosition, unless it is walking the
	/// other way and timeCountFind is still under timeBeginFind. For example, with timeBeginFind of
	/// 2, a bat walking left past the target turns right only when its timer reaches 2. Within
	/// distance, it finds the target only when both the x and y gaps are inside deltaX and deltaY.
	/// </summary>
	protected override void onCheckTargetPosition ()
	{
		if (GameManager.Instance.modelLevel.type != GameSupport.LEVEL_TYPE.DEFENSE)
		{
			if (Vector3.Distance (this.transform.position, this.targetPosition) > this.modelMonster.distance)
			{
				if (this.transform.position.x <= this.targetPosition.x)
				{
					if (this.monsterState == GameSupport.MONSTER_STATE.WALK_LEFT && this.timeCountFind < this.modelMonster.timeBeginFind)
					{
						return;
					}
					this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_RIGHT, true);
				} 
				else if (this.transform.position.x > this.targetPosition.x)
				{
					if (this.monsterState == GameSupport.MONSTER_STATE.WALK_RIGHT && this.timeCountFind < this.modelMonster.timeBeginFind)
					{
						return;
					}
					this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_LEFT, true);
				}
			}
			else
			{
				// The live target position is read only once the bat is within distance; when it
				// is far away, steering uses the cached value.
				this.targetPosition = this.targetTransform.position;
				if (Mathf.Abs (this.transform.position.y - this.targetPosition.y) < this.modelMonster.deltaY)
				{
					if (Mathf.Abs (this.transform.position.x - this.targetPosition.x) < this.modelMonster.deltaX)
					{
						this.onFoundTarget ();
					} 
					else
					{
						this.onNotFoundTarget ();
					}
				} 
				else
				{
					this.onNotFoundTarget ();
				}
			}
		} 
		else
		{
			// Same as the non-defense branch except for the extra height condition below.
			if (Vector3.Distance (this.transform.position, this.targetPosition) > this.modelMonster.distance)
			{
				if (this.transform.position.x <= this.targetPosition.x)
				{
					if (this.monsterState == GameSupport.MONSTER_STATE.WALK_LEFT && this.timeCountFind < this.modelMonster.timeBeginFind)
					{
						return;
					}
					this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_RIGHT, true);
				} 
				else if (this.transform.position.x > this.targetPosition.x)
				{
					if (this.monsterState == GameSupport.MONSTER_STATE.WALK_RIGHT && this.timeCountFind < this.modelMonster.timeBeginFind)
					{
						return;
					}
					this.onSetMonsterAnimation (GameSupport.MONSTER_STATE.WALK_LEFT, true);
				}
			}
			else
			{
				this.targetPosition = this.targetTransform.position;
				if (Mathf.Abs (this.transform.position.y - this.targetPosition.y) < this.modelMonster.deltaY)
				{
					if (Mathf.Abs (this.transform.position.x - this.targetPosition.x) < this.modelMonster.deltaX)
					{
						// In defense levels the target counts as found only when the bat is more
						// than 0.1 below it.
						if (this.transform.position.y < this.targetPosition.y - 0.1f)
						{
							this.onFoundTarget ();
						} 
						else
						{
							this.onNotFoundTarget ();
						}
					} 
					else
					{
						this.onNotFoundTarget ();
					}
				} 
				else
				{
					this.onNotFoundTarget ();
				}
			}
		}
	}

	/// <summary>
	/// The target position is cached before waiting for the end of the frame. The bat then starts
	/// running from its appear side with matching FlipX, and its collider is enabled.
	/// </summary>
	protected override IEnumerator onAppearMonster ()
	{
		this.targetPosition = this.targetTransform.position;
		yield return new WaitForEndOfFrame ();
		if (this.monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT)
		{
			this.skeleton.FlipX = true;
			this.monsterState = GameSupport.MONSTER_STATE.WALK_LEFT;
			this.onPlayAnimation ("run", true, true);
		} 
		else if (this.monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT)
		{
			this.skeleton.FlipX = false;
			this.monsterState = GameSupport.MONSTER_STATE.WALK_RIGHT;
			this.onPlayAnimation ("run", false, true);
		}
		this.onEnableCollider ();
	}
}
