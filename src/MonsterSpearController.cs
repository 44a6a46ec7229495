/*
 * Drives a spear-throwing monster built on MonsterHandle. Update runs the per-frame logic for the
 * current game state. While walking the monster moves and searches; while idle it waits out an
 * attack delay and then calls onCheckTargetPosition, which makes it attack, walk toward the
 * target, or keep searching. Spine callbacks close the loop: a finished animation picks the next
 * state, death animations check combos and hide HP when they start, and the attack event fires a
 * spear bullet. In this class monsterState is assigned only in onSetMonsterAnimation, and the
 * timers timeCountFind and timeCountAttack are shared by all these paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean;
using Spine;
using Spine.Unity;

public class MonsterSpearController : MonsterHandle
{
    /// <summary>
    /// Bullet spawn offsets in the monster's local space, mirrored in x for each facing.
    /// onHandleEvent converts them with transform.TransformPoint, so they follow the monster's
    /// position, rotation and scale.
    /// </summary>
    Vector3 startPosAttackRight = new Vector3(0.65f, 0.6f, 0.0f);
    Vector3 startPosAttackLeft = new Vector3(-0.65f, 0.6f, 0.0f);

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Puts the skeleton back on the entrance animation when the object is disabled, so it does
        // not resume whatever was playing at that moment.
        skeletonAnimation.AnimationName = "income_spear";
    }

    void Update()
    {
        switch (GameManager.Instance.gameState)
        {
            case GameSupport.GAME_STATE.PLAYING:
                // While isRooting is true, burning and the state machine are both skipped, so the
                // monster neither moves nor advances its timers.
                if (isRooting == false)
                {
                    onBurningMonster();
                    onCheckMonsterState();
                }
                break;
            case GameSupport.GAME_STATE.GAMEOVER:
                // On game over only walking monsters are changed, to idle with the same facing.
                // The state then stops being WALK_*, so later frames do nothing, and attack, hit
                // or death animations play on.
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
                // After a win, only these four states are left alone; every other state keeps
                // burning and running the normal state machine.
                if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT
                    || monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT
                    || monsterState == GameSupport.MONSTER_STATE.DEAD_FIRE
                    || monsterState == GameSupport.MONSTER_STATE.DEAD_THUNDER)
                {
                    return;
                }
                onBurningMonster();
                onCheckMonsterState();
                break;
        }
    }



    //====================SPINE HANDLE======================

    static Dictionary<string, int> ANIMATION_TYPE = new Dictionary<string, int>
    {
      { "income_spear", 0 },
      { "hit_spear", 1 },
      { "atk_spear", 2 },
      { "idle_spear", 3 },
      { "hit_spear_thunder", 4 },
      { "die_spear", 5 },
      { "die_spear_thunder", 6 },
      { "die_spear_fire", 7 },
    };

    /// <summary>
    /// Spine raises this when an animation finishes. The name is mapped to a code through
    /// ANIMATION_TYPE, so names missing from that table, such as walk_spear and run_spear, never
    /// cause a transition here.
    /// </summary>
    protected override void onCompleteEvent(TrackEntry trackEntry)
    {
        string name = trackEntry.Animation.Name;
        int tracktype;
        if (ANIMATION_TYPE.TryGetValue(name, out tracktype))
        {
            switch (tracktype)
            {
                // The entrance has finished. The collider is switched on only now, the ground
                // effect is hidden, and the monster walks in the direction it appeared from.
                case 0:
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
                        // The target marker is shown only when this monster's model name equals
                        // the level's idMonster. Its sortingOrder is copied from the mesh so it
                        // draws on the same layer as the monster.
                        if (modelMonster.name == GameManager.Instance.modelLevel.idMonster)
                        {
                            spriteRendererTarget.gameObject.SetActive(true);
                            spriteRendererTarget.sortingOrder = meshRenderer.sortingOrder;
                        }
                        else
                        {
                            spriteRendererTarget.gameObject.SetActive(false);
                        }


                    break;
                case 1:
                        // After a hit, the monster walks toward the live targetTransform; when the
                        // x values are equal it goes left. Setting timeCountAttack to exactly
                        // timeDelayAttack means the first walking frame pushes it past the delay,
                        // so onFoundTarget may attack again straight away. Setting timeCountFind
                        // to timeBeginFind lets onCheckTargetPosition turn around at once.
                        if (transform.position.x < targetTransform.position.x)
                        {
                            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                        }
                        else
                        {
                            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                        }
                        timeCountFind = modelMonster.timeBeginFind;
                        timeCountAttack = modelMonster.timeDelayAttack;
                        onEnableCollider();
                    break;
                case 2:
                    // The attack has finished, so the monster idles with the same facing. Any
                    // state other than ATTACK_LEFT falls to IDLE_RIGHT.
                    if (monsterState == GameSupport.MONSTER_STATE.ATTACK_LEFT)
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_LEFT, true);
                    }
                    else
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_RIGHT, true);
                    }
                    break;
                case 3:
                        // Spine raises Complete at the end of every loop, so a looping idle still
                        // ends here after one cycle. Unlike the hit case, the direction comes from
                        // the cached targetPosition, not the live transform.
                        if (transform.position.x < targetPosition.x)
                        {
                            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                        }
                        else
                        {
                            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                        }
                        timeCountFind = modelMonster.timeBeginFind;
                        timeCountAttack = modelMonster.timeDelayAttack;
                    break;
                case 4:
                        // Same as the idle case, but the collider is not switched on again here.
                        if (transform.position.x < targetPosition.x)
                        {
                            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                        }
                        else
                        {
                            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                        }
                        timeCountFind = modelMonster.timeBeginFind;
                        timeCountAttack = modelMonster.timeDelayAttack;
                    break;
                // All three death animations end in onDead, once each, because
                // onSetMonsterAnimation plays them without looping.
                case 5:
                    onDead();
                    break;
                case 6:
                    onDead();
                    break;
                case 7:
                    onDead();
                    break;
            }
        }
    }


    /// <summary>
    /// Runs when a death animation starts. The combo is checked only if HP has really reached zero,
    /// while the HP display is hidden in every case.
    /// </summary>
    protected override void onStartEvent(TrackEntry trackEntry)
    {
        string name = trackEntry.Animation.Name;
        switch (name)
        {
            case "die_spear":
                if (modelMonster.hp.get() <= 0)
                {
                    ListMonsterHandle.Instance.OnCheckCombo();
                }
                onHideHP();
                break;
            case "die_spear_fire":
                if (modelMonster.hp.get() <= 0)
                {
                    ListMonsterHandle.Instance.OnCheckCombo();
                }
                onHideHP();
                break;
            case "die_spear_thunder":
                if (modelMonster.hp.get() <= 0)
                {
                    ListMonsterHandle.Instance.OnCheckCombo();
                }
                onHideHP();
                break;
        }
    }


    protected override void onHandleEvent(TrackEntry trackEntry, Spine.Event evt)
    {
        string eventName = evt.Data.Name;
        switch (eventName)
        {
            // The attack event comes from the atk_spear timeline. The bullet starts at the offset
            // for the current facing, and ShootingBullet(true) sends it right. The sound plays
            // even when the state is no longer an attack state and no bullet was made.
            case SpineEventAttack:
                if (monsterState == GameSupport.MONSTER_STATE.ATTACK_LEFT)
                {
                    Vector3 post = transform.TransformPoint(startPosAttackLeft);
                    MonsterBulletHandler handler = onCreateBullet(post, onCreateModelBullet());
                    handler.ShootingBullet(false);
                }
                else if (monsterState == GameSupport.MONSTER_STATE.ATTACK_RIGHT)
                {
                    Vector3 post = transform.TransformPoint(startPosAttackRight);
                    MonsterBulletHandler handler = onCreateBullet(post, onCreateModelBullet());
                    handler.ShootingBullet(true);
                }
                SoundManager.Instance.OnPlaySFX("z_atk_ranger", 1.0f);
                break;
            case SpineEventOnDead:
                // Gold is spawned only for a real kill, and the current combo flag of
                // ListMonsterHandle is passed along.
                if (modelMonster.hp.get() <= 0)
                {
                    onSpawGold(ListMonsterHandle.Instance.isCombo);
                }
                break;
        }
    }

    //=====================End===========================

    public override void OnHit(int hp, bool fromRight, GameSupport.PLAYER_ARMS arm)
    {
        base.OnHit(hp, fromRight, arm);
    }

    public override void OnSetData(ModelMonster model, Vector3 startPos, Transform _target)
    {
        base.OnSetData(model, startPos, _target);
    }

    /// <summary>
    /// An idle monster starts walking with the same facing. Every other state only has
    /// timeCountFind set to timeBeginFind, which lets the next target check turn the monster
    /// freely.
    /// </summary>
    protected override void onNotFoundTarget()
    {
        switch (monsterState)
        {
            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                break;
            case GameSupport.MONSTER_STATE.IDLE_RIGHT:
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                break;
            default:
                timeCountFind = modelMonster.timeBeginFind;
                break;
        }
    }

    protected override IEnumerator onAppearMonster()
    {
        // The target position is cached before waiting; the facing is then chosen from
        // monsterState after the end of the frame. Left appearances set FlipX and also pass true
        // as the flip flag to onPlayAnimation.
        targetPosition = targetTransform.position;
        yield return new WaitForEndOfFrame();
        if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT)
        {
            skeleton.FlipX = true;
            onPlayAnimation("income_spear", true, false);
        }
        else if (monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT)
        {
            skeleton.FlipX = false;
            onPlayAnimation("income_spear", false, false);
        }
        // A hat is set only after the entrance animation has been started.
        onSetMonsterHat();
    }

    protected override void onCheckTargetPosition()
    {

        // When far from the cached targetPosition, the monster walks toward it. A monster already
        // walking the other way keeps going while timeCountFind is below timeBeginFind. Note that
        // targetPosition is refreshed only in the near branch. Example: distance 8, monster x=2,
        // target x=12 on the same y: the distance of 10 is more than 8, so it walks right.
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
            return;
        }
        else
        {
            targetPosition = targetTransform.position;
            // When near, it attacks only if it is level with the target (|dy| < deltaY), far
            // enough sideways (|dx| > deltaX − 0.5) and inside the camera's x range. For example,
            // with deltaX 3 the gap must exceed 2.5. Anything else counts as not found.
            if (Mathf.Abs(transform.position.y - targetPosition.y) < modelMonster.deltaY)
            {
                if (Mathf.Abs(transform.position.x - targetPosition.x) > modelMonster.deltaX - 0.5f
                    && transform.position.x < CameraHandle.Instance.maxCameraX && transform.position.x > CameraHandle.Instance.minCameraX)
                {
                    onFoundTarget();
                    return;
                }
            }
            onNotFoundTarget();
        }
    }



    protected override ModelBullet onCreateModelBullet()
    {
        // A new model is made for each shot, with fixed stats: 50 damage, range 20, speed 10.
        ModelBullet model = new ModelBullet();
        model.damage = 50;
        model.distance = 20f;
        model.speed = 10;
        return model;
    }

    protected override MonsterBulletHandler onCreateBullet(Vector3 startPos, ModelBullet model)
    {
        return BulletManager.Instance.OnGetMonsterSpearBullet(startPos, model);
    }

    protected override void onFoundTarget()
    {
        // It attacks only once timeCountAttack is past timeDelayAttack, and only if it is not
        // already attacking that way. The idle path resets the timer to 0 only after this check
        // has run. Equal x values give no attack.
        if (transform.position.x < targetTransform.position.x && timeCountAttack > modelMonster.timeDelayAttack)
        {
            if (monsterState != GameSupport.MONSTER_STATE.ATTACK_RIGHT)
            {
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.ATTACK_RIGHT, false);
            }
        }
        else if (transform.position.x > targetTransform.position.x && timeCountAttack > modelMonster.timeDelayAttack)
        {
            if (monsterState != GameSupport.MONSTER_STATE.ATTACK_LEFT)
            {
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.ATTACK_LEFT, false);
            }
        }
    }

    protected override void onMoveLeft()
    {
        // Translate works in local space by default, moving speedMove units per second.
        // onCheckMonsterPositon then runs after each step.
        transform.Translate(Vector3.left * speedMove * Time.deltaTime);
        onCheckMonsterPositon();
    }

    protected override void onMoveRight()
    {
        transform.Translate(Vector3.right * speedMove * Time.deltaTime);
        onCheckMonsterPositon();
    }

    protected override void onCheckMonsterState()
    {
        // The base update runs first. Walking states move, rescale, search and build up the attack
        // timer. Idle states only build up the timer, and each time it passes the delay they check
        // the target and restart at 0. Example: with a delay of 2 and a deltaTime of 0.5, the
        // timer reads 0.5, 1.0, 1.5, 2.0 and 2.5, so the check runs on the fifth frame.
        base.onCheckMonsterState();
        switch (monsterState)
        {
            case GameSupport.MONSTER_STATE.WALK_LEFT:
                {
                    onMoveLeft();
                    onReScale();
                    onFindTarget();
                    timeCountAttack += Time.deltaTime;
                }
                break;
            case GameSupport.MONSTER_STATE.WALK_RIGHT:
                {
                    onMoveRight();
                    onReScale();
                    onFindTarget();
                    timeCountAttack += Time.deltaTime;
                }
                break;
            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                {
                    timeCountAttack += Time.deltaTime;
                    if (timeCountAttack > modelMonster.timeDelayAttack)
                    {
                        onCheckTargetPosition();
                        timeCountAttack = 0;
                    }
                }
                break;
            case GameSupport.MONSTER_STATE.IDLE_RIGHT:
                {
                    timeCountAttack += Time.deltaTime;
                    if (timeCountAttack > modelMonster.timeDelayAttack)
                    {
                        onCheckTargetPosition();
                        timeCountAttack = 0;
                    }
                }
                break;
        }
    }

    protected override void onSetMonsterAnimation(GameSupport.MONSTER_STATE state, bool loop)
    {
        // The state is written before the animation starts, even for states with no case below,
        // such as APPEAR_*, which change state but play nothing. Left states pass true as the flip
        // flag.
        monsterState = state;
        switch (state)
        {
            case GameSupport.MONSTER_STATE.WALK_LEFT:
                {
                    // A speed at or above MAX_SPEED_WALK switches from walk_spear to run_spear.
                    if (modelMonster.speed.get() < MAX_SPEED_WALK)
                    {
                        onPlayAnimation("walk_spear", true, loop);
                    }
                    else
                    {
                        onPlayAnimation("run_spear", true, loop);
                    }
                }
                break;
            case GameSupport.MONSTER_STATE.WALK_RIGHT:
                {
                    if (modelMonster.speed.get() < MAX_SPEED_WALK)
                    {
                        onPlayAnimation("walk_spear", false, loop);
                    }
                    else
                    {
                        onPlayAnimation("run_spear", false, loop);
                    }
                }
                break;
            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                {
                    onPlayAnimation("idle_spear", true, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.IDLE_RIGHT:
                {
                    onPlayAnimation("idle_spear", false, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.HIT_LEFT:
                {
                    onPlayAnimation("hit_spear", true, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.HIT_RIGHT:
                {
                    onPlayAnimation("hit_spear", false, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.HIT_LEFT_THUNDER:
                {
                    onPlayAnimation("hit_spear_thunder", true, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.HIT_RIGHT_THUNDER:
                {
                    onPlayAnimation("hit_spear_thunder", false, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.ATTACK_LEFT:
                {
                    onPlayAnimation("atk_spear", true, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.ATTACK_RIGHT:
                {
                    onPlayAnimation("atk_spear", false, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.DEAD:
                {
                    // Death animations keep the current FlipX and ignore the loop argument, so
                    // each one completes once.
                    onPlayAnimation("die_spear", skeleton.FlipX, false);
                }
                break;
            case GameSupport.MONSTER_STATE.DEAD_THUNDER:
                {
                    onPlayAnimation("die_spear_thunder", skeleton.FlipX, false);
                }
                break;
            case GameSupport.MONSTER_STATE.DEAD_FIRE:
                {
                    onPlayAnimation("die_spear_fire", skeleton.FlipX, false);
                }
                break;
        }
    }
}
