/*
 * Drives one monster's behaviour as a state machine held in monsterState, advanced each frame by
 * Update and by Spine animation callbacks. Update runs movement and state checks while playing
 * (unless rooting) and after a win, and on game over turns walking monsters idle.
 * onCheckMonsterState counts the attack delay while idle, or moves the monster and searches for
 * the target while walking. onFindTarget and onCheckTargetPosition then choose between turning,
 * walking on, onFoundTarget or onNotFoundTarget. onSetMonsterAnimation stores the state and plays
 * its animation, and the completion handler chains income to walk, attack to idle, hit back to
 * walk and death to onDead.
 */
using System.Collections;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class MonsterHandController : MonsterHandle
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Leaves the skeleton on "income", the first animation onAppearMonster plays, so the
        // object is not left showing the animation it had when it was disabled.
        skeletonAnimation.AnimationName = "income";
    }

    protected override void Start()
    {
        base.Start();
    }

    private void Update()
    {
        // Game states with no case here leave the monster untouched for the frame.
        switch (GameManager.Instance.gameState)
        {
            case GameSupport.GAME_STATE.PLAYING:
                {
                    // While isRooting is set, burning, movement and attack timing are all skipped,
                    // so the monster holds its place and its timers stop.
                    if (!isRooting)
                    {
                        onBurningMonster();
                        onCheckMonsterState();
                    }

                    break;
                }
            case GameSupport.GAME_STATE.GAMEOVER:
                {
                    // Only walking states are switched to idle on game over; attack, hit and death
                    // animations keep running.
                    if (monsterState == GameSupport.MONSTER_STATE.WALK_LEFT)
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_LEFT, true);
                    }
                    else if (monsterState == GameSupport.MONSTER_STATE.WALK_RIGHT)
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_RIGHT, true);
                    }

                    break;
                }
            case GameSupport.GAME_STATE.WIN:
                {
                    // After a win, monsters still playing their entry animation or a fire or
                    // thunder death are not driven; the plain DEAD state is not excluded, so those
                    // monsters still get the checks.
                    if (monsterState != GameSupport.MONSTER_STATE.APPEAR_LEFT
                        && monsterState != GameSupport.MONSTER_STATE.APPEAR_RIGHT
                        && monsterState != GameSupport.MONSTER_STATE.DEAD_FIRE
                        && monsterState != GameSupport.MONSTER_STATE.DEAD_THUNDER)
                    {
                        onBurningMonster();
                        onCheckMonsterState();
                    }

                    break;
                }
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
        // Returns early with no model set, because every branch below reads modelMonster or
        // targets that are set with it.
        if (modelMonster == null) return;
        var p = trackEntry.Animation.Name;
        switch (p)
        {
            case "income":
                {
                    // When the entry animation ends, the collider is enabled, the ground effect is
                    // hidden and the monster starts walking on the side it appeared from.
                    onEnableCollider();
                    skeletonAnimationGround.gameObject.SetActive(false);
                    if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT)
                    { 
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                    }
                    else if (monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT)
                    { 
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                    }

                    // The target marker is shown only on a monster whose name matches the level's
                    // idMonster. Its sorting order is copied from the mesh so the marker draws in
                    // the monster's layer.
                    if (GameManager.Instance.modelLevel != null && modelMonster.name == GameManager.Instance.modelLevel.idMonster)
                    { 
                        spriteRendererTarget.gameObject.SetActive(true);
                        spriteRendererTarget.sortingOrder = meshRenderer.sortingOrder;
                    }
                    else
                    {
                        spriteRendererTarget.gameObject.SetActive(false);
                    }

                    break;
                }
            // Either attack animation returns the monster to idle on the same side, where
            // timeCountAttack counts toward the next attack check.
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
            case "atk1":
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
                    // The monster walks toward the target by comparing x: right of the target
                    // means walking left, and equal x means walking right.
                    var xPosition = transform.position;
                    if (xPosition.x > targetTransform.position.x)
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                    }
                    else
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                    }

                    // Both timers are set to their limits. onCheckTargetPosition can then turn the
                    // monster at once, and the first idle frame pushes timeCountAttack past
                    // timeDelayAttack, e.g. 1.5 + 0.016 > 1.5, so a target check runs straight
                    // away.
                    timeCountFind = modelMonster.timeBeginFind;
                    timeCountAttack = modelMonster.timeDelayAttack;
                    onEnableCollider();
                    break;
                }
            case "hit_thunder":
                {
                    // Same recovery as "hit", except the collider is not re-enabled here.
                    var xPosition = transform.position;
                    if (xPosition.x > targetTransform.position.x)
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                    }
                    else
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                    }

                    timeCountFind = modelMonster.timeBeginFind;
                    timeCountAttack = modelMonster.timeDelayAttack;
                    break;
                }
            case "die":
                {
                    // Each of the three death animations ends in onDead once it completes.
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
        var p = trackEntry.Animation.Name;
        switch (p)
        {
            case "die":
                {
                    // The combo check runs only if hp is zero or below when the death animation
                    // starts. The HP bar is hidden either way, and the same applies to the fire
                    // and thunder deaths.
                    if (modelMonster.hp <= 0)
                    {
                        ListMonsterHandle.Instance.OnCheckCombo();
                    }

                    onHideHP();
                    break;
                }
            case "die_fire":
                {
                    if (modelMonster.hp <= 0)
                    {
                        ListMonsterHandle.Instance.OnCheckCombo();
                    }

                    onHideHP();
                    break;
                }
            case "die_thunder":
                {
                    if (modelMonster.hp <= 0)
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
        // Events that have no name are ignored.
        var p = evt.Data.Name; 
        if (p == null) return;
        if (p == SpineEventAttack)
        {
            // The attack event in the animation is the moment damage is applied, and the melee
            // sound plays even when the target is out of range.
            onCheckAttackTarget();
            SoundManager.Instance.OnPlaySFX("z_atk_melee", 1f);
        }
        else if (p == SpineEventOnDead)
        {
            if (modelMonster.hp <= 0)
            {
                // Gold is spawned only for a monster with no hp left, passing the list's current
                // combo flag.
                onSpawGold(ListMonsterHandle.Instance.isCombo);
            }
        }
    }

    private void onCheckAttackTarget()
    {
        // Each attack resets the search timer, so a walk that follows gets a full timeBeginFind
        // window before it may turn.
        timeCountFind = 0;
        // A target tagged "Player" takes 25 damage only if it is still within
        // modelMonster.distance when the event fires. Any other target takes 25 through
        // EnergyContainerManager with no distance check.
        if (targetTransform.tag == "Player")
        {
            if (Vector3.Distance(targetTransform.position, transform.position) < modelMonster.distance)
            {
                PlayerController.Instance.OnHit(25f);
            }
        }
        else
        {
            EnergyContainerManager.Instance.OnHit(targetTransform, 25f);
        }
    }

    protected override void onCheckMonsterState()
    {
        // Base state handling runs before the idle and walk logic below.
        base.onCheckMonsterState();
        switch (monsterState)
        {
            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                {
                    // The delay builds up from frame time. For example, with timeDelayAttack 1.5
                    // at 60 fps, about 91 frames pass before the check. The reset to 0 follows the
                    // check even if the check changed state.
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
                    // Mirrors IDLE_LEFT; idle side does not affect timing.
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
                    // Each walking frame moves horizontally, rescales, adjusts vertical position
                    // and re-checks the target through onFindTarget, then adds frame time to the
                    // search timer.
                    onMoveLeft();
                    onReScale();
                    onFindTarget();
                    timeCountFind += Time.deltaTime;
                    break;
                }
            case GameSupport.MONSTER_STATE.WALK_RIGHT:
                {
                    // Same walking step as WALK_LEFT, moving right instead.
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
        // An idle monster that finds no target resumes walking on its side. A walking one only has
        // its search timer reset once the timer reaches timeBeginFind.
        if (monsterState == GameSupport.MONSTER_STATE.IDLE_LEFT)
        {
            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
        }
        else if (monsterState == GameSupport.MONSTER_STATE.IDLE_RIGHT)
        {
            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
        }
        else if (timeCountFind >= modelMonster.timeBeginFind)
        {
            timeCountFind = 0;
        }
    }

    protected override void onFoundTarget()
    {
        base.onFoundTarget();
    }

    protected override void onMoveRight()
    {
        var xPosition = transform.position;
        // Moves while the horizontal gap exceeds deltaX. Inside that gap it keeps moving only if
        // it is still off in y by more than deltaY and the search window is open. For example,
        // with deltaX 0.5, x = 2 and target x = 3 it moves; at x = 2.7 it stops unless the y rule
        // applies.
        if (Mathf.Abs(xPosition.x - targetPosition.x) > modelMonster.deltaX)
        {
            transform.Translate(Vector3.right * (speedMove * Time.deltaTime));
        }
        else if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY && timeCountFind < modelMonster.timeBeginFind)
        {
            transform.Translate(Vector3.right * (speedMove * Time.deltaTime));
        }

        // The position check runs every call, whether or not the monster moved.
        onCheckMonsterPositon();
    }

    protected override void onMoveLeft()
    {
        var xPosition = transform.position;
        // Mirror of onMoveRight, translating left under the same gap and search-window rules.
        if (Mathf.Abs(xPosition.x - targetPosition.x) > modelMonster.deltaX)
        {
            transform.Translate(Vector3.left * (speedMove * Time.deltaTime));
        }
        else if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY && timeCountFind < modelMonster.timeBeginFind)
        {
            transform.Translate(Vector3.left * (speedMove * Time.deltaTime));
        }

        onCheckMonsterPositon();
    }

    protected override void onSetMonsterAnimation(GameSupport.MONSTER_STATE state, bool loop)
    {
        // The state is stored before the animation starts, so callbacks fired by the new animation
        // already see the new state.
        monsterState = state;
        switch (state)
        {
            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                {
                    // The second argument is true for every LEFT state and false for every RIGHT
                    // state. This is the same value onAppearMonster gives skeleton.FlipX for the
                    // matching side.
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
                    // Model speed below MAX_SPEED_WALK plays "walk", otherwise "run"; both are
                    // handled the same way afterwards.
                    if (modelMonster.speed < MAX_SPEED_WALK)
                    {
                        onPlayAnimation("walk", true, loop);
                    }
                    else
                    {
                        onPlayAnimation("run", true, loop);
                    }

                    break;
                }
            case GameSupport.MONSTER_STATE.WALK_RIGHT:
                {
                    if (modelMonster.speed < MAX_SPEED_WALK)
                    {
                        onPlayAnimation("walk", false, loop);
                    }
                    else
                    {
                        onPlayAnimation("run", false, loop);
                    }

                    break;
                }
            case GameSupport.MONSTER_STATE.HIT_LEFT:
                {
                    // The completion of "hit" or "hit_thunder" sends the monster back to walking,
                    // so the loop flag passed here decides whether that completion callback is
                    // reached per loop or once.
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
                    // Random.Range with int arguments returns 0 or 1, so each attack variant is
                    // equally likely. Both end the same way in onCompleteEvent.
                    if (Random.Range(0, 2) == 0)
                    {
                        onPlayAnimation("atk", true, loop);
                    }
                    else
                    {
                        onPlayAnimation("atk1", true, loop);
                    }

                    break;
                }
            case GameSupport.MONSTER_STATE.ATTACK_RIGHT:
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        onPlayAnimation("atk", false, loop);
                    }
                    else
                    {
                        onPlayAnimation("atk1", false, loop);
                    }

                    break;
                }
            case GameSupport.MONSTER_STATE.DEAD:
                {
                    // Death animations keep the current facing by passing the skeleton's own
                    // FlipX.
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
        // Outside defense levels the monster moves vertically only when it is more than deltaY
        // above or below the target, so inside that band it keeps its row.
        if (GameManager.Instance.modelLevel.type != GameSupport.LEVEL_TYPE.DEFENSE)
        {
            if (transform.position.y > targetPosition.y && Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY)
            {
                onMoveDown();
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
            // In defense levels a monster above the target always moves down, even by a small gap.
            // One below the target moves up only beyond deltaY and otherwise moves down.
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

        // Direction and arrival are re-evaluated after every vertical step.
        onCheckTargetPosition();
    }

    protected override void onCheckTargetPosition()
    {
        if (GameManager.Instance.modelLevel.type != GameSupport.LEVEL_TYPE.DEFENSE)
        {
            // When farther than modelMonster.distance, the walk direction follows x. A monster
            // walking the other way keeps going until its search timer reaches timeBeginFind. For
            // example, walking left at timeCountFind 0.4 with timeBeginFind 1, a target to the
            // right is ignored for about 0.6 s.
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
                // targetPosition is refreshed from the target's transform only once within
                // distance; while far, movement aims at the stored position.
                targetPosition = targetTransform.position;
                // The target counts as found only when both the y gap and the x gap are under
                // deltaY and deltaX; failing either axis goes to onNotFoundTarget.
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
            // Defense levels use the same far-away turning rule as above.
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
                        // Defense levels also require the monster to sit more than 0.1 below the
                        // target's y before the target counts as found.
                        if (transform.position.y < (targetPosition.y - 0.1f))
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
        // The target position is captured first, and the entry animation starts only at the end of
        // the frame.
        targetPosition = targetTransform.position;
        yield return new WaitForEndOfFrame();
        // Facing is set from the appear side before the non-looping "income" plays; its completion
        // enables the collider and starts walking. A state that is neither appear state plays no
        // entry animation.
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

        // The hat is set after the entry animation starts, and also when no entry animation
        // played.
        onSetMonsterHat();
    }
}
