/*
 * Runs a monster that appears with an "income" animation, walks toward a target transform and,
 * once in range, plays a "split" attack that spawns a saliva effect from a skeleton bone. Update
 * runs per-frame state checks according to the game state, while Spine callbacks move the state
 * machine on: completed animations switch to the next state, die animations hide the bubble and HP
 * as they start, and the attack event spawns the effect. onSetMonsterAnimation is where each state
 * is mapped to an animation name, and it stores monsterState before playing. timeCountFind,
 * compared with modelMonster.timeBeginFind, controls whether a walking monster may turn around.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class MonsterSalivaController : MonsterHandle
{
    /// <summary>
    /// Name of the skeleton bone whose position is the spawn point of the saliva effect.
    /// </summary>
    private const string BoneSalivaMonsterAttack = "bone2";
    /// <summary>
    /// Effect spawned by the most recent attack event; it is cleared on disable.
    /// </summary>
    private MonsterSalivaEffect effectBullet;

    public SkeletonAnimation skeletonBubble;
    public MeshRenderer meshRendererBubble;

    protected override void Awake() {
        base.Awake();
    }

    
    protected override void Start() {
        base.Start();
    }

    /// <summary>
    /// Clears the effect reference and resets the animation name to "income", so the next enable
    /// starts from the appear animation.
    /// </summary>
    protected override void OnDisable() {
        base.OnDisable();
        effectBullet = null;
        skeletonAnimation.AnimationName = "income";
    }

    /// <summary>
    /// In PLAYING, the per-frame logic is skipped while isRooting is set. GAMEOVER only turns
    /// walking into idle, and WIN keeps the monster acting unless it is appearing or dying.
    /// </summary>
    void Update() {
        switch (GameManager.Instance.gameState) {
            case GameSupport.GAME_STATE.PLAYING:
                {
                    if (!isRooting) {
                        onBurningMonster();
                        onCheckMonsterState();
                    }
                    break;
                }

            case GameSupport.GAME_STATE.GAMEOVER:
                {
                    if (monsterState == GameSupport.MONSTER_STATE.WALK_LEFT) {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_LEFT, true);
                    }
                    else if (monsterState == GameSupport.MONSTER_STATE.WALK_RIGHT) {
                        onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_RIGHT, true);
                    }
                    break;
                }
            case GameSupport.GAME_STATE.WIN:
                {
                    if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT
                    || monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT
                    || monsterState == GameSupport.MONSTER_STATE.DEAD_FIRE
                    || monsterState == GameSupport.MONSTER_STATE.DEAD_THUNDER)
                    {
                        // Leaves Update entirely, so no movement or burning runs during these
                        // states.
                        return;
                    }

                    onBurningMonster();
                    onCheckMonsterState();
                    break;
                }
        }
    }

    /// <summary>
    /// Advances the state machine when a Spine animation finishes; each die variant ends in onDead.
    /// </summary>
    protected override void onCompleteEvent(TrackEntry trackEntry) {
        string trackName = trackEntry.Animation.Name;
        if (trackName == "income") {
            onEnableCollider();
            skeletonAnimationGround.gameObject.SetActive(false);
            if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT) {
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
            }
            else if (monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT) {
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
            }

            // SHOW HAT
            if (modelMonster.name == GameManager.Instance.modelLevel.idMonster) {
                spriteRendererTarget.gameObject.SetActive(true);
                spriteRendererTarget.sortingOrder = meshRenderer.sortingOrder;
            } else {
                spriteRendererTarget.gameObject.SetActive(false);
            }
        }
        else if (trackName == "split") {
            if (monsterState == GameSupport.MONSTER_STATE.ATTACK_LEFT) {
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_LEFT, true);
            }
            else if (monsterState == GameSupport.MONSTER_STATE.ATTACK_RIGHT) {
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.IDLE_RIGHT, true);
            }
            // Resetting the counter to zero after an attack closes the turn-around gate in
            // onCheckTargetPosition until it reaches timeBeginFind again.
            timeCountFind = 0f;
        }
        else if (trackName == "hit") {
            // Opens the turn-around gate and picks the walk direction from which side of the
            // target the monster is on.
            timeCountFind = modelMonster.timeBeginFind;
            if (transform.position.x > targetTransform.position.x) {
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
            }
            else {
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
            }
            onEnableCollider();
        }
        else if (trackName == "hit_thunder") {
            timeCountFind = modelMonster.timeBeginFind;
            if (transform.position.x > targetTransform.position.x) {
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
            }
            else {
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
            }
        }
        else if (trackName == "die") {
            onDead();
        }
        else if (trackName == "die_thunder") {
            onDead();
        }
        else if (trackName == "die_fire") {
            onDead();
        }
    }

    /// <summary>
    /// When any die animation starts, the combo check runs only if HP is really at or below zero.
    /// The bubble's track is cleared and the bubble and HP bar are hidden.
    /// </summary>
    protected override void onStartEvent(TrackEntry trackEntry) {
        string nameTrack = trackEntry.Animation.Name;
        if (nameTrack == "die") {
            if (modelMonster.hp.get() <= 0) {
                ListMonsterHandle.Instance.OnCheckCombo();
            }

            skeletonBubble.state.ClearTrack(0);
            skeletonBubble.gameObject.SetActive(false);
            onHideHP();
        }
        else if (nameTrack == "die_fire") {
            if (modelMonster.hp.get() <= 0) {
                ListMonsterHandle.Instance.OnCheckCombo();
            }

            skeletonBubble.state.ClearTrack(0);
            skeletonBubble.gameObject.SetActive(false);
            onHideHP();
        }
        else if (nameTrack == "die_thunder") {
            if (modelMonster.hp.get() <= 0) {
                ListMonsterHandle.Instance.OnCheckCombo();
            }

            skeletonBubble.state.ClearTrack(0);
            skeletonBubble.gameObject.SetActive(false);
            onHideHP();
        }
    }

    protected override void onHandleEvent(TrackEntry trackEntry, Spine.Event evt) {
        string nameEvent = evt.Data.Name;
        if (nameEvent == SpineEventAttack) {
            Bone boneFire = skeleton.FindBone(BoneSalivaMonsterAttack);
            // The bone's WorldX/WorldY are relative to the skeleton's object, so TransformPoint
            // turns them into a world position for the effect.
            Vector3 startPos = transform.TransformPoint(new Vector3(boneFire.WorldX, boneFire.WorldY, 0));
            // The effect is spawned and played only in an attack state, and OnPlay(true) means
            // facing left; the sound below plays for the event in any state.
            if (monsterState == GameSupport.MONSTER_STATE.ATTACK_LEFT) {
                onPlayEffectAttack(startPos);
                effectBullet.OnPlay(true);
            }
            else if (monsterState == GameSupport.MONSTER_STATE.ATTACK_RIGHT) {
                onPlayEffectAttack(startPos);
                effectBullet.OnPlay(false);
            }
            SoundManager.Instance.OnPlaySFX("z_split", 1f);
        }
        else if (nameEvent == SpineEventOnDead) {
            // Gold is spawned only if HP is at or below zero, passing the current combo flag.
            if (modelMonster.hp.get() <= 0) {
                onSpawGold(ListMonsterHandle.Instance.isCombo);
            }
        }
    }

    public override void OnHit(int hp, bool fromRight, GameSupport.PLAYER_ARMS arm) {
        base.OnHit(hp, fromRight, arm);
    }

    public override void OnSetData(ModelMonster model, Vector3 startPos, Transform _target) {
        base.OnSetData(model, startPos, _target);

        // Starts the counter at timeBeginFind so the first direction change isn't blocked.
        timeCountFind = model.timeBeginFind;
    }




    /// <summary>
    /// After the base checks, idle states look for the target, and walking states move, re-sort and
    /// search.
    /// </summary>
    protected override void onCheckMonsterState() {
        base.onCheckMonsterState();
        switch (monsterState) {
            case GameSupport.MONSTER_STATE.IDLE_LEFT: {
                    onCheckTargetPosition();
                    break;
                }
            case GameSupport.MONSTER_STATE.IDLE_RIGHT: {
                    onCheckTargetPosition();
                    break;
                }
            case GameSupport.MONSTER_STATE.WALK_LEFT: {
                    onMoveLeft();
                    onReScale();
                    onFindTarget();
                    break;
                }
            case GameSupport.MONSTER_STATE.WALK_RIGHT: {
                    onMoveRight();
                    onReScale();
                    onFindTarget();
                    break;
                }
        }
    }

    /// <summary>
    /// Keeps the bubble drawn one sorting order above the body while it is active.
    /// </summary>
    protected override void onReScale() {
        base.onReScale();
        if (meshRendererBubble.gameObject.activeSelf) {
            meshRendererBubble.sortingOrder = meshRenderer.sortingOrder + 1;
        }
    }

    /// <summary>
    /// Caches the target position before the frame ends, then starts the appear animation facing
    /// the spawn side, with FlipX set to true for APPEAR_LEFT.
    /// </summary>
    protected override IEnumerator onAppearMonster() {
        targetPosition = targetTransform.position;

        yield return new WaitForEndOfFrame();

        // PLAY SPINE             
        if (monsterState == GameSupport.MONSTER_STATE.APPEAR_LEFT) {
            skeleton.FlipX = true;
            onPlayAnimation("income", true, false);
        }
        else if (monsterState == GameSupport.MONSTER_STATE.APPEAR_RIGHT) {
            skeleton.FlipX = false;
            onPlayAnimation("income", false, false);
        }

        // BUBBLE
        skeletonBubble.gameObject.SetActive(true);
        // Loops the bubble's "idle" animation on track 0 until a die animation starts and clears
        // it.
        skeletonBubble.state.SetAnimation(0, "idle", true);

        //HAT
        onSetMonsterHat();
    }

    /// <summary>
    /// Starts an attack toward the target unless that attack is already playing; at exactly equal x
    /// neither branch runs and no attack starts.
    /// </summary>
    protected override void onFoundTarget() {
        if (transform.position.x < targetTransform.position.x) {
            if (monsterState != GameSupport.MONSTER_STATE.ATTACK_RIGHT) {
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.ATTACK_RIGHT, false);
            }
        }
        else if (transform.position.x > targetTransform.position.x) {
            if (monsterState != GameSupport.MONSTER_STATE.ATTACK_LEFT) {
                onSetMonsterAnimation(GameSupport.MONSTER_STATE.ATTACK_LEFT, false);
            }
        }
    }

    /// <summary>
    /// When farther than modelMonster.distance from the cached position, the monster walks toward
    /// it. Otherwise it refreshes the cache and attacks only if it is within the vertical band, not
    /// too close horizontally and inside the camera's x range.
    /// </summary>
    protected override void onCheckTargetPosition() {
        if (Vector3.Distance(transform.position, targetPosition) > modelMonster.distance) {
            if (transform.position.x < targetPosition.x) {
                // A monster already walking left keeps going until timeCountFind reaches
                // timeBeginFind, and the same holds for the mirrored branch.
                if (monsterState == GameSupport.MONSTER_STATE.WALK_LEFT && timeCountFind < modelMonster.timeBeginFind) {
                    return;
                }

                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
            }
            else {
                if (monsterState == GameSupport.MONSTER_STATE.WALK_RIGHT && timeCountFind < modelMonster.timeBeginFind) {
                    return;
                }

                onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
            }
        }
        else {
            targetPosition = targetTransform.position;
            if (Mathf.Abs(transform.position.y - targetPosition.y) < modelMonster.deltaY) {
                // With deltaX 3, a horizontal gap of 2.6 passes (2.6 > 2.5) and can attack; a gap
                // of 2.4 falls through to onNotFoundTarget.
                if (Mathf.Abs(transform.position.x - targetPosition.x) > (modelMonster.deltaX - 0.5f)) {
                    // Both camera bounds are strict, so a monster at exactly minCameraX or
                    // maxCameraX does not attack.
                    if (transform.position.x < CameraHandle.Instance.maxCameraX) {
                        if (transform.position.x > CameraHandle.Instance.minCameraX) {
                            onFoundTarget();
                            return;
                        }
                    }
                }

                onNotFoundTarget();
            }
            else {
                onNotFoundTarget();
            }
        }
    }

    protected override void onMoveLeft() {
        transform.Translate(Vector3.left * speedMove * Time.deltaTime);
        onCheckMonsterPositon();
    }

    protected override void onMoveRight() {
        transform.Translate(Vector3.right * speedMove * Time.deltaTime);
        onCheckMonsterPositon();
    }

    protected override MonsterBulletHandler onCreateBullet(Vector3 startPos, ModelBullet model) {
        return base.onCreateBullet(startPos, model);
    }

    /// <summary>
    /// Sets monsterState before playing, so callbacks fired by the new animation see the new state.
    /// The second argument of onPlayAnimation is true for left-facing states.
    /// </summary>
    protected override void onSetMonsterAnimation(GameSupport.MONSTER_STATE state, bool loop) {
        monsterState = state;
        switch (state) {
            case GameSupport.MONSTER_STATE.IDLE_LEFT: {
                    onPlayAnimation("idle", true, loop);
                    break;
                }
            case GameSupport.MONSTER_STATE.IDLE_RIGHT: {
                    onPlayAnimation("idle", false, loop);
                    break;
                }

            case GameSupport.MONSTER_STATE.WALK_LEFT: {
                    // Speeds below MAX_SPEED_WALK use "walk", and any higher speed uses "run".
                    if (modelMonster.speed.get() < MAX_SPEED_WALK) {
                        onPlayAnimation("walk", true, loop);
                    }
                    else {
                        onPlayAnimation("run", true, loop);
                    }

                    break;
                }
            case GameSupport.MONSTER_STATE.WALK_RIGHT: {
                    if (modelMonster.speed.get() < MAX_SPEED_WALK) {
                        onPlayAnimation("walk", false, loop);
                    }
                    else {
                        onPlayAnimation("run", false, loop);
                    }

                    break;
                }

            case GameSupport.MONSTER_STATE.HIT_LEFT: {
                    onPlayAnimation("hit", true, loop);
                    // Being hit resets the attack timer.
                    timeCountAttack = 0;
                    break;
                }
            case GameSupport.MONSTER_STATE.HIT_RIGHT: {
                    onPlayAnimation("hit", false, loop);
                    timeCountAttack = 0;
                    break;
                }
            case GameSupport.MONSTER_STATE.HIT_LEFT_THUNDER: {
                    onPlayAnimation("hit_thunder", true, loop);
                    timeCountAttack = 0;
                    break;
                }
            case GameSupport.MONSTER_STATE.HIT_RIGHT_THUNDER: {
                    onPlayAnimation("hit_thunder", false, loop);
                    timeCountAttack = 0;
                    break;
                }
            case GameSupport.MONSTER_STATE.ATTACK_LEFT: {
                    onPlayAnimation("split", true, loop);
                    break;
                }
            case GameSupport.MONSTER_STATE.ATTACK_RIGHT: {
                    onPlayAnimation("split", false, loop);
                    break;
                }
            case GameSupport.MONSTER_STATE.DEAD: {
                    // Death animations reuse the current FlipX, so the monster dies facing the way
                    // it already faced.
                    onPlayAnimation("die", skeleton.FlipX, loop);
                    break;
                }
            case GameSupport.MONSTER_STATE.DEAD_THUNDER: {
                    onPlayAnimation("die_thunder", skeleton.FlipX, loop);
                    break;
                }
            case GameSupport.MONSTER_STATE.DEAD_FIRE: {
                    onPlayAnimation("die_fire", skeleton.FlipX, loop);
                    break;
                }
        }
    }

    /// <summary>
    /// Idle monsters start walking in the direction they face. In any other state, timeCountFind is
    /// set to timeBeginFind, which opens the turn-around gate.
    /// </summary>
    protected override void onNotFoundTarget() {
        if (monsterState == GameSupport.MONSTER_STATE.IDLE_LEFT) {
            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_LEFT, true);
        }
        else if (monsterState == GameSupport.MONSTER_STATE.IDLE_RIGHT) {
            onSetMonsterAnimation(GameSupport.MONSTER_STATE.WALK_RIGHT, true);
        }
        else {
            timeCountFind = modelMonster.timeBeginFind;
        }
    }

    /// <summary>
    /// Gets a saliva effect from EffectManager and places it at the bone position, with the body's
    /// sorting order and scale.
    /// </summary>
    private void onPlayEffectAttack(Vector3 startPos) {
        effectBullet = EffectManager.Instance.OnGetEffectSaliva(startPos);
        effectBullet.OnSetData(startPos, meshRenderer.sortingOrder, transform.localScale);
    }
}
