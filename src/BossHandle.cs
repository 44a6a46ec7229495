/*
 * Runs a Spine-animated boss enemy. Every damage path (direct hits, rockets, nuclear gun, burning
 * and electric shock) changes the shared HP model and the floating HP bar, then picks one of three
 * outcomes: death, a hit reaction, or a forced escape. Subclasses supply the concrete animation
 * switching, movement, collision and appear behaviour by overriding the empty virtual hooks. This
 * base keeps the timers, depth scaling and screen clamping that those overrides call. OnSetData
 * must run before any damage arrives, because it records maxHP, and every percentage threshold and
 * the HP bar width depend on maxHP. When the level forbids the boss from dying, HP is held at 10%
 * of maxHP and OnDoBossRun locks the player and plays a quit animation instead of a death.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// bossState and isImortal together gate damage. OnHit, OnHitNuclearGun, OnBurning and
/// OnElectricShocking all return early while the state is any DEAD or QUIT variant or while
/// isImortal is set. OnHitByRocket checks only isImortal.
/// </summary>
public class BossHandle : MonoBehaviour
{
    public BossModel modelMonster;
    public ModelGun modelFireGun;

    /// <summary>
    /// The state starts as APPEAR_RIGHT and OnDisable puts it back, so a pooled boss that is
    /// re-enabled begins in an appear state rather than in its last state.
    /// </summary>
    public GameSupport.BOSS_STATE bossState = GameSupport.BOSS_STATE.APPEAR_RIGHT;
    public bool canUsingSkill = true;
    /// <summary>
    /// Starts at 1 and becomes 1.2 the first time any damage path pushes HP to or below
    /// percentHPWave2 of maxHP. Nothing here resets it.
    /// </summary>
    public float RageEmpower = 1f;
    public bool isBurning;

    /// <summary>
    /// The point 2.3 units inside the left camera edge. For example, minCameraX of -8 gives -5.7.
    /// </summary>
    public float leftHorizontalPos
    {
        get { return CameraHandle.Instance.minCameraX + 2.3f; }
    }

    /// <summary>
    /// The mirror of leftHorizontalPos: 2.3 units inside the right camera edge.
    /// </summary>
    public float rightHorizontalPos
    {
        get { return CameraHandle.Instance.maxCameraX - 2.3f; }
    }

    /// <summary>
    /// Reads the Spine skeleton's FlipX. OnRunForYourLife uses it to choose the escape direction,
    /// and the hit handlers use the same flag to choose between LEFT and RIGHT reaction states.
    /// </summary>
    public bool isTurnLef
    {
        get { return skeleton.FlipX; }
    }

    public SpriteRenderer spriteRendererBG;
    public SpriteRenderer spriteRendererProgress;

    public bool isRunForYourLife;

    public bool isRunning;

    public float coolDown;

    protected SkeletonAnimation skeletonAnimation;
    protected Spine.Skeleton skeleton;
    protected Spine.AnimationState animationState;

    protected MeshRenderer meshRenderer;

    protected const float MAX_SPEED_WALK = 1.4f;
    /// <summary>
    /// Spine event name strings that subclasses can compare against in their onHandleEvent
    /// overrides.
    /// </summary>
    protected const string SpineEventAttack = "onatk";
    protected const string SpineEventOnDead = "ondie";
    protected float timeCountAttack;
    protected float timeCountFind;

    protected float speedMove;

    /// <summary>
    /// Seconds spent burning. onBurningMonster ends the burn once this exceeds 5.
    /// </summary>
    protected float countBurning;
    /// <summary>
    /// Seconds since the last burn damage tick. It starts at 1, and OnDisable and onDisableBurning
    /// reset it to 1, so the very first burning frame applies a tick at once instead of waiting a
    /// second.
    /// </summary>
    protected float countDelayBurner = 1f;

    public float maxHorizontal;

    public bool isRunToRight;

    /// <summary>
    /// targetTransform is the live target. targetPosition is a snapshot of it that
    /// onUpdateTargetPos refreshes only every TIME_UPDATE seconds, so vertical chasing in
    /// onFindTarget lags behind the real target.
    /// </summary>
    protected Transform targetTransform;
    protected Vector3 targetPosition;

    /// <summary>
    /// The interval between target snapshot refreshes. OnSetData re-randomises it to 0.5–3.5
    /// seconds, so each spawned boss gets its own cadence.
    /// </summary>
    protected float TIME_UPDATE = 1f;
    protected float timeCountUpdate;

    /// <summary>
    /// The interval between checks for stopping to rest while walking. OnSetData re-randomises it
    /// to 1–3 seconds.
    /// </summary>
    protected float TIME_REST = 1f;
    protected float timeCountRest;

    protected float timeCountSpeak;
    private BoxCollider2D boxCollider2D;
    private MonsterEffectBurning effectBurning;

    /// <summary>
    /// Captured from the model's HP in OnSetData and stays 0 until then. The 10% escape threshold,
    /// the 40% wave-two threshold and the HP bar ratio are all computed from it.
    /// </summary>
    private float maxHP;


    /// <summary>
    /// Hex codes parsed by GameSupportUI in onShowHP. Red marks the level's designated monster, or
    /// any boss when no monster is designated. Yellow marks any other boss.
    /// </summary>
    private string hexColorHPZombieRed = "b92020";
    private string hexColorHPHat = "1891c9";
    private string hexColorHPZombieYellow = "e3ab32";

    /// <summary>
    /// The vertical walking band, filled in Start from the camera bounds. heightPositonY stays 0
    /// until then, which is why OnSetData rescales only once it is non-zero: onReScale divides by
    /// it.
    /// </summary>
    private float maxVertical = 0;
    private float minVertical = 0;
    private float heightPositonY = 0;


    /// <summary>
    /// The sorting order given at the bottom of the band. onReScale subtracts up to 900, so orders
    /// run from 1000 down to 100 as the boss moves up.
    /// </summary>
    private const int MAX_RENDER = 1000;
    /// <summary>
    /// Wave two begins once HP falls to or below 40% of maxHP. For example, maxHP 1000 triggers at
    /// 400 HP or less.
    /// </summary>
    private float percentHPWave2 = 0.4f;

    /// <summary>
    /// The last weapon that damaged the boss. Each damage path overwrites it, and onDead reads it
    /// to pick achievements and mission analysis.
    /// </summary>
    private GameSupport.PLAYER_ARMS playerArm;

    public bool findTarget;
    /// <summary>
    /// Blocks all damage entry points while set. OnDoBossRun turns it on for the escape, and onDead
    /// turns it on for a real kill. Start and OnSetData do not clear it; Start sets it to false
    /// only once.
    /// </summary>
    public bool isImortal = false;

    /// <summary>
    /// Expects the MeshRenderer and SkeletonAnimation on the first child and the BoxCollider2D on
    /// this object. Any other hierarchy makes later calls throw on null.
    /// </summary>
    protected virtual void Awake()
    {
        meshRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();
        skeletonAnimation = transform.GetChild(0).GetComponent<SkeletonAnimation>();
        boxCollider2D = GetComponent<BoxCollider2D>();
        findTarget = false;
    }

    /// <summary>
    /// Runs on every activation, including reuse from a pool. It clears per-life leftovers before
    /// the boss is seen again.
    /// </summary>
    private void OnEnable()
    {
        findTarget = false;
        // OnKillMonsterByRocket parents rocket effects to this transform. Destroying a child with
        // this clone name keeps a reused boss from carrying an effect over from its previous life.
        Transform tran = gameObject.transform.Find("Rocket(Clone)");
        if (tran != null)
        {
            Destroy(tran.gameObject, 0);
        }

        // skeleton is null on the very first enable because Start has not run yet. On later
        // enables, the skin is reapplied only when the model's skin name is non-empty and differs
        // from the current one, which covers an OnSetData call with a new model.
        if (skeleton != null)
        {
            if (skeleton.Skin.Name != modelMonster.skinName && modelMonster.skinName != string.Empty)
            {
                skeleton.SetSkin(modelMonster.skinName);
            }
        }
    }

    /// <summary>
    /// Runs once, after the first OnEnable. It caches the Spine state, wires the virtual hooks and
    /// measures the vertical band that later movement and scaling rely on.
    /// </summary>
    protected virtual void Start()
    {
        animationState = skeletonAnimation.state;
        skeleton = skeletonAnimation.skeleton;

        // Subscribed once here and never removed in this class, so the handlers stay attached
        // across disable and enable cycles. Subscribing anywhere that runs per activation would
        // add duplicate handlers.
        animationState.Start += onStartEvent;
        animationState.Complete += onCompleteEvent;
        animationState.Event += onHandleEvent;

        // The fire gun model supplies the per-second damage value that onBurningMonster applies
        // while the boss burns.
        modelFireGun = GameManager.Instance.OnGetPlayerGun(GameSupport.PLAYER_ARMS.FIRE_GUN);
        skeleton.SetSkin(modelMonster.skinName);


        // Example: camera minY -5 and maxY 5 give minVertical -2.5, maxVertical 2.2 and a band
        // height of 4.7.
        maxVertical = CameraHandle.Instance.maxY - 2.8f;
        minVertical = CameraHandle.Instance.minY + 2.5f;
        heightPositonY = Mathf.Abs(minVertical - maxVertical);
        // The band height has to be set before this call, because onReScale divides by it.
        onReScale();

        isImortal = false;
        maxHorizontal = CameraHandle.Instance.maxBGPositionX - 2.3f;
    }

    /// <summary>
    /// Resets per-life state so a pooled boss starts fresh: state back to APPEAR_RIGHT, scale back
    /// to one, burning cleared with its tick counter reset to 1, all timers zeroed, and the HP bar
    /// hidden.
    /// </summary>
    protected virtual void OnDisable()
    {
        bossState = GameSupport.BOSS_STATE.APPEAR_RIGHT;
        timeCountAttack = 0;
        timeCountFind = 0;
        transform.localScale = Vector3.one;
        isBurning = false;
        countBurning = 0;
        countDelayBurner = 1f;

        timeCountSpeak = 0;
        timeCountRest = 0;
        timeCountUpdate = 0;

        onHideHP();
    }

    /// <summary>
    /// Spine callback hooks subscribed in Start. The base versions do nothing and subclasses
    /// override them to react to animation start, completion and named events.
    /// </summary>
    protected virtual void onStartEvent(Spine.TrackEntry trackEntry)
    {
    }

    protected virtual void onCompleteEvent(Spine.TrackEntry trackEntry)
    {
    }

    protected virtual void onHandleEvent(Spine.TrackEntry trackEntry, Spine.Event evt)
    {
    }

    /// <summary>
    /// Schedules the rocket through DOTween after delay seconds. The rocket is skipped if the
    /// current animation name contains "income" when the delay ends. The rocket appears 0.5 units
    /// above the skeleton's shadow bone, is parented to the boss, and receives this boss and the
    /// spell level.
    /// </summary>
    public void OnKillMonsterByRocket(int spellLevel, float delay)
    {
        DOVirtual.DelayedCall(delay, () =>
        {
            if (!skeletonAnimation.AnimationName.Contains("income"))
            {
                Vector3 position = skeleton.FindBone("shadow").GetWorldPosition(gameObject.transform);
                position.y += 0.5f;
                GameObject rocket = Instantiate(GamePlayResources.Instance.RoketEffectPrefab, position, Quaternion.identity, transform);
                BulletRocketController bulletRocket = rocket.GetComponent<BulletRocketController>();
                bulletRocket.SetUpData(this, spellLevel);
            }
        });
    }

    /// <summary>
    /// Rocket damage skips the state gate the other handlers use and stops only on isImortal. The
    /// damage value is truncated to int.
    /// </summary>
    public void OnHitByRocket(int spellLevel)
    {
        if (isImortal)
            return;

        int damage = (int)GameManager.Instance.OnGetRocketDamage(spellLevel);
        // While a hat is present with hat HP left, the whole hit goes to hpHat and none spills
        // into HP. For example, hpHat 10 hit for 25 becomes -15 while HP stays the same.
        if (modelMonster.hat != GameSupport.MONSTER_HAT.NONE && modelMonster.hpHat > 0)
        {
            modelMonster.hpHat -= damage;
        }
        else
        {
            modelMonster.hp.add(-damage);
        }

        onShowHP();
        // This branch handles a boss that survived. It plays blood and sword sounds, checks the
        // escape threshold and checks the wave-two threshold.
        if (modelMonster.hp.get() > 0)
        {
            MonsterBloodEffect effect = EffectManager.Instance.OnGetEffectBlood();
            effect.OnSetData(transform.position, meshRenderer.sortingOrder);

            if (playerArm == GameSupport.PLAYER_ARMS.SWORD)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    SoundManager.Instance.OnPlaySFX("z_hit1");
                }
                else
                {
                    SoundManager.Instance.OnPlaySFX("z_hit2");
                }
            }

            if (!GameManager.Instance.modelLevel.bossCanDie)
            {
                if (modelMonster.hp.get() <= maxHP * 0.1f)
                {
                    StartCoroutine("OnDoBossRun");
                }
            }

            // ListMonsterHandle.isWave2 is shared state, so only the first crossing in a level
            // raises RageEmpower and shows the wave-two UI.
            if (modelMonster.hp.get() <= maxHP * percentHPWave2)
            {
                if (ListMonsterHandle.Instance.isWave2 == false)
                {
                    ListMonsterHandle.Instance.isWave2 = true;
                    RageEmpower = 1.2f;
                    GamePlayUIHandle.Instance.OnShowWaveTwo();
                }
            }
        }
        else
        {
            // A lethal rocket on a level where the boss cannot die puts HP back to exactly 10% of
            // maxHP and starts the escape. Otherwise the boss plays DEAD with an effect and one of
            // two death sounds.
            if (!GameManager.Instance.modelLevel.bossCanDie)
            {
                modelMonster.hp.set(maxHP * 0.1f);
                StartCoroutine("OnDoBossRun");
            }
            else
            {
                onSetMonsterAnimation(GameSupport.BOSS_STATE.DEAD, false);
                MonsterDeadEffect mrEffect = EffectManager.Instance.OnGetEffectDead();
                mrEffect.OnSetData(transform.position, meshRenderer.sortingOrder);

                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    SoundManager.Instance.OnPlaySFX("z_die1");
                }
                else
                {
                    SoundManager.Instance.OnPlaySFX("z_die2");
                }
            }
        }
    }

    /// <summary>
    /// Kills the boss regardless of isImortal, bossCanDie or state. Setting HP to 0 first makes
    /// onDead take its kill-reporting branch.
    /// </summary>
    public void OnForcedDie()
    {
        modelMonster.hp.set(0);
        onSetMonsterAnimation(GameSupport.BOSS_STATE.DEAD, false);

        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            SoundManager.Instance.OnPlaySFX("z_die1");
        }
        else
        {
            SoundManager.Instance.OnPlaySFX("z_die2");
        }
    }

    /// <summary>
    /// Plays the death state without touching HP. If onDead later runs while HP is still above
    /// zero, it reports through the non-kill branch.
    /// </summary>
    public void OnKillMonster()
    {
        onSetMonsterAnimation(GameSupport.BOSS_STATE.DEAD, false);
    }

    /// <summary>
    /// Replaces both the live target and its snapshot at once, so chasing aims at the new target
    /// immediately instead of after the next TIME_UPDATE refresh.
    /// </summary>
    public void OnRefeshTarget(Transform target)
    {
        targetTransform = target;
        targetPosition = target.position;
    }

    /// <summary>
    /// A boss that starts to the right of the target gets APPEAR_LEFT, and one at or left of it
    /// gets APPEAR_RIGHT. targetTransform must already be set, for example by OnSetData.
    /// </summary>
    public void OnAppearMonster()
    {
        Vector3 tempPos = transform.position;

        if (tempPos.x > targetTransform.position.x)
        {
            bossState = GameSupport.BOSS_STATE.APPEAR_LEFT;
        }
        else
        {
            bossState = GameSupport.BOSS_STATE.APPEAR_RIGHT;
        }

        // Activation comes before StartCoroutine because Unity cannot start a coroutine on an
        // inactive GameObject.
        gameObject.SetActive(true);
        SoundManager.Instance.OnPlaySFX("z_incom");
        StartCoroutine(onAppearMonster());
    }

    /// <summary>
    /// Binds a new model and spawn point. maxHP comes from the model's current HP, so the model
    /// should arrive at full health. The first time, Start does the rescale, because heightPositonY
    /// is still 0 here.
    /// </summary>
    public virtual void OnSetData(BossModel model, Vector3 startPos, Transform _target)
    {
        modelMonster = model;
        maxHP = model.hp.get();
        name = model.name + "_" + model.skinName;
        transform.position = startPos;
        if (heightPositonY != 0f)
        {
            onReScale();
        }

        targetTransform = _target;
        targetPosition = _target.position;

        TIME_UPDATE = Random.Range(0.5f, 3.5f);
        TIME_REST = Random.Range(1f, 3f);
    }

    /// <summary>
    /// Handles regular weapon hits. The death and escape checks at the top use HP before this hit
    /// is subtracted. The damage is then adjusted and applied, and the same checks run again on the
    /// new HP.
    /// </summary>
    public virtual void OnHit(int hp, bool fromRight, GameSupport.PLAYER_ARMS arm)
    {
        if (bossState == GameSupport.BOSS_STATE.DEAD
            || bossState == GameSupport.BOSS_STATE.DEAD_FIRE
            || bossState == GameSupport.BOSS_STATE.DEAD_THUNDER
            || bossState == GameSupport.BOSS_STATE.QUIT_LEFT
            || bossState == GameSupport.BOSS_STATE.QUIT1_LEFT
            || bossState == GameSupport.BOSS_STATE.QUIT_RIGHT
            || bossState == GameSupport.BOSS_STATE.QUIT1_RIGHT
            || isImortal
        )
        {
            return;
        }

        if (!GameManager.Instance.modelLevel.bossCanDie)
        {
            if (modelMonster.hp.get() <= maxHP * 0.1f)
            {
                StartCoroutine("OnDoBossRun");
            }
        }
        else if (modelMonster.hp.get() <= 0f)
        {
            onSetMonsterAnimation(GameSupport.BOSS_STATE.DEAD, false);
            MonsterDeadEffect mrEffect = EffectManager.Instance.OnGetEffectDead();
            mrEffect.OnSetData(transform.position, meshRenderer.sortingOrder);
            mrEffect.OnPlay(fromRight);

            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                SoundManager.Instance.OnPlaySFX("z_die1");
            }
            else
            {
                SoundManager.Instance.OnPlaySFX("z_die2");
            }
        }

        playerArm = arm;
        // Damage is the base value plus the player's deltaStrong, then divided with integer
        // division. The IRON skin divides by 5 no matter which weapon is used; otherwise
        // GATLING_GUN and AK47 divide by 4 and AWM_GUN by 5. For example, 18 + 3 = 21 with AK47
        // becomes 5.
        hp += (int)PlayerController.Instance.modelPlayer.deltaStrong.get();

        if (PlayerController.Instance.playerSkin == GameSupport.PLAYER_SKIN.IRON)
        {
            hp = hp / 5;
        }
        else if (playerArm == GameSupport.PLAYER_ARMS.GATLING_GUN)
        {
            hp = hp / 4;
        }
        else if (playerArm == GameSupport.PLAYER_ARMS.AK47)
        {
            hp = hp / 4;
        }
        else if (playerArm == GameSupport.PLAYER_ARMS.AWM_GUN)
        {
            hp = hp / 5;
        }

        // Unlike rockets and burning, this path ignores any hat and subtracts straight from HP.
        modelMonster.hp.add(-hp);
        onShowHP();

        if (modelMonster.hp.get() > 0)
        {
            MonsterBloodEffect effect = EffectManager.Instance.OnGetEffectBlood();
            effect.OnSetData(transform.position, meshRenderer.sortingOrder);
            effect.OnPlay(fromRight);

            if (playerArm == GameSupport.PLAYER_ARMS.SWORD)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    SoundManager.Instance.OnPlaySFX("z_hit1");
                }
                else
                {
                    SoundManager.Instance.OnPlaySFX("z_hit2");
                }
            }

            if (modelMonster.hp.get() <= maxHP * percentHPWave2)
            {
                if (ListMonsterHandle.Instance.isWave2 == false)
                {
                    ListMonsterHandle.Instance.isWave2 = true;
                    RageEmpower = 1.2f;
                    GamePlayUIHandle.Instance.OnShowWaveTwo();
                }
            }

            if (!GameManager.Instance.modelLevel.bossCanDie)
            {
                if (modelMonster.hp.get() <= maxHP * 0.1f)
                {
                    StartCoroutine("OnDoBossRun");
                }
                else
                {
                    // A draw from 0.001–0.999 is compared with percentDohitAnimation. For example,
                    // 0.3 plays the hit reaction on about 30% of surviving hits, facing whichever
                    // way FlipX says.
                    float ransomValue = UnityEngine.Random.Range(0.001f, 0.999f);
                    if (ransomValue < modelMonster.percentDohitAnimation)
                    {
                        if (skeleton.FlipX)
                        {
                            onSetMonsterAnimation(GameSupport.BOSS_STATE.HIT_LEFT, false);
                        }
                        else
                        {
                            onSetMonsterAnimation(GameSupport.BOSS_STATE.HIT_RIGHT, false);
                        }
                    }
                }
            }
            else {
                float ransomValue = UnityEngine.Random.Range(0.001f, 0.999f);
                if (ransomValue < modelMonster.percentDohitAnimation)
                {
                    if (skeleton.FlipX)
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.HIT_LEFT, false);
                    }
                    else
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.HIT_RIGHT, false);
                    }
                }
            }
        }
        else
        {
            // A lethal hit on a level where the boss cannot die puts HP back to exactly 10% of
            // maxHP and starts the escape. Otherwise the boss plays DEAD with a directional death
            // effect.
            if (!GameManager.Instance.modelLevel.bossCanDie)
            {
                modelMonster.hp.set(maxHP * 0.1f);
                StartCoroutine("OnDoBossRun");
            }
            else
            {
                onSetMonsterAnimation(GameSupport.BOSS_STATE.DEAD, false);
                MonsterDeadEffect mrEffect = EffectManager.Instance.OnGetEffectDead();
                mrEffect.OnSetData(transform.position, meshRenderer.sortingOrder);
                mrEffect.OnPlay(fromRight);

                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    SoundManager.Instance.OnPlaySFX("z_die1");
                }
                else
                {
                    SoundManager.Instance.OnPlaySFX("z_die2");
                }
            }
        }
    }

    /// <summary>
    /// Started by name, so its body runs right away inside the calling hit handler, up to the
    /// yield. It disables collision and sets isImortal before OnRunForYourLife, so later damage
    /// calls return early.
    /// </summary>
    IEnumerator OnDoBossRun()
    {
        Debug.Log("RUN FOR YOUR LIFE");
        onDisableCollider();
        isImortal = true;
        OnRunForYourLife();
        yield return null;
    }

    /// <summary>
    /// Turns a near-death boss into an escape. It disables boss and player collision, locks the
    /// joystick, movement, skills and attack, releases held buttons and roots every other monster.
    /// It then plays the QUIT state in the direction the boss faces.
    /// </summary>
    public virtual void OnRunForYourLife()
    {
        boxCollider2D.enabled = false;
        GamePlayUIHandle.Instance.OnLockJoystickControll();
        PlayerController.Instance.OnLockMove();
        GamePlayUIHandle.Instance.OnLockSkill();
        GamePlayUIHandle.Instance.OnLockAttack();
        GamePlayUIHandle.Instance.OnReleaseAllButton();
        PlayerController.Instance.OnDisableCollider();
        ListMonsterHandle.Instance.OnRootAllMonster();
        // A boss facing left (FlipX true) runs left, so isRunToRight is false.
        isRunToRight = !isTurnLef;
        isRunForYourLife = true;

        if (skeleton.FlipX)
        {
            onSetMonsterAnimation(GameSupport.BOSS_STATE.QUIT_LEFT, false);
        }
        else
        {
            onSetMonsterAnimation(GameSupport.BOSS_STATE.QUIT_RIGHT, false);
        }

        Debug.Log("onSetMonsterAnimation");
    }

    /// <summary>
    /// Nuclear hits apply the raw damage with no deltaStrong or weapon divisor. A surviving boss
    /// always plays a hit reaction, with no random roll, and a lethal hit on a level where the boss
    /// can die plays DEAD_THUNDER.
    /// </summary>
    public virtual void OnHitNuclearGun(int hp, bool fromRight)
    {
        if (bossState == GameSupport.BOSS_STATE.DEAD
            || bossState == GameSupport.BOSS_STATE.DEAD_FIRE
            || bossState == GameSupport.BOSS_STATE.DEAD_THUNDER
            || bossState == GameSupport.BOSS_STATE.QUIT_LEFT
            || bossState == GameSupport.BOSS_STATE.QUIT1_LEFT
            || bossState == GameSupport.BOSS_STATE.QUIT_RIGHT
            || bossState == GameSupport.BOSS_STATE.QUIT1_RIGHT
            || isImortal
        )
        {
            return;
        }

        if (!GameManager.Instance.modelLevel.bossCanDie)
        {
            if (modelMonster.hp.get() <= maxHP * 0.1f)
            {
                StartCoroutine("OnDoBossRun");
            }
        }
        else if (modelMonster.hp.get() <= 0f)
        {
            onSetMonsterAnimation(GameSupport.BOSS_STATE.DEAD, false);
            MonsterDeadEffect mrEffect = EffectManager.Instance.OnGetEffectDead();
            mrEffect.OnSetData(transform.position, meshRenderer.sortingOrder);
            mrEffect.OnPlay(fromRight);

            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                SoundManager.Instance.OnPlaySFX("z_die1");
            }
            else
            {
                SoundManager.Instance.OnPlaySFX("z_die2");
            }
        }

        playerArm = GameSupport.PLAYER_ARMS.NUCLEAR_GUN;

        modelMonster.hp.add(-hp);
        onShowHP();

        if (modelMonster.hp.get() > 0)
        {
            MonsterBloodEffect effect = EffectManager.Instance.OnGetEffectBlood();
            effect.OnSetData(transform.position, meshRenderer.sortingOrder);
            effect.OnPlay(fromRight);

            if (modelMonster.hp.get() <= maxHP * percentHPWave2)
            {
                if (ListMonsterHandle.Instance.isWave2 == false)
                {
                    ListMonsterHandle.Instance.isWave2 = true;
                    RageEmpower = 1.2f;
                    GamePlayUIHandle.Instance.OnShowWaveTwo();
                }
            }

            if (!GameManager.Instance.modelLevel.bossCanDie)
            {
                if (modelMonster.hp.get() <= maxHP * 0.1f)
                {
                    // Puts HP back to exactly 10% before escaping. For example, maxHP 1000 and HP
                    // 80 become 100.
                    modelMonster.hp.set(maxHP * 0.1f);
                    StartCoroutine("OnDoBossRun");
                }
                else
                {
                    if (skeleton.FlipX)
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.HIT_LEFT, false);
                    }
                    else
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.HIT_RIGHT, false);
                    }
                }
            }
            else
            {
                if (skeleton.FlipX)
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.HIT_LEFT, false);
                }
                else
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.HIT_RIGHT, false);
                }
            }
        }
        else
        {
            if (!GameManager.Instance.modelLevel.bossCanDie)
            {
                modelMonster.hp.set(maxHP * 0.1f);
                StartCoroutine("OnDoBossRun");
            }
            else
            {
                onSetMonsterAnimation(GameSupport.BOSS_STATE.DEAD_THUNDER, false);
            }
        }
    }

    /// <summary>
    /// Only starts a burn. Damage comes later, once per second for about five seconds, from
    /// onBurningMonster using the fire gun's bullet damage.
    /// </summary>
    public void OnBurning(int hp)
    {
        if (bossState == GameSupport.BOSS_STATE.DEAD
            || bossState == GameSupport.BOSS_STATE.DEAD_FIRE
            || bossState == GameSupport.BOSS_STATE.DEAD_THUNDER
            || bossState == GameSupport.BOSS_STATE.QUIT_LEFT
            || bossState == GameSupport.BOSS_STATE.QUIT1_LEFT
            || bossState == GameSupport.BOSS_STATE.QUIT_RIGHT
            || bossState == GameSupport.BOSS_STATE.QUIT1_RIGHT
            || isImortal
        )
        {
            return;
        }

        if (!GameManager.Instance.modelLevel.bossCanDie)
        {
            if (modelMonster.hp.get() <= maxHP * 0.1f)
            {
                StartCoroutine("OnDoBossRun");
            }
        }
        else if (modelMonster.hp.get() <= 0)
        {
            onSetMonsterAnimation(GameSupport.BOSS_STATE.DEAD, false);
            MonsterDeadEffect mrEffect = EffectManager.Instance.OnGetEffectDead();
            mrEffect.OnSetData(transform.position, meshRenderer.sortingOrder);

            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                SoundManager.Instance.OnPlaySFX("z_die1");
            }
            else
            {
                SoundManager.Instance.OnPlaySFX("z_die2");
            }
        }

        // The effect and sound start only on the transition into burning. A repeat call during an
        // active burn just keeps the flag set and does not restart the five-second count. The
        // effect object is created on first use and reused afterwards.
        if (!isBurning)
        {
            if (effectBurning == null)
            {
                onCreateEffectBuring();
            }

            effectBurning.OnSetData(meshRenderer.sortingOrder, transform.localScale.x);
            effectBurning.OnPlay();
            playerArm = GameSupport.PLAYER_ARMS.FIRE_GUN;
            SoundManager.Instance.OnPlaySFX("z_burn");
        }

        isBurning = true;
    }

    /// <summary>
    /// Applies thunder damage. When isGenerate is true, it also chains the shock to other on-screen
    /// monsters.
    /// </summary>
    public void OnElectricShocking(int hp, bool isGenerate = false)
    {
        if (bossState == GameSupport.BOSS_STATE.DEAD
            || bossState == GameSupport.BOSS_STATE.DEAD_FIRE
            || bossState == GameSupport.BOSS_STATE.DEAD_THUNDER
            || bossState == GameSupport.BOSS_STATE.QUIT_LEFT
            || bossState == GameSupport.BOSS_STATE.QUIT1_LEFT
            || bossState == GameSupport.BOSS_STATE.QUIT_RIGHT
            || bossState == GameSupport.BOSS_STATE.QUIT1_RIGHT
            || isImortal
        )
        {
            return;
        }

        if (!GameManager.Instance.modelLevel.bossCanDie)
        {
            if (modelMonster.hp.get() <= maxHP * 0.1f)
            {
                StartCoroutine("OnDoBossRun");
            }
        }
        else if (modelMonster.hp.get() <= 0)
        {
            onSetMonsterAnimation(GameSupport.BOSS_STATE.DEAD, false);
            MonsterDeadEffect mrEffect = EffectManager.Instance.OnGetEffectDead();
            mrEffect.OnSetData(transform.position, meshRenderer.sortingOrder);

            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                SoundManager.Instance.OnPlaySFX("z_die1");
            }
            else
            {
                SoundManager.Instance.OnPlaySFX("z_die2");
            }
        }

        // A boss in its "atk" animation takes no thunder damage, and no chaining happens either,
        // since the chain code comes after this return.
        if (skeletonAnimation.AnimationName == "atk")
        {
            return;
        }


        playerArm = GameSupport.PLAYER_ARMS.THUNDER_GUN;

        modelMonster.hp.add(-hp);
        onShowHP();

        if (modelMonster.hp.get() > 0)
        {
            if (modelMonster.hp.get() <= maxHP * percentHPWave2)
            {
                if (ListMonsterHandle.Instance.isWave2 == false)
                {
                    ListMonsterHandle.Instance.isWave2 = true;
                    RageEmpower = 1.2f;
                    GamePlayUIHandle.Instance.OnShowWaveTwo();
                }
            }

            // Thunder hit reactions use the _THUNDER variants of the hit states and always play,
            // with no random roll.
            if (!GameManager.Instance.modelLevel.bossCanDie)
            {
                if (modelMonster.hp.get() <= maxHP * 0.1f)
                {
                    modelMonster.hp.set(maxHP * 0.1f);
                    StartCoroutine("OnDoBossRun");
                }
                else
                {
                    if (skeleton.FlipX)
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.HIT_LEFT_THUNDER, false);
                    }
                    else
                    {
                        onSetMonsterAnimation(GameSupport.BOSS_STATE.HIT_RIGHT_THUNDER, false);
                    }
                }
            }
            else
            {
                if (skeleton.FlipX)
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.HIT_LEFT_THUNDER, false);
                }
                else
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.HIT_RIGHT_THUNDER, false);
                }
            }
        }
        else
        {
            if (!GameManager.Instance.modelLevel.bossCanDie)
            {
                modelMonster.hp.set(maxHP * 0.1f);
                StartCoroutine("OnDoBossRun");
            }
            else
            {
                onSetMonsterAnimation(GameSupport.BOSS_STATE.DEAD_THUNDER, false);
            }
        }

        // The chain reaches each other MonsterHandle that is not appearing, not dead and has HP
        // above 0, and whose x lies strictly inside the camera's horizontal bounds.
        if (isGenerate)
        {
            MonsterHandle[] monsters = FindObjectsOfType<MonsterHandle>();
            for (int i = 0; i < monsters.Length; i++)
            {
                if (monsters[i] != this)
                {
                    if ((monsters[i].monsterState != GameSupport.MONSTER_STATE.APPEAR_LEFT
                         && monsters[i].monsterState != GameSupport.MONSTER_STATE.APPEAR_RIGHT
                         && monsters[i].monsterState != GameSupport.MONSTER_STATE.DEAD
                         && monsters[i].monsterState != GameSupport.MONSTER_STATE.DEAD_FIRE
                         && monsters[i].monsterState != GameSupport.MONSTER_STATE.DEAD_THUNDER
                         && monsters[i].modelMonster.hp.get() > 0f))
                    {
                        var tempPos = monsters[i].transform.position;
                        if (tempPos.x < CameraHandle.Instance.maxCameraX)
                        {
                            if (monsters[i].transform.position.x > CameraHandle.Instance.minCameraX)
                            {
                                // Passing false stops each chained monster from chaining again, so
                                // the spread stays one hop deep. A lightning bolt is drawn from
                                // the boss to each monster it reaches.
                                monsters[i].OnElectricShocking(hp, false);
                                LightningBoltHandle Lighting = LightningBoltManager.Instance.OnCreateLightning(
                                    transform.position,
                                    monsters[i].transform.position, meshRenderer.sortingOrder);
                                Lighting.OnPlay();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deactivates only the background object. onShowHP reactivates it together with the progress
    /// bar.
    /// </summary>
    protected void onHideHP()
    {
        spriteRendererBG.gameObject.SetActive(false);
    }

    /// <summary>
    /// A combo drop multiplies the reward by 1.5. For example, a TK2 boss gives 7.5 instead of 5.
    /// </summary>
    protected void onSpawGold(bool isCombo)
    {
        if (isCombo)
        {
            onGetGold(1.5f);
        }
        else
        {
            onGetGold(1f);
        }
    }

    /// <summary>
    /// Final teardown. With HP at or below zero, it counts as a kill: the boss becomes immortal,
    /// the death is reported with flag false, missions are analysed by weapon and achievements are
    /// incremented. Any other case is reported with flag true.
    /// </summary>
    protected virtual void onDead()
    {
        if (modelMonster.hp.get() <= 0f)
        {
            isImortal = true;
            ListMonsterHandle.Instance.OnMonsterDead(modelMonster.name, false);
            ListMonsterHandle.Instance.OnAnalysMission(playerArm);

            // SWORD increments only its own achievement. Each other listed weapon adds
            // KILL_BY_WEAPONS plus its own achievement, and unlisted weapons such as FIRE_GUN or
            // NUCLEAR_GUN add only KILL_BY_WEAPONS.
            switch (playerArm)
            {
                case GameSupport.PLAYER_ARMS.SWORD:
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.KILL_USING_SWORD, 1, null);
                    break;
                case GameSupport.PLAYER_ARMS.PISTOL:
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.KILL_BY_WEAPONS, 1, null);
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.NEVER_FOUND, 1, null);
                    break;
                case GameSupport.PLAYER_ARMS.AK47:
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.KILL_BY_WEAPONS, 1, null);
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.WOODSMAN, 1, null);
                    break;
                case GameSupport.PLAYER_ARMS.GATLING_GUN:
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.KILL_BY_WEAPONS, 1, null);
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.FIRST_ASSAULTER, 1, null);
                    break;
                case GameSupport.PLAYER_ARMS.AWM_GUN:
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.KILL_BY_WEAPONS, 1, null);
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.FIRST_SNIPER, 1, null);
                    break;
                case GameSupport.PLAYER_ARMS.BAZOOKA:
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.KILL_BY_WEAPONS, 1, null);
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.WORLD_EXPLOSION, 1, null);
                    break;
                case GameSupport.PLAYER_ARMS.THUNDER_GUN:
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.KILL_BY_WEAPONS, 1, null);
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.GOD_OF_THUNDER, 1, null);
                    break;
                default:
                    SocialManager.Instance.OnIncrementAchievement(GameSupport.AchievementID.KILL_BY_WEAPONS, 1, null);
                    break;
            }
        }
        else
        {
            ListMonsterHandle.Instance.OnMonsterDead(modelMonster.name, true);
        }

        onDisableCollider();
        // Deactivation triggers OnDisable, which resets the boss for pooling.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Per-state behaviour, run once per call. In idle, the boss speaks, and only BRAVE bosses keep
    /// refreshing their target snapshot. In walk, the boss speaks, refreshes the target and may
    /// stop to rest. All other states do nothing here.
    /// </summary>
    protected virtual void onCheckMonsterState()
    {
        switch (bossState)
        {
            case GameSupport.BOSS_STATE.IDLE_LEFT:
                onZombieSpeak();
                if (modelMonster.type == GameSupport.MONSTER_TYPE.BRAVE)
                {
                    onUpdateTargetPos();
                }

                break;
            case GameSupport.BOSS_STATE.IDLE_RIGHT:
                onZombieSpeak();
                if (modelMonster.type == GameSupport.MONSTER_TYPE.BRAVE)
                {
                    onUpdateTargetPos();
                }

                break;
            case GameSupport.BOSS_STATE.WALK_LEFT:
                onZombieSpeak();
                onUpdateTargetPos();
                onZombieRest();
                break;
            case GameSupport.BOSS_STATE.WALK_RIGHT:
                onZombieSpeak();
                onUpdateTargetPos();
                onZombieRest();
                break;
        }
    }

    /// <summary>
    /// Meant to run every frame. It recomputes speedMove, at half the model speed while burning and
    /// full speed otherwise, and deals fire damage about once a second until more than five seconds
    /// have passed.
    /// </summary>
    protected void onBurningMonster()
    {
        if (isBurning)
        {
            speedMove = modelMonster.speed.get() * 0.5f;

            countBurning += Time.deltaTime;
            if (countBurning > 5f)
            {
                // Ending the burn at the five-second mark also resets the tick counter to 1, so a
                // new burn ticks on its first frame.
                onDisableBurning();
                countBurning = 0f;
                countDelayBurner = 1;
            }
            else
            {
                countDelayBurner += Time.deltaTime;
                if (countDelayBurner >= 1f)
                {
                    if (modelFireGun != null)
                    {
                        // A hat with HP left absorbs fire ticks too, the same way it absorbs
                        // rockets.
                        if (modelMonster.hat != GameSupport.MONSTER_HAT.NONE && modelMonster.hpHat > 0)
                        {
                            modelMonster.hpHat -= modelFireGun.modelBullet.damage;
                        }
                        else
                        {
                            modelMonster.hp.add(-modelFireGun.modelBullet.damage);
                        }

                        onShowHP();
                        // A burn tick that reaches zero HP plays DEAD_FIRE and ends the burn at
                        // once.
                        if (modelMonster.hp.get() <= 0)
                        {
                            onSetMonsterAnimation(GameSupport.BOSS_STATE.DEAD_FIRE, false);
                            onDisableBurning();
                        }
                    }

                    countDelayBurner = 0;
                }
            }
        }
        else
        {
            speedMove = modelMonster.speed.get();
        }
    }


    /// <summary>
    /// Subclasses map each BOSS_STATE to a Spine animation. The base version does nothing, so a
    /// subclass that doesn't override it never changes animation.
    /// </summary>
    protected virtual void onSetMonsterAnimation(GameSupport.BOSS_STATE state, bool loop)
    {
    }

    protected virtual IEnumerator onAppearMonster()
    {
        yield return null;
    }

    /// <summary>
    /// Sets the animation on track 0 only when the name differs, so repeated calls each frame don't
    /// restart it from frame zero. Flip is applied separately and only when it changes.
    /// </summary>
    protected void onPlayAnimation(string animationName, bool flip, bool loop = false)
    {
        if (skeletonAnimation.AnimationName != animationName)
        {
            animationState.SetAnimation(0, animationName, loop);
        }

        if (skeleton.FlipX != flip)
        {
            skeleton.FlipX = flip;
        }
    }

    protected virtual void onCheckTargetPosition()
    {
    }

    protected virtual void onMoveLeft()
    {
    }

    protected virtual void onMoveRight()
    {
    }

    /// <summary>
    /// Vertical movement runs at half of speedMove and stops at the band edge. The boss is then
    /// clamped and its walk turned around at the horizontal limits.
    /// </summary>
    protected void onMoveUp()
    {
        if (transform.position.y < maxVertical)
        {
            transform.Translate(Vector3.up * speedMove / 2f * Time.deltaTime);
            onCheckMonsterPositon();
        }
    }

    protected void onMoveDown()
    {
        if (transform.position.y > minVertical)
        {
            transform.Translate(Vector3.down * speedMove / 2f * Time.deltaTime);
            onCheckMonsterPositon();
        }
    }

    /// <summary>
    /// delatPos is 0 at minVertical and 1 at maxVertical. Scale shrinks from 1 to 0.7 and sorting
    /// order drops from 1000 to 100, so higher bosses look farther away. For example, halfway up
    /// gives scale 0.85 and order 550.
    /// </summary>
    protected virtual void onReScale()
    {
        float delatPos = Mathf.Abs(transform.localPosition.y - minVertical) / heightPositonY;
        transform.localScale = Vector3.one - new Vector3(0.3f, 0.3f, 0.3f) * delatPos;
        meshRenderer.sortingOrder = MAX_RENDER - (int)(delatPos * 900f);
        spriteRendererBG.sortingOrder = meshRenderer.sortingOrder;
        // The progress bar sorts one above its background so it draws on top.
        spriteRendererProgress.sortingOrder = meshRenderer.sortingOrder + 1;
    }

    /// <summary>
    /// Keeps the boss within 2 units outside the camera's horizontal edges, and a boss walking into
    /// either limit turns to walk back. It also holds the boss inside the vertical band. Both
    /// assignments write z as 0.
    /// </summary>
    protected void onCheckMonsterPositon()
    {
        if (transform.localPosition.x > CameraHandle.Instance.maxCameraX + 2f)
        {
            transform.localPosition = new Vector3(CameraHandle.Instance.maxCameraX + 2f,
                transform.localPosition.y);
            if (bossState == GameSupport.BOSS_STATE.WALK_RIGHT)
            {
                onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_LEFT, true);
            }
        }
        else if (transform.localPosition.x < CameraHandle.Instance.minCameraX - 2f)
        {
            transform.localPosition = new Vector3(CameraHandle.Instance.minCameraX - 2f,
                transform.localPosition.y);
            if (bossState == GameSupport.BOSS_STATE.WALK_LEFT)
            {
                onSetMonsterAnimation(GameSupport.BOSS_STATE.WALK_RIGHT, true);
            }
        }

        if (transform.localPosition.y > maxVertical)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, maxVertical);
        }
        else if (transform.localPosition.y < minVertical)
        {
            transform.localPosition = new
                Vector3(transform.localPosition.x, minVertical);
        }
    }

    protected void onEnableCollider()
    {
        boxCollider2D.enabled = true;
    }

    protected void onDisableCollider()
    {
        boxCollider2D.enabled = false;
    }

    /// <summary>
    /// Moves only vertically toward the targetPosition snapshot. Above the target, the boss moves
    /// down. Below it by more than deltaY, it moves up. Below it by deltaY or less, it moves down.
    /// At equal height, it does neither. The subclass hook then checks the target position.
    /// </summary>
    protected virtual void onFindTarget()
    {
        if (transform.position.y > targetPosition.y)
        {
            onMoveDown();
        }
        else if (transform.position.y < targetPosition.y)
        {
            float contact = Mathf.Abs(transform.position.y - targetPosition.y);

            if (contact > modelMonster.deltaY)
            {
                onMoveUp();
            }
            else
            {
                onMoveDown();
            }
        }

        onCheckTargetPosition();
    }

    /// <summary>
    /// Faces the attack toward the live target. It doesn't re-trigger while already in that attack
    /// state, and it does nothing when the x positions are equal.
    /// </summary>
    protected virtual void onFoundTarget()
    {
        if (transform.position.x < targetTransform.position.x)
        {
            if (bossState != GameSupport.BOSS_STATE.ATTACK_RIGHT)
            {
                onSetMonsterAnimation(GameSupport.BOSS_STATE.ATTACK_RIGHT, false);
            }
        }
        else if (transform.position.x > targetTransform.position.x)
        {
            if (bossState != GameSupport.BOSS_STATE.ATTACK_LEFT)
            {
                onSetMonsterAnimation(GameSupport.BOSS_STATE.ATTACK_LEFT, false);
            }
        }
    }

    protected virtual void onNotFoundTarget()
    {
    }

    protected virtual void OnCollisionEnter2D(Collision2D other)
    {
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
    }


    /// <summary>
    /// Factory hooks for ranged attacks. Subclasses override them to build their own bullet and
    /// bullet model, and the base versions only construct defaults.
    /// </summary>
    protected virtual MonsterBulletHandler onCreateBullet(Vector3 startPos, ModelBullet model)
    {
        return new MonsterBulletHandler();
    }

    protected virtual ModelBullet onCreateModelBullet()
    {
        return new ModelBullet();
    }

    /// <summary>
    /// Creates the burning effect once as a child placed 0.5 units below the boss's origin and
    /// rotated -90 degrees on x. Later burns reuse the same component.
    /// </summary>
    protected void onCreateEffectBuring()
    {
        if (effectBurning == null)
        {
            GameObject effect =
                Instantiate(GamePlayResources.Instance.prefabEffectBurning, Vector3.zero, Quaternion.identity, transform);
            effect.name = "effect_burning";
            effect.transform.localPosition = new Vector3(0f, -0.5f, 0f);
            effect.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
            effectBurning = effect.GetComponent<MonsterEffectBurning>();
        }
    }

    /// <summary>
    /// Clears burning and resets the tick counter to 1 so the next burn damages on its first frame.
    /// The effect is told to stop only while its object is active.
    /// </summary>
    protected void onDisableBurning()
    {
        if (isBurning)
        {
            isBurning = false;
            countDelayBurner = 1;
        }

        if (effectBurning != null)
        {
            if (effectBurning.gameObject.activeSelf)
            {
                effectBurning.OnStop();
            }
        }
    }

    /// <summary>
    /// Plays a speech sound once more than 4 seconds have built up. Random.Range with ints excludes
    /// 4, so each of the four clips has equal chance.
    /// </summary>
    private void onZombieSpeak()
    {
        timeCountSpeak += Time.deltaTime;
        if (timeCountSpeak > 4)
        {
            int rand = Random.Range(0, 4);
            if (rand == 0)
            {
                SoundManager.Instance.OnPlaySFX("z_speak1");
            }
            else if (rand == 1)
            {
                SoundManager.Instance.OnPlaySFX("z_speak2");
            }
            else if (rand == 2)
            {
                SoundManager.Instance.OnPlaySFX("z_speak3");
            }
            else
            {
                SoundManager.Instance.OnPlaySFX("z_speak4");
            }

            timeCountSpeak = 0;
        }
    }

    /// <summary>
    /// Copies the live target position into the snapshot at most once per TIME_UPDATE seconds, then
    /// restarts the count.
    /// </summary>
    private void onUpdateTargetPos()
    {
        timeCountUpdate += Time.deltaTime;
        if (timeCountUpdate > TIME_UPDATE)
        {
            targetPosition = targetTransform.position;
            timeCountUpdate = 0;
        }
    }

    /// <summary>
    /// Every TIME_REST seconds, a walking boss farther than modelMonster.distance from the live
    /// target switches to idle facing the same way. A boss within that distance keeps walking.
    /// </summary>
    private void onZombieRest()
    {
        timeCountRest += Time.deltaTime;
        if (timeCountRest > TIME_REST)
        {
            timeCountRest = 0;

            if (Vector3.Distance(transform.position, targetTransform.position) >
                modelMonster.distance)
            {
                if (bossState == GameSupport.BOSS_STATE.WALK_LEFT)
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_LEFT, true);
                }
                else if (bossState == GameSupport.BOSS_STATE.WALK_RIGHT)
                {
                    onSetMonsterAnimation(GameSupport.BOSS_STATE.IDLE_RIGHT, true);
                }
            }
        }
    }

    /// <summary>
    /// Spawns a vaccine item 1 unit right of the boss. A boss within 2 units of the right
    /// background edge has the item placed 3 units inside that edge, and an item within 2 units of
    /// the left edge is moved 3 units inside it. The amount comes from the model name table, with 8
    /// for unknown names, times value.
    /// </summary>
    private void onGetVacxin(float value = 1.0f)
    {
        UIVacxinItemHandle itemVacxin = EffectManager.Instance.OnGetVacxinItem(transform.position);
        itemVacxin.transform.position = new Vector3(transform.position.x + 1,
            transform.position.y, transform.position.z);
        if (transform.position.x > CameraHandle.Instance.maxBGPositionX - 2f)
        {
            itemVacxin.transform.position =
                new Vector3(CameraHandle.Instance.maxBGPositionX - 3f,
                    itemVacxin.transform.position.y, itemVacxin.transform.position.z);
        }
        else if (itemVacxin.transform.position.x < CameraHandle.Instance.minBGPositionX + 2f)
        {
            itemVacxin.transform.position =
                new Vector3(CameraHandle.Instance.minBGPositionX + 3f,
                    itemVacxin.transform.position.y, itemVacxin.transform.position.z);
        }

        itemVacxin.transform.localScale = transform.localScale;
        switch (modelMonster.name)
        {
            case "TK1":
                itemVacxin.OnSetData(2.0f * value, meshRenderer.sortingOrder);
                break;
            case "TK2":
                itemVacxin.OnSetData(5.0f * value, meshRenderer.sortingOrder);
                break;
            case "TK3":
                itemVacxin.OnSetData(5.0f * value, meshRenderer.sortingOrder);
                break;
            case "TK4":
                itemVacxin.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "ND1":
                itemVacxin.OnSetData(3f * value, meshRenderer.sortingOrder);
                break;
            case "ND2":
                itemVacxin.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "ND3":
                itemVacxin.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "ND4":
                itemVacxin.OnSetData(8f * value, meshRenderer.sortingOrder);
                break;
            case "NK1":
                itemVacxin.OnSetData(3f * value, meshRenderer.sortingOrder);
                break;
            case "NK2":
                itemVacxin.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "NK3":
                itemVacxin.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "NK4":
                itemVacxin.OnSetData(8f * value, meshRenderer.sortingOrder);
                break;
            case "NB1":
                itemVacxin.OnSetData(3f * value, meshRenderer.sortingOrder);
                break;
            case "NB2":
                itemVacxin.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "NB3":
                itemVacxin.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "NB4":
                itemVacxin.OnSetData(8f * value, meshRenderer.sortingOrder);
                break;
            default:
                itemVacxin.OnSetData(8f * value, meshRenderer.sortingOrder);
                break;
        }
    }

    /// <summary>
    /// Spawns gold at the boss position, kept at least 2 units inside the background's horizontal
    /// edges. The amount comes from the same per-name table as the vaccine drop, times value. For
    /// example, ND4 with a combo gives 12.
    /// </summary>
    private void onGetGold(float value = 1.0f)
    {
        SoundManager.Instance.OnPlaySFX("drop_coin");

        UIGoldItemHandle itemGold = EffectManager.Instance.OnGetGoldItemReward(transform.position);
        itemGold.transform.position = new Vector3(transform.position.x,
            transform.position.y, transform.position.z);
        if (transform.position.x > CameraHandle.Instance.maxBGPositionX - 2f)
        {
            itemGold.transform.position =
                new Vector3(CameraHandle.Instance.maxBGPositionX - 2f,
                    itemGold.transform.position.y, itemGold.transform.position.z);
        }
        else if (itemGold.transform.position.x < CameraHandle.Instance.minBGPositionX + 2f)
        {
            itemGold.transform.position =
                new Vector3(CameraHandle.Instance.minBGPositionX + 2f,
                    itemGold.transform.position.y, itemGold.transform.position.z);
        }

        itemGold.transform.localScale = transform.localScale;
        switch (modelMonster.name)
        {
            case "TK1":
                itemGold.OnSetData(2.0f * value, meshRenderer.sortingOrder);
                break;
            case "TK2":
                itemGold.OnSetData(5.0f * value, meshRenderer.sortingOrder);
                break;
            case "TK3":
                itemGold.OnSetData(5.0f * value, meshRenderer.sortingOrder);
                break;
            case "TK4":
                itemGold.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "ND1":
                itemGold.OnSetData(3f * value, meshRenderer.sortingOrder);
                break;
            case "ND2":
                itemGold.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "ND3":
                itemGold.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "ND4":
                itemGold.OnSetData(8f * value, meshRenderer.sortingOrder);
                break;
            case "NK1":
                itemGold.OnSetData(3f * value, meshRenderer.sortingOrder);
                break;
            case "NK2":
                itemGold.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "NK3":
                itemGold.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "NK4":
                itemGold.OnSetData(8f * value, meshRenderer.sortingOrder);
                break;
            case "NB1":
                itemGold.OnSetData(3f * value, meshRenderer.sortingOrder);
                break;
            case "NB2":
                itemGold.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "NB3":
                itemGold.OnSetData(6.0f * value, meshRenderer.sortingOrder);
                break;
            case "NB4":
                itemGold.OnSetData(8f * value, meshRenderer.sortingOrder);
                break;
            default:
                itemGold.OnSetData(8f * value, meshRenderer.sortingOrder);
                break;
        }
    }

    /// <summary>
    /// Recolours and resizes the bar after each HP change. An idMonster of "-1" or a match with
    /// this boss's name keeps it red; any other designated monster makes it yellow.
    /// </summary>
    private void onShowHP()
    {
        Color colorHP = GameSupport.GameSupportUI.OnGetColorByHexCode(hexColorHPZombieRed);
        string id = GameManager.Instance.modelLevel.idMonster;
        if (id != "-1")
        {
            if (modelMonster.name != id)
            {
                colorHP = GameSupport.GameSupportUI.OnGetColorByHexCode(hexColorHPZombieYellow);
            }
        }

        spriteRendererProgress.color = colorHP;
        // While the hat has HP left, the bar shows full width no matter how much body HP remains.
        if (modelMonster.hat != GameSupport.MONSTER_HAT.NONE && modelMonster.hpHat > 0)
        {
            spriteRendererBG.gameObject.SetActive(true);
            spriteRendererProgress.gameObject.SetActive(true);
            spriteRendererProgress.transform.localScale = Vector3.one;
        }
        else
        {
            if (modelMonster.hp.get() > 0)
            {
                spriteRendererBG.gameObject.SetActive(true);
                spriteRendererProgress.gameObject.SetActive(true);
                // Width is HP divided by maxHP. For example, 250 of 1000 gives 0.25. At zero HP or
                // below, the background is hidden instead.
                float value = (modelMonster.hp.get() / maxHP);
                spriteRendererProgress.transform.localScale =
                    new Vector3(value, 1, 1);
            }
            else
            {
                spriteRendererBG.gameObject.SetActive(false);
            }
        }
    }
}
