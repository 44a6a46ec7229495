/*
 * Drives a boss's behaviour each frame by game state: it walks toward a cached target position,
 * attacks or uses an area skill when close enough, and runs off the screen at the end of a fight.
 * Update dispatches to onCheckMonsterState, which moves the boss and calls onFindTarget and
 * onCheckTargetPosition. Those pick between walking, a melee attack, the skill, or re-aiming.
 * Spine animation start, complete and custom events then move the state machine on: damage is
 * dealt at event keyframes, and idle or walk states are restored when one-shot animations finish.
 * bossState, the timers, canUsingSkill and targetPosition are shared across all of these methods,
 * so every state change should go through onSetMonsterAnimation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class BossKingKongController : BossHandle
{

    /// <summary>
    /// Activated by DoSkill when the skill starts and deactivated when the "skill" animation
    /// completes, so it is visible for the length of the skill animation.
    /// </summary>
    public GameObject SkillWarning;
    /// <summary>
    /// Used two ways: as the maximum horizontal gap for starting the skill in
    /// onCheckTargetPosition, and as the maximum 3D distance for the skill's damage in
    /// onHandleEvent.
    /// </summary>
    public float haflSkillArea = 4.4f;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Resets the animation name so a reused (pooled or re-enabled) boss does not resume a
        // death or quit pose.
        skeletonAnimation.AnimationName = "run";
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    void Update()
    {

        switch (GameManager.Instance.gameState)
        {
            case GameSupport.GAME_STATE.PLAYING:
                // While isRunForYourLife is set, the normal chase and attack logic is skipped, so
                // only the running branch below can move the boss.
                if (!isRunForYourLife) // run for your life
                {
                    // check burning state
                    onBurningMonster();
                    // check monster state
                    onCheckMonsterState();
                }
                // Exit run: moves at three times speedMove until the x bound is crossed. It then
                // stops and plays the non-looping quit1 animation, whose completion in
                // onCompleteEvent ends the level and deactivates the boss.
                if (isRunning)
                {
                    if (isRunToRight)
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
                        transform.Translate(Vector3.left * speedMove * Time.deltaTime * 3.0f);
                        if (transform.position.x <= leftHorizontalPos)
                        {
                            isRunning = false;
                            onSetMonsterAnimation(GameSupport.BOSS_STATE.QUIT1_RIGHT, false);
                        }
                    }
                    else
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
                        transform.Translate(Vector3.right * speedMove * Time.deltaTime * 3.0f);
                        if (transform.position.x >= rightHorizontalPos)
                        {
                            isRunning = false;
                            onSetMonsterAnimation(GameSupport.BOSS_STATE.QUIT1_LEFT, false);
                        }
                    }
                }
                break;

            // On game over, a walking boss is switched to the idle state that faces the same way,
            // so it stops moving.
            case GameSupport.GAME_STATE.GAMEOVER:
                // check monster state
                if (bossState == GameSupport.BOSS_STATE.WALK_LEFT)
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_LEFT, true);
                }
                else if (bossState == GameSupport.BOSS_STATE.WALK_RIGHT)
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_RIGHT, true);
                }
                break;
            case GameSupport.GAME_STATE.WIN:
                // The return skips both the behaviour and the skill cooldown below while the boss
                // is appearing or dying by fire or thunder.
                if (bossState == GameSupport.BOSS_STATE.APPEAR_LEFT
                    || bossState == GameSupport.BOSS_STATE.APPEAR_RIGHT
                    || bossState == GameSupport.BOSS_STATE.DEAD_FIRE
                    || bossState == GameSupport.BOSS_STATE.DEAD_THUNDER
                    )
                    return;
                // check burning state
                onBurningMonster();
                // check monster state
                onCheckMonsterState();
                break;

            default:
                break;
        }

        // recharge skill
        if (!canUsingSkill)
        {
            // Cooldown only counts while the skill is unavailable. For example, with skillCoolDown
            // 5 and a 0.02 s frame, about 250 frames pass before canUsingSkill is true again, and
            // coolDown starts again from 0.
            coolDown += Time.deltaTime;
            if (coolDown >= modelMonster.skillCoolDown)
            {
                coolDown = 0;
                canUsingSkill = true;
            }
        }
    }

    public override void OnHit(int hp, bool fromRight, GameSupport.PLAYER_ARMS arm)
    {
        base.OnHit(hp, fromRight, arm);
    }

    public override void OnSetData(BossModel model, Vector3 startPos, Transform _target)
    {
        base.OnSetData(model, startPos, _target);
    }

    protected override void onCompleteEvent(TrackEntry trackEntry)
    {
        // Completion events can arrive before OnSetData has assigned a model, so all
        // model-dependent handling is skipped until then.
        if (modelMonster == null)
            return;
        string trackName = trackEntry.Animation.Name;
        switch (trackName)
        {
            // The collider was disabled when the attack started in onSetMonsterAnimation; it is
            // re-enabled here once the attack finishes.
            case "atk":
                if (bossState == GameSupport.BOSS_STATE.ATTACK_LEFT)
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_LEFT, true);

                }
                else if (bossState == GameSupport.BOSS_STATE.ATTACK_RIGHT)
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_RIGHT, true);
                }
                onEnableCollider();
                break;
            case "hit":
                // After a hit reaction the boss resumes walking toward the side the target is on,
                // with timeCountFind set to timeBeginFind. This lets onCheckTargetPosition change
                // direction right away instead of holding the current heading.
                if (transform.position.x > targetTransform.position.x)
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
                }
                else
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
                }
                timeCountFind = modelMonster.timeBeginFind;
                timeCountAttack = modelMonster.timeDelayAttack;
                break;
            case "hit_thunder":
                if (transform.position.x > targetTransform.position.x)
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
                }
                else
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
                }
                timeCountFind = modelMonster.timeBeginFind;
                timeCountAttack = modelMonster.timeDelayAttack;
                break;
            case "die":
                onDead();
                break;
            case "die_thunder":
                onDead();
                break;
            case "die_fire":
                onDead();
                break;
            case "skill":
                // Besides facing the target again, finishing the skill starts the cooldown,
                // restores the collider disabled in onSetMonsterAnimation and hides the warning
                // shown by DoSkill.
                if (transform.position.x > targetTransform.position.x)
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
                }
                else
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
                }
                timeCountFind = modelMonster.timeBeginFind;
                timeCountAttack = modelMonster.timeDelayAttack;
                canUsingSkill = false;
                onEnableCollider();
                SkillWarning.SetActive(false);
                break;
            // income is played looping by onAppearMonster, so this fires at the end of its first
            // loop and switches straight into an attack facing the target.
            case "income":
                if (transform.position.x > targetTransform.position.x)
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.ATTACK_LEFT, true);
                }
                else
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.ATTACK_RIGHT, true);
                }
                findTarget = true;
                break;
            case "quit":
                isRunning = true;
                break;
            // Last step of the exit run started in Update: the player is told the level is won and
            // the boss object is deactivated.
            case "quit1":
                isRunning = true;
                PlayerController.Instance.OnSetStateGameWin();
                gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }
    protected override void onStartEvent(TrackEntry trackEntry)
    {
        string trackName = trackEntry.Animation.Name;
        switch (trackName)
        {
            case "die":
                // Combo counting happens only when the model's hp really reached zero or below,
                // not for other paths that play a death animation; the HP bar is hidden in every
                // case.
                if (modelMonster.hp.get() <= 0)
                {
                    ListMonsterHandle.Instance.OnCheckCombo();
                }
                onHideHP();
                break;
            case "die_thunder":
                if (modelMonster.hp.get() <= 0)
                {
                    ListMonsterHandle.Instance.OnCheckCombo();
                }
                onHideHP();
                break;
            case "die_fire":
                if (modelMonster.hp.get() <= 0)
                {
                    ListMonsterHandle.Instance.OnCheckCombo();
                }
                onHideHP();
                break;
            default:
                break;
        }
    }
    protected override void onHandleEvent(TrackEntry trackEntry, Spine.Event evt)
    {
        string nameEvent = evt.Data.Name;
        switch (nameEvent)
        {
            // Melee damage is applied at the attack keyframe rather than when the attack starts,
            // so the range checks use the positions at the moment of impact.
            case SpineEventAttack:
                onCheckAttackTarget();
                SoundManager.Instance.OnPlaySFX("z_atk_melee", 1.0f);
                break;
            case SpineEventOnDead:
                if (modelMonster.hp.get() <= 0)
                {
                    // Gold spawns only when hp is at or below zero; the current combo flag of the
                    // monster list is passed through.
                    onSpawGold(ListMonsterHandle.Instance.isCombo);
                }
                break;
            // The skill hit needs both a 3D distance to the live target transform below
            // haflSkillArea and a vertical gap to the cached targetPosition of at most 1.5. For
            // example, a distance of 3.0 with a y gap of 1.2 deals 250 damage, while a y gap of
            // 1.6 deals none.
            case "onskill":
                canUsingSkill = false;
                if (Vector3.Distance(targetTransform.position, transform.position) < haflSkillArea)
                {
                    if (Mathf.Abs(transform.position.y - targetPosition.y) <= 1.5f)
                    {
                        PlayerController.Instance.OnHit(250);
                    }
                }
                break;
            default:
                break;
        }
    }

    // Check For Attack Target
    void onCheckAttackTarget()
    {
        // Resetting timeCountFind starts the find window again, which onMoveLeft, onMoveRight and
        // onCheckTargetPosition compare against timeBeginFind.
        timeCountFind = 0;
        // Damage scales with RageEmpower, e.g. RageEmpower 2 gives 100. The player needs to be
        // within distance and within half of deltaY vertically; any other tagged target is damaged
        // through EnergyContainerManager with no range check.
        if (targetTransform.tag == "Player")
        {
            if (Vector3.Distance(targetTransform.position, transform.position) < modelMonster.distance)
            {
                if (Mathf.Abs(transform.position.y - targetPosition.y) <= modelMonster.deltaY / 2.0f)
                {
                    PlayerController.Instance.OnHit(50 * RageEmpower);
                }
            }
        }
        else
        {
            EnergyContainerManager.Instance.OnHit(targetTransform, 50 * RageEmpower);
        }
    }

    // Check Boss state
    protected override void onCheckMonsterState()
    {
        base.onCheckMonsterState();

        switch (bossState)
        {
            case GameSupport.BOSS_STATE.IDLE_LEFT:
                // An idle boss re-evaluates the target only once every timeDelayAttack seconds,
                // and the counter resets after each check.
                timeCountAttack += Time.deltaTime;
                if (timeCountAttack > modelMonster.timeDelayAttack)
                {
                    onCheckTargetPosition();
                    timeCountAttack = 0;
                }
                break;
            case GameSupport.BOSS_STATE.IDLE_RIGHT:
                timeCountAttack += Time.deltaTime;
                if (timeCountAttack > modelMonster.timeDelayAttack)
                {
                    onCheckTargetPosition();
                    timeCountAttack = 0;
                }
                break;

            // Walking states move, then rescale, then re-evaluate the target every frame.
            // timeCountFind keeps growing here until onCheckAttackTarget or onNotFoundTarget
            // resets it.
            case GameSupport.BOSS_STATE.WALK_LEFT:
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

    // not found Target
    protected override void onNotFoundTarget()
    {
        // An idle boss that lost its target starts walking in the direction it already faces. In
        // any other state, timeCountFind is reset once it reaches timeBeginFind, so the direction
        // lock in onCheckTargetPosition starts over.
        switch (bossState)
        {
            case GameSupport.BOSS_STATE.IDLE_LEFT:
                onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
                break;
            case GameSupport.BOSS_STATE.IDLE_RIGHT:
                onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
                break;
            default:
                if (timeCountFind >= modelMonster.timeBeginFind)
                {
                    timeCountFind = 0;
                }
                break;
        }
        // Vertical correction always happens here, with no deltaY tolerance, unlike onFindTarget.
        if (transform.position.y - targetPosition.y > 0)
        {
            onMoveDown();
        }
        else
        {
            onMoveUp();
        }
    }

    // found Target
    protected override void onFoundTarget()
    {
        // An available skill takes priority over the base class's found-target handling.
        if (canUsingSkill)
        {
            DoSkill();
        }
        else
        {
            base.onFoundTarget();
        }
    }

    public override void OnRunForYourLife()
    {
        base.OnRunForYourLife();
    }

    protected override void onMoveRight()
    {
        // The boss moves when the x gap is larger than deltaX. It also moves when x is already
        // close but the y gap is larger than deltaY and the find window is still open. For
        // example, with deltaX 2, an x gap of 1.5, deltaY 1, a y gap of 3 and timeCountFind 0.5
        // below timeBeginFind 2, it keeps moving right.
        if (Mathf.Abs(transform.position.x - targetPosition.x) > modelMonster.deltaX)
            transform.Translate(Vector3.right * (speedMove * Time.deltaTime * RageEmpower));
        else
        {
            if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY)
            {
                if (timeCountFind < modelMonster.timeBeginFind)
                    transform.Translate(Vector3.right * (speedMove * Time.deltaTime * RageEmpower));
            }
        }
        onCheckMonsterPositon();
    }

    protected override void onMoveLeft()
    {
        // Mirror of onMoveRight: the same deltaX, deltaY and find-window rules apply for leftward
        // movement.
        if (Mathf.Abs(transform.position.x - targetPosition.x) > modelMonster.deltaX)
            transform.Translate(Vector3.left * (speedMove * Time.deltaTime * RageEmpower));
        else
        {
            if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY)
            {
                if (timeCountFind < modelMonster.timeBeginFind)
                    transform.Translate(Vector3.left * (speedMove * Time.deltaTime * RageEmpower));
            }
        }
        onCheckMonsterPositon();
    }


    // set Boss Animation
    protected override void onSetMonsterAnimation(GameSupport.BOSS_STATE state, bool loop)
    {
        // bossState is set before the animation plays, so completion and Update logic see the new
        // state even for states with no case below.
        bossState = state;
        switch (state)
        {
            // LEFT states pass true and RIGHT states pass false as the facing flag.
            case GameSupport.BOSS_STATE.IDLE_LEFT:
                base.onPlayAnimation("idle", true, loop);
                break;
            case GameSupport.BOSS_STATE.IDLE_RIGHT:
                base.onPlayAnimation("idle", false, loop);
                break;

            case GameSupport.BOSS_STATE.WALK_LEFT:
                base.onPlayAnimation("run", true, loop);
                break;
            case GameSupport.BOSS_STATE.WALK_RIGHT:
                base.onPlayAnimation("run", false, loop);
                break;
            case GameSupport.BOSS_STATE.HIT_LEFT:
                onPlayAnimation("hit", true, loop);
                break;
            case GameSupport.BOSS_STATE.HIT_RIGHT:
                onPlayAnimation("hit", false, loop);
                break;
            case GameSupport.BOSS_STATE.HIT_LEFT_THUNDER:
                base.onPlayAnimation("hit_thunder", true, loop);
                break;
            case GameSupport.BOSS_STATE.HIT_RIGHT_THUNDER:
                base.onPlayAnimation("hit_thunder", false, loop);
                break;
            case GameSupport.BOSS_STATE.ATTACK_LEFT:
                // Attack and skill states disable the collider; it is re-enabled by the "atk" and
                // "skill" cases in onCompleteEvent.
                onDisableCollider();
                onPlayAnimation("atk", true, loop);
                break;
            case GameSupport.BOSS_STATE.ATTACK_RIGHT:
                onDisableCollider();
                onPlayAnimation("atk", false, loop);
                break;
            case GameSupport.BOSS_STATE.SKILL_LEFT:
                onDisableCollider();
                base.onPlayAnimation("skill", true, loop);
                break;
            case GameSupport.BOSS_STATE.SKILL_RIGHT:
                onDisableCollider();
                base.onPlayAnimation("skill", false, loop);
                break;

            case GameSupport.BOSS_STATE.DEAD:
                // Death animations reuse the current skeleton.FlipX, so the boss dies facing
                // whichever way it last faced.
                base.onPlayAnimation("die", skeleton.FlipX, loop);
                break;
            case GameSupport.BOSS_STATE.DEAD_THUNDER:
                onPlayAnimation("die_thunder", skeleton.FlipX, loop);
                break;
            case GameSupport.BOSS_STATE.DEAD_FIRE:
                onPlayAnimation("die_fire", skeleton.FlipX, loop);
                break;
            case GameSupport.BOSS_STATE.QUIT_LEFT:
                onPlayAnimation("quit", true, loop);
                break;
            case GameSupport.BOSS_STATE.QUIT_RIGHT:
                onPlayAnimation("quit", false, loop);
                break;
            case GameSupport.BOSS_STATE.QUIT1_LEFT:
                onPlayAnimation("quit1", true, loop);
                break;
            case GameSupport.BOSS_STATE.QUIT1_RIGHT:
                onPlayAnimation("quit1", false, loop);
                break;
            default:
                break;
        }
    }

    // find Target
    protected override void onFindTarget()
    {
        // Vertical moves only happen when the y gap is larger than deltaY. Equal heights skip both
        // branches. The target decision follows in every case.
        if (transform.position.y > targetPosition.y)
        {
            if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY)
            {
                onMoveDown();
            }
        }
        else if (transform.position.y < targetPosition.y)
        {
            if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY)
            {
                onMoveUp();
            }
        }
        onCheckTargetPosition();
    }

    // check position target
    protected override void onCheckTargetPosition()
    {
        // When farther than distance, the boss walks toward targetPosition. A boss still inside
        // the find window keeps walking away instead of turning, which stops it flipping back and
        // forth every frame.
        if (Vector3.Distance(transform.position, targetPosition) > modelMonster.distance)
        {
            if (transform.position.x <= targetPosition.x)
            {
                if (bossState == GameSupport.BOSS_STATE.WALK_LEFT && timeCountFind < modelMonster.timeBeginFind)
                {
                    return;
                }
                onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
            }
            else if (transform.position.x > targetPosition.x)
            {
                if (bossState == GameSupport.BOSS_STATE.WALK_RIGHT && timeCountFind < modelMonster.timeBeginFind)
                {
                    return;
                }
                onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
            }
        }
        else
        {
            // Within distance, the skill is preferred when the y gap is below deltaY, the x gap is
            // below haflSkillArea and the skill is ready.
            if (Mathf.Abs(transform.position.y - targetPosition.y) < modelMonster.deltaY
                && Mathf.Abs(transform.position.x - targetPosition.x) < haflSkillArea && canUsingSkill)
            {
                DoSkill();
            }
            else
            {
                // targetPosition is a snapshot; it is refreshed from the live transform here and
                // in onAppearMonster. Found needs a y gap below half of deltaY and an x gap below
                // deltaX.
                targetPosition = targetTransform.position;
                if (Mathf.Abs(transform.position.y - targetPosition.y) < modelMonster.deltaY / 2.0f
                    && Mathf.Abs(transform.position.x - targetPosition.x) < modelMonster.deltaX)
                {
                    onFoundTarget();
                }
                else
                {
                    onNotFoundTarget();
                }
            }
        }
    }
    private void DoSkill()
    {
        Debug.Log("DoSkill()");
        // The warning is shown even when the x positions are equal, although in that case neither
        // branch below starts a skill animation.
        if (!SkillWarning.activeSelf)
        {
            SkillWarning.SetActive(true);
        }

        if (transform.position.x < targetTransform.position.x)
        {
            // The state check keeps a skill animation that is already playing from restarting on
            // every frame that DoSkill is called.
            if (bossState != GameSupport.BOSS_STATE.SKILL_RIGHT)
            {
                onSetMonsterAnimation(GameSupport.BOSS_STATE.SKILL_RIGHT, false);
            }
        }
        else if (transform.position.x > targetTransform.position.x)
        {
            if (bossState != GameSupport.BOSS_STATE.SKILL_LEFT)
            {
                onSetMonsterAnimation(GameSupport.BOSS_STATE.SKILL_LEFT, false);
            }
        }
    }

    // Appear Monster
    protected override IEnumerator onAppearMonster()
    {
        // Caches the target's position before waiting for the end of the frame, then plays the
        // looping entrance animation facing the side the appear state names.
        targetPosition = targetTransform.position;
        yield return new WaitForEndOfFrame();
        if (bossState == GameSupport.BOSS_STATE.APPEAR_LEFT)
        {
            skeleton.FlipX = true;
            bossState = GameSupport.BOSS_STATE.APPEAR_LEFT;
            onPlayAnimation("income", true, true);
        }
        else if (bossState == GameSupport.BOSS_STATE.APPEAR_RIGHT)
        {
            skeleton.FlipX = false;
            bossState = GameSupport.BOSS_STATE.APPEAR_RIGHT;
            onPlayAnimation("income", false, true);
        }
        onEnableCollider();
    }

}
