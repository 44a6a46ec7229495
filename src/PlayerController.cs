/*
 * Runs the player character during play. It is a single-instance MonoBehaviour that holds the
 * player model, health, mana, timed buffs and weapon, and hands animation, effect and UI work to
 * sibling components it looks up in Awake. Update works only while the game state is PLAYING.
 * There it ticks saliva damage, item buffs, the campaign health drain, mana regeneration,
 * attack-combo timeouts, hook rescaling and the spider root. Health is kept in two pools, the
 * model's hp for the normal skin and a separate iron pool for the IRON skin, and most methods
 * branch on playerSkin to pick the matching pool and animator. OnStartGame must run before Update
 * touches modelPlayer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSupport;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
public class PlayerController : MonoBehaviour
{
    #region delegate
    /// <summary>
    /// Parameterless callback type shared by the game-over and game-win events.
    /// </summary>
    public delegate void GameEvent();
    
    public event GameEvent playerGameOver;
    public event GameEvent playerGameWin;
    #endregion
    #region properties
    /// <summary>
    /// Set only by the first Awake that finds it empty, so a second PlayerController in the scene
    /// leaves the first as Instance.
    /// </summary>
    public static PlayerController Instance { get; private set; }
    /// <summary>
    /// Combo step for left-facing attacks. Writing it through this setter also stamps the current
    /// time, which Update uses to time the step out; this holds even when the value written is 0.
    /// </summary>
    [HideInInspector]
    public int countAttackLeft
    {
        get => _countAttackLeft;
        set
        {
            _countAttackLeft = value;
            _timeCountAttackLeft = Time.time;
        }
    }
    /// <summary>
    /// Combo step for right-facing attacks. It mirrors countAttackLeft and uses its own timestamp.
    /// </summary>
    [HideInInspector]
    public int countAttackRight
    {
        get => _countAttackRight;
        set
        {
            _countAttackRight = value;
            _timeCountAttackRight = Time.time;
        }
    }
    /// <summary>
    /// Mana as a fraction of the pool. A full pool gives 1; a pool of 0 makes the float division
    /// give infinity or NaN rather than throw.
    /// </summary>
    public float percentMana { get => currentMana / manaPool; }
    /// <summary>
    /// Facing comes from whichever animator matches the current skin, because only that one is kept
    /// up to date while it is shown.
    /// </summary>
    public bool isBodyLeft
    {
        get
        {
            if (playerSkin == PLAYER_SKIN.NONE)
                return playerAnimation.isLeft;
            else
                return playerIronAnimation.isLeft;
        }
    }
    /// <summary>
    /// True while either side's attack flag is set. The flags are public and are cleared here only
    /// on restart, skin change, weapon change and win.
    /// </summary>
    public bool isAttacking { get => isAttackLeft || isAttackRight; }
    public bool isMinOrMax
    {
        get => playerMove.isMinOrMax;
    }
    /// <summary>
    /// Read live from the model, so a change to modelPlayer.manaPool moves the cap that Update
    /// clamps mana to.
    /// </summary>
    public float manaPool { get => modelPlayer.manaPool.get(); }
    #endregion
    #region public variables
    /// <summary>
    /// Created fresh in OnStartGame. Everything that reads hp, speed, strong or the delta values
    /// depends on that call having run first.
    /// </summary>
    public ModelPlayer modelPlayer;
    public PLAYER_LEG_STATE playerLegState;
    public PLAYER_BODY_STATE playerBodyState;
    /// <summary>
    /// NONE selects the normal animator and the model's hp; IRON selects the iron animator and
    /// currentPlayerHPIron.
    /// </summary>
    public PLAYER_SKIN playerSkin;
    public PLAYER_ARMS playerArms;
    /// <summary>
    /// Child object toggled on and off by OnEnableCollider and OnDisableCollider, and forced on
    /// again by OnRestartGame.
    /// </summary>
    public GameObject Collider;
    #endregion
    #region private variables
    private PlayerSword playerSword;
    private PlayerFireGun playerFireGun;
    private PlayerThunderGun playerThunderGun;
    private PlayerBulletEmpty playerBulletEmpty;
    private PlayerUseItemAnimation playerUseItemAnimation;
    private PlayerItemAnimation playerItemAnimation;
    private PlayerAnimation playerAnimation;
    private PlayerIronAnimation playerIronAnimation;
    private MovePlayer playerMove;
    [HideInInspector]
    public bool isAttackRight;
    [HideInInspector]
    public bool isAttackLeft;
    private int _countAttackLeft;
    /// <summary>
    /// Time.time at the last write to countAttackLeft. Update compares it against the combo
    /// timeouts.
    /// </summary>
    private float _timeCountAttackLeft;
    private int _countAttackRight;
    private float _timeCountAttackRight;
    [HideInInspector]
    public float deltaSpeedArm;
    [HideInInspector]
    public bool isSaliva;
    /// <summary>
    /// Seconds of saliva effect left. Update resets it to 5 on every frame saliva is inactive, so
    /// each new saliva starts with a full 5 seconds.
    /// </summary>
    private float countTimeSaliva = 5;
    public float maxPlayerHP;
    /// <summary>
    /// Seconds since the last saliva damage tick. Update sets it to 1 while inactive, so the first
    /// active frame passes 1 and deals damage at once.
    /// </summary>
    private float countTimeSalivaHP;
    /// <summary>
    /// Seconds of power-drink buff left. Each use adds its duration, so repeated uses stack.
    /// </summary>
    private float countPowerDrink;
    private float countShoesSpeed;
    private bool isShoesSpeed;
    private bool isPowerDrink;
    /// <summary>
    /// Seconds since the last campaign health-drain tick; a tick fires once it passes 1.
    /// </summary>
    private float countTimeHP;
    /// <summary>
    /// Maximum of the iron pool, set to twice maxPlayerHP when the IRON item is used.
    /// </summary>
    private float maxPlayerHPIron;
    private float currentPlayerHPIron;
    #endregion
    /// <summary>
    /// Mana available now. Update refills it toward manaPool.
    /// </summary>
    public float currentMana;
    #region spiderRoot
    /// <summary>
    /// Visual shown on the player while rooted by a spider. Update turns it on while the root
    /// lasts.
    /// </summary>
    public GameObject spiderRoot;
    private bool isSpiderRoot;
    /// <summary>
    /// Seconds of spider root left. OnHitBySpider sets it to 5, and a repeat hit starts the 5
    /// seconds again instead of adding to them.
    /// </summary>
    private float timeSpiderRoot;
    #endregion
    #region HookHand
    /// <summary>
    /// True from OnGetButcherHook until OnReleaseHook. While it is set, Update calls
    /// playerMove.onReScale every frame.
    /// </summary>
    private bool isGetHook;
    /// <summary>
    /// The transform the player is parented to while hooked. OnReleaseHook reads hook.parent to
    /// find the release spot.
    /// </summary>
    private Transform hook;
    #endregion
    /// <summary>
    /// Caches sibling and child components once. The five child objects must exist under these
    /// exact names, or Find returns null and the GetComponent call throws.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        playerAnimation = GetComponent<PlayerAnimation>();
        playerIronAnimation = GetComponent<PlayerIronAnimation>();
        playerMove = GetComponent<MovePlayer>();
        playerItemAnimation = GetComponent<PlayerItemAnimation>();
        playerSword = transform.Find("PlayerSword").GetComponent<PlayerSword>();
        playerFireGun = transform.Find("PlayerFireGun").GetComponent<PlayerFireGun>();
        playerThunderGun = transform.Find("PlayerThunderGun").GetComponent<PlayerThunderGun>();
        playerUseItemAnimation = transform.Find("PlayerUseItemAnimation").GetComponent<PlayerUseItemAnimation>();
        playerBulletEmpty = transform.Find("PlayerBulletEmpty").GetComponent<PlayerBulletEmpty>();
    }
    /// <summary>
    /// Start runs as a coroutine so the in-game music begins only after the first frame has
    /// finished.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        SoundManager.Instance.OnPlayBGM("bgm_ingame");
    }
    /// <summary>
    /// Per-frame tick for every timer and over-time effect. The early return freezes all of them
    /// while the state is anything other than PLAYING, such as during a pause.
    /// </summary>
    private void Update()
    {
        if (GameManager.Instance.gameState != GAME_STATE.PLAYING)
        {
            return;
        }
        //saliva
        if (isSaliva)
        {
            countTimeSaliva -= Time.deltaTime;
            countTimeSalivaHP += Time.deltaTime;
            if (countTimeSalivaHP > 1)
            {
                // In the normal skin, saliva damage can end the game. In the iron skin, it can
                // only strip the iron skin when that pool runs out.
                if (playerSkin == PLAYER_SKIN.NONE)
                {
                    modelPlayer.hp.add(-10);
                    GamePlayUIHandle.Instance.OnUpdatePlayerHP(modelPlayer.hp.get() / maxPlayerHP, modelPlayer.hp.get(), maxPlayerHP);
                    if (modelPlayer.hp.get() <= 0)
                    {
                        OnSetStateGameOver();
                    }
                }
                else
                {
                    currentPlayerHPIron -= 10;
                    GamePlayUIHandle.Instance.OnUpdatePlayerHP(currentPlayerHPIron / maxPlayerHPIron, currentPlayerHPIron, maxPlayerHPIron);
                    if (currentPlayerHPIron <= 0)
                    {
                        OnChangePlayerSkin(PLAYER_SKIN.NONE);
                    }
                }
                countTimeSalivaHP = 0;
            }
            // When the timer runs out, saliva stops and the saliva speed change is cleared.
            if (countTimeSaliva < 0)
            {
                isSaliva = false;
                modelPlayer.deltaSpeedSaliva.set(0);
            }
        }
        else
        {
            // While saliva is inactive, the timers are reset every frame so the next OnSaliva
            // starts clean and ticks damage at once.
            countTimeSaliva = 5;
            countTimeSalivaHP = 1;
            modelPlayer.deltaSpeedSaliva.set(0);
        }

        // The power drink counts down and shows whole seconds left, with the cast dropping the
        // fraction, so 59.7 shows as 59. The strength deltas are cleared on the first frame after
        // it ends, in the else branch.
        if (isPowerDrink)
        {
            countPowerDrink -= Time.deltaTime;
            // The countdown can go slightly negative before the check below, so the last frame can
            // show 0.
            GamePlayUIHandle.Instance.OnShowItemStrong((int)countPowerDrink);
            if (countPowerDrink < 0)
            {
                isPowerDrink = false;
                playerItemAnimation.OnCancelAnimationStrong();
                GamePlayUIHandle.Instance.OnHideItemStrong();
            }
        }
        else
        {
            modelPlayer.deltaStrong.set(0);
            modelPlayer.deltaStrongRecovery.set(0);
            countPowerDrink = 0;
        }

        // Shoe speed works the same way as the power drink: countdown, whole-second display, and
        // the speed delta cleared once the buff ends.
        if (isShoesSpeed)
        {
            countShoesSpeed -= Time.deltaTime;
            GamePlayUIHandle.Instance.OnShowItemSpeed((int)countShoesSpeed);
            if (countShoesSpeed < 0)
            {
                isShoesSpeed = false;
                playerItemAnimation.OnCancelAnimationSpeed();
                GamePlayUIHandle.Instance.OnHideItemSpeed();
            }
        }
        else
        {
            countShoesSpeed = 0;
            modelPlayer.deltaSpeedItem.set(0);
        }
        // Campaign levels drain 2% of the active pool's maximum each second. With maxPlayerHP 500
        // that is 10 hp a tick, so a full normal pool empties in about 50 seconds if nothing else
        // changes.
        if (GameManager.Instance.modelLevel.type == LEVEL_TYPE.CAMPAIGN)
        {
            countTimeHP += Time.deltaTime;

            if (playerSkin == PLAYER_SKIN.NONE)
            {
                if (countTimeHP > 1)
                {
                    modelPlayer.hp.add(-maxPlayerHP * 0.02f);
                    GamePlayUIHandle.Instance.OnUpdatePlayerHP(modelPlayer.hp.get() / maxPlayerHP, modelPlayer.hp.get(), maxPlayerHP);
                    if (modelPlayer.hp.get() <= 0)
                    {
                        OnSetStateGameOver();
                    }
                    countTimeHP = 0;
                }
            }
            else
            {
                // When the iron pool runs dry from the drain, the skin returns to NONE and the UI
                // switches back to the normal pool's values.
                if (countTimeHP > 1)
                {
                    currentPlayerHPIron -= (maxPlayerHPIron * 0.02f);
                    if (currentPlayerHPIron <= 0)
                    {
                        OnChangePlayerSkin(PLAYER_SKIN.NONE);
                        GamePlayUIHandle.Instance.OnUpdatePlayerHP(modelPlayer.hp.get() / maxPlayerHP, modelPlayer.hp.get(), maxPlayerHP);
                    }
                    else
                    {
                        GamePlayUIHandle.Instance.OnUpdatePlayerHP(currentPlayerHPIron / maxPlayerHPIron, currentPlayerHPIron, maxPlayerHPIron);
                    }
                    countTimeHP = 0;
                }
            }
        }

        // Mana refills at gainManaPerSec per second and is clamped to the pool. For example, at 2
        // per second with a pool of 100, 99.5 mana plus a 0.5 s frame gives 100.5, which is
        // clamped to 100.
        if (currentMana < manaPool)
        {
            currentMana += modelPlayer.gainManaPerSec.get() * Time.deltaTime;
            if (currentMana > manaPool)
            {
                currentMana = manaPool;
            }
        }
        // Each combo step times out: step 1 after 0.43 s and step 2 after 0.24 s. Other values are
        // never timed out here. Resetting through the property also refreshes the timestamp.
        if (countAttackLeft != 0)
        {
            if (countAttackLeft == 1)
            {
                if (Time.time - _timeCountAttackLeft > 0.43)
                {
                    countAttackLeft = 0;
                }
            }
            else if (countAttackLeft == 2)
            {
                if (Time.time - _timeCountAttackLeft > 0.24)
                {
                    countAttackLeft = 0;
                }
            }
        }
        if (countAttackRight != 0)
        {
            if (countAttackRight == 1)
            {
                if (Time.time - _timeCountAttackRight > 0.43)
                {
                    countAttackRight = 0;
                }
            }
            else if (countAttackRight == 2)
            {
                if (Time.time - _timeCountAttackRight > 0.24)
                {
                    countAttackRight = 0;
                }
            }
        }
        if (isGetHook)
        {
            playerMove.onReScale();
        }
        // The spider root shows its visual while it lasts and counts down. When it reaches zero it
        // hides the visual and unlocks movement, after clamping the timer to 0.
        if (isSpiderRoot)
        {
            if (!spiderRoot.activeSelf)
                spiderRoot.SetActive(true);

            timeSpiderRoot -= Time.deltaTime;
            if (timeSpiderRoot <= 0)
            {
                timeSpiderRoot = 0;
                isSpiderRoot = false;
                spiderRoot.SetActive(false);
                playerMove.OnUnLockMove();
            }
        }
    }

    /// <summary>
    /// Takes a quarter of the active pool's maximum as a hit. It goes through OnHit, so the same
    /// guards apply: not playing, changing skin, or boss immortal. From full health four calls
    /// empty the pool if nothing else changes.
    /// </summary>
    public void OnDestroyEnergy()
    {
        float hp;
        if (playerSkin == PLAYER_SKIN.NONE)
        {
            hp = maxPlayerHP * 0.25f;
        }
        else
        {
            hp = maxPlayerHPIron * 0.25f;
        }
        OnHit(hp);
    }
    /// <summary>
    /// blood is a percentage of the active pool's maximum, capped at that maximum. For example,
    /// maxPlayerHP 400 with blood 25 heals 100. The use-item animation is drawn on the active
    /// animator's body layer.
    /// </summary>
    public void OnGetBloodItem(float blood)
    {
        if (playerSkin == PLAYER_SKIN.NONE)
        {
            modelPlayer.hp.add(maxPlayerHP * blood / 100);
            if (modelPlayer.hp.get() > maxPlayerHP)
            {
                modelPlayer.hp.set(maxPlayerHP);
            }
            GamePlayUIHandle.Instance.OnUpdatePlayerHP(modelPlayer.hp.get() / maxPlayerHP, modelPlayer.hp.get(), maxPlayerHP);
            playerUseItemAnimation.OnSetLayer(playerAnimation.OnGetSortingLayerBody());
            playerUseItemAnimation.OnPlayUseHP();
        }
        else
        {
            currentPlayerHPIron += maxPlayerHPIron * blood / 100;
            if (currentPlayerHPIron > maxPlayerHPIron)
            {
                currentPlayerHPIron = maxPlayerHPIron;
            }
            GamePlayUIHandle.Instance.OnUpdatePlayerHP(currentPlayerHPIron / maxPlayerHPIron, currentPlayerHPIron, maxPlayerHPIron);
            playerUseItemAnimation.OnSetLayer(playerIronAnimation.OnGetSortingLayerBody());
            playerUseItemAnimation.OnPlayUseHP();
        }
    }
    /// <summary>
    /// Puts the player back at the start state for a new attempt. It moves the player to local (0,
    /// 10, 0), clears combat and buff state, resets both animators to the normal skin with a sword,
    /// and unlocks movement, attacks, skills and the collider.
    /// </summary>
    public void OnRestartGame()
    {
        transform.localPosition = new Vector3(0, 10, 0);

        isAttackLeft = false;
        isAttackRight = false;
        countAttackLeft = 0;
        countAttackRight = 0;
        deltaSpeedArm = 0;
        playerBulletEmpty.OnHideEffectAnimation();
        // Restart always faces right, in both leg and body.
        playerLegState = PLAYER_LEG_STATE.IDE_RIGHT;
        playerBodyState = PLAYER_BODY_STATE.IDE_RIGHT;
        playerArms = PLAYER_ARMS.SWORD;
        isSaliva = false;
        playerSword.gameObject.SetActive(false);
        playerFireGun.OnCancleAttack();
        playerThunderGun.OnCancelAttack();
        playerUseItemAnimation.gameObject.SetActive(false);
        countTimeSaliva = 5;
        countTimeSalivaHP = 0;
        countPowerDrink = 0;
        countShoesSpeed = 0;
        isPowerDrink = false;
        countTimeHP = 0;
        playerSkin = PLAYER_SKIN.NONE;
        playerAnimation.OnRestart();
        playerIronAnimation.OnRestart();
        // Only the iron maximum is cleared here. The iron pool is filled again from maxPlayerHP
        // when the IRON item is next used.
        maxPlayerHPIron = 0;
        SoundManager.Instance.OnPlayBGM("bgm_ingame");
        EffectManager.Instance.OnRestartGame();
        ResetAnimationStrong();
        ResetAnimationSpeed();
        spiderRoot.SetActive(false);
        isSpiderRoot = false;
        playerMove.OnUnLockMove();
        GamePlayUIHandle.Instance.OnUnLockAttack();
        GamePlayUIHandle.Instance.OnUnLockSkill();
        Collider.SetActive(true);
    }



    public void OnEnableCollider()
    {
        Collider.SetActive(true);
    }
    public void OnDisableCollider()
    {
        Collider.SetActive(false);
    }
    /// <summary>
    /// Stops the power-drink visuals and hides its UI countdown. It does not touch the timer or the
    /// flag.
    /// </summary>
    void ResetAnimationStrong()
    {
        playerItemAnimation.OnCancelAnimationStrong();
        GamePlayUIHandle.Instance.OnHideItemStrong();
    }
    /// <summary>
    /// Stops the shoe-speed visuals and hides its UI countdown. It does not touch the timer or the
    /// flag.
    /// </summary>
    void ResetAnimationSpeed()
    {
        playerItemAnimation.OnCancelAnimationSpeed();
        GamePlayUIHandle.Instance.OnHideItemSpeed();
    }
    /// <summary>
    /// Called when normal-skin health reaches zero. It sets the game state to GAMEOVER, which also
    /// stops Update and OnHit. It then plays the death animations, stops both beam weapons, locks
    /// the controls and clears bullets and buff visuals.
    /// </summary>
    public void OnSetStateGameOver()
    {
        isSaliva = false;
        playerLegState = PLAYER_LEG_STATE.DEAD;
        playerBodyState = PLAYER_BODY_STATE.DEAD;
        GameManager.Instance.OnSetGameState(GAME_STATE.GAMEOVER);
        OnCancelBurningMonster();
        OnCancelDisChargingMonster();
        // The body and leg DEAD animations go to whichever animator matches the current skin.
        OnSetAnimationBody(PLAYER_BODY_STATE.DEAD);
        OnSetAnimationLeg(PLAYER_LEG_STATE.DEAD);
        GamePlayUIHandle.Instance.OnLockControl();
        GamePlayUIHandle.Instance.OnLockJoyStick();
        BulletManager.Instance.OnGameOver();
        GameAnalys.Instance.OnGameOver();
        playerItemAnimation.OnCancelAnimationSpeed();
        playerItemAnimation.OnCancelAnimationStrong();
        playerBulletEmpty.OnHideEffectAnimation();
    }
    public void OnShowBulletEmpty()
    {
        playerBulletEmpty.OnShowEffectEmptyBullet();
    }
    public void OnHideBulletEmpty()
    {
        playerBulletEmpty.OnHideEffectAnimation();
    }

    /// <summary>
    /// The body sorting layer of the active animator. Effects and item animations use it so they
    /// draw in line with the visible body.
    /// </summary>
    public int OnGetSortingLayerBody()
    {
        if (playerSkin == PLAYER_SKIN.NONE)
        {
            return playerAnimation.OnGetSortingLayerBody();
        }
        else
        {
            return playerIronAnimation.OnGetSortingLayerBody();
        }
    }
    #region Event
    /// <summary>
    /// Raises playerGameOver. The null check skips the call when nothing is subscribed.
    /// </summary>
    public void OnGameOver()
    {
        if (playerGameOver != null)
            playerGameOver();
    }
    /// <summary>
    /// Raises playerGameWin. The null check skips the call when nothing is subscribed.
    /// </summary>
    public void OnGameWin()
    {
        if (playerGameWin != null)
            playerGameWin();
    }
    /// <summary>
    /// Ends the level as a win. It sets the WIN state, clears attack flags, reports the normal-skin
    /// hp against its maximum to analytics, plays the win animation on the active animator, and
    /// stops weapons, buff visuals and bullets.
    /// </summary>
    public void OnSetStateGameWin()
    {
        Debug.Log("OnSetStateGameWin()");
        GamePlayUIHandle.Instance.OnLockControl();
        GameManager.Instance.OnSetGameState(GAME_STATE.WIN);
        isAttackLeft = false;
        isAttackRight = false;
        GameAnalys.Instance.OnGameWin(modelPlayer.hp.get(), maxPlayerHP);
        if (playerSkin == PLAYER_SKIN.NONE)
            playerAnimation.OnGameWin();
        else
            playerIronAnimation.OnGameWin();
        playerBulletEmpty.OnHideEffectAnimation();
        playerItemAnimation.OnCancelAnimationSpeed();
        playerItemAnimation.OnCancelAnimationStrong();
        OnCancelBurningMonster();
        OnCancelDisChargingMonster();
        BulletManager.Instance.OnGameOver();
        GamePlayUIHandle.Instance.OnHideProgressMission();
    }
    #endregion
    /// <summary>
    /// Turns an attack pose into the idle pose facing the same side. Any other pose is left as it
    /// is.
    /// </summary>
    public void OnPauseGame()
    {
        switch (playerBodyState)
        {
            case PLAYER_BODY_STATE.ATTACK_LEFT:
                OnSetAnimationLeg(PLAYER_LEG_STATE.IDE_LEFT);
                OnSetAnimationBody(PLAYER_BODY_STATE.IDE_LEFT);
                break;
            case PLAYER_BODY_STATE.ATTACK_RIGHT:
                OnSetAnimationLeg(PLAYER_LEG_STATE.IDE_RIGHT);
                OnSetAnimationBody(PLAYER_BODY_STATE.IDE_RIGHT);
                break;
        }
    }
    #region item-spell
    public void OnUseSpell(ModelSpell spell)
    {
        switch (spell.type)
        {
            case SPELL_TYPE.SUPER_STRENGH:
                break;
            case SPELL_TYPE.FLASH:
                break;
            case SPELL_TYPE.ROCKET_DROP:
                break;
        }
    }
    /// <summary>
    /// Applies an item's effect. The duration is in seconds and defaults to 60; it is used only by
    /// the speed and power items, and it adds to any time already left.
    /// </summary>
    public void OnUseItem(ITEM_TYPE type, int duration = 60)
    {
        switch (type)
        {
            // The cartridge box refreshes the bullet count UI and hides the empty-ammo marker. It
            // does not change any counter held here.
            case ITEM_TYPE.CARTRIDGE_BOX:
                GamePlayUIHandle.Instance.OnUpdateNumberBullet();
                if (playerSkin == PLAYER_SKIN.NONE)
                    playerUseItemAnimation.OnSetLayer(playerAnimation.OnGetSortingLayerBody());
                else
                    playerUseItemAnimation.OnSetLayer(playerIronAnimation.OnGetSortingLayerBody());
                playerUseItemAnimation.OnPlayUseBullet();
                SoundManager.Instance.OnPlaySFX("use_bullet");
                OnHideBulletEmpty();
                break;
            case ITEM_TYPE.SHOE_SPEED:
                isShoesSpeed = true;
                countShoesSpeed += duration;
                // Shoes add half of base speed. For example, a speed of 6 gives a delta of 3.
                modelPlayer.deltaSpeedItem.set(modelPlayer.speed.get() * 0.5f);
                if (playerSkin == PLAYER_SKIN.NONE)
                    playerUseItemAnimation.OnSetLayer(playerAnimation.OnGetSortingLayerBody());
                else
                    playerUseItemAnimation.OnSetLayer(playerIronAnimation.OnGetSortingLayerBody());
                playerUseItemAnimation.OnPlayUseSpeed();
                if (playerSkin == PLAYER_SKIN.NONE)
                    playerItemAnimation.OnPlayAnimationSpeed(playerAnimation.OnGetSortingLayerLeg());
                else
                    playerItemAnimation.OnPlayAnimationSpeed(playerIronAnimation.OnGetSortingLayerLeg());
                SoundManager.Instance.OnPlaySFX("use_speed");
                break;
            case ITEM_TYPE.POWER_DRINK:
                isPowerDrink = true;
                countPowerDrink += duration;
                // The power drink sets the strength delta to ten times base strength and the
                // recovery delta to 20. Update clears both once the timer ends.
                modelPlayer.deltaStrong.set(modelPlayer.strong.get() * 10);
                modelPlayer.deltaStrongRecovery.set(20);
                if (playerSkin == PLAYER_SKIN.NONE)
                    playerUseItemAnimation.OnSetLayer(playerAnimation.OnGetSortingLayerBody());
                else
                    playerUseItemAnimation.OnSetLayer(playerIronAnimation.OnGetSortingLayerBody());
                playerUseItemAnimation.OnPlayUseStrong();
                if (playerSkin == PLAYER_SKIN.NONE)
                    playerItemAnimation.OnPlayAnimationStrong(playerAnimation.OnGetSortingLayerLeg());
                else
                    playerItemAnimation.OnPlayAnimationStrong(playerIronAnimation.OnGetSortingLayerLeg());
                SoundManager.Instance.OnPlaySFX("use_strong");
                break;
            // The blood box refills the active pool completely, so the UI ratio is passed as 1.
            case ITEM_TYPE.BLOOD_BOX:
                if (Instance.playerSkin == PLAYER_SKIN.NONE)
                {
                    modelPlayer.hp.set(maxPlayerHP);
                    GamePlayUIHandle.Instance.OnUpdatePlayerHP(1, maxPlayerHP, maxPlayerHP);
                    playerUseItemAnimation.OnSetLayer(playerAnimation.OnGetSortingLayerBody());
                }
                else
                {
                    currentPlayerHPIron = maxPlayerHPIron;
                    GamePlayUIHandle.Instance.OnUpdatePlayerHP(1, maxPlayerHPIron, maxPlayerHPIron);
                    playerUseItemAnimation.OnSetLayer(playerIronAnimation.OnGetSortingLayerBody());
                }
                playerUseItemAnimation.OnPlayUseHP();
                SoundManager.Instance.OnPlaySFX("use_heal");
                break;
            // The skin switch runs first. The iron pool is then sized to twice the normal maximum
            // and filled, so maxPlayerHP 500 gives 1000 iron hp.
            case ITEM_TYPE.IRON:
                OnChangePlayerSkin(PLAYER_SKIN.IRON);
                maxPlayerHPIron = maxPlayerHP * 2;
                currentPlayerHPIron = maxPlayerHPIron;
                GamePlayUIHandle.Instance.OnUpdatePlayerHP(1, maxPlayerHPIron, maxPlayerHPIron);
                SoundManager.Instance.OnPlaySFX("use_ironman");
                break;
        }
    }
    #endregion
    #region Change skin
    /// <summary>
    /// Shows the normal animator using the iron animator's layers and facing, so the switch back
    /// does not jump. It also resets the weapon-slot UI.
    /// </summary>
    public void OnShowPlayerAnimation()
    {
        playerAnimation.OnShow(playerIronAnimation.OnGetSortingLayerBody(), playerIronAnimation.OnGetSortingLayerLeg(), playerIronAnimation.isLeft);
        GamePlayUIHandle.Instance.OnResetUISlotWeapon();
    }

    /// <summary>
    /// Switches skin and drops any combo in progress. The CHANGE_SKIN body state makes OnHit ignore
    /// damage until another body state is set.
    /// </summary>
    public void OnChangePlayerSkin(PLAYER_SKIN typeSkin)
    {
        playerSkin = typeSkin;
        playerBodyState = PLAYER_BODY_STATE.CHANGE_SKIN;
        playerLegState = PLAYER_LEG_STATE.CHANGE_SKIN;
        isAttackLeft = false;
        isAttackRight = false;
        countAttackLeft = 0;
        countAttackRight = 0;
        OnHideBulletEmpty();
        switch (typeSkin)
        {
            case PLAYER_SKIN.NONE:
                playerArms = PLAYER_ARMS.SWORD;
                playerIronAnimation.OnHide();
                deltaSpeedArm = 0;
                break;
            // The iron skin forces the gatling gun and a 50% speed penalty. The iron animator
            // takes over the normal animator's layers and facing.
            case PLAYER_SKIN.IRON:
                deltaSpeedArm = modelPlayer.speed.get() * -0.5f;
                playerArms = PLAYER_ARMS.GATLING_GUN;
                playerIronAnimation.OnShow(playerAnimation.OnGetSortingLayerBody(), playerAnimation.OnGetSortingLayerLeg(), playerAnimation.isLeft);
                playerAnimation.OnHide();
                break;
        }
    }
    #endregion
    #region bullet cartouche
    /// <summary>
    /// Spawns a spent-shell effect 0.5 units below the player. In the iron skin it spawns 0.5 above
    /// or 0.5 below with even odds, since Random.Range(0, 2) with ints returns 0 or 1.
    /// </summary>
    public void OnCreateBuletCartouche(bool isRight)
    {
        BulletCartoucheEffect bullet = EffectManager.Instance.OnGetBulletCartouche(new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z));
        if (playerSkin == PLAYER_SKIN.NONE)
        {
            bullet.OnSetData(new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z), playerAnimation.OnGetSortingLayerBody());
        }
        else
        {
            if (Random.Range(0, 2) == 0)
            {
                bullet.OnSetData(new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z), playerIronAnimation.OnGetSortingLayerBody());
            }
            else
            {
                bullet.OnSetData(new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), playerIronAnimation.OnGetSortingLayerBody());
            }
        }
        bullet.OnPlay(isRight);
    }
    #endregion
    #region game
    /// <summary>
    /// Resumes whichever animator matches the current skin.
    /// </summary>
    public void OnResum()
    {
        if (playerSkin == PLAYER_SKIN.NONE)
        {
            playerAnimation.OnResum();
        }
        else
        {
            playerIronAnimation.OnResum();
        }
    }

    /// <summary>
    /// Builds a new model from the GameManager's player stats. The starting hp becomes maxPlayerHP,
    /// so the first UI ratio is 1, and mana starts full.
    /// </summary>
    public void OnStartGame()
    {
        modelPlayer = new ModelPlayer();
        modelPlayer.hp.set(GameManager.Instance.playerHP);
        modelPlayer.speed.set(GameManager.Instance.playerSpeed);
        modelPlayer.strong.set(GameManager.Instance.playerStrong);
        modelPlayer.manaPool.set(GameManager.Instance.playerManaPool);
        modelPlayer.gainManaPerSec.set(GameManager.Instance.playerGainManaPerSec);
        maxPlayerHP = modelPlayer.hp.get();
        currentMana = modelPlayer.manaPool.get();
        GamePlayUIHandle.Instance.OnUpdatePlayerHP(modelPlayer.hp.get() / maxPlayerHP, modelPlayer.hp.get(), maxPlayerHP);
        GamePlayUIHandle.Instance.OnShowReady();
    }

    #endregion
    #region saliva
    /// <summary>
    /// The saliva UI shows on every call, but the slow (20% of base speed) and the timer start only
    /// when saliva is not already active. A repeat call does not extend the 5 seconds.
    /// </summary>
    public void OnSaliva()
    {
        GamePlayUIHandle.Instance.OnShowSalivaUI();
        if (!isSaliva)
        {
            isSaliva = true;
            modelPlayer.deltaSpeedSaliva.set(modelPlayer.speed.get() * -0.2f);
        }
    }
    #endregion
    #region hit
    /// <summary>
    /// Damage goes to the active pool. It is ignored when the state is not PLAYING, during a skin
    /// change, or while the boss is immortal.
    /// </summary>
    public void OnHit(float hp)
    {
        if (GameManager.Instance.gameState != GAME_STATE.PLAYING)
        {
            return;
        }
        if (playerBodyState == PLAYER_BODY_STATE.CHANGE_SKIN)
        {
            return;
        }
        if (ListMonsterHandle.Instance.onGetBossIsImortal())
        {
            return;
        }
        // In the normal skin, damage that leaves hp above 0 shows hit feedback facing the body's
        // side. Damage that reaches 0 clamps hp to 0 and ends the game.
        if (playerSkin == PLAYER_SKIN.NONE)
        {
            modelPlayer.hp.add(-hp);
            if (modelPlayer.hp.get() > 0)
            {
                GamePlayUIHandle.Instance.OnUpdatePlayerHP(modelPlayer.hp.get() / maxPlayerHP, modelPlayer.hp.get(), maxPlayerHP);
                GamePlayUIHandle.Instance.OnShowBloodUI();
                MonsterBloodEffect blood = EffectManager.Instance.OnGetEffectBlood();
                blood.OnSetData(transform.position, playerAnimation.OnGetSortingLayerBody());
                if (playerAnimation.isLeft)
                    blood.OnPlay(true);
                else
                    blood.OnPlay(false);
            }
            else
            {
                modelPlayer.hp.set(0);
                OnSetStateGameOver();
                GamePlayUIHandle.Instance.OnUpdatePlayerHP(0, 0, maxPlayerHP);
            }
        }
        else
        {
            // When the iron pool is emptied, the player falls back to the normal skin with normal
            // hp as it was. Damage beyond the iron pool is dropped.
            currentPlayerHPIron -= hp;
            if (currentPlayerHPIron > 0)
            {
                GamePlayUIHandle.Instance.OnUpdatePlayerHP(currentPlayerHPIron / maxPlayerHPIron, currentPlayerHPIron, maxPlayerHPIron);
                GamePlayUIHandle.Instance.OnShowBloodUI();
                MonsterBloodEffect blood = EffectManager.Instance.OnGetEffectBlood();
                blood.OnSetData(transform.position, playerIronAnimation.OnGetSortingLayerBody());
                if (playerIronAnimation.isLeft)
                    blood.OnPlay(true);
                else
                    blood.OnPlay(false);
            }
            else
            {
                currentPlayerHPIron = 0;
                OnChangePlayerSkin(PLAYER_SKIN.NONE);
                GamePlayUIHandle.Instance.OnUpdatePlayerHP(modelPlayer.hp.get() / maxPlayerHP, modelPlayer.hp.get(), maxPlayerHP);
            }
        }
        // The hit sound plays for every hit that gets past the guards, including the one that ends
        // the game.
        SoundManager.Instance.OnPlaySFX("hit");
    }
    #endregion

    #region Spider
    /// <summary>
    /// A spider hit locks movement and starts a 5-second root. Update shows the root visual and
    /// unlocks movement when the root ends.
    /// </summary>
    public void OnHitBySpider()
    {
        playerMove.OnLockMove();
        isSpiderRoot = true;
        timeSpiderRoot = 5;
    }
    #endregion
    #region attack with burning gun
    public void OnCancelBurningMonster()
    {
        playerFireGun.OnCancleAttack();
    }
    #endregion
    #region attack with discharging gun
    /// <summary>
    /// The thunder gun fires only from an attack pose: true for left and false for right. This is
    /// the reverse of the flag ShootingBullet gets.
    /// </summary>
    public void OnDisChargingMonster(Vector3 startPos)
    {
        if (playerBodyState == PLAYER_BODY_STATE.ATTACK_LEFT)
        {
            playerThunderGun.OnAttack(true, startPos);
        }
        else if (playerBodyState == PLAYER_BODY_STATE.ATTACK_RIGHT)
        {
            playerThunderGun.OnAttack(false, startPos);
        }
    }
    public void OnCancelDisChargingMonster()
    {
        playerThunderGun.OnCancelAttack();
    }
    #endregion
    /// <summary>
    /// A fresh bullet model is set on the fire gun before each attack, so it follows the current
    /// weapon's stats. Left and right map to true and false as with the thunder gun.
    /// </summary>
    public void OnBurningMonster(Vector3 startPos)
    {
        ModelBullet modelBullet = onCreateModelBullet();
        playerFireGun.OnSetData(modelBullet);
        if (playerBodyState == PLAYER_BODY_STATE.ATTACK_LEFT)
        {
            playerFireGun.OnAttack(true, startPos);
        }
        else if (playerBodyState == PLAYER_BODY_STATE.ATTACK_RIGHT)
        {
            playerFireGun.OnAttack(false, startPos);
        }
    }

    /// <summary>
    /// Sends the layers to the active animator. The empty-ammo effect is scaled from the body
    /// layer, and the item animation follows the leg layer.
    /// </summary>
    public void OnSetLayer(int bodyLayer, int legLayer)
    {
        if (playerSkin == PLAYER_SKIN.NONE)
        {
            playerAnimation.OnSetLayer(bodyLayer, legLayer);
        }
        else
        {
            playerIronAnimation.OnSetLayer(bodyLayer, legLayer);
        }
        playerBulletEmpty.OnRescale(bodyLayer);
        playerItemAnimation.OnSetLayer(legLayer);
    }
    /// <summary>
    /// Iron-skin shots use the default gatling bullet from DataManager instead of the GameManager
    /// model. Nothing fires unless the arms are the gatling gun.
    /// </summary>
    public void OnCreateBulletIron(Vector3 startPos)
    {
        if (playerArms == PLAYER_ARMS.GATLING_GUN)
        {
            ModelBullet modelBullet = DataManager.OnGetModelGunDefault(PLAYER_ARMS.GATLING_GUN).modelBullet;
            BulletHandle bullet = BulletManager.Instance.OnGetPlayerBulletHandle(startPos, modelBullet, BULLET_TYPE.GUN, PLAYER_ARMS.GATLING_GUN, 0);
            if (playerBodyState == PLAYER_BODY_STATE.ATTACK_LEFT)
            {
                bullet.ShootingBullet(false);
            }
            else if (playerBodyState == PLAYER_BODY_STATE.ATTACK_RIGHT)
            {
                bullet.ShootingBullet(true);
            }
        }
    }
    /// <summary>
    /// Spawns the projectile for the current weapon. The facing is taken from the body attack pose:
    /// left shoots with false and right with true. The bullet type differs only for the bow, AWM
    /// and bazooka.
    /// </summary>
    public void OnCreateBullet(Vector3 startPos)
    {
        switch (playerArms)
        {
            case PLAYER_ARMS.BOW:
                ModelBullet modelBullet = onCreateModelBullet();
                BulletHandle bullet = BulletManager.Instance.OnGetPlayerBulletHandle(startPos, modelBullet, BULLET_TYPE.BOW, playerArms, 0);
                if (playerBodyState == PLAYER_BODY_STATE.ATTACK_LEFT)
                {
                    bullet.ShootingBullet(false);
                }
                else if (playerBodyState == PLAYER_BODY_STATE.ATTACK_RIGHT)
                {
                    bullet.ShootingBullet(true);
                }
                break;
            case PLAYER_ARMS.PISTOL:
                ModelBullet modelBullet1 = onCreateModelBullet();
                BulletHandle bullet1 = BulletManager.Instance.OnGetPlayerBulletHandle(startPos, modelBullet1, BULLET_TYPE.GUN, playerArms, 0);
                if (playerBodyState == PLAYER_BODY_STATE.ATTACK_LEFT)
                {
                    bullet1.ShootingBullet(false);
                }
                else if (playerBodyState == PLAYER_BODY_STATE.ATTACK_RIGHT)
                {
                    bullet1.ShootingBullet(true);
                }
                break;
            case PLAYER_ARMS.DUAL_PISTOL:
                ModelBullet modelBullet2 = onCreateModelBullet();
                BulletHandle bullet2 = BulletManager.Instance.OnGetPlayerBulletHandle(startPos, modelBullet2, BULLET_TYPE.GUN, playerArms, 0);
                if (playerBodyState == PLAYER_BODY_STATE.ATTACK_LEFT)
                {
                    bullet2.ShootingBullet(false);
                }
                else if (playerBodyState == PLAYER_BODY_STATE.ATTACK_RIGHT)
                {
                    bullet2.ShootingBullet(true);
                }
                break;
            case PLAYER_ARMS.AK47:
                ModelBullet modelBullet3 = onCreateModelBullet();
                BulletHandle bullet3 = BulletManager.Instance.OnGetPlayerBulletHandle(startPos, modelBullet3, BULLET_TYPE.GUN, playerArms, 0);
                if (playerBodyState == PLAYER_BODY_STATE.ATTACK_LEFT)
                {
                    bullet3.ShootingBullet(false);
                }
                else if (playerBodyState == PLAYER_BODY_STATE.ATTACK_RIGHT)
                {
                    bullet3.ShootingBullet(true);
                }
                break;
            case PLAYER_ARMS.SHOTGUN:
                // The shotgun fires three bullets, each with its own bullet model, and passes -5,
                // 0 and 5 as the last argument to spread them.
                float[] directs = new float[3] { -5f, 0, 5f };
                for (int i = 0; i < directs.Length; i++)
                {
                    BulletHandle bullet4 = BulletManager.Instance.OnGetPlayerBulletHandle(startPos, onCreateModelBullet(), BULLET_TYPE.GUN, playerArms, directs[i]);
                    if (playerBodyState == PLAYER_BODY_STATE.ATTACK_LEFT)
                    {
                        bullet4.ShootingBullet(false);
                    }
                    else if (playerBodyState == PLAYER_BODY_STATE.ATTACK_RIGHT)
                    {
                        bullet4.ShootingBullet(true);
                    }
                }
                break;
            case PLAYER_ARMS.GATLING_GUN:
                ModelBullet modelBullet5 = onCreateModelBullet();
                BulletHandle bullet5 = BulletManager.Instance.OnGetPlayerBulletHandle(startPos, modelBullet5, BULLET_TYPE.GUN, playerArms, 0);
                if (playerBodyState == PLAYER_BODY_STATE.ATTACK_LEFT)
                {
                    bullet5.ShootingBullet(false);
                }
                else if (playerBodyState == PLAYER_BODY_STATE.ATTACK_RIGHT)
                {
                    bullet5.ShootingBullet(true);
                }
                break;
            case PLAYER_ARMS.AWM_GUN:
                ModelBullet modelBullet6 = onCreateModelBullet();
                BulletHandle bullet6 = BulletManager.Instance.OnGetPlayerBulletHandle(startPos, modelBullet6, BULLET_TYPE.AWM_GUN, playerArms, 0);
                if (playerBodyState == PLAYER_BODY_STATE.ATTACK_LEFT)
                {
                    bullet6.ShootingBullet(false);
                }
                else if (playerBodyState == PLAYER_BODY_STATE.ATTACK_RIGHT)
                {
                    bullet6.ShootingBullet(true);
                }
                break;
            case PLAYER_ARMS.BAZOOKA:
                ModelBullet modelBullet7 = onCreateModelBullet();
                BulletHandle bullet7 = BulletManager.Instance.OnGetPlayerBulletHandle(startPos, modelBullet7, BULLET_TYPE.BAZOOKA_GUN, playerArms, 0);
                if (playerBodyState == PLAYER_BODY_STATE.ATTACK_LEFT)
                {
                    bullet7.ShootingBullet(false);
                }
                else if (playerBodyState == PLAYER_BODY_STATE.ATTACK_RIGHT)
                {
                    bullet7.ShootingBullet(true);
                }
                break;
        }
    }
    #region player used Awm gun
    public void OnShootingAwmGun()
    {
        playerAnimation.OnShootingAwmGun();
    }
    #endregion
    #region player used sword
    /// <summary>
    /// Only the sword reacts: its object is turned on. Every other weapon ignores the call.
    /// </summary>
    public void OnDetectMonster()
    {
        switch (playerArms)
        {
            case PLAYER_ARMS.SWORD:
                playerSword.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
    public void OnMoveSword()
    {
        playerMove.OnMoveSword();
    }
    #endregion
    #region animation
    /// <summary>
    /// Records the body state and forwards it to the active animator. Each attack state also
    /// reports the current weapon to analytics, once per call.
    /// </summary>
    public void OnSetAnimationBody(PLAYER_BODY_STATE state)
    {
        playerBodyState = state;
        if (playerSkin == PLAYER_SKIN.NONE)
        {
            playerAnimation.OnSetAnimationBody(state);
        }
        else
        {
            playerIronAnimation.OnSetAnimationBody(state);
        }
        if (state == PLAYER_BODY_STATE.ATTACK_LEFT || state == PLAYER_BODY_STATE.ATTACK_RIGHT)
        {
            GameAnalys.Instance.OnUseWeapon(playerArms);
        }
    }
    /// <summary>
    /// Records the leg state and forwards it to the active animator.
    /// </summary>
    public void OnSetAnimationLeg(PLAYER_LEG_STATE state)
    {
        playerLegState = state;
        if (playerSkin == PLAYER_SKIN.NONE)
        {
            playerAnimation.OnSetAnimationLeg(state);
        }
        else
        {
            playerIronAnimation.OnSetAnimationLeg(state);
        }
    }
    #endregion
    #region change arms
    /// <summary>
    /// In the normal skin, a different weapon plays the drop animation for the old one and clears
    /// any combo. After 0.2 s it updates the empty-ammo marker and stops the beam weapons; after
    /// 0.45 s it unlocks control.
    /// </summary>
    public void OnChangePlayerArms(PLAYER_ARMS nextArms)
    {
        if (playerSkin == PLAYER_SKIN.NONE)
        {
            if (playerArms != nextArms)
            {
                onDropArm(playerArms);
                playerArms = nextArms;
                isAttackLeft = false;
                isAttackRight = false;
                countAttackLeft = 0;
                countAttackRight = 0;
                DOVirtual.DelayedCall(0.2f, delegate
                {
                    if (nextArms == PLAYER_ARMS.SWORD)
                    {
                        playerBulletEmpty.OnHideEffectAnimation();
                        SoundManager.Instance.OnPlaySFX("change_katana");
                    }
                    else
                    {
                        // The empty-ammo marker shows only for a gun with no bullets left in the
                        // UI count; the sword always hides it.
                        if (GamePlayUIHandle.Instance.OnGetNumberBullet(nextArms) > 0)
                        {
                            playerBulletEmpty.OnHideEffectAnimation();
                        }
                        else
                        {
                            playerBulletEmpty.OnShowEffectEmptyBullet();
                        }
                        SoundManager.Instance.OnPlaySFX("change_wp");
                    }
                    if (playerFireGun.isBurning)
                    {
                        playerFireGun.OnCancleAttack();
                    }
                    if (playerThunderGun.isDischarging)
                    {
                        playerThunderGun.OnCancelAttack();
                    }
                });
                DOVirtual.DelayedCall(0.45f, delegate
                {
                    GamePlayUIHandle.Instance.OnUnLockControl();
                });
            }
        }
        else
        {
            // In the iron skin, weapons only toggle between sword and gatling. Any non-sword
            // request becomes the gatling gun, and the drop animation gets the new weapon.
            if (nextArms == PLAYER_ARMS.SWORD)
            {
                if (playerArms == PLAYER_ARMS.GATLING_GUN)
                {
                    playerArms = PLAYER_ARMS.SWORD;
                    onDropArm(playerArms);
                    SoundManager.Instance.OnPlaySFX("change_katana");
                }
            }
            else
            {
                if (playerArms == PLAYER_ARMS.SWORD)
                {
                    playerArms = PLAYER_ARMS.GATLING_GUN;
                    onDropArm(PLAYER_ARMS.GATLING_GUN);
                    SoundManager.Instance.OnPlaySFX("change_wp");
                }
            }
        }
    }

    /// <summary>
    /// Runs when a weapon switch completes, and only during play. It sets the idle pose on the
    /// given side and applies that weapon's speed change.
    /// </summary>
    public void OnUseNewArmSuccess(bool isLeft)
    {
        if (GameManager.Instance.gameState == GAME_STATE.PLAYING)
        {
            if (isLeft)
            {
                OnSetAnimationBody(PLAYER_BODY_STATE.IDE_LEFT);
            }
            else
            {
                OnSetAnimationBody(PLAYER_BODY_STATE.IDE_RIGHT);
            }

            if (playerArms == PLAYER_ARMS.SWORD)
            {
                OnHideBulletEmpty();
            }
            onSetSpeedArm(playerArms);
        }
    }
    #endregion
    #region HookHand
    /// <summary>
    /// Parents the player to the hook at its origin and locks movement, joystick, skills and
    /// attacks in a stun pose. Update then calls onReScale every frame until OnReleaseHook.
    /// </summary>
    public void OnGetButcherHook(Transform hook)
    {
        playerMove.OnLockMove();
        if (playerAnimation.isLeft)
        {
            OnSetAnimationBody(PLAYER_BODY_STATE.IDE_LEFT);
        }
        else
        {
            OnSetAnimationBody(PLAYER_BODY_STATE.IDE_RIGHT);
        }
        OnSetAnimationLeg(PLAYER_LEG_STATE.STUN);
        playerMove.OnLockMove();
        GamePlayUIHandle.Instance.OnLockJoystickControll();
        GamePlayUIHandle.Instance.OnLockSkill();
        GamePlayUIHandle.Instance.OnLockAttack();
        GamePlayUIHandle.Instance.OnReleaseAllButton();
        isGetHook = true;
        this.hook = hook;
        gameObject.transform.SetParent(hook);
        gameObject.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Puts the player back under the game resources root, 1.8 units to the side of the hook's
    /// parent and 0.5 up. The side depends on the butcher's isTurnLef. The hook's parent must carry
    /// a BossButcherController.
    /// </summary>
    public void OnReleaseHook()
    {
        if (isGetHook)
        {
            isGetHook = false;
            gameObject.transform.SetParent(GamePlayResources.Instance.gameObject.transform);
            gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);
            Vector3 pos = hook.parent.transform.position;
            if (hook.parent.gameObject.GetComponent<BossButcherController>().isTurnLef)
                pos -= new Vector3(1.8f, -0.5f, 0);
            else
                pos -= new Vector3(-1.8f, -0.5f, 0);
            gameObject.transform.position = pos;
            // Controls come back after 0.7 s. The joystick stays locked if a spider root is
            // active.
            DOVirtual.DelayedCall(0.7f, delegate
            {
                GamePlayUIHandle.Instance.OnUnLockSkill();
                GamePlayUIHandle.Instance.OnUnLockAttack();
                playerMove.OnUnLockMove();
                if (!isSpiderRoot)
                    GamePlayUIHandle.Instance.OnUnLockJoystickControll();
                if (isBodyLeft)
                {
                    OnSetAnimationLeg(PLAYER_LEG_STATE.IDE_LEFT);
                }
                else
                {
                    OnSetAnimationLeg(PLAYER_LEG_STATE.IDE_RIGHT);
                }
            });
        }
        // Cleared even when no hook was held, so a later release call cannot reuse a stale
        // transform.
        hook = null;
    }

    public void OnLockMove()
    {
        playerMove.OnLockMove();
    }
    public void OnUnLockMove()
    {
        playerMove.OnUnLockMove();
    }
    #endregion
    #region private method

    /// <summary>
    /// Sets the speed penalty as a negative share of base speed, from 5% up to 20% for the bazooka.
    /// For example, a speed of 6 with the AWM gives -0.9. Weapons not listed, such as the sword,
    /// get 0.
    /// </summary>
    void onSetSpeedArm(PLAYER_ARMS type)
    {
        switch (type)
        {
            case PLAYER_ARMS.AK47:
                deltaSpeedArm = modelPlayer.speed.get() * -0.05f;
                break;
            case PLAYER_ARMS.SHOTGUN:
                deltaSpeedArm = modelPlayer.speed.get() * -0.05f;
                break;
            case PLAYER_ARMS.GATLING_GUN:
                deltaSpeedArm = modelPlayer.speed.get() * -0.1f;
                break;
            case PLAYER_ARMS.AWM_GUN:
                deltaSpeedArm = modelPlayer.speed.get() * -0.15f;
                break;
            case PLAYER_ARMS.BAZOOKA:
                deltaSpeedArm = modelPlayer.speed.get() * -0.2f;
                break;
            case PLAYER_ARMS.FIRE_GUN:
                deltaSpeedArm = modelPlayer.speed.get() * -0.05f;
                break;
            case PLAYER_ARMS.THUNDER_GUN:
                deltaSpeedArm = modelPlayer.speed.get() * -0.05f;
                break;
            case PLAYER_ARMS.NUCLEAR_GUN:
                deltaSpeedArm = modelPlayer.speed.get() * -0.05f;
                break;
            default:
                deltaSpeedArm = 0;
                break;
        }
    }
    /// <summary>
    /// Plays the weapon-drop animation on the animator that matches the current skin.
    /// </summary>
    void onDropArm(PLAYER_ARMS playerArm)
    {
        if (playerSkin == PLAYER_SKIN.NONE)
        {
            playerAnimation.OnDropArm(playerArm);
        }
        else
        {
            playerIronAnimation.OnDropArm(playerArm);
        }
    }
    /// <summary>
    /// Asks the GameManager for the bullet model of the current weapon.
    /// </summary>
    ModelBullet onCreateModelBullet()
    {
        return GameManager.Instance.OnGetModelBullet(playerArms);
    }
    #endregion
}
