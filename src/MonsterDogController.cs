/*
 * Drives one Spine-animated melee monster through its life: an appearance clip, walking toward a
 * target, idling, attacking on a timer, reacting to hits and dying. Each frame, Update runs
 * onCheckMonsterState; walk states move the monster and call onFindTarget, which ends in
 * onCheckTargetPosition choosing walk, found or not-found. Spine callbacks move the state machine
 * between clips: completion events switch states, start events hide HP on death, and custom events
 * deal damage or spawn gold. The timers timeCountFind and timeCountAttack and the cached
 * targetPosition are shared by all of these steps.
 */
using Spine;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MonsterDogController : MonsterHandle
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Leaves the skeleton on the "income" clip while disabled, so the appearance animation is
        // the one set when the object is used again.
        skeletonAnimation.AnimationName = "income";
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
                // While isRooting is set, neither burning nor the movement and attack state
                // machine runs, so the monster stays where it is.
                if (!isRooting)
                {
                    onBurningMonster();
                    onCheckMonsterState();
                }
                break;
            case GameSupport.GAME_STATE.GAMEOVER:
                // On game over, walking monsters are switched to idle on the same side; every
                // other state is left as it is.
                if (monsterState == GameSupport.MONSTER_STATE.WALK_LEFT)
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_LEFT, true);
                }
                else if (monsterState == GameSupport.MONSTER_STATE.WALK_RIGHT)
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_RIGHT, true);
                }
                break;
            case GameSupport.GAME_STATE.WIN:
                // On a win, monsters still appearing or already playing a fire or thunder death
                // are left alone, and the rest keep running as in play.
                if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT ||
                    monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT ||
                    monsterState == GameSupport.MONSTER_STATE.DEAD_FIRE ||
                    monsterState == GameSupport.MONSTER_STATE.DEAD_THUNDER)
                {
                    break;
                }

                onBurningMonster();
                onCheckMonsterState();
                break;
        }
    }

    public override void OnHit(int hp, bool fromRight, GameSupport.PLAYER_ARMS arm)
    {
        base.OnHit(hp, fromRight, arm);
    }

    public override void OnSetData(ModelMonster model, Vector3 startPos, Transform _target)
    {
        base.OnSetData(model, startPos, _target);
    }

    protected override void onCompleteEvent(TrackEntry trackEntry)
    {
        // Completion callbacks can arrive after the model has been cleared, so there is nothing to
        // act on.
        if (modelMonster == null)
        {
            return;
        }

        switch (trackEntry.Animation.Name)
        {
            case "income":
                {
                    // Once the appearance clip ends, the ground effect is hidden, the monster
                    // starts walking on the side it appeared from, and the collider is turned on.
                    skeletonAnimationGround.gameObject.SetActive(false);
                    if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT)
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                    }
                    else if (monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT)
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                    }

                    // The target marker is shown only on the monster whose model name equals the
                    // level's idMonster, and it takes the mesh's sorting order so it draws on the
                    // same layer.
                    if (modelMonster.name == GameManager.Instance.modelLevel.idMonster)
                    {
                        spriteRendererTarget.gameObject.SetActive(true);
                        spriteRendererTarget.sortingOrder = meshRenderer.sortingOrder;
                    }
                    else
                    {
                        spriteRendererTarget.gameObject.SetActive(false);
                    }

                    onEnableCollider();
                    break;
                }
            case "atk":
                {
                    if (monsterState == GameSupport.MONSTER_STATE.ATTACK_LEFT)
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_LEFT, true);
                    }
                    else if (monsterState == GameSupport.MONSTER_STATE.ATTACK_RIGHT)
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_RIGHT, true);
                    }
                    break;
                }
            case "hit":
                {
                    // After a hit the monster turns toward the target: with its x greater than the
                    // target's it walks left, otherwise right, including when the two are equal.
                    if (transform.position.x > targetTransform.position.x)
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                    }
                    else
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                    }

                    // Setting the find timer to its threshold lets onCheckTargetPosition change
                    // direction at once. Setting the attack timer to its delay means the first
                    // idle frame adds deltaTime, passes the delay and checks the target
                    // immediately.
                    timeCountFind = modelMonster.timeBeginFind;
                    timeCountAttack = modelMonster.timeDelayAttack;
                    onEnableCollider();
                    break;
                }
            case "hit_thunder":
                {
                    if (transform.position.x > targetTransform.position.x)
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                    }
                    else
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                    }

                    // Same recovery as "hit" but without onEnableCollider.
                    timeCountFind = modelMonster.timeBeginFind;
                    timeCountAttack = modelMonster.timeDelayAttack;
                    break;
                }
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
        }
    }

    protected override void onStartEvent(TrackEntry trackEntry)
    {
        switch (trackEntry.Animation.Name)
        {
            case "die":
                {
                    // Only a death with hp at or below zero counts toward a combo, and the HP bar
                    // is hidden for every death clip.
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

    protected override void onHandleEvent(TrackEntry trackEntry, Spine.Event evt)
    {
        string eventName = evt.Data.Name;
        // The attack event inside the "atk" clip is the moment damage is applied and the melee
        // sound plays.
        if (eventName == SpineEventAttack)
        {
            onCheckAttackTarget();
            SoundManager.Instance.OnPlaySFX("z_atk_melee", 1f);
        }
        else if (eventName == SpineEventOnDead)
        {
            // Gold is spawned only when hp is at or below zero, using the combo flag held by
            // ListMonsterHandle at that moment.
            if (modelMonster.hp.get() <= 0)
            {
                onSpawGold(ListMonsterHandle.Instance.isCombo);
            }
        }
    }

    private void onCheckAttackTarget()
    {
        // Clearing the find timer restarts the window in which the walk direction is kept.
        timeCountFind = 0;
        if (targetTransform.tag.Equals("Player"))
        {
            // The player takes 50 only when within modelMonster.distance at the attack event. Any
            // other target is passed to EnergyContainerManager with 50 and no distance check here.
            if (Vector3.Distance(targetTransform.position, transform.position) < modelMonster.distance)
            {
                PlayerController.Instance.OnHit(50f);
            }
        }
        else
        {
            EnergyContainerManager.Instance.OnHit(targetTransform, 50f);
        }
    }

    protected override void onCheckMonsterState()
    {
        base.onCheckMonsterState();
        switch (monsterState)
        {
            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                {
                    // Idle monsters re-check the target once the accumulated time passes
                    // timeDelayAttack. For example, with a delay of 2 at 60 fps that is about 120
                    // frames, and then the timer restarts from 0.
                    timeCountAttack += Time.deltaTime;
                    if (timeCountAttack > modelMonster.timeDelayAttack)
                    {
                        onCheckTargetPosition();
                        timeCountAttack = 0;
                    }
                    break;
                }

            case GameSupport.MONSTER_STATE.IDLE_RIGHT:
                {
                    timeCountAttack += Time.deltaTime;
                    if (timeCountAttack > modelMonster.timeDelayAttack)
                    {
                        onCheckTargetPosition();
                        timeCountAttack = 0;
                    }
                    break;
                }

            case GameSupport.MONSTER_STATE.WALK_LEFT:
                {
                    // Walking moves horizontally, calls onReScale, adjusts height and re-checks
                    // the target, then advances the find timer that limits direction changes.
                    onMoveLeft();
                    onReScale();
                    onFindTarget();
                    timeCountFind += Time.deltaTime;
                    break;
                }

            case GameSupport.MONSTER_STATE.WALK_RIGHT:
                {
                    onMoveRight();
                    onReScale();
                    onFindTarget();
                    timeCountFind += Time.deltaTime;
                    break;
                }
        }
    }

    protected override void onNotFoundTarget()
    {
        // An idle monster that lost its target starts walking on the side it faces. A walking
        // monster only has its find timer reset once it reaches timeBeginFind, which reopens the
        // window in which it keeps its direction.
        if (monsterState == GameSupport.MONSTER_STATE.IDLE_LEFT)
        {
            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
        }
        else if (monsterState == GameSupport.MONSTER_STATE.IDLE_RIGHT)
        {
            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
        }
        else
        {
            if (timeCountFind >= modelMonster.timeBeginFind)
            {
                timeCountFind = 0;
            }
        }
    }

    protected override void onFoundTarget()
    {
        base.onFoundTarget();
    }

    protected override void onMoveRight()
    {
        // Horizontal movement continues while the x gap exceeds deltaX. Inside that band the
        // monster keeps going only while the y gap exceeds deltaY and the find timer is still
        // below timeBeginFind. For example, with deltaX 0.5 and an x gap of 0.3 it stops unless it
        // is still vertically far and early in the find window.
        if (Mathf.Abs(transform.position.x - targetPosition.x) > modelMonster.deltaX)
        {
            transform.Translate(Vector3.right * speedMove * Time.deltaTime);
        }
        else
        {
            if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY && timeCountFind < modelMonster.timeBeginFind)
            {
                transform.Translate(Vector3.right * speedMove * Time.deltaTime);
            }
        }

        onCheckMonsterPositon();
    }

    protected override void onMoveLeft()
    {
        // Mirror of onMoveRight with the same stop rules.
        if (Mathf.Abs(transform.position.x - targetPosition.x) > modelMonster.deltaX)
        {
            transform.Translate(Vector3.left * speedMove * Time.deltaTime);
        }
        else
        {
            if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY && timeCountFind < modelMonster.timeBeginFind)
            {
                transform.Translate(Vector3.left * speedMove * Time.deltaTime);
            }
        }

        onCheckMonsterPositon();
    }

    protected override void onSetMonsterAnimation(GameSupport.MONSTER_STATE state, bool loop)
    {
        // The state is recorded before the clip plays, so callbacks fired by the new clip already
        // see it.
        monsterState = state;
        switch (state)
        {
            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                {
                    // Left states pass true and right states pass false, matching onAppearMonster,
                    // which sets skeleton.FlipX to true for APPEAR_LEFT.
                    onPlayAnimation("idle", true, loop);
                    break;
                }

            case GameSupport.MONSTER_STATE.IDLE_RIGHT:
                {
                    onPlayAnimation("idle", false, loop);
                    break;
                }

            case GameSupport.MONSTER_STATE.WALK_LEFT:
                {
                    onPlayAnimation("run", true, loop);
                    break;
                }

            case GameSupport.MONSTER_STATE.WALK_RIGHT:
                {
                    onPlayAnimation("run", false, loop);
                    break;
                }

            case GameSupport.MONSTER_STATE.HIT_LEFT:
                {
                    onPlayAnimation("hit", true, loop);
                    break;
                }

            case GameSupport.MONSTER_STATE.HIT_RIGHT:
                {
                    onPlayAnimation("hit", false, loop);
                    break;
                }

            case GameSupport.MONSTER_STATE.HIT_LEFT_THUNDER:
                {
                    onPlayAnimation("hit_thunder", true, loop);
                    break;
                }

            case GameSupport.MONSTER_STATE.HIT_RIGHT_THUNDER:
                {
                    onPlayAnimation("hit_thunder", false, loop);
                    break;
                }

            case GameSupport.MONSTER_STATE.ATTACK_LEFT:
                {
                    onPlayAnimation("atk", true, loop);
                    break;
                }

            case GameSupport.MONSTER_STATE.ATTACK_RIGHT:
                {
                    onPlayAnimation("atk", false, loop);
                    break;
                }

            case GameSupport.MONSTER_STATE.DEAD:
                {
                    // Death clips reuse the current skeleton.FlipX, so the monster dies facing the
                    // way it last faced.
                    onPlayAnimation("die", skeleton.FlipX, loop);
                    break;
                }
            case GameSupport.MONSTER_STATE.DEAD_THUNDER:
                {
                    onPlayAnimation("die_thunder", skeleton.FlipX, loop);
                    break;
                }
            case GameSupport.MONSTER_STATE.DEAD_FIRE:
                {
                    onPlayAnimation("die_fire", skeleton.FlipX, loop);
                    break;
                }
        }
    }

    protected override void onFindTarget()
    {
        // Outside defense levels, vertical steps happen only while the y gap exceeds deltaY,
        // toward the target.
        if (GameManager.Instance.modelLevel.type != GameSupport.LEVEL_TYPE.DEFENSE)
        {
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
        }
        else
        {
            // In defense levels the monster always moves down when above the target. Below it, the
            // monster moves up only while the gap exceeds deltaY and down otherwise, so it hovers
            // around targetY minus deltaY. For example, with target y 2 and deltaY 0.5, a monster
            // at 1.8 sinks below 1.5, then climbs back.
            if (transform.position.y > targetPosition.y)
            {
                onMoveDown();
            }
            else if (transform.position.y < targetPosition.y)
            {
                if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY)
                {
                    onMoveUp();
                }
                else
                {
                    onMoveDown();
                }
            }
        }

        onCheckTargetPosition();
    }

    protected override void onCheckTargetPosition()
    {
        if (GameManager.Instance.modelLevel.type != GameSupport.LEVEL_TYPE.DEFENSE)
        {
            // While farther than modelMonster.distance from the cached targetPosition, the walk
            // direction comes from the x comparison. A monster already walking the other way keeps
            // going until the find timer reaches timeBeginFind.
            if (Vector3.Distance(transform.position, targetPosition) > modelMonster.distance)
            {
                if (transform.position.x <= targetPosition.x)
                {
                    if (monsterState == GameSupport.MONSTER_STATE.WALK_LEFT && timeCountFind < modelMonster.timeBeginFind)
                    {
                        return;
                    }

                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                }
                else if (transform.position.x > targetPosition.x)
                {
                    if (monsterState == GameSupport.MONSTER_STATE.WALK_RIGHT && timeCountFind < modelMonster.timeBeginFind)
                    {
                        return;
                    }

                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                }
            }
            else
            {
                // The cached position is refreshed from the live target only once the monster is
                // within range. A distant monster therefore heads for the position captured
                // earlier.
                targetPosition = targetTransform.position;
                // Found needs both gaps below their limits, for example a y gap under deltaY and
                // an x gap under deltaX. Otherwise the not-found path runs.
                if (Mathf.Abs(transform.position.y - targetPosition.y) < modelMonster.deltaY)
                {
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
        else
        {
            if (Vector3.Distance(transform.position, targetPosition) > modelMonster.distance)
            {
                if (transform.position.x <= targetPosition.x)
                {
                    if (monsterState == GameSupport.MONSTER_STATE.WALK_LEFT && timeCountFind < modelMonster.timeBeginFind)
                    {
                        return;
                    }

                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                }
                else if (transform.position.x > targetPosition.x)
                {
                    if (monsterState == GameSupport.MONSTER_STATE.WALK_RIGHT && timeCountFind < modelMonster.timeBeginFind)
                    {
                        return;
                    }

                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                }
            }
            else
            {
                targetPosition = targetTransform.position;
                if (Mathf.Abs(transform.position.y - targetPosition.y) < modelMonster.deltaY)
                {
                    if (Mathf.Abs(transform.position.x - targetPosition.x) < modelMonster.deltaX)
                    {
                        // In defense levels the monster must also sit more than 0.1 below the
                        // target. With target y 2 and deltaY 0.5, that means y between 1.5 and
                        // 1.9, the band the hovering in onFindTarget keeps it near.
                        if (transform.position.y < targetPosition.y - 0.1f)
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
                else
                {
                    onNotFoundTarget();
                }
            }
        }
    }

    protected override IEnumerator onAppearMonster()
    {
        // The first target position is captured here, before any movement.
        targetPosition = targetTransform.position;
        // Waits for the end of the frame before reading monsterState to choose the side.
        yield return new WaitForEndOfFrame();

        // The appearance clip plays once without looping, and its completion in onCompleteEvent
        // starts the walk. A state other than the two appear states plays nothing here.
        if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT)
        {
            skeleton.FlipX = true;
            onPlayAnimation("income", true, false);
        }
        else if (monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT)
        {
            skeleton.FlipX = false;
            onPlayAnimation("income", false, false);
        }

        yield break;
    }
}
