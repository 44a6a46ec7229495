/*
 * Drives one melee monster type through its Spine animation lifecycle. It enters with an "income"
 * clip, walks toward a target, lines up vertically, and then plays an attack that damages whatever
 * a box cast finds. Update runs the per-frame state machine only while the game is PLAYING; on
 * GAMEOVER it forces idle, and on WIN it forces death. In this class only onSetMonsterAnimation
 * writes monsterState and picks the clip, and the Spine start, event and complete callbacks choose
 * the next state, so most transitions happen when a clip finishes. timeCountFind and
 * timeCountAttack are frame-accumulated timers shared by movement, target finding and the idle
 * attack check.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

public class MonsterBraveController : MonsterHandle
{
    /// <summary>
    /// Layers tested by the attack box cast in onKillTarget; colliders on other layers are never
    /// hit.
    /// </summary>
    public LayerMask layerCast;

    /// <summary>
    /// Local-space offset of the attack box centre; TransformPoint turns it into world space, so
    /// the box follows the monster's position, rotation and scale.
    /// </summary>
    private Vector3 originPos = new Vector3(0, 0.4f, 0);
    /// <summary>
    /// Width and height of the attack box; because the cast distance is zero, this works as an
    /// overlap test of a 4 by 2 area.
    /// </summary>
    private Vector2 sizeCast = new Vector2(4f, 2f);

    /// <summary>
    /// Spine event name whose only effect is the charge sound.
    /// </summary>
    private const string SpineEventOnCharge = "oncharge";

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Resets the start clip so the object begins from the entry animation the next time it is
        // enabled.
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
                // While isRooting is true, both the burning step and the state machine are skipped
                // for that frame.
                if (isRooting == false)
                {
                    onBurningMonster();
                    onCheckMonsterState();
                }

                break;
            case GameSupport.GAME_STATE.GAMEOVER:
                // On game over only a walking monster is switched to idle in its current facing;
                // attacks, hits and deaths keep playing.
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
                // On a win, any monster that is not still entering and not already dying from fire
                // or thunder is sent to the plain death.
                if (monsterState != GameSupport.MONSTER_STATE.APPEAR_LEFT &&
                    monsterState != GameSupport.MONSTER_STATE.APPEAR_RIGHT &&
                    monsterState != GameSupport.MONSTER_STATE.DEAD_FIRE &&
                    monsterState != GameSupport.MONSTER_STATE.DEAD_THUNDER)
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.DEAD);
                }

                break;
        }
    }

    protected override void onStartEvent(TrackEntry trackEntry)
    {
        // Runs when a clip starts, before any of its keyframe events.
        switch (trackEntry.Animation.Name)
        {
            //  attack
            case "atk":
                // The collider is turned off as the attack begins, and when the atk clip completes
                // onCompleteEvent calls onDead, so an attacking monster never returns to walking.
                onDisableCollider();
                onDisableBurning();
                break;
            //  die
            case "die":
                // The combo check runs only when hp has reached zero, so a death forced by the WIN
                // state with hp left does not count toward a combo; the HP display is hidden in
                // both cases.
                if (modelMonster.hp.get() <= 0)
                {
                    ListMonsterHandle.Instance.OnCheckCombo();
                }

                onHideHP();
                break;
            // Fire and thunder deaths follow the same rule as the plain death.
            case "die_fire":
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
        }
    }

    protected override void onHandleEvent(TrackEntry trackEntry, Event evt)
    {
        // Handles named keyframe events that fire partway through a clip, not at its start or end.
        switch (evt.Data.Name)
        {
            case SpineEventAttack:
                // Damage is dealt at the attack keyframe; the explosion effect and sound then play
                // at the monster's position whether or not anything was in range.
                onKillTarget();
                EffectManager.Instance.OnGetEffectExplosion(gameObject.transform.position);
                SoundManager.Instance.OnPlaySFX("blow",1.0f);
                break;
            case SpineEventOnCharge:
                SoundManager.Instance.OnPlaySFX("z_charge",1.0f);
                break;
            case SpineEventOnDead:
                // Gold is spawned only for a real kill with hp at or below zero, and it takes the
                // current combo flag from ListMonsterHandle; OnCheckCombo was already called when
                // the death clip started.
                if (modelMonster.hp.get() <= 0)
                {
                    onSpawGold(ListMonsterHandle.Instance.isCombo);
                }

                break;
        }
    }

    protected override void onCompleteEvent(TrackEntry trackEntry)
    {
        // Clip completion picks the next state here.
        switch (trackEntry.Animation.Name)
        {
            //  income
            case "income":
                // The ground animation is hidden and the collider enabled only after the entry
                // clip ends; the monster then walks in the direction matching the side it appeared
                // from.
                skeletonAnimationGround.gameObject.SetActive(false);
                onEnableCollider();
                if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT)
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                }
                else if (monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT)
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                }

                // The target marker sprite shows only on monsters whose model name equals the
                // level's idMonster, and it copies the body's sorting order so it draws in the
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

                break;
            //  hit
            case "hit":
                // The walk direction follows the current flip: FlipX true means facing left, just
                // as the left states play with flip true in onSetMonsterAnimation.
                if (skeleton.FlipX)
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                }
                else
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                }

                // Only the normal hit re-enables the collider here; hit_thunder resumes walking
                // without this call.
                onEnableCollider();
                break;

            //  hit thunder
            case "hit_thunder":
                if (skeleton.FlipX)
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                }
                else
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                }

                break;
            // attack
            case "atk":
                // The attack clip and every death clip end in onDead.
                onDead();
                break;
            // die
            case "die":
                onDead();
                break;
            // die fire
            case "die_fire":
                onDead();
                break;
            // die thunder
            case "die_thunder":
                onDead();
                break;
        }
    }

    public override void OnHit(int hp, bool fromRight, GameSupport.PLAYER_ARMS arm)
    {
        base.OnHit(hp, fromRight, arm);
    }

    public override void OnHitNuclearGun(int hp, bool fromRight)
    {
        base.OnHitNuclearGun(hp, fromRight);
    }

    public override void OnSetData(ModelMonster model, Vector3 startPos, Transform _target)
    {
        base.OnSetData(model, startPos, _target);
    }

    /// <summary>
    /// In defense levels the base behaviour is used. Otherwise, once timeCountFind reaches
    /// timeBeginFind, the monster steps vertically toward the target while the gap exceeds deltaY.
    /// Example: y 1.0, target y 2.5 and deltaY 0.5 give a gap of 1.5, so onMoveUp runs this frame.
    /// </summary>
    protected override void onFindTarget()
    {
        if (GameManager.Instance.modelLevel.type == GameSupport.LEVEL_TYPE.DEFENSE)
        {
            base.onFindTarget();
        }
        else if (timeCountFind >= modelMonster.timeBeginFind)
        {
            //  is up
            if (transform.position.y < targetPosition.y)
            {
                if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY)
                {
                    onMoveUp();
                }
            }
            else if (transform.position.y > targetPosition.y)
            {
                if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY)
                {
                    onMoveDown();
                }
            }
        }

        // The target check runs on every call, including before the find delay has elapsed.
        onCheckTargetPosition();
    }

    //  monster state 
    protected override void onCheckMonsterState()
    {
        // Base state handling runs first, then this class adds idle and walk behaviour.
        base.onCheckMonsterState();
        switch (monsterState)
        {
            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                // While idle, a target check is made once every timeDelayAttack seconds and the
                // counter then restarts; with a delay of 1.5 at 60 fps that is roughly once every
                // 90 frames.
                timeCountAttack += Time.deltaTime;
                if (timeCountAttack > modelMonster.timeDelayAttack)
                {
                    onCheckTargetPosition();
                    timeCountAttack = 0f;
                }

                break;
            case GameSupport.MONSTER_STATE.IDLE_RIGHT:
                timeCountAttack += Time.deltaTime;
                if (timeCountAttack > modelMonster.timeDelayAttack)
                {
                    onCheckTargetPosition();
                    timeCountAttack = 0f;
                }

                break;
            case GameSupport.MONSTER_STATE.WALK_LEFT:
                // Walking moves horizontally, rescales, and looks for the target. It then advances
                // the find timer, which stops growing once it reaches timeBeginFind and is never
                // reset here.
                onMoveLeft();
                onReScale();
                onFindTarget();
                if (timeCountFind < modelMonster.timeBeginFind)
                {
                    timeCountFind += Time.deltaTime;
                }

                break;
            case GameSupport.MONSTER_STATE.WALK_RIGHT:
                onMoveRight();
                onReScale();
                onFindTarget();
                if (timeCountFind < modelMonster.timeBeginFind)
                {
                    timeCountFind += Time.deltaTime;
                }

                break;
        }
    }

    protected override void onSetMonsterAnimation(GameSupport.MONSTER_STATE state, bool loop = false)
    {
        // The state is stored for every value, including ones with no case below such as
        // APPEAR_LEFT, which then start no clip here.
        monsterState = state;
        switch (state)
        {
            //  idle left
            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                // The second argument to onPlayAnimation is the facing: true for each left state
                // and false for each right one.
                onPlayAnimation("idle", true, loop);
                break;
            // idle right
            case GameSupport.MONSTER_STATE.IDLE_RIGHT:
                onPlayAnimation("idle", false, loop);
                break;
            // walk left
            case GameSupport.MONSTER_STATE.WALK_LEFT:
                onPlayAnimation("run", true, loop);
                break;
            //  walk right
            case GameSupport.MONSTER_STATE.WALK_RIGHT:
                onPlayAnimation("run", false, loop);
                break;
            //  hit left
            case GameSupport.MONSTER_STATE.HIT_LEFT:
                onPlayAnimation("hit", true, loop);
                break;
            //  hit right
            case GameSupport.MONSTER_STATE.HIT_RIGHT:
                onPlayAnimation("hit", false, loop);
                break;
            case GameSupport.MONSTER_STATE.HIT_LEFT_THUNDER:
                onPlayAnimation("hit_thunder", true, loop);
                break;

            // hit right thunder
            case GameSupport.MONSTER_STATE.HIT_RIGHT_THUNDER:
                onPlayAnimation("hit_thunder", false, loop);
                break;
            //  attack left
            case GameSupport.MONSTER_STATE.ATTACK_LEFT:
                onPlayAnimation("atk", true, loop);
                break;
            //  attack right
            case GameSupport.MONSTER_STATE.ATTACK_RIGHT:
                onPlayAnimation("atk", false, loop);
                break;

            //  dead
            case GameSupport.MONSTER_STATE.DEAD:
                // Death clips keep the current facing by passing skeleton.FlipX, and the plain
                // death always plays once regardless of loop.
                onPlayAnimation("die", skeleton.FlipX, false);
                break;
            //  dead thunder
            case GameSupport.MONSTER_STATE.DEAD_THUNDER:
                onPlayAnimation("die_thunder", skeleton.FlipX, loop);
                break;
            //  dead fire
            case GameSupport.MONSTER_STATE.DEAD_FIRE:
                onPlayAnimation("die_fire", skeleton.FlipX, loop);
                break;
        }
    }

    //  on appear monster
    protected override IEnumerator onAppearMonster()
    {
        // The target position is captured first, then the coroutine waits for the end of the frame
        // before starting the entry clip facing the side of appearance. Any state other than the
        // two APPEAR values plays nothing.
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


    //  move left
    protected override void onMoveLeft()
    {
        // Moves left while more than deltaX away horizontally. Once aligned horizontally, it keeps
        // walking only while the vertical gap is over deltaY and the find delay has not elapsed.
        // Example: deltaX 0.3, x 5.0, target x 4.8 gives a gap of 0.2, so only the second branch
        // can move it.
        if (Mathf.Abs(transform.position.x - targetPosition.x) > modelMonster.deltaX)
        {
            transform.Translate(Vector3.left * speedMove * Time.deltaTime);
        }
        else if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY &&
                 timeCountFind < modelMonster.timeBeginFind)
        {
            transform.Translate(Vector3.left * speedMove * Time.deltaTime);
        }

        // Runs on every call, even when no translation happened.
        onCheckMonsterPositon();
    }

    // move right
    protected override void onMoveRight()
    {
        // Mirror of onMoveLeft, moving right.
        if (Mathf.Abs(transform.position.x - targetPosition.x) > modelMonster.deltaX)
        {
            transform.Translate(Vector3.right * speedMove * Time.deltaTime);
        }
        else if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY &&
                 timeCountFind < modelMonster.timeBeginFind)
        {
            transform.Translate(Vector3.right * speedMove * Time.deltaTime);
        }

        onCheckMonsterPositon();
    }

    /// <summary>
    /// Beyond modelMonster.distance from the target, the monster turns to walk toward it. Within
    /// range it refreshes targetPosition, then either attacks through onFoundTarget or keeps
    /// walking via onNotFoundTarget.
    /// </summary>
    protected override void onCheckTargetPosition()
    {
        if (Vector3.Distance(transform.position, targetPosition) > modelMonster.distance)
        {
            if (transform.position.x <= targetPosition.x)
            {
                // Before the find timer reaches timeBeginFind, a monster walking the other way is
                // not turned around, so it keeps its entry direction.
                if (monsterState == GameSupport.MONSTER_STATE.WALK_LEFT && timeCountFind < modelMonster.timeBeginFind)
                {
                    return;
                }

                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
            }
            else if (transform.position.x > targetTransform.position.x)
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
            // targetPosition is refreshed only here and in onAppearMonster, so while far away the
            // monster steers by the last stored position.
            targetPosition = targetTransform.position;
            if (GameManager.Instance.modelLevel.type == GameSupport.LEVEL_TYPE.DEFENSE)
            {
                // Defense levels also require horizontal closeness and a monster more than 0.2
                // below the target's y. Example: with deltaY 0.5 and target y 3.0, y 2.7 passes
                // (2.7 < 2.8) and y 2.9 fails.
                if (Mathf.Abs(transform.position.y - targetPosition.y) < modelMonster.deltaY &&
                    Mathf.Abs(transform.position.x - targetPosition.x) < modelMonster.deltaX &&
                    transform.position.y < targetPosition.y - 0.2f)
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
                // Other level types need only vertical alignment.
                if (Mathf.Abs(transform.position.y - targetPosition.y) < modelMonster.deltaY)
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

    protected override void onFoundTarget()
    {
        base.onFoundTarget();
    }

    protected override void onNotFoundTarget()
    {
        // An idle monster starts walking again in its facing. A walking one has its find timer
        // jumped to timeBeginFind, which at once enables the vertical search in onFindTarget and
        // turning in onCheckTargetPosition.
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
            timeCountFind = modelMonster.timeBeginFind;
        }
    }

    private void onKillTarget()
    {
        // A zero-distance BoxCast works as an overlap test, and only the single returned collider
        // takes 200 damage: the player if it is tagged Player, otherwise an energy container.
        var boxCastHit = Physics2D.BoxCast(transform.TransformPoint(originPos),
            sizeCast,
            0f,
            Vector2.right,
            0f, layerCast);
        if (boxCastHit.collider != null)
        {
            if (boxCastHit.collider.tag == "Player")
            {
                PlayerController.Instance.OnHit(200);
            }
            else
            {
                EnergyContainerManager.Instance.OnHit(boxCastHit.collider.transform, 200);
            }
        }
    }
}
