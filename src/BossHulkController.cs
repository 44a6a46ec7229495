/*
 * Drives a Spine-animated boss that walks toward a target, hits it in melee and now and then
 * charges sideways as a skill. During play, Update either pushes an active charge toward targetX
 * or runs onCheckMonsterState, whose walk branches call onFindTarget and then
 * onCheckTargetPosition to choose between charging, walking and attacking. Every state change goes
 * through onSetMonsterAnimation, which records bossState and plays a clip. When a clip ends,
 * onCompleteEvent picks the next state, and onHandleEvent reacts to events keyed inside clips,
 * such as "onskill", which starts the charge. Charge contact damages the player, and the trigger
 * path allows one hit per charge through doDamage.
 */
using DG.Tweening;
using Spine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossHulkController : BossHandle
{
    /// <summary>
    /// True from the "onskill" event until Update sees the boss reach targetX. While set, Update
    /// skips normal state logic and the contact handlers can deal charge damage.
    /// </summary>
    bool isUsingSKill;
    /// <summary>
    /// Either -1 (charge left) or +1 (charge right), set in the "onskill" handler. Its sign picks
    /// the travel direction and which skill_on and skill_off clip plays.
    /// </summary>
    int usingSkillDirection;
    /// <summary>
    /// World x where the current charge stops: the x at "onskill" plus 10 units in the charge
    /// direction, clamped to ±maxHorizontal.
    /// </summary>
    float targetX;
    /// <summary>
    /// Set once the trigger handler has damaged the player during a charge, and cleared when
    /// "skill_off" completes, so each charge lands at most one trigger hit.
    /// </summary>
    bool doDamage;
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Resets the skeleton to the run clip so a re-enabled boss does not resume whatever clip
        // was playing when it was disabled.
        skeletonAnimation.AnimationName = "run";
    }

    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        // Only PLAYING, GAMEOVER and WIN do anything here. In every other state only the skill
        // cooldown below advances.
        switch (GameManager.Instance.gameState)
        {
            case GameSupport.GAME_STATE.PLAYING:
                {
                    if (isUsingSKill)
                    {
                        // A charge moves at ten times speedMove, signed by direction. With
                        // speedMove 1.5 and direction -1 the boss covers 15 units per second to
                        // the left.
                        transform.Translate((Vector3.right * speedMove * 10 * usingSkillDirection) * Time.deltaTime);

                        // The stop test only looks in the direction of travel. A rightward charge
                        // ends once x ≥ targetX. skill_off plays once, and its completion handler
                        // then idles the boss facing the target.
                        if (transform.position.x >= targetX && usingSkillDirection > 0)
                        {
                            onSetMonsterAnimation(GameSupport.BOSS_STATE.SKILL_OFF_RIGHT, false);
                            isUsingSKill = false;
                        }
                        else
                        {
                            if (transform.position.x <= targetX && usingSkillDirection < 0)
                            {
                                onSetMonsterAnimation(GameSupport.BOSS_STATE.SKILL_OFF_LEFT, false);
                                isUsingSKill = false;
                            }
                        }
                    }
                    else
                    {
                        // Once isRunForYourLife is set, burning and state checks stop and only the
                        // running-off branch below moves the boss.
                        if (!isRunForYourLife)
                        {
                            onBurningMonster();
                            onCheckMonsterState();
                        }
                        // isRunning is set when a "quit" or "quit1" clip completes. The boss then
                        // runs at three times speedMove toward a screen edge. With isRunToRight
                        // true it heads left to leftHorizontalPos, and with it false it heads
                        // right to rightHorizontalPos.
                        if (isRunning)
                        {
                            if (isRunToRight)
                            {
                                onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT);
                                transform.Translate((Vector3.left * speedMove) * Time.deltaTime * 3);

                                if (transform.position.x <= leftHorizontalPos)
                                {
                                    // Clearing isRunning stops the movement while quit1 plays
                                    // once. The quit1 completion handler then ends the level and
                                    // deactivates the boss.
                                    isRunning = false;
                                    onSetMonsterAnimation(GameSupport.BOSS_STATE.QUIT1_RIGHT, false);
                                }
                            }
                            else
                            {
                                onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT);
                                transform.Translate((Vector3.right * speedMove) * Time.deltaTime * 3);
                                if (transform.position.x >= rightHorizontalPos)
                                {
                                    isRunning = false;
                                    onSetMonsterAnimation(GameSupport.BOSS_STATE.QUIT1_LEFT, false);
                                }
                            }
                        }
                    }
                    break;
                }

            case GameSupport.GAME_STATE.GAMEOVER:
                {
                    // At game over a walking boss is switched to idle facing the same side. Every
                    // other state is left as it is.
                    if (bossState == GameSupport.BOSS_STATE.WALK_LEFT)
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_LEFT);
                    }
                    else
                    {
                        if (bossState == GameSupport.BOSS_STATE.WALK_RIGHT)
                        {
                            onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_RIGHT);
                        }
                    }
                    break;
                }
            case GameSupport.GAME_STATE.WIN:
                {
                    // After a win the boss is frozen while appearing or playing a death clip. This
                    // early return also skips the cooldown update at the bottom of Update.
                    if (bossState == GameSupport.BOSS_STATE.APPEAR_LEFT
                   || bossState == GameSupport.BOSS_STATE.APPEAR_RIGHT
                    || bossState == GameSupport.BOSS_STATE.DEAD_FIRE
                    || bossState == GameSupport.BOSS_STATE.DEAD_THUNDER)
                        return;

                    // In any other state after a win, burning and normal state logic keep running.
                    onBurningMonster();
                    onCheckMonsterState();
                    break;
                }
        }
        // The skill cooldown counts up in real time. With skillCoolDown 5, canUsingSkill turns
        // true about five seconds after it was last false, and the counter restarts from 0.
        if (!canUsingSkill)
        {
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

    /// <summary>
    /// Called when an animation clip finishes. It returns early while no model is assigned, because
    /// most branches read modelMonster.
    /// </summary>
    protected override void onCompleteEvent(TrackEntry trackEntry)
    {
        if (modelMonster == null)
        {
            return;
        }

        string AnimationName = trackEntry.Animation.Name;
        switch (AnimationName)
        {
            // After a melee swing the boss returns to idle on the same side and its collider is
            // switched back on.
            case "atk":
                {
                    if (bossState == GameSupport.BOSS_STATE.ATTACK_LEFT)
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_LEFT);
                    }
                    else
                    {
                        if (bossState == GameSupport.BOSS_STATE.ATTACK_RIGHT)
                        {
                            onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_RIGHT);
                        }
                    }
                    onEnableCollider();
                    break;
                }
            // After a hit reaction the boss walks toward the target. timeCountFind is set to
            // timeBeginFind, so onCheckTargetPosition's guard against turning mid-walk does not
            // apply. timeCountAttack is set to timeDelayAttack, so the next idle frame's strict >
            // test passes at once.
            case "hit":
                {
                    if (transform.position.x > targetTransform.position.x)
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
            // Same recovery as the plain "hit" clip.
            case "hit_thunder":
                {
                    if (transform.position.x > targetTransform.position.x)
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
            // Each of the three death clips calls onDead when it finishes.
            case "die":
                {
                    onDead();
                    break;
                }
            case "die_thunder":
                {
                    onDead();
                    break;
                }
            case "die_fire":
                {
                    onDead();
                    break;
                }
            // When the windup finishes, the boss switches to the looping skill_on clip in the
            // charge direction, but only if the "onskill" event fired during the windup. Otherwise
            // bossState stays on SKILL_LEFT or SKILL_RIGHT.
            case "skill":
                {
                    if (isUsingSKill)
                    {
                        if (usingSkillDirection < 0)
                            onSetMonsterAnimation(GameSupport.BOSS_STATE.SKILL_ON_LEFT);
                        else
                            onSetMonsterAnimation(GameSupport.BOSS_STATE.SKILL_ON_RIGHT);
                    }
                    break;
                }
            // A charge has ended. The boss idles facing the target, and doDamage is cleared so the
            // next charge can hit again.
            case "skill_off":
                {
                    if (transform.position.x > targetTransform.position.x)
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_LEFT);
                    }
                    else
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_RIGHT);
                    }
                    doDamage = false;
                    break;
                }
            // When the entrance clip ends, the boss attacks toward the side the target is on, and
            // findTarget is raised.
            case "income":
                {
                    if (transform.position.x > targetTransform.position.x)
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.ATTACK_LEFT);
                    }
                    else
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.ATTACK_RIGHT);
                    }
                    findTarget = true;
                    break;
                }
            // A finished "quit" clip starts the running-off movement in Update.
            case "quit":
                {
                    isRunning = true;
                    break;
                }
            // quit1 ends the level: it reports the win to the player and deactivates the boss,
            // which also triggers OnDisable.
            case "quit1":
                {
                    isRunning = true;
                    PlayerController.Instance.OnSetStateGameWin();
                    gameObject.SetActive(false);
                    break;
                }
        }
    }

    /// <summary>
    /// When a death clip starts, the HP bar is hidden every time. The combo check runs only if HP
    /// has actually reached zero.
    /// </summary>
    protected override void onStartEvent(TrackEntry trackEntry)
    {
        string AnimationName = trackEntry.Animation.Name;
        switch (AnimationName)
        {
            case "die":
                {
                    if (modelMonster.hp.get() <= 0)
                    {
                        ListMonsterHandle.Instance.OnCheckCombo();
                    }
                    onHideHP();
                    break;
                }
            case "die_fire":
                {
                    if (modelMonster.hp.get() <= 0)
                    {
                        ListMonsterHandle.Instance.OnCheckCombo();
                    }
                    onHideHP();
                    break;
                }
            case "die_thunder":
                {
                    if (modelMonster.hp.get() <= 0)
                    {
                        ListMonsterHandle.Instance.OnCheckCombo();
                    }
                    onHideHP();
                    break;
                }
        }
    }

    /// <summary>
    /// Handles events keyed inside clips, as opposed to clip start and completion.
    /// </summary>
    protected override void onHandleEvent(TrackEntry trackEntry, Spine.Event evt)
    {
        string eventName = evt.Data.Name;
        switch (eventName)
        {
            // The attack event is the frame where the melee hit resolves. The damage check and the
            // swing sound happen together.
            case SpineEventAttack:
                {
                    onCheckAttackTarget();
                    SoundManager.Instance.OnPlaySFX("z_atk_melee");
                    break;
                }

            // Gold drops only if the death came from HP reaching zero, and the current combo flag
            // is passed along.
            case SpineEventOnDead:
                {
                    if (modelMonster.hp.get() <= 0)
                    {
                        onSpawGold(ListMonsterHandle.Instance.isCombo);
                    }
                    break;
                }
            // Charges away from the side the target is not on. Example: x = 7, target to the
            // right, maxHorizontal 12 gives targetX 17, which is clamped to 12. The clamp is
            // symmetric about x = 0.
            case "onskill":
                {
                    if (transform.position.x > targetTransform.position.x)
                        usingSkillDirection = -1;
                    else
                        usingSkillDirection = 1;
                    isUsingSKill = true;
                    targetX = transform.position.x + usingSkillDirection * 10;

                    if (targetX > maxHorizontal)
                        targetX = maxHorizontal;
                    else
                    {
                        if (targetX < -maxHorizontal)
                            targetX = -maxHorizontal;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Resolves a melee swing. A Player target must be within modelMonster.distance and within half
    /// of deltaY vertically. Any other target is damaged through EnergyContainerManager with no
    /// range check. Damage is 50 times RageEmpower.
    /// </summary>
    void onCheckAttackTarget()
    {
        // Resetting the find timer after each swing restarts the window in which walking keeps its
        // direction.
        timeCountFind = 0;
        if (targetTransform.tag == "Player")
        {
            if (Vector3.Distance(targetTransform.position, transform.position) < modelMonster.distance)
            {
                // The vertical test uses the cached targetPosition, while the distance test uses
                // the live target transform.
                if (Mathf.Abs(transform.position.y - targetPosition.y) <= modelMonster.deltaY / 2)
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

    /// <summary>
    /// The base logic runs first. Idle states then wait out the attack delay before re-evaluating,
    /// and walk states move, flip, steer toward the target and count time spent searching.
    /// </summary>
    protected override void onCheckMonsterState()
    {
        base.onCheckMonsterState();
        switch (bossState)
        {
            case GameSupport.BOSS_STATE.IDLE_LEFT:
                {
                    // With timeDelayAttack 1.5 the boss idles for a little over 1.5 seconds before
                    // onCheckTargetPosition runs again, and then the counter restarts.
                    timeCountAttack += Time.deltaTime;
                    if (timeCountAttack > modelMonster.timeDelayAttack)
                    {
                        onCheckTargetPosition();
                        timeCountAttack = 0;
                    }
                    break;
                }
            case GameSupport.BOSS_STATE.IDLE_RIGHT:
                {
                    timeCountAttack += Time.deltaTime;
                    if (timeCountAttack > modelMonster.timeDelayAttack)
                    {
                        onCheckTargetPosition();
                        timeCountAttack = 0;
                    }
                    break;
                }
            case GameSupport.BOSS_STATE.WALK_LEFT:
                {
                    // Movement happens before onFindTarget, so the distance checks use the
                    // position after this frame's step.
                    onMoveLeft();
                    onReScale();
                    onFindTarget();
                    timeCountFind += Time.deltaTime;
                    break;
                }
            case GameSupport.BOSS_STATE.WALK_RIGHT:
                {
                    onMoveRight();
                    onReScale();
                    onFindTarget();
                    timeCountFind += Time.deltaTime;
                    break;
                }
        }
    }

    /// <summary>
    /// Called when the target is close but not lined up. An idle boss starts walking on the same
    /// side, and a walking boss whose find window has expired restarts it. Either way the boss then
    /// steps vertically toward the target.
    /// </summary>
    protected override void onNotFoundTarget()
    {
        if (bossState == GameSupport.BOSS_STATE.IDLE_LEFT)
        {
            onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT);
        }
        else
        {
            if (bossState == GameSupport.BOSS_STATE.IDLE_RIGHT)
            {
                onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT);
            }
            else
            {
                if (timeCountFind >= modelMonster.timeBeginFind)
                {
                    timeCountFind = 0;
                }
            }
        }
        // A boss above the target moves down. When the heights are equal it moves up.
        if (transform.position.y - targetPosition.y > 0)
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

    /// <summary>
    /// Moves right at speedMove times RageEmpower while more than deltaX away horizontally. Once
    /// horizontally close, it keeps moving only while it is still more than deltaY away vertically
    /// and the find window has not expired. It then calls onCheckMonsterPositon.
    /// </summary>
    protected override void onMoveRight()
    {

        if (Mathf.Abs(transform.position.x - targetPosition.x) > modelMonster.deltaX)
        {
            transform.Translate((Vector3.right * speedMove) * Time.deltaTime * RageEmpower);
        }
        else
        {
            if ((Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY && timeCountFind < modelMonster.timeBeginFind))
            {
                transform.Translate((Vector3.right * speedMove) * Time.deltaTime * RageEmpower);
            }
        }
        onCheckMonsterPositon();
    }

    /// <summary>
    /// Mirror of onMoveRight, moving left under the same conditions.
    /// </summary>
    protected override void onMoveLeft()
    {
        if (Mathf.Abs(transform.position.x - targetPosition.x) > modelMonster.deltaX)
        {
            transform.Translate((Vector3.left * speedMove) * Time.deltaTime * RageEmpower);
        }
        else
        {
            if ((Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY && timeCountFind < modelMonster.timeBeginFind))
            {
                transform.Translate((Vector3.left * speedMove) * Time.deltaTime * RageEmpower);
            }
        }
        onCheckMonsterPositon();
    }

    /// <summary>
    /// Every state change goes through here, so bossState always names the requested state. Each
    /// LEFT state passes true as onPlayAnimation's second argument, matching FlipX = true for
    /// APPEAR_LEFT in onAppearMonster. The death states keep the current flip. States with no case,
    /// such as APPEAR_LEFT, update bossState but play nothing.
    /// </summary>
    protected override void onSetMonsterAnimation(GameSupport.BOSS_STATE state, bool loop = true)
    {
        bossState = state;

        switch (state)
        {
            case GameSupport.BOSS_STATE.IDLE_LEFT:
                {
                    onPlayAnimation("idle", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.IDLE_RIGHT:
                {
                    onPlayAnimation("idle", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.WALK_LEFT:
                {
                    onPlayAnimation("run", true, loop);
                    break;
                }

            case GameSupport.BOSS_STATE.WALK_RIGHT:
                {
                    onPlayAnimation("run", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.HIT_LEFT:
                {
                    onPlayAnimation("hit", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.HIT_RIGHT:
                {
                    onPlayAnimation("hit", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.HIT_LEFT_THUNDER:
                {
                    onPlayAnimation("hit_thunder", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.HIT_RIGHT_THUNDER:
                {
                    onPlayAnimation("hit_thunder", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.ATTACK_LEFT:
                {
                    onPlayAnimation("atk", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.ATTACK_RIGHT:
                {
                    onPlayAnimation("atk", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.SKILL_LEFT:
                {
                    onPlayAnimation("skill", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.SKILL_RIGHT:
                {
                    onPlayAnimation("skill", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.SKILL_ON_LEFT:
                {
                    onPlayAnimation("skill_on", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.SKILL_ON_RIGHT:
                {
                    onPlayAnimation("skill_on", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.SKILL_OFF_LEFT:
                {
                    onPlayAnimation("skill_off", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.SKILL_OFF_RIGHT:
                {
                    onPlayAnimation("skill_off", false, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.DEAD:
                {
                    onPlayAnimation("die", skeleton.FlipX, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.DEAD_THUNDER:
                {
                    onPlayAnimation("die_thunder", skeleton.FlipX, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.DEAD_FIRE:
                {
                    onPlayAnimation("die_fire", skeleton.FlipX, loop);
                    break;
                }

            case GameSupport.BOSS_STATE.QUIT_LEFT:
                {
                    onPlayAnimation("quit", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.QUIT_RIGHT:
                {
                    onPlayAnimation("quit", false, loop);
                    break;
                }

            case GameSupport.BOSS_STATE.QUIT1_LEFT:
                {
                    onPlayAnimation("quit1", true, loop);
                    break;
                }
            case GameSupport.BOSS_STATE.QUIT1_RIGHT:
                {
                    onPlayAnimation("quit1", false, loop);
                    break;
                }
        }
    }

    /// <summary>
    /// Steps vertically only when the height gap exceeds deltaY, then runs the full target
    /// decision.
    /// </summary>
    protected override void onFindTarget()
    {
        if (transform.position.y > targetPosition.y)
        {
            if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY)
            {
                onMoveDown();
            }
        }
        else
        {
            if (transform.position.y < targetPosition.y)
            {
                if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY)
                {
                    onMoveUp();
                }
            }
        }
        onCheckTargetPosition();
    }

    /// <summary>
    /// The checks run in a fixed order. First comes the skill band: a 2D distance in (skillDistance
    /// - 0.5, skillDistance], the heights within deltaY/2, and the skill off cooldown. With
    /// skillDistance 6, a distance of 5.7 charges but 5.4 does not. Next, a target beyond
    /// modelMonster.distance means walking toward it. Otherwise the boss tests whether the target
    /// is lined up for a melee attack.
    /// </summary>
    protected override void onCheckTargetPosition()
    {
        if (Vector2.Distance(transform.position, targetPosition) > (modelMonster.skillDistance - 0.5f) && (Vector2.Distance(transform.position, targetPosition) <= modelMonster.skillDistance))
        {
            if (Mathf.Abs(transform.position.y - targetPosition.y) < modelMonster.deltaY / 2 && canUsingSkill)
            {
                DoSkill();
                return;
            }
        }
        if (Vector3.Distance(transform.position, targetPosition) > modelMonster.distance)
        {
            if (transform.position.x <= targetPosition.x)
            {

                // A boss already walking left is not turned right until timeCountFind reaches
                // timeBeginFind. This stops it flipping every frame around the target's x.
                if (bossState == GameSupport.BOSS_STATE.WALK_LEFT && timeCountFind < modelMonster.timeBeginFind)
                {
                    return;
                }
                onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT);
            }
            else
            {
                if (transform.position.x > targetPosition.x)
                {
                    if (bossState == GameSupport.BOSS_STATE.WALK_RIGHT && timeCountFind < modelMonster.timeBeginFind)
                    {
                        return;
                    }

                    onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT);
                }
            }
        }
        else
        {
            // The cached target position is refreshed from the live transform here, once the boss
            // is within attack distance.
            targetPosition = targetTransform.position;

            if (Mathf.Abs(transform.position.y - targetPosition.y) < modelMonster.deltaY / 2)
            {

                // A found target needs both axes inside the thresholds: less than deltaY/2
                // vertically and less than deltaX horizontally.
                if (Mathf.Abs(transform.position.x - targetPosition.x) < modelMonster.deltaX)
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

    /// <summary>
    /// Starts the one-shot skill windup facing the target. The state guard keeps a repeated call
    /// from restarting a windup already playing on that side. If the boss and target share the same
    /// x, nothing happens.
    /// </summary>
    void DoSkill()
    {
        if (transform.position.x < targetTransform.position.x)
        {
            if (bossState != GameSupport.BOSS_STATE.SKILL_RIGHT)
            {
                onSetMonsterAnimation(GameSupport.BOSS_STATE.SKILL_RIGHT, false);
            }
        }
        else
        {
            if (transform.position.x > targetTransform.position.x)
            {
                if (bossState != GameSupport.BOSS_STATE.SKILL_LEFT)
                {

                    onSetMonsterAnimation(GameSupport.BOSS_STATE.SKILL_LEFT, false);
                }
            }
        }
    }

    /// <summary>
    /// Caches the target position, then waits until the end of the frame. It sets facing and a WALK
    /// state directly, without going through onSetMonsterAnimation, so "income" plays while
    /// bossState reads as walking. The collider is enabled whatever the appear state was.
    /// </summary>
    protected override IEnumerator onAppearMonster()
    {
        targetPosition = targetTransform.position;
        yield return new WaitForEndOfFrame();
        if (bossState == GameSupport.BOSS_STATE.APPEAR_LEFT)
        {
            skeleton.FlipX = true;
            bossState = GameSupport.BOSS_STATE.WALK_LEFT;
            onPlayAnimation("income", true, false);
        }
        else
        {
            if (bossState == GameSupport.BOSS_STATE.APPEAR_RIGHT)
            {
                skeleton.FlipX = false;
                bossState = GameSupport.BOSS_STATE.WALK_RIGHT;
                onPlayAnimation("income", false, false);
            }
        }

        onEnableCollider();
    }

    /// <summary>
    /// A physical collision with the player during a charge, inside deltaY and deltaX of the cached
    /// target position, deals 70% of the player's maximum HP, for example 70 of 100. This path does
    /// not consult doDamage.
    /// </summary>
    protected override void OnCollisionEnter2D(Collision2D other)
    {
        Debug.Log("OnCollisionEnter2D");
        if (isUsingSKill)
        {
            if (other.collider.tag == "Player")
            {
                Debug.Log("OnCollisionEnter2D");
                if (Mathf.Abs(transform.position.y - targetPosition.y) < modelMonster.deltaY)
                {
                    if (Mathf.Abs(transform.position.x - targetPosition.x) < modelMonster.deltaX)
                    {
                        PlayerController.Instance.OnHit(PlayerController.Instance.maxPlayerHP * 0.7f);
                    }
                }
            }
        }

    }
    /// <summary>
    /// The trigger version of charge contact. It uses the same thresholds and damage, but sets
    /// doDamage so later trigger contacts in the same charge are ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
       
        if (isUsingSKill)
        {
            if (other.tag == "Player")
            {
                Debug.Log("OnTriggerEnter2D");
                if (Mathf.Abs(transform.position.y - targetPosition.y) < modelMonster.deltaY)
                {
                    if (Mathf.Abs(transform.position.x - targetPosition.x) < modelMonster.deltaX&&!doDamage)
                    {
                        PlayerController.Instance.OnHit(PlayerController.Instance.maxPlayerHP * 0.7f);
                        doDamage = true;
                    }
                }
            }
        }
    }
}
