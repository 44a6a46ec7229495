using System.Collections;
using System.Collections.Generic;
using GameSupport;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD: joystick, attack, weapon, item, spell and pause buttons with their locks, the
/// HP and mana bars, ammo per equipped gun, the gold picked up, mission progress, the ready, wave,
/// boss-warning and multi-kill banners, the hit and saliva overlays, the item timers, and the win
/// and game-over popups. Play starts here, when the ready banner ends.
/// </summary>
public class GamePlayUIHandle : MonoBehaviour
{
    public static GamePlayUIHandle Instance { get; private set; }

    [Header("Joystick")]
    public VirtualJoyStick joyStick;
    /// <summary>
    /// Touch area of the floating joystick (CONTROLLER_TYPE.TYPE2); off for the fixed one (TYPE1).
    /// </summary>
    public TouchJoyStickAreaController joyStickArea;

    [Header("Popup")]
    public GamePlayUIPopupHandle popupHandle;
    public UIGameOverHandle uiGameOver;

    [Header("Banner")]
    public UIWaveTwoHandle uiWaveTwo;
    public UIMultipleKillHandle uiMultipleKill;
    public GameObject objReady;
    public GameObject objWarningBoss;
    public GameObject objBloodUI;
    public GameObject objSalivaUI;

    [Header("Player")]
    public Image imgHP;
    public Text txtHP;
    public Image imgMana;
    public Text txtGold;

    [Header("Mission")]
    public GameObject objMission;
    public Image imgMissionProgress;
    public Text txtMission;
    public Text txtMissionKill;

    [Header("Item Timer")]
    public GameObject objItemStrong;
    public Text txtItemStrong;
    public GameObject objItemSpeed;
    public Text txtItemSpeed;

    [Header("Attack")]
    public EventTrigger btnAttackLeft;
    public EventTrigger btnAttackRight;

    [Header("Weapon")]
    public EventTrigger btnWeaponSword;
    public EventTrigger btnWeaponSlot1;
    public EventTrigger btnWeaponSlot2;
    public GameObject objSelectSword;
    public GameObject objSelectSlot1;
    public GameObject objSelectSlot2;
    public Text txtBulletSlot1;
    public Text txtBulletSlot2;

    [Header("Item")]
    public EventTrigger btnItemSlot1;
    public EventTrigger btnItemSlot2;
    public Text txtItemSlot1;
    public Text txtItemSlot2;
    public EventTrigger btnCartridgeBox;
    public Text txtCartridgeBox;

    [Header("Spell")]
    public EventTrigger btnSpellSlot1;
    public EventTrigger btnSpellSlot2;
    public Image imgSpellCoolDown1;
    public Image imgSpellCoolDown2;

    [Header("Pause")]
    public EventTrigger btnPause;

    #region Constance

    private const float TIME_SHOW_READY = 1.5f;
    private const float TIME_SHOW_BLOOD = 0.3f;
    /// <summary>
    /// As long as the saliva slow lasts in PlayerController.
    /// </summary>
    private const float TIME_SHOW_SALIVA = 5f;
    private const float ALPHA_JOYSTICK_RELEASE = 0.5f;

    #endregion

    #region Properties

    /// <summary>
    /// The joystick's axes, each within -1..1 and 0 while it is released.
    /// </summary>
    public float xMove
    {
        get { return joyStick.inputVector.x; }
    }

    public float yMove
    {
        get { return joyStick.inputVector.y; }
    }

    /// <summary>
    /// The boss-level prize for this win, NONE when there is none; GamePlayUIPopupHandle grants it.
    /// </summary>
    public ITEM_LUCKY_WHEEL rewardItem { get; private set; }

    #endregion

    #region PrivateVariables

    private bool isLockControl;
    private bool isLockAttack;
    private bool isLockSkill;
    private bool isLockJoyStick;

    private bool isFloatingJoyStick;
    private bool isFloatingJoyStickPressed;
    private Vector3 joyStickDefaultPosition;

    /// <summary>
    /// Weapon per slot: the sword, then the two equipped guns (NONE for an empty slot).
    /// </summary>
    private PLAYER_ARMS[] slotArms = new PLAYER_ARMS[3];
    private int selectedSlot;
    /// <summary>
    /// Ammo left per equipped gun; it is the gun's own stock, so what is fired is used up.
    /// </summary>
    private Dictionary<PLAYER_ARMS, int> listNumberBullet = new Dictionary<PLAYER_ARMS, int>();

    private float[] spellCoolDown = new float[2];
    private float[] spellCoolDownMax = new float[2];

    private int goldZombie;
    private int goldPassLevel;
    private int goldBonus;

    private Coroutine coroutineReady;
    private Dictionary<GameObject, Coroutine> listTimedObject = new Dictionary<GameObject, Coroutine>();

    #endregion

    #region Unity

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        joyStickDefaultPosition = joyStick.transform.localPosition;
    }

    void Start()
    {
        onInitPointerButton(btnAttackLeft, OnPointerDownAttackLeft, OnPointerUpAttackLeft);
        onInitPointerButton(btnAttackRight, OnPointerDownAttackRight, OnPointerUpAttackRight);
        // Switching weapons, using items and spells play their own sounds.
        GameSupportUI.OnInitButton(btnWeaponSword, () => OnClickWeapon(0), string.Empty);
        GameSupportUI.OnInitButton(btnWeaponSlot1, () => OnClickWeapon(1), string.Empty);
        GameSupportUI.OnInitButton(btnWeaponSlot2, () => OnClickWeapon(2), string.Empty);
        GameSupportUI.OnInitButton(btnItemSlot1, () => OnClickItem(0), string.Empty);
        GameSupportUI.OnInitButton(btnItemSlot2, () => OnClickItem(1), string.Empty);
        GameSupportUI.OnInitButton(btnCartridgeBox, OnClickCartridgeBox, string.Empty);
        GameSupportUI.OnInitButton(btnSpellSlot1, () => OnClickSpell(0), string.Empty);
        GameSupportUI.OnInitButton(btnSpellSlot2, () => OnClickSpell(1), string.Empty);
        GameSupportUI.OnInitButton(btnPause, OnClickPause);

        PlayerController.Instance.playerGameOver += onGameOver;

        // Play is held until the ready banner ends, whatever state the last scene left.
        GameManager.Instance.OnSetGameState(GAME_STATE.START);
        onHideBanners();
        onResetHUD();
        SetUpController();
    }

    void OnDestroy()
    {
        if (PlayerController.Instance != null)
            PlayerController.Instance.playerGameOver -= onGameOver;
    }

    void Update()
    {
        if (GameManager.Instance.gameState != GAME_STATE.PLAYING)
            return;
        imgMana.fillAmount = PlayerController.Instance.percentMana;
        for (int i = 0; i < spellCoolDown.Length; i++)
        {
            if (spellCoolDown[i] > 0)
            {
                spellCoolDown[i] -= Time.deltaTime;
                if (spellCoolDown[i] < 0)
                    spellCoolDown[i] = 0;
            }
        }
        imgSpellCoolDown1.fillAmount = spellCoolDownMax[0] > 0 ? spellCoolDown[0] / spellCoolDownMax[0] : 0;
        imgSpellCoolDown2.fillAmount = spellCoolDownMax[1] > 0 ? spellCoolDown[1] / spellCoolDownMax[1] : 0;
    }

    #endregion

    #region Player buttons

    public void OnPointerDownAttackLeft()
    {
        onPressAttack(true);
    }

    public void OnPointerUpAttackLeft()
    {
        onReleaseAttack(true);
    }

    public void OnPointerDownAttackRight()
    {
        onPressAttack(false);
    }

    public void OnPointerUpAttackRight()
    {
        onReleaseAttack(false);
    }

    /// <summary>
    /// Slot 0 is the sword, 1 and 2 the equipped guns. Controls stay locked until the new weapon is
    /// in hand (PlayerController unlocks them 0.45 s later).
    /// </summary>
    public void OnClickWeapon(int slot)
    {
        if (isLockControl || GameManager.Instance.gameState != GAME_STATE.PLAYING)
            return;
        if (slot < 0 || slot >= slotArms.Length || slotArms[slot] == PLAYER_ARMS.NONE)
            return;
        PlayerController player = PlayerController.Instance;
        if (player.playerBodyState == PLAYER_BODY_STATE.CHANGE_SKIN)
            return;
        if (player.playerSkin == PLAYER_SKIN.NONE && player.playerArms == slotArms[slot])
            return;
        OnLockControl();
        player.OnChangePlayerArms(slotArms[slot]);
        selectedSlot = slot;
        onShowSelectedWeapon();
    }

    /// <summary>
    /// Uses one of the item equipped in slot 0 or 1.
    /// </summary>
    public void OnClickItem(int slot)
    {
        if (GameManager.Instance.gameState != GAME_STATE.PLAYING)
            return;
        onUseItem(GameManager.Instance.OnGetModelItems(slot));
    }

    /// <summary>
    /// Cartridge boxes are not equipped in the item slots; this button uses one to refill the guns.
    /// </summary>
    public void OnClickCartridgeBox()
    {
        if (GameManager.Instance.gameState != GAME_STATE.PLAYING)
            return;
        onUseItem(GameManager.Instance.OnGetModelItem(ITEM_TYPE.CARTRIDGE_BOX));
    }

    /// <summary>
    /// Casts the spell equipped in slot 0 or 1 when its cooldown is over and the mana suffices.
    /// </summary>
    public void OnClickSpell(int slot)
    {
        if (isLockSkill || GameManager.Instance.gameState != GAME_STATE.PLAYING)
            return;
        if (slot < 0 || slot >= spellCoolDown.Length || spellCoolDown[slot] > 0)
            return;
        ModelSpell spell = GameManager.Instance.OnGetModelSpell(slot);
        if (spell.type == SPELL_TYPE.NONE)
            return;
        PlayerController player = PlayerController.Instance;
        if (player.currentMana < spell.manaCost.get())
            return;
        player.currentMana -= spell.manaCost.get();
        spellCoolDownMax[slot] = spell.coolDown.get();
        spellCoolDown[slot] = spellCoolDownMax[slot];
        GameManager.Instance.OnUseSpell(spell);
    }

    /// <summary>
    /// Opens the pause menu; the popup's coroutine runs here, since the popup may be hidden.
    /// </summary>
    public void OnClickPause()
    {
        if (GameManager.Instance.gameState != GAME_STATE.PLAYING || Time.timeScale == 0)
            return;
        OnReleaseAllButton();
        PlayerController.Instance.OnPauseGame();
        onSaveNumberBullet();
        StartCoroutine(popupHandle.OnPauseGame());
    }

    #endregion

    #region Joystick

    /// <summary>
    /// Floating joystick: the first touch in the area moves the stick there, and that touch and its
    /// drags then steer it.
    /// </summary>
    public void OnEnableJoyStick(PointerEventData data)
    {
        if (!isFloatingJoyStick || isLockJoyStick)
            return;
        if (!isFloatingJoyStickPressed)
        {
            isFloatingJoyStickPressed = true;
            joyStick.transform.position = new Vector3(data.position.x, data.position.y, joyStick.transform.position.z);
        }
        joyStick.OnEnableJoyStick(data);
    }

    public void OnDisableJoyStick(PointerEventData data)
    {
        if (!isFloatingJoyStick)
            return;
        joyStick.OnPointerUp(data);
    }

    public void OnChangeJoyStickColorA(float alpha)
    {
        GameSupportUI.OnSetAlphaImage(joyStick.bgImg, alpha);
        GameSupportUI.OnSetAlphaImage(joyStick.joinstickImg, alpha);
    }

    /// <summary>
    /// The released stick goes back to its place and fades.
    /// </summary>
    public void SetDefaultJoyStick()
    {
        isFloatingJoyStickPressed = false;
        joyStick.transform.localPosition = joyStickDefaultPosition;
        OnChangeJoyStickColorA(ALPHA_JOYSTICK_RELEASE);
    }

    /// <summary>
    /// TYPE1: a fixed joystick. TYPE2: a floating joystick that appears where the touch area is
    /// pressed.
    /// </summary>
    public void SetUpController()
    {
        isFloatingJoyStick = GameManager.Instance.controllerType == CONTROLLER_TYPE.TYPE2;
        joyStickArea.gameObject.SetActive(isFloatingJoyStick);
        SetDefaultJoyStick();
    }

    #endregion

    #region Locks

    /// <summary>
    /// Attack and weapon buttons; every finished body clip unlocks them again.
    /// </summary>
    public void OnLockControl()
    {
        isLockControl = true;
    }

    public void OnUnLockControl()
    {
        isLockControl = false;
    }

    /// <summary>
    /// At the end of a round the stick is released and stays locked until the next one.
    /// </summary>
    public void OnLockJoyStick()
    {
        isLockJoyStick = true;
        joyStick.OnLockJoyStick();
    }

    public void OnLockJoystickControll()
    {
        isLockJoyStick = true;
        joyStick.OnLockJoyStick();
    }

    public void OnUnLockJoystickControll()
    {
        isLockJoyStick = false;
        joyStick.OnUnlockJoyStick();
    }

    public void OnLockSkill()
    {
        isLockSkill = true;
    }

    public void OnUnLockSkill()
    {
        isLockSkill = false;
    }

    public void OnLockAttack()
    {
        isLockAttack = true;
    }

    public void OnUnLockAttack()
    {
        isLockAttack = false;
    }

    /// <summary>
    /// Lets go of held attack buttons and of the joystick.
    /// </summary>
    public void OnReleaseAllButton()
    {
        onReleaseAttack(true);
        onReleaseAttack(false);
        joyStick.OnPoiterUpJoyStick();
    }

    #endregion

    #region Ammo

    public int OnGetNumberBullet(PLAYER_ARMS arm)
    {
        int number;
        return listNumberBullet.TryGetValue(arm, out number) ? number : 0;
    }

    /// <summary>
    /// One round of the gun is used per attack event; the sword uses none. When the held gun runs
    /// dry, the empty-ammo sign shows.
    /// </summary>
    public void OnAttack(PLAYER_ARMS arm)
    {
        int number;
        if (!listNumberBullet.TryGetValue(arm, out number) || number <= 0)
            return;
        number--;
        listNumberBullet[arm] = number;
        ModelGun gun = GameManager.Instance.OnGetPlayerGun(arm);
        if (gun != null)
            gun.numberBullet = number;
        onShowNumberBullet();
        if (number <= 0 && PlayerController.Instance.playerArms == arm)
            PlayerController.Instance.OnShowBulletEmpty();
    }

    /// <summary>
    /// A cartridge box fills every equipped gun up to its full ammo.
    /// </summary>
    public void OnUpdateNumberBullet()
    {
        for (int i = 1; i < slotArms.Length; i++)
        {
            if (slotArms[i] == PLAYER_ARMS.NONE)
                continue;
            ModelGun gun = GameManager.Instance.OnGetPlayerGun(slotArms[i]);
            if (gun == null)
                continue;
            int full = gun.numberBulletFullAmmo > 0 ? gun.numberBulletFullAmmo : DataManager.OnGetBaseAmmo(slotArms[i]);
            if (OnGetNumberBullet(slotArms[i]) < full)
            {
                listNumberBullet[slotArms[i]] = full;
                gun.numberBullet = full;
            }
        }
        onShowNumberBullet();
        onSetupItems();
    }

    /// <summary>
    /// After the iron skin the player holds the sword again.
    /// </summary>
    public void OnResetUISlotWeapon()
    {
        selectedSlot = 0;
        onShowSelectedWeapon();
    }

    #endregion

    #region Player state

    public void OnUpdatePlayerHP(float fillAmount, float currentHp, float maxHp)
    {
        imgHP.fillAmount = fillAmount;
        txtHP.text = ((int)currentHp).ToString() + "/" + ((int)maxHp).ToString();
    }

    public void OnShowBloodUI()
    {
        onShowTimed(objBloodUI, TIME_SHOW_BLOOD);
    }

    public void OnShowSalivaUI()
    {
        onShowTimed(objSalivaUI, TIME_SHOW_SALIVA);
    }

    public void OnShowItemStrong(int seconds)
    {
        objItemStrong.SetActive(true);
        txtItemStrong.text = seconds.ToString();
    }

    public void OnHideItemStrong()
    {
        objItemStrong.SetActive(false);
    }

    public void OnShowItemSpeed(int seconds)
    {
        objItemSpeed.SetActive(true);
        txtItemSpeed.text = seconds.ToString();
    }

    public void OnHideItemSpeed()
    {
        objItemSpeed.SetActive(false);
    }

    #endregion

    #region Mission and banners

    /// <summary>
    /// Kill levels show kills out of the target; timed and defence levels show the time left and
    /// the kills so far.
    /// </summary>
    public void OnUpdateMissison(int killed, int countOrSecondsLeft, float progress, bool isCountTime, bool isKillCount)
    {
        objMission.SetActive(true);
        imgMissionProgress.fillAmount = progress;
        if (isKillCount)
        {
            txtMission.text = killed.ToString() + "/" + countOrSecondsLeft.ToString();
            txtMissionKill.text = string.Empty;
        }
        else if (isCountTime)
        {
            int seconds = countOrSecondsLeft < 0 ? 0 : countOrSecondsLeft;
            txtMission.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
            txtMissionKill.text = killed.ToString();
        }
    }

    public void OnHideProgressMission()
    {
        objMission.SetActive(false);
    }

    /// <summary>
    /// The banner hides itself when its Spine clip completes.
    /// </summary>
    public void OnShowWaveTwo()
    {
        uiWaveTwo.gameObject.SetActive(true);
        uiWaveTwo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, uiWaveTwo.hugeWave, false);
        uiWaveTwo.OnPlayAnimation();
    }

    public void OnWarningBossComing(int seconds)
    {
        onShowTimed(objWarningBoss, seconds);
    }

    /// <summary>
    /// Double, triple, then multiple kill for four or more; a single kill shows nothing.
    /// </summary>
    public void OnMultipeKill(int comboCount)
    {
        if (comboCount < 2)
            return;
        string animationName;
        if (comboCount == 2)
            animationName = uiMultipleKill.doubleKill;
        else if (comboCount == 3)
            animationName = uiMultipleKill.tripleKill;
        else
            animationName = uiMultipleKill.multipleKill;
        uiMultipleKill.gameObject.SetActive(true);
        uiMultipleKill.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, animationName, false);
        uiMultipleKill.OnPlayAnimation(comboCount);
    }

    /// <summary>
    /// Called from PlayerController.OnStartGame when the player has landed; play starts when the
    /// banner ends.
    /// </summary>
    public void OnShowReady()
    {
        if (coroutineReady != null)
            StopCoroutine(coroutineReady);
        coroutineReady = StartCoroutine(onShowReady());
    }

    #endregion

    #region Gold, win and restart

    public void OnRewardGold(int gold)
    {
        goldZombie += gold;
        txtGold.text = goldZombie.ToString("#,##0");
    }

    /// <summary>
    /// The level's pass gold and star bonus, from GameManager.OnGameWin.
    /// </summary>
    public void OnSetGold(int gold, int goldPlus)
    {
        goldPassLevel = gold;
        goldBonus = goldPlus;
    }

    public void OnSetRewardItem(ITEM_LUCKY_WHEEL item)
    {
        rewardItem = item;
    }

    /// <summary>
    /// When the win clip ends: the gold picked up, the pass gold and the bonus are saved, and the win
    /// screen counts them up.
    /// </summary>
    public void OnGameWin(int rank)
    {
        onSaveNumberBullet();
        GameManager.Instance.OnSaveGameGold(goldZombie + goldPassLevel + goldBonus);
        popupHandle.OnWinGame(rank, goldZombie, goldPassLevel, goldBonus);
    }

    /// <summary>
    /// Back to the state of a fresh round, held until the ready banner that follows once the player
    /// has landed.
    /// </summary>
    public void OnRestartGame()
    {
        GameManager.Instance.OnSetGameState(GAME_STATE.START);
        StopAllCoroutines();
        coroutineReady = null;
        listTimedObject.Clear();
        onHideBanners();
        uiGameOver.OnHide();
        isLockControl = false;
        isLockAttack = false;
        isLockSkill = false;
        isLockJoyStick = false;
        joyStick.OnUnlockJoyStick();
        onResetHUD();
        SetUpController();
    }

    /// <summary>
    /// Refreshes the item counts after a purchase in the in-game shop.
    /// </summary>
    public void OnBuyItemSuccess()
    {
        onSetupItems();
    }

    #endregion

    #region Private

    private void onInitPointerButton(EventTrigger trigger, UnityAction down, UnityAction up)
    {
        EventTrigger.Entry pointerDown = new EventTrigger.Entry();
        pointerDown.eventID = EventTriggerType.PointerDown;
        pointerDown.callback.AddListener((data) => down());
        trigger.triggers.Add(pointerDown);

        EventTrigger.Entry pointerUp = new EventTrigger.Entry();
        pointerUp.eventID = EventTriggerType.PointerUp;
        pointerUp.callback.AddListener((data) => up());
        trigger.triggers.Add(pointerUp);
    }

    /// <summary>
    /// The first press starts the attack toward that side; presses during it are counted for the
    /// sword combo and the pistols' next pass. The sword also plants the legs.
    /// </summary>
    private void onPressAttack(bool isLeft)
    {
        if (isLockControl || isLockAttack || GameManager.Instance.gameState != GAME_STATE.PLAYING)
            return;
        PlayerController player = PlayerController.Instance;
        PLAYER_BODY_STATE bodyState = player.playerBodyState;
        if (bodyState == PLAYER_BODY_STATE.CHANGE_SKIN || bodyState == PLAYER_BODY_STATE.DEAD || bodyState == PLAYER_BODY_STATE.APPEAR)
            return;
        PLAYER_BODY_STATE attackState = isLeft ? PLAYER_BODY_STATE.ATTACK_LEFT : PLAYER_BODY_STATE.ATTACK_RIGHT;
        bool isAttackingSide = isLeft ? player.isAttackLeft : player.isAttackRight;
        if (isAttackingSide && bodyState == attackState)
        {
            if (isLeft)
                player.countAttackLeft++;
            else
                player.countAttackRight++;
            return;
        }
        player.isAttackLeft = isLeft;
        player.isAttackRight = !isLeft;
        if (player.playerArms == PLAYER_ARMS.SWORD)
        {
            player.OnSetAnimationLeg(isLeft ? PLAYER_LEG_STATE.ATTACK_LEFT : PLAYER_LEG_STATE.ATTACK_RIGHT);
        }
        player.OnSetAnimationBody(attackState);
    }

    /// <summary>
    /// Only the guns that fire while held stop on release; other attacks finish their clip.
    /// </summary>
    private void onReleaseAttack(bool isLeft)
    {
        PlayerController player = PlayerController.Instance;
        PLAYER_ARMS arm = player.playerArms;
        // The AWM aims while its button is held and fires when it is let go.
        if (arm == PLAYER_ARMS.AWM_GUN && (isLeft ? player.isAttackLeft : player.isAttackRight))
            player.OnShootingAwmGun();
        if (arm != PLAYER_ARMS.AK47 && arm != PLAYER_ARMS.GATLING_GUN && arm != PLAYER_ARMS.FIRE_GUN)
            return;
        if (isLeft)
            player.isAttackLeft = false;
        else
            player.isAttackRight = false;
    }

    /// <summary>
    /// GameManager.OnUseItem expects the quantity already taken off.
    /// </summary>
    private void onUseItem(ModelItem item)
    {
        if (item.type == ITEM_TYPE.NONE || item.quantity.get() <= 0)
            return;
        if (PlayerController.Instance.playerBodyState == PLAYER_BODY_STATE.CHANGE_SKIN)
            return;
        item.quantity.add(-1);
        PlayerController.Instance.OnUseItem(item.type);
        GameManager.Instance.OnUseItem(item.type);
        onSetupItems();
    }

    private IEnumerator onShowReady()
    {
        objReady.SetActive(true);
        yield return new WaitForSeconds(TIME_SHOW_READY);
        objReady.SetActive(false);
        coroutineReady = null;
        onStartPlay();
    }

    /// <summary>
    /// Monsters start spawning once the state is PLAYING. Energy containers get their first setup
    /// here (later rounds reset them on restart), and a boss level brings in its boss.
    /// </summary>
    private void onStartPlay()
    {
        GameManager.Instance.OnSetGameState(GAME_STATE.PLAYING);
        if (EnergyContainerManager.Instance.ListEnergyTransform == null)
        {
            EnergyContainerManager.Instance.OnRestartGame();
        }
        ModelLevel modelLevel = GameManager.Instance.modelLevel;
        switch (modelLevel.type)
        {
            case LEVEL_TYPE.KILL_MONSTER:
                OnUpdateMissison(0, modelLevel.countMonster, 0, false, true);
                break;
            case LEVEL_TYPE.COUNT_TIME:
            case LEVEL_TYPE.DEFENSE:
                OnUpdateMissison(0, (int)modelLevel.timePass, 0, true, false);
                break;
            case LEVEL_TYPE.KILL_BOSS:
                ListMonsterHandle.Instance.OnInitBoss();
                ListMonsterHandle.Instance.OnInitZombiesOnBossMode();
                break;
        }
    }

    /// <summary>
    /// The ammo used is kept with the guns at the end of a round and when pausing.
    /// </summary>
    private void onSaveNumberBullet()
    {
        DataManager.OnSaveDataPlayerGun(GameManager.Instance.MODELPLAYERARM);
    }

    /// <summary>
    /// The game-over popup follows the player's death clip.
    /// </summary>
    private void onGameOver()
    {
        onSaveNumberBullet();
        uiGameOver.OnShow();
    }

    private void onResetHUD()
    {
        rewardItem = ITEM_LUCKY_WHEEL.NONE;
        goldZombie = 0;
        goldPassLevel = 0;
        goldBonus = 0;
        txtGold.text = "0";
        objMission.SetActive(false);
        OnHideItemStrong();
        OnHideItemSpeed();
        onSetupWeapons();
        onSetupItems();
        onSetupSpells();
    }

    private void onHideBanners()
    {
        objReady.SetActive(false);
        objWarningBoss.SetActive(false);
        objBloodUI.SetActive(false);
        objSalivaUI.SetActive(false);
        uiWaveTwo.gameObject.SetActive(false);
        uiMultipleKill.gameObject.SetActive(false);
    }

    /// <summary>
    /// Slots 1 and 2 take the guns equipped on the map; their ammo is read from the guns.
    /// </summary>
    private void onSetupWeapons()
    {
        int[] idArms = GameManager.Instance.OnGetPlayerArmEquiped();
        slotArms[0] = PLAYER_ARMS.SWORD;
        listNumberBullet.Clear();
        for (int i = 1; i < slotArms.Length; i++)
        {
            slotArms[i] = idArms[i] < 0 ? PLAYER_ARMS.NONE : (PLAYER_ARMS)idArms[i];
            if (slotArms[i] == PLAYER_ARMS.NONE)
                continue;
            ModelGun gun = GameManager.Instance.OnGetPlayerGun(slotArms[i]);
            listNumberBullet[slotArms[i]] = gun != null ? gun.numberBullet : 0;
        }
        btnWeaponSlot1.gameObject.SetActive(slotArms[1] != PLAYER_ARMS.NONE);
        btnWeaponSlot2.gameObject.SetActive(slotArms[2] != PLAYER_ARMS.NONE);
        selectedSlot = 0;
        onShowSelectedWeapon();
        onShowNumberBullet();
    }

    private void onShowSelectedWeapon()
    {
        objSelectSword.SetActive(selectedSlot == 0);
        objSelectSlot1.SetActive(selectedSlot == 1);
        objSelectSlot2.SetActive(selectedSlot == 2);
    }

    private void onShowNumberBullet()
    {
        txtBulletSlot1.text = OnGetNumberBullet(slotArms[1]).ToString();
        txtBulletSlot2.text = OnGetNumberBullet(slotArms[2]).ToString();
    }

    private void onSetupItems()
    {
        onShowItemSlot(btnItemSlot1, txtItemSlot1, GameManager.Instance.OnGetModelItems(0));
        onShowItemSlot(btnItemSlot2, txtItemSlot2, GameManager.Instance.OnGetModelItems(1));
        txtCartridgeBox.text = "x" + GameManager.Instance.OnGetModelItem(ITEM_TYPE.CARTRIDGE_BOX).quantity.get();
    }

    private void onShowItemSlot(EventTrigger button, Text txtQuantity, ModelItem item)
    {
        button.gameObject.SetActive(item.type != ITEM_TYPE.NONE);
        txtQuantity.text = "x" + item.quantity.get();
    }

    private void onSetupSpells()
    {
        btnSpellSlot1.gameObject.SetActive(GameManager.Instance.OnGetModelSpell(0).type != SPELL_TYPE.NONE);
        btnSpellSlot2.gameObject.SetActive(GameManager.Instance.OnGetModelSpell(1).type != SPELL_TYPE.NONE);
        for (int i = 0; i < spellCoolDown.Length; i++)
        {
            spellCoolDown[i] = 0;
            spellCoolDownMax[i] = 0;
        }
        imgSpellCoolDown1.fillAmount = 0;
        imgSpellCoolDown2.fillAmount = 0;
    }

    /// <summary>
    /// Shows the object for a while; showing it again restarts the time.
    /// </summary>
    private void onShowTimed(GameObject obj, float seconds)
    {
        Coroutine running;
        if (listTimedObject.TryGetValue(obj, out running) && running != null)
            StopCoroutine(running);
        obj.SetActive(true);
        listTimedObject[obj] = StartCoroutine(onHideAfter(obj, seconds));
    }

    private IEnumerator onHideAfter(GameObject obj, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        obj.SetActive(false);
        listTimedObject.Remove(obj);
    }

    #endregion
}
