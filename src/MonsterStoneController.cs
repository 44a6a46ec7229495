/*
 * Drives a stone-themed monster through appear, walk, idle, attack, hit and death by pairing a
 * state value with Spine animations. Update runs the per-frame state logic according to the game
 * state, and onSetMonsterAnimation always records monsterState before it plays the clip. Spine
 * start, complete and custom events then chain the states: the appear clip leads to walking, an
 * attack leads to idle, and a hit leads back to walking toward the target. While attacking, the
 * event named by SpineEventAttack spawns a bullet at a skeleton bone. Two timers gate behaviour:
 * timeCountAttack paces attacks and timeCountFind delays turning around.
 */
using UnityEngine;
using SampleClassLibrary;
using Spine;
using Animation = Spine.Animation;

public class MonsterStoneController : MonsterHandle
{
    /// <summary>
    /// Name of the skeleton bone whose world position is used as the spawn point of each bullet.
    /// </summary>
    private const string BoneStoneMonsterAttack = "bone16";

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
        // Puts the skeleton back on the appear clip that onAppearMonster plays, rather than
        // whatever clip was running when the object was disabled.
        skeletonAnimation.AnimationName = "income_stone";
    }

    private void Update()
    {
        // Per-frame logic depends on the global game state; any state not listed here leaves the
        // monster untouched for that frame.
        switch (GameManager.Instance.gameState)
        {
            case GameSupport.GAME_STATE.PLAYING:
                // While isRooting is set, movement, burning and state checks are all skipped.
                if (!isRooting)
                {
                    onBurningMonster();
                    onCheckMonsterState();
                }

                break;
            case GameSupport.GAME_STATE.GAMEOVER:
                // On game over, a walking monster is switched to the looping idle clip for its
                // side; monsters in any other state keep their current clip.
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
                // After a win the monster keeps acting unless it is appearing or in a fire or
                // thunder death; the plain DEAD state is not excluded here.
                if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT
                    || monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT
                    || monsterState == GameSupport.MONSTER_STATE.DEAD_FIRE
                    || monsterState == GameSupport.MONSTER_STATE.DEAD_THUNDER)
                {
                    break;
                }

                onBurningMonster();
                onCheckMonsterState();
                break;
        }
    }

    /// <summary>
    /// Called when a Spine clip finishes, including at the end of each pass of a looping clip, and
    /// chooses the next state from the clip's name and the current state.
    /// </summary>
    protected override void onCompleteEvent(TrackEntry trackEntry)
    {
        var nameState = trackEntry.Animation.Name;
        switch (nameState)
        {
            case "income_stone":
                // The collider is turned on only after the appear clip ends, so the monster cannot
                // be hit while it is emerging.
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

                // The target sprite is shown only on the monster whose model name matches the
                // level's idMonster, and it takes the mesh renderer's sorting order so it draws on
                // the same layer.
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
            case "atk_stone":
                //idle
                if (monsterState == GameSupport.MONSTER_STATE.ATTACK_LEFT)
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_LEFT, true);
                }
                else
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_RIGHT, true);
                }

                break;
            case "hit_stone":
                // After a hit the monster turns to walk toward the target's live position.
                if (transform.position.x < targetTransform.position.x)
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                }
                else
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                }

                timeCountFind = modelMonster.timeBeginFind;
                // Setting timeCountAttack equal to timeDelayAttack does not allow an attack yet,
                // because onFoundTarget needs it to be strictly greater; the next walking frame
                // adds Time.deltaTime and crosses that limit. Setting timeCountFind to
                // timeBeginFind lets onCheckTargetPosition turn the monster at once.
                timeCountAttack = modelMonster.timeDelayAttack;
                // Unlike the thunder hit below, this branch also turns the collider back on.
                onEnableCollider();
                break;
            case "idle_stone":
                // When one pass of the looping idle clip ends, the monster walks the opposite way:
                // IDLE_LEFT leads to WALK_RIGHT.
                if (monsterState == GameSupport.MONSTER_STATE.IDLE_LEFT)
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
                }
                else if (monsterState == GameSupport.MONSTER_STATE.IDLE_RIGHT)
                {
                    onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
                }

                break;
            case "hit_stone_thunder":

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
            case "die_stone":
                // The three death clips all finish in onDead.
                onDead();
                break;
            case "die_stone_thunder":
                onDead();
                break;
            case "die_stone_fire":
                onDead();
                break;
        }
    }

    /// <summary>
    /// Called when a clip starts; at the start of any death clip the combo is re-checked and the HP
    /// display is hidden.
    /// </summary>
    protected override void onStartEvent(TrackEntry trackEntry)
    {
        var nameState = trackEntry.Animation.Name;
        switch (nameState)
        {
            case "die_stone":
                ListMonsterHandle.Instance.OnCheckCombo();
                onHideHP();
                break;
            case "die_stone_fire":
                ListMonsterHandle.Instance.OnCheckCombo();
                onHideHP();
                break;
            case "die_stone_thunder":
                ListMonsterHandle.Instance.OnCheckCombo();
                onHideHP();
                break;
        }
    }

    protected override void onHandleEvent(TrackEntry trackEntry, Spine.Event evt)
    {
        // Custom Spine events in the clips trigger the shot and the gold drop.
        switch (evt.Data.Name)
        {
            case SpineEventAttack:
                if (monsterState == GameSupport.MONSTER_STATE.ATTACK_LEFT)
                {
                    var boneAttack = skeleton.FindBone(BoneStoneMonsterAttack);
                    // The bone's WorldX and WorldY are in skeleton space, so they are converted
                    // through the skeletonAnimation transform into a world-space spawn point.
                    var startPos = skeletonAnimation.transform.TransformPoint(new Vector3(boneAttack.WorldX, boneAttack.WorldY, 0));
                    var hanlder = onCreateBullet(startPos, onCreateModelBullet());
                    hanlder.ShootingBullet(false);
                }
                else if (monsterState == GameSupport.MONSTER_STATE.ATTACK_RIGHT)
                {
                    var boneAttack = skeleton.FindBone(BoneStoneMonsterAttack);
                    var startPos = skeletonAnimation.transform.TransformPoint(new Vector3(boneAttack.WorldX, boneAttack.WorldY, 0));
                    var hanlder = onCreateBullet(startPos, onCreateModelBullet());
                    hanlder.ShootingBullet(true);
                }

                // The attack sound plays on every attack event, even when the state is neither
                // attack state and no bullet was made.
                SoundManager.Instance.OnPlaySFX("z_atk_ranger", 1f);
                break;
            case SpineEventOnDead:
                // Gold is dropped only if HP is at or below zero, using the isCombo flag that
                // OnCheckCombo refreshed when the death clip started.
                if (modelMonster.hp.get() <= 0)
                {
                    onSpawGold(ListMonsterHandle.Instance.isCombo);
                }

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

    /// <summary>
    /// Runs after the base check. In idle states the attack timer counts up and, once it passes
    /// timeDelayAttack, the target is re-checked. In walk states the monster moves, rescales and
    /// looks for the target.
    /// </summary>
    protected override void onCheckMonsterState()
    {
        base.onCheckMonsterState();

        switch (monsterState)
        {
            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                timeCountAttack += Time.deltaTime;
                if (timeCountAttack > modelMonster.timeDelayAttack)
                {
                    onCheckTargetPosition();
                    // The reset comes after onCheckTargetPosition, because onFoundTarget inside
                    // that call still needs timeCountAttack above timeDelayAttack to start an
                    // attack.
                    timeCountAttack = 0;
                }

                break;
            case GameSupport.MONSTER_STATE.IDLE_RIGHT:
                timeCountAttack += Time.deltaTime;
                if (timeCountAttack > modelMonster.timeDelayAttack)
                {
                    onCheckTargetPosition();
                    timeCountAttack = 0;
                }

                break;
            case GameSupport.MONSTER_STATE.WALK_LEFT:
                onMoveLeft();
                onReScale();
                onFindTarget();

                // While walking, the attack timer only counts up. It is reset in the idle states
                // or by the hit handlers.
                timeCountAttack += Time.deltaTime;
                break;
            case GameSupport.MONSTER_STATE.WALK_RIGHT:
                onMoveRight();
                onReScale();
                onFindTarget();

                timeCountAttack += Time.deltaTime;
                break;
        }
    }

    /// <summary>
    /// Records the new state before playing its clip. The second onPlayAnimation argument is true
    /// for every LEFT state and false for every RIGHT state.
    /// </summary>
    protected override void onSetMonsterAnimation(GameSupport.MONSTER_STATE state, bool loop)
    {
        monsterState = state;
        switch (state)
        {
            case GameSupport.MONSTER_STATE.IDLE_LEFT:
                onPlayAnimation("idle_stone", true, loop);
                break;
            case GameSupport.MONSTER_STATE.IDLE_RIGHT:
                onPlayAnimation("idle_stone", false, loop);
                break;
            case GameSupport.MONSTER_STATE.WALK_LEFT:
                // Speeds below MAX_SPEED_WALK use the walk clip; a speed equal to or above it uses
                // the run clip.
                if (modelMonster.speed.get() < MAX_SPEED_WALK)
                {
                    onPlayAnimation("walk_stone", true, loop);
                }
                else
                {
                    onPlayAnimation("run_stone", true, loop);
                }

                break;
            case GameSupport.MONSTER_STATE.WALK_RIGHT:
                if (modelMonster.speed.get() < MAX_SPEED_WALK)
                {
                    onPlayAnimation("walk_stone", false, loop);
                }
                else
                {
                    onPlayAnimation("run_stone", false, loop);
                }

                break;
            case GameSupport.MONSTER_STATE.HIT_LEFT:
                onPlayAnimation("hit_stone", true, loop);
                break;
            case GameSupport.MONSTER_STATE.HIT_RIGHT:
                onPlayAnimation("hit_stone", false, loop);
                break;
            case GameSupport.MONSTER_STATE.HIT_LEFT_THUNDER:
                onPlayAnimation("hit_stone_thunder", true, loop);
                break;
            case GameSupport.MONSTER_STATE.HIT_RIGHT_THUNDER:
                onPlayAnimation("hit_stone_thunder", false, loop);
                break;
            case GameSupport.MONSTER_STATE.ATTACK_LEFT:
                onPlayAnimation("atk_stone", true, loop);
                break;
            case GameSupport.MONSTER_STATE.ATTACK_RIGHT:
                onPlayAnimation("atk_stone", false, loop);
                break;
            case GameSupport.MONSTER_STATE.DEAD:
                // Death clips pass the skeleton's current FlipX instead of picking a side.
                onPlayAnimation("die_stone", skeleton.FlipX, loop);
                break;
            case GameSupport.MONSTER_STATE.DEAD_THUNDER:
                onPlayAnimation("die_stone_thunder", skeleton.FlipX, loop);
                break;
            case GameSupport.MONSTER_STATE.DEAD_FIRE:
                onPlayAnimation("die_stone_fire", skeleton.FlipX, loop);
                break;
        }
    }

    /// <summary>
    /// Coroutine that stores the target's position, waits until the end of the frame, then faces
    /// the monster according to its APPEAR state and plays the appear clip once without looping.
    /// </summary>
    protected override System.Collections.IEnumerator onAppearMonster()
    {
        targetPosition = targetTransform.position;
        // If the state is neither APPEAR_LEFT nor APPEAR_RIGHT, no clip is started and only the
        // hat is set.
        yield return new WaitForEndOfFrame();

        if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT)
        {
            skeleton.FlipX = true;
            onPlayAnimation("income_stone", true, false);
        }
        else if (monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT)
        {
            skeleton.FlipX = false;
            onPlayAnimation("income_stone", false, false);
        }

        onSetMonsterHat();
    }

    protected override void onMoveLeft()
    {
        // Moves by speedMove units per second, then checks the resulting position.
        transform.Translate(Vector3.left * speedMove * Time.deltaTime);
        onCheckMonsterPositon();
    }

    protected override void onMoveRight()
    {
        transform.Translate(Vector3.right * speedMove * Time.deltaTime);
        onCheckMonsterPositon();
    }

    /// <summary>
    /// If the stored targetPosition is farther than modelMonster.distance, the monster walks toward
    /// it. Otherwise it refreshes the position and attacks only when the target lies in a band in
    /// front of it and the monster is inside the camera's X bounds.
    /// </summary>
    protected override void onCheckTargetPosition()
    {
        if (Vector3.Distance(transform.position, targetPosition) > modelMonster.distance)
        {
            if (transform.position.x <= targetPosition.x)
            {
                // A monster already walking away from the target is not turned back while
                // timeCountFind is below timeBeginFind.
                if (monsterState == GameSupport.MONSTER_STATE.WALK_LEFT)
                {
                    if (timeCountFind < modelMonster.timeBeginFind)
                    {
                        return;
                    }
                }

                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
            }
            else if (transform.position.x > targetPosition.x)
            {
                if (monsterState == GameSupport.MONSTER_STATE.WALK_RIGHT)
                {
                    if (timeCountFind < modelMonster.timeBeginFind)
                    {
                        return;
                    }
                }

                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
            }
        }
        else
        {
            // targetPosition is refreshed only in this near branch. The far branch above steers
            // toward the last stored value.
            targetPosition = targetTransform.position;
            if (Mathf.Abs(transform.position.y - targetPosition.y) < modelMonster.deltaY)
            {
                // The horizontal gap must exceed deltaX minus 0.5. For example, with deltaX 3 a
                // gap of 2.6 passes and 2.4 does not, so a target standing too close is treated as
                // not found.
                if (Mathf.Abs(transform.position.x - targetPosition.x) > (modelMonster.deltaX - 0.5f))
                {
                    if (transform.position.x < CameraHandle.Instance.maxCameraX)
                    {
                        if (transform.position.x > CameraHandle.Instance.minCameraX)
                        {
                            onFoundTarget();
                            return;
                        }
                    }
                }
            }

            onNotFoundTarget();
        }
    }

    /// <summary>
    /// From idle the monster resumes walking the same way it faces, with timeCountFind at 0, so the
    /// check above will not reverse it yet. In any other state timeCountFind is set to
    /// timeBeginFind, which removes that delay.
    /// </summary>
    protected override void onNotFoundTarget()
    {
        if (monsterState == GameSupport.MONSTER_STATE.IDLE_LEFT)
        {
            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
            timeCountFind = 0;
        }
        else if (monsterState == GameSupport.MONSTER_STATE.IDLE_RIGHT)
        {
            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
            timeCountFind = 0;
        }
        else
        {
            timeCountFind = modelMonster.timeBeginFind;
        }
    }

    protected override ModelBullet onCreateModelBullet()
    {
        // Every bullet from this monster gets the same fixed damage, range and speed.
        var model = new ModelBullet();
        model.damage = 25;
        model.distance = 10f;
        model.speed = 10;

        return model;
    }

    protected override MonsterBulletHandler onCreateBullet(Vector3 startPos, ModelBullet model)
    {
        return BulletManager.Instance.OnGetMonsterStoneBullet(startPos, model);
    }

    /// <summary>
    /// Attacks toward whichever side the target is on, but only once timeCountAttack exceeds
    /// timeDelayAttack. Equal X positions do nothing, and an attack already running on that side is
    /// not restarted. The attack clip does not loop, so its completion returns the monster to idle.
    /// </summary>
    protected override void onFoundTarget()
    {
        if (transform.position.x < targetTransform.position.x && timeCountAttack > modelMonster.timeDelayAttack)
        {
            if (monsterState != GameSupport.MONSTER_STATE.ATTACK_RIGHT)
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.ATTACK_RIGHT, false);
        }
        else if (transform.position.x > targetTransform.position.x && timeCountAttack > modelMonster.timeDelayAttack)
        {
            if (monsterState != GameSupport.MONSTER_STATE.ATTACK_LEFT)
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.ATTACK_LEFT, false);
        }
    }
}
