/*
 * Drives one pooled enemy: it sets up its Spine skeletons, takes damage from each weapon type,
 * moves toward a target, and drops rewards, leaving the state-specific animation and movement to
 * virtual hooks that subclasses override. Damage always goes to the hat first while hat HP
 * remains, then to body HP; each hit then refreshes the HP bar and picks a hit or death state
 * through onSetMonsterAnimation. The object is reused: OnSetData loads a model and target,
 * OnAppearMonster activates it, onDead deactivates it, and OnDisable resets the counters for the
 * next use. Vertical position sets both scale and sorting order, so monsters lower on screen draw
 * larger and in front.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;
using Spine;
using GameSupport;
using DG.Tweening;

/// <summary>
/// Base behaviour for monsters; subclasses supply the per-frame logic, the animation for each
/// MONSTER_STATE and the appear coroutine.
/// </summary>
public class MonsterHandle : MonoBehaviour{
    /// <summary>
    /// Starts in an appear state; every damage entry point except the rocket and forced-death paths
    /// returns early while the state is APPEAR_LEFT or APPEAR_RIGHT, so a monster cannot be hurt
    /// while it is appearing.
    /// </summary>
    public MONSTER_STATE monsterState = MONSTER_STATE.APPEAR_RIGHT;
    public ModelMonster modelMonster;
    /// <summary>
    /// Taken from GameManager in Start; burning damage per tick is read from its bullet model, and
    /// burning deals no damage while it is null.
    /// </summary>
    public ModelGun modelFireGun;
    public bool isBurning, isRooting;

    public SpriteRenderer spriteRendererBG;
    public SpriteRenderer spriteRendererProgress;
    public SpriteRenderer spriteRendererProgressHat;
    public SpriteRenderer spriteRendererTarget;

    protected SkeletonAnimation skeletonAnimation;
    protected Skeleton skeleton;
    protected AnimationState animationState;

    protected SkeletonAnimation skeletonAnimationHat;
    protected MeshRenderer meshRendererHat;

    protected SkeletonAnimation skeletonAnimationHatBreak;
    protected MeshRenderer meshRendererHatBreak;

    protected SkeletonAnimation skeletonAnimationGround;
    protected MeshRenderer meshRendererGround;

    protected MeshRenderer meshRenderer;

    protected const float MAX_SPEED_WALK = 1.4f;
    protected const string SpineEventAttack = "onatk";
    protected const string SpineEventOnDead = "ondie";

    protected float timeCountAttack, timeCountFind, speedMove;

    /// <summary>
    /// countBurning measures the total burn time, up to 5 seconds; countDelayBurner starts at 1, so
    /// the first damage tick lands on the first burning frame.
    /// </summary>
    protected float countBurning = 0, countDelayBurner = 1;

    protected Transform targetTransform;
    protected Vector3 targetPosition;

    protected float timeCountUpdate = 0;
    /// <summary>
    /// TIME_UPDATE and TIME_REST are re-rolled in OnSetData, so each monster refreshes its target
    /// and pauses on its own rhythm.
    /// </summary>
    protected float TIME_UPDATE = 1.0f;
    protected float timeCountRest = 0;
    protected float TIME_REST = 1.0f;

    private BoxCollider2D boxCollider2D;
    private MonsterEffectBurning effectBurning;
    //
    private string hexColorHPZombieRed = "b92020";
    private string hexColorHPHat = "1891c9";
    private string hexColorHPZombieYellow = "e3ab32";
    /// <summary>
    /// maxHP is the body HP captured in OnSetData and is the denominator for both bars;
    /// heightPositonY stays 0 until Start runs, and onReScale divides by it.
    /// </summary>
    private float maxHP = 0, maxVertical = 0, minVertical = 0, heightPositonY = 0;
    protected float timeCountSpeak = 0;
    //
    private const int MAX_RENDER = 1000;
    //
    private PLAYER_ARMS playerArm;

    /// <summary>
    /// Child 0 must carry the body MeshRenderer and SkeletonAnimation, and a "zombie_ground" child
    /// is required; the hat and hat-break children are optional and stay null when absent.
    /// </summary>
    protected virtual void Awake() {
        meshRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();
        skeletonAnimation = transform.GetChild(0).GetComponent<SkeletonAnimation>();
        Transform trf = transform.Find("zombie_hat");
        if (trf != null) {
            skeletonAnimationHat = trf.GetComponent<SkeletonAnimation>();
            meshRendererHat = trf.GetComponent<MeshRenderer>();
        }
        Transform trfHatBreak = transform.Find("zombie_hat_break");
        if (trfHatBreak != null) {
            skeletonAnimationHatBreak = trfHatBreak.GetComponent<SkeletonAnimation>();
            meshRendererHatBreak = trfHatBreak.GetComponent<MeshRenderer>();
        }
        skeletonAnimationGround = transform.Find("zombie_ground").GetComponent<SkeletonAnimation>();
        meshRendererGround = transform.Find("zombie_ground").GetComponent<MeshRenderer>();
        boxCollider2D = GetComponent<BoxCollider2D>();
        // The collider starts as a solid collider rather than a trigger; sword hits switch it off
        // through onDisableCollider.
        boxCollider2D.isTrigger = false;
    }

    /// <summary>
    /// Runs again each time a pooled monster is reactivated, before Start on the very first
    /// activation, which is why skeleton may still be null here.
    /// </summary>
    private void OnEnable() {
        // Removes a leftover child named "Rocket(Clone)", such as a rocket effect that
        // OnKillMonsterByRocket parented to this monster during its previous life.
        Transform rocket = gameObject.transform.Find("Rocket(Clone)");
        if (rocket != null) {
            Destroy(rocket.gameObject);
        }
        // Reapplies the skin only when a reused object's skin differs from the new model's skin,
        // and skips an empty skin name.
        if (skeleton != null && skeleton.Skin.Name != modelMonster.skinName) {
            if (modelMonster.skinName != string.Empty) {
                skeleton.SetSkin(modelMonster.skinName);
            }
        }
        if (skeletonAnimationGround.skeleton != null) {
            skeletonAnimationGround.skeleton.SetSkin(onGetGroundSkin(GameManager.Instance.modelLevel.map));
        }
    }

    /// <summary>
    /// Subscribes the Spine start, complete and event callbacks to the virtual handlers, so
    /// subclasses react to animation events without subscribing themselves.
    /// </summary>
    protected virtual void Start() {
        animationState = skeletonAnimation.state;
        skeleton = skeletonAnimation.skeleton;
        animationState.Start += onStartEvent;
        animationState.Complete += onCompleteEvent;
        animationState.Event += onHandleEvent;
        //
        modelFireGun = GameManager.Instance.OnGetPlayerGun(PLAYER_ARMS.FIRE_GUN);
        skeleton.SetSkin(modelMonster.skinName);
        skeletonAnimationGround.skeleton.SetSkin(onGetGroundSkin(GameManager.Instance.modelLevel.map));
        // The walkable band is the camera's vertical range shrunk by 2.8 at the top and 2.5 at the
        // bottom; onMoveUp, onMoveDown and onCheckMonsterPositon all keep the monster inside it.
        maxVertical = CameraHandle.Instance.maxY - 2.8f;
        minVertical = CameraHandle.Instance.minY + 2.5f;
        heightPositonY = Mathf.Abs(minVertical - maxVertical);
        // Scale and draw order can only be set once the band height is known; OnSetData handles
        // later reuses.
        onReScale();
    }

    /// <summary>
    /// Resets per-life counters and scale so a pooled instance starts fresh; isRooting is not
    /// cleared here but is reset in OnSetData.
    /// </summary>
    protected virtual void OnDisable() {
        monsterState = MONSTER_STATE.APPEAR_RIGHT;
        timeCountAttack = 0;
        timeCountFind = 0;
        transform.localScale = Vector3.one;
        isBurning = false;
        countBurning = 0;
        countDelayBurner = 1;
        timeCountSpeak = 0;
        timeCountRest = 0;
        timeCountUpdate = 0;
        onHideHP();
    }

    protected virtual void onStartEvent(TrackEntry trackEntry) { }

    protected virtual void onCompleteEvent(TrackEntry trackEntry) { }

    protected virtual void onHandleEvent(TrackEntry trackEntry, Spine.Event evt) { }

    /// <summary>
    /// The delay honours Time.timeScale because the last argument turns off ignoring the time
    /// scale; a monster still playing an animation whose name contains "income" by then is left
    /// alone.
    /// </summary>
    public void OnKillMonsterByRocket(int spellLevel, float delay) {
        DOVirtual.DelayedCall(delay, () => {
            if (skeletonAnimation.AnimationName.Contains("income")) return;
            // The effect spawns half a unit above the "shadow" bone and is parented to the
            // monster, so it follows it until OnEnable or the effect removes it.
            Vector3 worldPositionFire = skeleton.FindBone("shadow").GetWorldPosition(gameObject.transform);
            worldPositionFire.y = worldPositionFire.y + 0.5f;
            GameObject effectObj = Instantiate(GamePlayResources.Instance.RoketEffectPrefab, worldPositionFire, Quaternion.identity, gameObject.transform);
            BulletRocketController effectController = effectObj.GetComponent<BulletRocketController>();
            effectController.SetUpData(this, spellLevel);
        }, false);
    }

    /// <summary>
    /// Rocket damage comes from GameManager for the given spell level and skips the appear and
    /// dead-state guard that OnHit uses.
    /// </summary>
    public void OnHitByRocket(int spellLevel) {
        int damage = (int)GameManager.Instance.OnGetRocketDamage(spellLevel);
        // While the hat has HP the whole hit goes to it and none carries over: hpHat 10 with
        // damage 30 leaves hpHat at -20 and body HP unchanged.
        if (modelMonster.hat != MONSTER_HAT.NONE && modelMonster.hpHat > 0) {
            modelMonster.hpHat -= damage;
        }else{
            modelMonster.hp.add(-damage);
        }
        onShowHP();
        if (modelMonster.hp.get() > 0) {
            if (skeleton.FlipX) {
                onSetMonsterAnimation(MONSTER_STATE.HIT_LEFT, false);
            } else {
                onSetMonsterAnimation(MONSTER_STATE.HIT_RIGHT, false);
            }
            MonsterBloodEffect bloodEffect = EffectManager.Instance.OnGetEffectBlood();
            bloodEffect.OnSetData(transform.position, meshRenderer.sortingOrder);
        } else {
            onSetMonsterAnimation(MONSTER_STATE.DEAD, false);
            MonsterDeadEffect deadEffect = EffectManager.Instance.OnGetEffectDead();
            deadEffect.OnSetData(transform.position, meshRenderer.sortingOrder);
            if (Random.Range(0, 2) == 0) {
                SoundManager.Instance.OnPlaySFX("z_die1");
            } else {
                SoundManager.Instance.OnPlaySFX("z_die2");
            }
        }
    }

    /// <summary>
    /// Sets body HP to zero so onDead reports the monster as killed, then plays the normal death
    /// state with a random one of two death sounds.
    /// </summary>
    public void OnForcedDie() {
        modelMonster.hp.set(0);
        onSetMonsterAnimation(MONSTER_STATE.DEAD, false);
        if (Random.Range(0, 2) == 0) {
            SoundManager.Instance.OnPlaySFX("z_die1");
        } else {
            SoundManager.Instance.OnPlaySFX("z_die2");
        }
    }

    public void OnKillMonster() {
        onSetMonsterAnimation(MONSTER_STATE.DEAD, false);
    }

    /// <summary>
    /// Stores a snapshot of the target position as well as the transform; onFindTarget steers by
    /// the snapshot, which onUpdateTargetPos refreshes on a timer.
    /// </summary>
    public void OnRefeshTarget(Transform target) {
        targetTransform = target;
        targetPosition = target.position;
    }

    /// <summary>
    /// Faces the monster toward the target before activation; flying types (BAT, DOGFISH) skip the
    /// ground "income" animation, and the subclass coroutine then plays the appearance.
    /// </summary>
    public void OnAppearMonster() {
        if (transform.position.x > targetTransform.position.x) {
            monsterState = MONSTER_STATE.APPEAR_LEFT;
        }else{
            monsterState = MONSTER_STATE.APPEAR_RIGHT;
        }
        gameObject.SetActive(true);
        if (modelMonster.type != MONSTER_TYPE.BAT && modelMonster.type != MONSTER_TYPE.DOGFISH) {
            skeletonAnimationGround.gameObject.SetActive(true);
            skeletonAnimationGround.state.SetAnimation(0, "income", false);
        } else {
            skeletonAnimationGround.gameObject.SetActive(false);
        }
        SoundManager.Instance.OnPlaySFX("z_incom");
        StartCoroutine(onAppearMonster());
    }

    /// <summary>
    /// Prepares a pooled monster for a new life; it must run before OnAppearMonster, which reads
    /// targetTransform.
    /// </summary>
    public virtual void OnSetData(ModelMonster model, Vector3 startPos, Transform _target) {
        isRooting = false;
        modelMonster = model;
        name = model.name + "_" + model.skinName;
        // The HP at spawn becomes the full-bar value for the rest of this life.
        maxHP = modelMonster.hp.get();
        transform.position = startPos;
        // A zero height means Start has not run yet, and Start will call onReScale itself.
        if (heightPositonY != 0) {
            onReScale();
        }
        targetTransform = _target;
        targetPosition = _target.position;
        TIME_UPDATE = Random.Range(0.5f, 3.5f);
        TIME_REST = Random.Range(1.0f, 3.0f);
    }

    /// <summary>
    /// Player strength is added to every hit: hp 10 with deltaStrong 3 deals 13; the weapon is
    /// remembered for mission tracking when the monster dies.
    /// </summary>
    public virtual void OnHit(int hp, bool fromRight, PLAYER_ARMS arm) {
        if (monsterState == MONSTER_STATE.DEAD || monsterState == MONSTER_STATE.DEAD_FIRE || monsterState == MONSTER_STATE.DEAD_THUNDER
            || monsterState == MONSTER_STATE.APPEAR_LEFT || monsterState == MONSTER_STATE.APPEAR_RIGHT)
            return;
        if(modelMonster.hp.get() <= 0) {
            onSetMonsterAnimation(MONSTER_STATE.DEAD, false);
        }
        playerArm = arm;
        hp = hp + (int)PlayerController.Instance.modelPlayer.deltaStrong.get();
        if (modelMonster.hat != MONSTER_HAT.NONE && modelMonster.hpHat > 0) {
            modelMonster.hpHat -= hp;
        }else{
            modelMonster.hp.add(-hp);
        }
        onShowHP();
        if(modelMonster.hp.get() > 0) {
            if (skeleton.FlipX) {
                onSetMonsterAnimation(MONSTER_STATE.HIT_LEFT, false);
            } else {
                onSetMonsterAnimation(MONSTER_STATE.HIT_RIGHT, false);
            }
            MonsterBloodEffect bloodEffect = EffectManager.Instance.OnGetEffectBlood();
            bloodEffect.OnSetData(transform.position, meshRenderer.sortingOrder);
            bloodEffect.OnPlay(fromRight);            
            // A sword hit also disables the collider until something calls onEnableCollider again.
            if(playerArm == PLAYER_ARMS.SWORD) {
                onDisableCollider();
                if (Random.Range(0, 2) == 0) {
                    SoundManager.Instance.OnPlaySFX("z_hit1");
                } else {
                    SoundManager.Instance.OnPlaySFX("z_hit2");
                }
            } 
        } else {
            onSetMonsterAnimation(MONSTER_STATE.DEAD, false);
            MonsterDeadEffect deadEffect = EffectManager.Instance.OnGetEffectDead();
            deadEffect.OnSetData(transform.position, meshRenderer.sortingOrder);
            deadEffect.OnPlay(fromRight);
            if (Random.Range(0, 2) == 0) {
                SoundManager.Instance.OnPlaySFX("z_die1");
            } else {
                SoundManager.Instance.OnPlaySFX("z_die2");
            }
        }
    }
    
    /// <summary>
    /// Nuclear damage is applied as given, without the player's strength bonus, and a kill goes to
    /// the DEAD_FIRE state with no separate death effect.
    /// </summary>
    public virtual void OnHitNuclearGun(int hp, bool fromRight) {
        if (monsterState == MONSTER_STATE.DEAD || monsterState == MONSTER_STATE.DEAD_FIRE || monsterState == MONSTER_STATE.DEAD_THUNDER
            || monsterState == MONSTER_STATE.APPEAR_LEFT || monsterState == MONSTER_STATE.APPEAR_RIGHT)
            return;
        playerArm = PLAYER_ARMS.NUCLEAR_GUN;
        if (modelMonster.hat != MONSTER_HAT.NONE && modelMonster.hpHat > 0) {
            modelMonster.hpHat -= hp;
        } else {
            modelMonster.hp.add(-hp);
        }
        onShowHP();
        if (modelMonster.hp.get() > 0) {
            if (skeleton.FlipX) {
                onSetMonsterAnimation(MONSTER_STATE.HIT_LEFT, false);
            } else {
                onSetMonsterAnimation(MONSTER_STATE.HIT_RIGHT, false);
            }
            MonsterBloodEffect bloodEffect = EffectManager.Instance.OnGetEffectBlood();
            bloodEffect.OnSetData(transform.position, meshRenderer.sortingOrder);
            bloodEffect.OnPlay(fromRight);
        } else {
            onSetMonsterAnimation(MONSTER_STATE.DEAD_FIRE, false);
        }
    }

    /// <summary>
    /// The hp argument is not used: this only starts the burn, and onBurningMonster applies the
    /// fire gun's bullet damage over time; calls while already burning do nothing.
    /// </summary>
    public void OnBurning(int hp) {
        if (monsterState == MONSTER_STATE.DEAD || monsterState == MONSTER_STATE.DEAD_FIRE || monsterState == MONSTER_STATE.DEAD_THUNDER
            || monsterState == MONSTER_STATE.APPEAR_LEFT || monsterState == MONSTER_STATE.APPEAR_RIGHT)
            return;
        if (!isBurning) {
            // The burning effect is created lazily, once per instance, and reused on later burns.
            if (effectBurning == null) {
                onCreateEffectBuring();
            }
            effectBurning.OnSetData(meshRenderer.sortingOrder, transform.localScale.x);
            effectBurning.OnPlay();
            playerArm = PLAYER_ARMS.FIRE_GUN;
            SoundManager.Instance.OnPlaySFX("z_burn");
            isBurning = true;
        }
    }

    /// <summary>
    /// Rooting switches to a looping idle that keeps the current facing; releasing it plays
    /// nothing, leaving the next state to the subclass.
    /// </summary>
    public void OnRoot(bool isRooting) {
        this.isRooting = isRooting;
        if (isRooting) {
            if (skeleton.FlipX) {
                onSetMonsterAnimation(MONSTER_STATE.IDLE_LEFT, true);
            } else {
                onSetMonsterAnimation(MONSTER_STATE.IDLE_RIGHT, true);
            }
        }
    }

    /// <summary>
    /// Hits during the "atk" animation are ignored; with isGenerate true the shock chains once to
    /// every other live monster and to the boss within the camera's horizontal range.
    /// </summary>
    public void OnElectricShocking(int hp, bool isGenerate = false) {
        if (monsterState == MONSTER_STATE.DEAD || monsterState == MONSTER_STATE.DEAD_FIRE || monsterState == MONSTER_STATE.DEAD_THUNDER
            || monsterState == MONSTER_STATE.APPEAR_LEFT || monsterState == MONSTER_STATE.APPEAR_RIGHT)
            return;
        if (skeletonAnimation.AnimationName == "atk") return;
        playerArm = PLAYER_ARMS.THUNDER_GUN;
        if (modelMonster.hat != MONSTER_HAT.NONE && modelMonster.hpHat > 0) {
            modelMonster.hpHat -= hp;
        } else {
            modelMonster.hp.add(-hp);
        }
        onShowHP();
        if (modelMonster.hp.get() > 0) {
            if (skeleton.FlipX) {
                onSetMonsterAnimation(MONSTER_STATE.HIT_LEFT_THUNDER, false);
            } else {
                onSetMonsterAnimation(MONSTER_STATE.HIT_RIGHT_THUNDER, false);
            }
        } else {
            onSetMonsterAnimation(MONSTER_STATE.DEAD_THUNDER, false);
        }
        if (isGenerate) { 
            // Chained calls pass isGenerate false, so the shock spreads only one step from the
            // first monster and never recurses.
            MonsterHandle[] monsters = FindObjectsOfType<MonsterHandle>();
            for(int i = 0; i < monsters.Length;i++) {
                // Monsters that are appearing, already dead or at zero HP are skipped, so no
                // corpse receives a chained shock or a bolt.
                if(monsters[i] != this
                    && monsters[i].monsterState != MONSTER_STATE.APPEAR_LEFT
                    && monsters[i].monsterState != MONSTER_STATE.APPEAR_RIGHT
                    && monsters[i].monsterState != MONSTER_STATE.DEAD
                    && monsters[i].monsterState != MONSTER_STATE.DEAD_FIRE
                    && monsters[i].monsterState != MONSTER_STATE.DEAD_THUNDER
                    && monsters[i].modelMonster.hp.get() > 0 ) {
                    if (monsters[i].transform.position.x < CameraHandle.Instance.maxCameraX) {
                        if (monsters[i].transform.position.x > CameraHandle.Instance.minCameraX) {
                            monsters[i].OnElectricShocking(hp, false);
                            LightningBoltHandle lightning = LightningBoltManager.Instance.OnCreateLightning(transform.position, monsters[i].transform.position, meshRenderer.sortingOrder);
                            lightning.OnPlay();
                        }
                    }                    
                }
            }
            // Only the first BossHandle found is checked; it gets the same damage and a bolt drawn
            // from this monster.
            BossHandle boss = FindObjectOfType<BossHandle>();
            if(boss != null && boss.bossState != BOSS_STATE.DEAD && boss.bossState != BOSS_STATE.DEAD_FIRE && boss.bossState != BOSS_STATE.DEAD_THUNDER && boss.modelMonster.hp.get() > 0) {
                if (boss.transform.position.x < CameraHandle.Instance.maxCameraX) {
                    if (boss.transform.position.x > CameraHandle.Instance.minCameraX) {
                        boss.OnElectricShocking(hp, false);
                        LightningBoltHandle lightning = LightningBoltManager.Instance.OnCreateLightning(transform.position, boss.transform.position, meshRenderer.sortingOrder);
                        lightning.OnPlay();
                    }
                }
            }
        }
    }

    protected void onHideHP() {
        spriteRendererBG.gameObject.SetActive(false);
        spriteRendererTarget.gameObject.SetActive(false);
    }
    /// <summary>
    /// Sinh vacxin, gold
    /// </summary>
    protected void onSpawGold(bool isCombo) {
        // Vacxin drops only in NORMAL levels, while gold drops in every level type; a combo
        // multiplies both by 1.5, so a TK2 combo gives 5 × 1.5 = 7.5.
        if(GameManager.Instance.modelLevel.type == LEVEL_TYPE.NORMAL) {
            if (isCombo) {
                onGetVacxin(1.5f);
            } else {
                onGetVacxin();
            }
        }        
        if (isCombo) {
            onGetGold(1.5f);
        } else {
            onGetGold();
        }
    }

    /// <summary>
    /// Reports to ListMonsterHandle whether the monster died (HP at or below zero, with the last
    /// weapon used for mission analysis) or left with HP remaining, then deactivates it for
    /// pooling.
    /// </summary>
    protected virtual void onDead() {
        if(modelMonster.hp.get() <= 0) {
            ListMonsterHandle.Instance.OnMonsterDead(modelMonster.name, false);
            ListMonsterHandle.Instance.OnAnalysMission(playerArm);            
        } else {
            ListMonsterHandle.Instance.OnMonsterDead(modelMonster.name, true);
        }        
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Called per frame by subclasses; idle monsters only grunt, except BRAVE ones, which keep
    /// tracking the target, and walking monsters also track and may stop to rest.
    /// </summary>
    protected virtual void onCheckMonsterState() {
        switch (monsterState) {
            case MONSTER_STATE.IDLE_LEFT:
                onZombieSpeak();
                if(modelMonster.type == MONSTER_TYPE.BRAVE) {
                    onUpdateTargetPos();
                }
                break;
            case MONSTER_STATE.IDLE_RIGHT:
                onZombieSpeak();
                if (modelMonster.type == MONSTER_TYPE.BRAVE) {
                    onUpdateTargetPos();
                }
                break;
            case MONSTER_STATE.WALK_LEFT:
                onZombieSpeak();
                onUpdateTargetPos();
                onZombieRest();
                break;
            case MONSTER_STATE.WALK_RIGHT:
                onZombieSpeak();
                onUpdateTargetPos();
                onZombieRest();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Call once per frame: burning halves move speed, deals fire-gun damage about once a second,
    /// and ends after 5 seconds; when not burning, speed returns to the model speed.
    /// </summary>
    protected void onBurningMonster() {
        if (isBurning) {
            speedMove = modelMonster.speed.get() * 0.5f;
            countBurning += Time.deltaTime;
            // When the 5 seconds run out both counters go back to their start values, so a later
            // burn begins with an immediate tick again.
            if (countBurning > 5) {
                onDisableBurning();
                countBurning = 0;
                countDelayBurner = 1;
            } else {
                countDelayBurner += Time.deltaTime;
                if (countDelayBurner >= 1f) {
                    if (modelFireGun != null) {
                        if (modelMonster.hat != MONSTER_HAT.NONE && modelMonster.hpHat > 0) {
                            modelMonster.hpHat -= modelFireGun.modelBullet.damage;
                        }else {
                            modelMonster.hp.add(-modelFireGun.modelBullet.damage);
                        }
                        onShowHP();
                        // Fire can kill: the monster goes to DEAD_FIRE and the burn effect is
                        // stopped at once.
                        if (modelMonster.hp.get() <= 0) {
                            onSetMonsterAnimation(MONSTER_STATE.DEAD_FIRE, false);
                            onDisableBurning();
                        }
                    }
                    countDelayBurner = 0;
                }
            }
        } else {
            speedMove = modelMonster.speed.get();
        }
    }

    protected virtual void onSetMonsterAnimation(MONSTER_STATE state, bool loop) { }

    protected virtual IEnumerator onAppearMonster() {
        yield return null;
    }

    /// <summary>
    /// The animation restarts only when the name changes, so calling this every frame with the same
    /// name does not reset it, while the flip is always applied.
    /// </summary>
    protected void onPlayAnimation(string animationName, bool FlipX, bool loop = false) {
        if(skeletonAnimation.AnimationName != animationName) {
            animationState.SetAnimation(0, animationName, loop);
        }   
        skeleton.FlipX = FlipX;
    }

    protected virtual void onCheckTargetPosition() { }

    protected virtual void onMoveLeft() { }

    protected virtual void onMoveRight() { }

    /// <summary>
    /// Vertical movement uses half the current move speed and is re-clamped after each step.
    /// </summary>
    protected void onMoveUp() {
        if (transform.position.y < maxVertical) {
            transform.Translate(Vector3.up * speedMove / 2 * Time.deltaTime);
            onCheckMonsterPositon();
        }
    }

    protected void onMoveDown() {
        if (transform.position.y > minVertical) {
            transform.Translate(Vector3.down * speedMove / 2 * Time.deltaTime);
            onCheckMonsterPositon();
        }
    }

    /// <summary>
    /// f is the monster's fraction of the way up the band: at minVertical f = 0 gives scale 1 and
    /// order 1000, halfway gives scale 0.85 and order 550, and at maxVertical scale 0.7 and order
    /// 100.
    /// </summary>
    protected virtual void onReScale() {
        float f = Mathf.Abs(transform.localPosition.y - minVertical) / heightPositonY;
        transform.localScale = Vector3.one - new Vector3(0.3f, 0.3f, 0.3f) * f;
        meshRenderer.sortingOrder = MAX_RENDER - (int)(f * 900);
        // The HP bar, hat bar, hat and ground layers are stacked at +0 to +2 above the body order,
        // so they stay together when monsters overlap.
        spriteRendererBG.sortingOrder = meshRenderer.sortingOrder;
        spriteRendererProgress.sortingOrder = meshRenderer.sortingOrder + 1;
        spriteRendererProgressHat.sortingOrder = meshRenderer.sortingOrder + 2;
        if (modelMonster.hat != MONSTER_HAT.NONE) {
            meshRendererHat.sortingOrder = meshRenderer.sortingOrder + 1;
            meshRendererHatBreak.sortingOrder = meshRenderer.sortingOrder + 1;
        }        
        meshRendererGround.sortingLayerName = meshRenderer.sortingLayerName;
        meshRendererGround.sortingOrder = meshRenderer.sortingOrder + 2;
        spriteRendererTarget.sortingOrder = meshRenderer.sortingOrder;
    }

    /// <summary>
    /// The horizontal limit is the camera range widened by 2 units on each side; hitting an edge
    /// turns a monster walking outward back inward, and y is clamped to the walkable band.
    /// </summary>
    protected void onCheckMonsterPositon() {
        if (transform.localPosition.x > CameraHandle.Instance.maxCameraX + 2.0f) {
            transform.localPosition = new Vector3(CameraHandle.Instance.maxCameraX + 2.0f, transform.localPosition.y);
            if (monsterState == MONSTER_STATE.WALK_RIGHT) {
                onSetMonsterAnimation(MONSTER_STATE.WALK_LEFT, true);
            }
        } else if (transform.localPosition.x < CameraHandle.Instance.minCameraX - 2.0f) {
            transform.localPosition = new Vector3(CameraHandle.Instance.minCameraX - 2.0f, transform.localPosition.y);
            if (monsterState == MONSTER_STATE.WALK_LEFT) {
                onSetMonsterAnimation(MONSTER_STATE.WALK_RIGHT, true);
            }
        }
        if (transform.localPosition.y > maxVertical) {
            transform.localPosition = new Vector3(transform.localPosition.x, maxVertical);
        } else if (transform.localPosition.y < minVertical) {
            transform.localPosition = new Vector3(transform.localPosition.x, minVertical);
        }
    }

    protected void onEnableCollider() {
        boxCollider2D.enabled = true;
    }

    protected void onDisableCollider() {
        boxCollider2D.enabled = false;
    }

    /// <summary>
    /// Moves vertically toward the snapshot target y: from below it climbs only while the gap
    /// exceeds modelMonster.deltaY, otherwise it drifts down; at equal y it does not move
    /// vertically. Example with deltaY 0.5: a gap of 1 moves up, a gap of 0.3 moves down.
    /// </summary>
    protected virtual void onFindTarget() {
        if (transform.position.y > targetPosition.y) {
            onMoveDown();
        } else if (transform.position.y < targetPosition.y) {
            if (Mathf.Abs(transform.position.y - targetPosition.y) > modelMonster.deltaY) {
                onMoveUp();
            } else {
                onMoveDown();
            }
        }
        onCheckTargetPosition();
    }

    /// <summary>
    /// Chooses the attack direction from the live target x and avoids restarting an attack already
    /// playing; at exactly equal x nothing changes.
    /// </summary>
    protected virtual void onFoundTarget () {
		if (transform.position.x < targetTransform.position.x) {
			if (monsterState != MONSTER_STATE.ATTACK_RIGHT) {
                onSetMonsterAnimation(MONSTER_STATE.ATTACK_RIGHT, false);
			}
		} else if (transform.position.x > targetTransform.position.x) {
			if (monsterState != MONSTER_STATE.ATTACK_LEFT) {
                onSetMonsterAnimation(MONSTER_STATE.ATTACK_LEFT, false);
			}
		}
    }

    protected virtual void onNotFoundTarget() { }

    /// <summary>
    /// Default factories for subclasses that shoot; these base versions return empty objects.
    /// </summary>
    protected virtual MonsterBulletHandler onCreateBullet(Vector3 startPos, ModelBullet model) {
        return new MonsterBulletHandler();
    }

    protected virtual ModelBullet onCreateModelBullet() {
        return new ModelBullet();
    }

    /// <summary>
    /// The effect is parented to the monster, placed half a unit below its origin and rotated −90°
    /// on x.
    /// </summary>
    protected void onCreateEffectBuring() {
        if (effectBurning == null) {
            GameObject effectBurning = Instantiate(GamePlayResources.Instance.prefabEffectBurning, Vector3.zero, Quaternion.identity, transform);
            effectBurning.name = "effect_burning";            
            effectBurning.transform.localPosition = new Vector3(0, -0.5f, 0);
            effectBurning.transform.localEulerAngles = new Vector3(-90, 0, 0);
            this.effectBurning = effectBurning.GetComponent<MonsterEffectBurning>();
        }
    }

    /// <summary>
    /// Resetting countDelayBurner to 1 makes the next burn tick at once; the effect is stopped only
    /// while its object is active.
    /// </summary>
    protected void onDisableBurning() {
        if (isBurning) {
            isBurning = false;
            countDelayBurner = 1;
        }
        if(effectBurning != null && effectBurning.gameObject.activeSelf) {
            effectBurning.OnStop();
        }
    }
    /// <summary>
    /// Tạo mũ
    /// </summary>
    protected void onSetMonsterHat() {
        if (modelMonster.hat == MONSTER_HAT.BLUE) {
            skeletonAnimationHat.gameObject.SetActive(true);
            skeletonAnimationHatBreak.gameObject.SetActive(true);
            skeletonAnimationHat.skeletonDataAsset = GamePlayResources.Instance.skeletonDataAssetHatBlue;
            skeletonAnimationHat.Initialize(true);
            skeletonAnimationHat.Skeleton.SetSkin(modelMonster.skinName);
            skeletonAnimationHatBreak.skeletonDataAsset = GamePlayResources.Instance.skeletonDataAssetHatBlueBreak;
            skeletonAnimationHatBreak.Initialize(true);
        } else if (modelMonster.hat == MONSTER_HAT.BROWN) {
            skeletonAnimationHat.gameObject.SetActive(true);
            skeletonAnimationHatBreak.gameObject.SetActive(true);
            skeletonAnimationHat.skeletonDataAsset = GamePlayResources.Instance.skeletonDataAssetHatBrow;
            skeletonAnimationHat.Initialize(true);
            skeletonAnimationHat.Skeleton.SetSkin(modelMonster.skinName);
            skeletonAnimationHatBreak.skeletonDataAsset = GamePlayResources.Instance.skeletonDataAssetHatBrowBreak;
            skeletonAnimationHatBreak.Initialize(true);
        } else {
            skeletonAnimationHat.gameObject.SetActive(false);
        }
        skeletonAnimationHatBreak.gameObject.SetActive(false);
    }

    /// <summary>
    /// After more than 4 seconds in idle or walk, plays one of four grunt sounds chosen at random
    /// and restarts the count.
    /// </summary>
    private void onZombieSpeak() {
        timeCountSpeak += Time.deltaTime;
        if(timeCountSpeak > 4.0f) {
            int r = Random.Range(0, 4);
            if (r == 0) {
                SoundManager.Instance.OnPlaySFX("z_speak1");
            } else if (r == 1) {
                SoundManager.Instance.OnPlaySFX("z_speak2");
            } else if (r == 2) {
                SoundManager.Instance.OnPlaySFX("z_speak3");
            } else {
                SoundManager.Instance.OnPlaySFX("z_speak4");
            }
            timeCountSpeak = 0;
        }
    }

    /// <summary>
    /// Refreshes the steering snapshot every TIME_UPDATE seconds, so each monster follows the
    /// target with its own lag of 0.5 to 3.5 seconds.
    /// </summary>
    private void onUpdateTargetPos() {
        timeCountUpdate += Time.deltaTime;
        if (timeCountUpdate > TIME_UPDATE) {
            targetPosition = targetTransform.position;
            timeCountUpdate = 0;
        }
    }

    /// <summary>
    /// Every TIME_REST seconds, a walking monster farther than modelMonster.distance from the
    /// target switches to the idle state for its direction.
    /// </summary>
    private void onZombieRest() {
        timeCountRest += Time.deltaTime;
        if (timeCountRest > TIME_REST) {
            timeCountRest = 0;
            if(Vector3.Distance(transform.position, targetTransform.position) > modelMonster.distance) {
                if (monsterState == MONSTER_STATE.WALK_LEFT) {
                    onSetMonsterAnimation(MONSTER_STATE.IDLE_LEFT, true);
                }else if (monsterState == MONSTER_STATE.WALK_RIGHT) {
                    onSetMonsterAnimation(MONSTER_STATE.IDLE_RIGHT, true);
                }
            }
        }
    }

    /// <summary>
    /// The item appears 1 unit to the right of the monster; near the background's right edge, or
    /// when placed left of its left edge, it is moved 3 units inside that edge.
    /// </summary>
    private void onGetVacxin(float value = 1) {
        UIVacxinItemHandle vacxinItem = EffectManager.Instance.OnGetVacxinItem(transform.position);
        vacxinItem.transform.position = new Vector3(transform.position.x + 1, transform.position.y, transform.position.z);
        if (transform.position.x > CameraHandle.Instance.maxBGPositionX - 2) {
            vacxinItem.transform.position = new Vector3(CameraHandle.Instance.maxBGPositionX - 3, vacxinItem.transform.position.y, vacxinItem.transform.position.z);
        } else if (vacxinItem.transform.position.x < CameraHandle.Instance.minBGPositionX + 2) {
            vacxinItem.transform.position = new Vector3(CameraHandle.Instance.minBGPositionX + 3, vacxinItem.transform.position.y, vacxinItem.transform.position.z);
        }        
        vacxinItem.transform.localScale = transform.localScale;
        // The amount is a fixed base per monster name times value; any name not listed gets 8.
        switch (modelMonster.name) {
            case "TK1":
                vacxinItem.OnSetData(2 * value, meshRenderer.sortingOrder);
                break;
            case "TK2":
                vacxinItem.OnSetData(5 * value, meshRenderer.sortingOrder);
                break;
            case "TK3":
                vacxinItem.OnSetData(5 * value, meshRenderer.sortingOrder);
                break;
            case "TK4":
                vacxinItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "ND1":
                vacxinItem.OnSetData(3 * value, meshRenderer.sortingOrder);
                break;
            case "ND2":
                vacxinItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "ND3":
                vacxinItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "ND4":
                vacxinItem.OnSetData(8 * value, meshRenderer.sortingOrder);
                break;
            case "NK1":
                vacxinItem.OnSetData(3 * value, meshRenderer.sortingOrder);
                break;
            case "NK2":
                vacxinItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "NK3":
                vacxinItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "NK4":
                vacxinItem.OnSetData(8 * value, meshRenderer.sortingOrder);
                break;
            case "NB1":
                vacxinItem.OnSetData(3 * value, meshRenderer.sortingOrder);
                break;
            case "NB2":
                vacxinItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "NB3":
                vacxinItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "NB4":
                vacxinItem.OnSetData(8 * value, meshRenderer.sortingOrder);
                break;
            default:
                vacxinItem.OnSetData(8 * value, meshRenderer.sortingOrder);
                break;
        }
    }
    // get gold
    private void onGetGold(float value = 1) {
        SoundManager.Instance.OnPlaySFX("drop_coin");
        UIGoldItemHandle goldItem = EffectManager.Instance.OnGetGoldItemReward(transform.position);
        goldItem.transform.position = transform.position;
        if (transform.position.x > CameraHandle.Instance.maxBGPositionX - 2) {
            goldItem.transform.position = new Vector3(CameraHandle.Instance.maxBGPositionX - 2, goldItem.transform.position.y, goldItem.transform.position.z);
        }else if (goldItem.transform.position.x < CameraHandle.Instance.minBGPositionX + 2) {
            goldItem.transform.position = new Vector3(CameraHandle.Instance.minBGPositionX + 2, goldItem.transform.position.y, goldItem.transform.position.z);
        }
        goldItem.transform.localScale = transform.localScale;
        switch (modelMonster.name) {
            case "TK1":
                goldItem.OnSetData(2 * value, meshRenderer.sortingOrder);
                break;
            case "TK2":
                goldItem.OnSetData(5 * value, meshRenderer.sortingOrder);
                break;
            case "TK3":
                goldItem.OnSetData(5 * value, meshRenderer.sortingOrder);
                break;
            case "TK4":
                goldItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "ND1":
                goldItem.OnSetData(3 * value, meshRenderer.sortingOrder);
                break;
            case "ND2":
                goldItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "ND3":
                goldItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "ND4":
                goldItem.OnSetData(8 * value, meshRenderer.sortingOrder);
                break;
            case "NK1":
                goldItem.OnSetData(3 * value, meshRenderer.sortingOrder);
                break;
            case "NK2":
                goldItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "NK3":
                goldItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "NK4":
                goldItem.OnSetData(8 * value, meshRenderer.sortingOrder);
                break;
            case "NB1":
                goldItem.OnSetData(3 * value, meshRenderer.sortingOrder);
                break;
            case "NB2":
                goldItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "NB3":
                goldItem.OnSetData(6 * value, meshRenderer.sortingOrder);
                break;
            case "NB4":
                goldItem.OnSetData(8 * value, meshRenderer.sortingOrder);
                break;
            default:
                goldItem.OnSetData(8 * value, meshRenderer.sortingOrder);
                break;
        }
    }

    /// <summary>
    /// In a level whose idMonster is not "-1", monsters with any other name show the yellow body
    /// bar instead of the red one.
    /// </summary>
    private void onShowHP() {
        Color hpZombieRed = GameSupportUI.OnGetColorByHexCode(hexColorHPZombieRed);
        string idMonsterMission = GameManager.Instance.modelLevel.idMonster;
        if (idMonsterMission != "-1" && modelMonster.name != idMonsterMission) {
            hpZombieRed = GameSupportUI.OnGetColorByHexCode(hexColorHPZombieYellow);
        }

        Color hpHatColor = GameSupportUI.OnGetColorByHexCode(hexColorHPHat);
        spriteRendererProgress.color = hpZombieRed;
        spriteRendererProgressHat.color = hpHatColor;
        // While the hat holds HP only the hat bar is scaled, also against maxHP: hpHat 50 with
        // maxHP 100 gives a half-width bar, and the body bar shows full.
        if (modelMonster.hat != MONSTER_HAT.NONE && modelMonster.hpHat > 0) {
            float percentageHat = modelMonster.hpHat / maxHP;           
            spriteRendererBG.gameObject.SetActive(true);
            spriteRendererProgress.gameObject.SetActive(true);
            spriteRendererProgressHat.gameObject.SetActive(true);
            spriteRendererProgressHat.transform.localScale = new Vector3(percentageHat, 1, 1);
            spriteRendererProgress.transform.localScale = Vector3.one;
        } else if (modelMonster.hp.get() > 0) {
            spriteRendererBG.gameObject.SetActive(true);
            spriteRendererProgress.gameObject.SetActive(true);
            spriteRendererProgressHat.gameObject.SetActive(false);
            float percentageHP = modelMonster.hp.get() / maxHP;
            spriteRendererProgress.transform.localScale = new Vector3(percentageHP, 1, 1);
            // tắt mũ
            if (skeletonAnimationHat != null && skeletonAnimationHatBreak != null && modelMonster.hat != MONSTER_HAT.NONE) {
                skeletonAnimationHat.gameObject.SetActive(false);
                skeletonAnimationHatBreak.gameObject.SetActive(true);
                if (skeletonAnimationHatBreak.AnimationName != "break") {
                    skeletonAnimationHatBreak.state.SetAnimation(0, "break", false);
                    skeletonAnimationHatBreak.skeleton.flipX = skeletonAnimation.skeleton.flipX;
                }
            }
        } else {
            spriteRendererBG.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps the level's map type to a ground skin name, using "map1" for any type not listed.
    /// </summary>
    private string onGetGroundSkin(MAP_TYPES type) {
        switch (type) {
            case MAP_TYPES.GRAY_1:
                return "map1";
            case MAP_TYPES.YELLOW_2:
                return "map2";
            case MAP_TYPES.GREEN_3:
                return "map3";
            case MAP_TYPES.WHILE_4:
                return "map4";
            case MAP_TYPES.RED_5:
                return "map5";
        }
        return "map1";
    }
}
