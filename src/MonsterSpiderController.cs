/*
 * Drives a spider monster with the same structure as the spear controller: Update per game state,
 * a timer-based walk/idle/attack cycle, and Spine callbacks that pick the next state. Its bullets
 * start at the world position of a skeleton bone instead of a fixed offset. Both walking speeds
 * play the same run animation. A finished idle makes it reverse direction instead of heading for
 * the target. Death starts always check the combo, and starting to walk from idle zeroes
 * timeCountFind. In this class monsterState is assigned only in onSetMonsterAnimation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean;
using Spine;
using Spine.Unity;
public class MonsterSpiderController : MonsterHandle
{

    /// <summary>
    /// The name of the Spine bone whose world position becomes the bullet's starting point on each
    /// attack event.
    /// </summary>
    readonly string BoneStoneMonsterAttack = "bone16";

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
        // Puts the skeleton back on the "income" entrance animation when the object is disabled.
        skeletonAnimation.AnimationName = "income";
    }

    void Update()
    {
        switch (GameManager.Instance.gameState)
        {
            case GameSupport.GAME_STATE.PLAYING:
                // While isRooting is true the monster is frozen: no burning and no state machine.
                if (isRooting == false)
                {
                    onBurningMonster();
                    onCheckMonsterState();
                }
                break;
            case GameSupport.GAME_STATE.GAMEOVER:
                // On game over, walking monsters switch to idle with the same facing; other states
                // play on.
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
                // After a win, only entering monsters and those dying by fire or thunder are
                // skipped; the rest keep updating.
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



    //==================== SPINE HANDLE ======================
    static Dictionary<string, int> ANIMATION_TYPE = new Dictionary<string, int>
    {
      { "income", 0 },
      { "atk", 1 },
      { "hit", 2 },
      { "idle", 3 },
      { "hit_thunder", 4 },
      { "die", 5 },
      { "die_thunder", 6 },
      { "die_fire", 7 },
    };

    /// <summary>
    /// Maps a finished animation's name through ANIMATION_TYPE. The looping "run" is not in the
    /// table, so it never triggers a transition.
    /// </summary>
    protected override void onCompleteEvent(TrackEntry trackEntry)
    {
        string name = trackEntry.Animation.Name;
        int tracktype;
        if (ANIMATION_TYPE.TryGetValue(name, out tracktype))
        {
            switch (tracktype)
            {
                case 0:
                    // The entrance has finished: the collider goes on, the ground effect is
                    // hidden, and the monster walks in the direction it appeared from.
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
        // The target marker is shown only for the level's idMonster, using the mesh's
        // sortingOrder.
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
                    // The attack has finished, so the monster idles with the same facing; any
                    // state other than ATTACK_LEFT becomes IDLE_RIGHT.
                    if (monsterState == GameSupport.MONSTER_STATE.ATTACK_LEFT)
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_LEFT, true);
                    }
                    else
                    {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_RIGHT, true);
                    }
                    break;
                case 2:
                        // After a hit, the monster walks toward the live target, going left when
                        // the x values are equal. Both timers are reset so it can turn and attack
                        // at once, and the collider goes back on.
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
                case 3:
                        // Because Complete fires at the end of each idle loop, one idle cycle
                        // makes the monster walk the opposite way from the way it faced, whatever
                        // the target's position. Other states are left unchanged.
                        switch (monsterState)
                        {
                            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                                break;
                            case GameSupport.MONSTER_STATE.IDLE_RIGHT:
                                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                                break;
                        }
                    break;
                case 4:
                        // Thunder hit recovery is like the plain hit, but it does not switch the
                        // collider on again.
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
                    break;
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
    /// Unlike the spear version, the combo is checked whenever a death animation starts, without
    /// any HP test, and the HP display is hidden.
    /// </summary>
    protected override void onStartEvent(TrackEntry trackEntry)
    {
        string name = trackEntry.Animation.Name;
        switch (name)
        {
            case "die":
                ListMonsterHandle.Instance.OnCheckCombo();
                onHideHP();
                break;
            case "die_fire":
                ListMonsterHandle.Instance.OnCheckCombo();
                onHideHP();
                break;
            case "die_thunder":
                ListMonsterHandle.Instance.OnCheckCombo();
                onHideHP();
                break;
        }
    }

    protected override void onHandleEvent(TrackEntry trackEntry, Spine.Event evt)
    {
        string eventName = evt.Data.Name;
        switch (eventName)
        {
            case SpineEventAttack:
                if (monsterState == GameSupport.MONSTER_STATE.ATTACK_LEFT)
                {
                    // The bone's WorldX/WorldY are in skeleton space, so they are converted with
                    // the transform of skeletonAnimation to get the world spawn point. The bone is
                    // looked up by name on every attack event.
                    Spine.Bone bone = skeleton.FindBone(BoneStoneMonsterAttack);
                    Vector3 post = skeletonAnimation.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0.0f));
                    MonsterBulletHandler handler = onCreateBullet(post, onCreateModelBullet());
                    handler.ShootingBullet(false);
                }
                else if (monsterState == GameSupport.MONSTER_STATE.ATTACK_RIGHT)
                {
                    Spine.Bone bone = skeleton.FindBone(BoneStoneMonsterAttack);
                    Vector3 post = skeletonAnimation.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0.0f));
                    MonsterBulletHandler handler = onCreateBullet(post, onCreateModelBullet());
                    handler.ShootingBullet(true);
                }
                // The sound plays for every attack event, even when neither attack state is active
                // and no bullet was made.
                SoundManager.Instance.OnPlaySFX("z_atk_ranger", 1.0f);
                break;
            case SpineEventOnDead:
                // Gold is spawned only for a real kill, together with the current combo flag.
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

    protected override void onCheckMonsterState()
    {
        // The base update runs first. Walking moves, rescales, searches and builds up the attack
        // timer. Idle builds up the timer and, each time it passes timeDelayAttack, checks the
        // target and restarts at 0.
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
        // The state is stored first, then mapped to an animation; left states pass true as the
        // flip flag.
        monsterState = state;
        switch (state)
        {
            case GameSupport.MONSTER_STATE.WALK_LEFT:
                {
                    // Both speed branches play "run", so MAX_SPEED_WALK does not change the
                    // spider's animation.
                    if (modelMonster.speed.get() < MAX_SPEED_WALK)
                    {
                        onPlayAnimation("run", true, loop);
                    }
                    else
                    {
                        onPlayAnimation("run", true, loop);
                    }
                }
                break;
            case GameSupport.MONSTER_STATE.WALK_RIGHT:
                {
                    if (modelMonster.speed.get() < MAX_SPEED_WALK)
                    {
                        onPlayAnimation("run", false, loop);
                    }
                    else
                    {
                        onPlayAnimation("run", false, loop);
                    }
                }
                break;
            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                {
                    onPlayAnimation("idle", true, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.IDLE_RIGHT:
                {
                    onPlayAnimation("idle", false, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.HIT_LEFT:
                {
                    onPlayAnimation("hit", true, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.HIT_RIGHT:
                {
                    onPlayAnimation("hit", false, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.HIT_LEFT_THUNDER:
                {
                    onPlayAnimation("hit_thunder", true, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.HIT_RIGHT_THUNDER:
                {
                    onPlayAnimation("hit_thunder", false, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.ATTACK_LEFT:
                {
                    onPlayAnimation("atk", true, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.ATTACK_RIGHT:
                {
                    onPlayAnimation("atk", false, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.DEAD:
                {
                    // Death animations keep the current FlipX but pass the caller's loop flag
                    // through, so whether they repeat depends on the caller.
                    onPlayAnimation("die", skeleton.FlipX, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.DEAD_THUNDER:
                {
                    onPlayAnimation("die_thunder", skeleton.FlipX, loop);
                }
                break;
            case GameSupport.MONSTER_STATE.DEAD_FIRE:
                {
                    onPlayAnimation("die_fire", skeleton.FlipX, loop);
                }
                break;
        }
    }

    protected override IEnumerator onAppearMonster()
    {
        // Caches the target position, waits until the end of the frame, then starts the entrance
        // facing the direction of the APPEAR_* state. No hat is set here.
        targetPosition = targetTransform.position;
        yield return new WaitForEndOfFrame();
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
    }

    protected override void onMoveLeft()
    {
        // Local-space movement of speedMove units per second, followed by onCheckMonsterPositon.
        transform.Translate(Vector3.left * speedMove * Time.deltaTime);
        onCheckMonsterPositon();
    }

    protected override void onMoveRight()
    {
        transform.Translate(Vector3.right * speedMove * Time.deltaTime);
        onCheckMonsterPositon();
    }

    protected override void onCheckTargetPosition()
    {
        // When far from the cached targetPosition, the monster walks toward it, unless it is
        // walking the other way with timeCountFind below timeBeginFind. The cache is refreshed
        // only in the near branch.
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
            // When near, it attacks only if |dy| < deltaY, |dx| > deltaX − 0.5 and its x lies
            // strictly inside the camera bounds; otherwise it counts as not found.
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

    protected override void onNotFoundTarget()
    {
        switch (monsterState)
        {
            // Zeroing timeCountFind when starting to walk from idle means onCheckTargetPosition
            // will not turn the walk around while the counter stays below timeBeginFind.
            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                timeCountFind = 0;
                break;
            case GameSupport.MONSTER_STATE.IDLE_RIGHT:
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                timeCountFind = 0;
                break;
            default:
                // Any other state gets timeCountFind set to timeBeginFind, so the next target
                // check may turn the monster.
                timeCountFind = modelMonster.timeBeginFind;
                break;
        }
    }

    protected override ModelBullet onCreateModelBullet()
    {
        // A new model is made for each shot: 25 damage, range 10, speed 10.
        ModelBullet model = new ModelBullet();
        model.damage = 25;
        model.distance = 10f;
        model.speed = 10;
        return model;
    }

    protected override MonsterBulletHandler onCreateBullet(Vector3 startPos, ModelBullet model)
    {
        return BulletManager.Instance.OnGetMonsterSpiderBullet(startPos, model);
    }

    protected override void onFoundTarget()
    {
        // It attacks only once the attack timer is past timeDelayAttack, aiming at the live
        // targetTransform. It does not restart an attack already running in that direction, and
        // equal x values give no attack.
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
}
