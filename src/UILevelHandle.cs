/*
 * Drives the level-detail popup on the map screen. It fills in the level number, map, mission text
 * and rank stars from GameManager's current level, shows the two equipped weapon slots with their
 * ammo and a buy-to-refill button, and shows the two equipped items and spells. OnShow slides the
 * panel in, keeps close and start disabled until the slide ends, then pushes LEVEL onto
 * UIMapHandle's panel stack; OnHide slides it out and pops that entry, so the two calls are
 * paired. Buying ammo spends gold through GameManager, saves gun data and redraws the slot, while
 * start loads the gameplay scene.
 */
using System;
using DG.Tweening;
using GameSupport;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UILevelHandle : MonoBehaviour
{
    private string hexColorRankBGGray = "bab7af";
    private string hexColorRankBGOrange = "edbb63";
    private string hexColorTextRankDis = "717172";
    private string hexColorTextRank = "ffffff";
    /// <summary>
    /// Offset the panel is placed at before every slide-in; OnHide also snaps back to it after
    /// sliding out, so each OnShow animates from the same place.
    /// </summary>
    private Vector2 startRightPanelLevel = new Vector2(0, 1200);
    /// <summary>
    /// Slide-out target used by OnHide; it equals the start offset, so the panel leaves along the
    /// same path it came in.
    /// </summary>
    private Vector2 endLeftPanelLevel = new Vector2(0, 1200);
    /// <summary>
    /// X position the star light moves to on each 4-second looped pass.
    /// </summary>
    private float endXStarLight = 1000;
    /// <summary>
    /// Seconds taken by both the slide-in and the slide-out; close and start stay disabled for that
    /// long.
    /// </summary>
    private float timeTween = 0.5f;

    public RectTransform rectPanelLevel;
    public RectTransform rectLevelBG;
    public ModelLevel modelLevel;

    public UIEquipPanel equipPanel;

    #region Top
    [Header("Top")]
    public Text txtMapName;
    public Text txtMissionName;
    public Text txtMap;

    #endregion

    #region Center
    [Header("Center")]
    public Text txtDescription;

    /// <summary>
    /// Index i in each of these three arrays belongs to the i-th rank star; onSetLevelRank walks
    /// indexes 0 to 2, so each needs at least three entries.
    /// </summary>
    public Text[] txtRanks = new Text[3];
    public Image[] imgRankBG = new Image[3];
    public Image[] imgStarRank = new Image[3];

    #endregion

    #region Buttons
    [Header("Buttons")]
    public EventTrigger btnClose;
    public EventTrigger btnStart;

    public Image starLight;
    /// <summary>
    /// Looping star-light tween, created on the first OnShow and afterwards only restarted or
    /// paused.
    /// </summary>
    private Tweener tween;
    #endregion

    #region Weapon
    [Header("Weapon")]
    public EventTrigger btnChangeWeapon;
    public EventTrigger btnBuyAmmoSlot1;
    public EventTrigger btnBuyAmmoSlot2;
    public GameObject Slot1On;
    public GameObject Slot2On;
    public Image imgIconWeaponSlot1;
    public Image imgIconWeaponSlot2;
    public Text GoldBuyFullSlot1;
    public Text GoldBuyFullSlot2;
    /// <summary>
    /// Arm currently drawn in slot 1; the buy handler reads it, so onSetDataWeaponSlot1 must have
    /// set it before that button is used.
    /// </summary>
    private PLAYER_ARMS weaponSlot1;
    private PLAYER_ARMS weaponSlot2;
    public Text txtAmmoSlot1;
    public Text txtAmmoSlot2;

    #endregion

    #region Item

    [Header("Items")]
    public EventTrigger btnChangeItem;
    public Image[] imgItemIcon = new Image[2];
    public GameObject[] imgItemBgEquip = new GameObject[2];
    public Text[] txtItemQuantity = new Text[2];
    #endregion

    #region Spell

    [Header("Spells")]
    public EventTrigger btnChangeSpell;
    public Image[] imgSpellIcon = new Image[2];
    public GameObject[] imgSpellBgEquip = new GameObject[2];
    public Text[] txtSpellEquipLevel = new Text[2];

    #endregion

    #region Skill

    [Header("Skills")]
    public EventTrigger btnChangeSkill;
    #endregion

    // Use this for initialization
    private void Start()
    {
        // Each button gets its handler and a click sound, except start, whose empty sound name
        // leaves the handler to play the click itself after stopping the menu music.
        GameSupportUI.OnInitButton(btnChangeWeapon, onShowUIquip, "click_button");
        GameSupportUI.OnInitButton(btnChangeItem, onShowShop, "click_button");
        GameSupportUI.OnInitButton(btnChangeSpell, onShowSpellEquip, "click_button");
        GameSupportUI.OnInitButton(btnClose, onClickButtonClose, "click_button");
        GameSupportUI.OnInitButton(btnStart, onClickButtonStart, "");
        GameSupportUI.OnInitButton(btnBuyAmmoSlot1, onClickButtonBuyAmmoSlot1, "click_button");
        GameSupportUI.OnInitButton(btnBuyAmmoSlot2, onClickButtonBuyAmmoSlot2, "click_button");
        // Slots, items and spells are drawn once here; the public refresh methods let other panels
        // redraw them after a change.
        SetEquipWeapon();
        OnRefreshItemUse();
        OnRefreshSpellUse();

    }

    #region Set spell Equipped
    public void OnRefreshSpellUse()
    {
        ModelSpell model = GameManager.Instance.OnGetModelSpell(0);
        ModelSpell model1 = GameManager.Instance.OnGetModelSpell(1);
        onSetDataSpellEquiped(0, model);
        onSetDataSpellEquiped(1, model1);
    }

    private void onSetDataSpellEquiped(int index, ModelSpell spell)
    {
        // Both branches set the icon from the type, NONE included; only an empty spell clears the
        // level text.
        if (spell.type != SPELL_TYPE.NONE)
        {
            imgSpellIcon[index].sprite = ResourceMapHandle.Instance.OnGetIconSpell(spell.type);
            txtSpellEquipLevel[index].text = spell.spellLevel.get().ToString();
        }
        else
        {
            imgSpellIcon[index].sprite = ResourceMapHandle.Instance.OnGetIconSpell(spell.type);
            txtSpellEquipLevel[index].text = "";
        }
    }
    #endregion

    #region Set Item Equipped
    public void OnRefreshItemUse()
    {
        ModelItem model = GameManager.Instance.OnGetModelItems(0);
        ModelItem model1 = GameManager.Instance.OnGetModelItems(1);
        onSetDataItemEquiped(0, model);
        onSetDataItemEquiped(1, model1);
    }

    private void onSetDataItemEquiped(int index, ModelItem _item)
    {

        // The quantity badge is the text's parent object, hidden when the count is zero or less;
        // the icon is set either way.
        if (_item.quantity.get() > 0)
        {
            txtItemQuantity[index].transform.parent.gameObject.SetActive(true);
            txtItemQuantity[index].text = "x" + _item.quantity.get();
        }
        else
        {
            txtItemQuantity[index].transform.parent.gameObject.SetActive(false);
        }
        imgItemIcon[index].sprite = ResourceMapHandle.Instance.OnGetIconItem(_item.type);
    }
    #endregion

    public void SetEquipWeapon()
    {
        // Entries 1 and 2 of the returned array are the two slot arm ids; a negative id means the
        // slot is empty, and its whole slot object is hidden.
        int[] idWeaponsOn = GameManager.Instance.OnGetPlayerArmEquiped();

        // xet slot 1
        if (idWeaponsOn[1] < 0)
        {
            Slot1On.SetActive(false);
        }
        else
        {
            Slot1On.SetActive(true);
            PLAYER_ARMS armSl1 = ((PLAYER_ARMS)idWeaponsOn[1]);           
            onSetDataWeaponSlot1(armSl1);
        }

        // xet slot 2
        if (idWeaponsOn[2] < 0)
        {
            Slot2On.SetActive(false);
        }
        else
        {
            Slot2On.SetActive(true);
            PLAYER_ARMS armSl2 = ((PLAYER_ARMS)idWeaponsOn[2]);          
            onSetDataWeaponSlot2(armSl2);
        }
    }


    public void OnShow()
    {
        UIMapHandle.Instance.OnBlockBackHard(0.6f);
        UIMapHandle.Instance.OnLockSelectLevel();
        // Everything below reads the level GameManager holds now; the shown number is the id plus
        // one, so id 0 displays as 1.
        modelLevel = GameManager.Instance.modelLevel;
        txtMapName.text = (modelLevel.id + 1).ToString();
        txtMap.text = GameSupportUI.OnGetMapName(modelLevel.map);
        txtMissionName.color = GameSupportUI.OnGetColorByHexCode("ce482d");
        txtMissionName.text = modelLevel.name + "\n" + modelLevel.description;
        txtDescription.text = modelLevel.description;
        onSetLevelRank(modelLevel.rank);
        // Snap to the start offset before activating, then keep close and start disabled until the
        // slide-in completes.
        rectLevelBG.anchoredPosition = startRightPanelLevel;
        rectPanelLevel.gameObject.SetActive(true);
        onLockButtons();
        rectLevelBG.DOAnchorPos(Vector2.zero, timeTween).OnComplete(() =>
        {
            onUnLockButtons();
            // LEVEL is pushed only once the slide has finished; OnHide pops it when its own slide
            // ends.
            UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.LEVEL);
        });
        if (tween == null)
        {
            // Loops without end, jumping back to the start position after each 4-second pass.
            tween = starLight.rectTransform.DOAnchorPosX(endXStarLight, 4).SetLoops(-1, LoopType.Restart); ;
        }
        else
        {
            tween.Restart(true);
        }
    }

    #region button change something
    private void onSetDataWeaponSlot1(PLAYER_ARMS arm)
    {
        weaponSlot1 = arm;
        imgIconWeaponSlot1.gameObject.SetActive(true);
        imgIconWeaponSlot1.sprite = ResourceMapHandle.Instance.OnGetIconWeaponArm(arm);
        int bulletLevel = GameManager.Instance.OnGetPlayerGun(arm).numberBullet;
        int bulletMax = GameManager.Instance.OnGetPlayerGun(arm).numberBulletFullAmmo;
        txtAmmoSlot1.text = bulletLevel.ToString() + "/" + bulletMax.ToString();

        // Cost per bullet is a pack's price divided by the bullets in a pack, e.g. 100 gold for 50
        // bullets gives 2.
        float goldRate = DataManager.OnPriceBoughtAmmo(weaponSlot1) / DataManager.OnGetBoughtAmmo(weaponSlot1);

        // The buy button is shown only when the gun is not full and the player can pay for at
        // least one bullet.
        if (bulletLevel < bulletMax && GameManager.Instance.gold >= goldRate)
        {
            btnBuyAmmoSlot1.gameObject.SetActive(true);
            int _gold = GameManager.Instance.gold;

            ModelGun _playerGun = GameManager.Instance.OnGetPlayerGun(weaponSlot1);
            int gold;
            // Shown price is the full refill cost, capped at all the player's gold: at 2 per
            // bullet with 30 missing, 100 gold shows 60, while 40 gold shows 40.
            if ((_playerGun.numberBulletFullAmmo - _playerGun.numberBullet) * goldRate <= _gold)
            {
                gold = (int)((_playerGun.numberBulletFullAmmo - _playerGun.numberBullet) * goldRate);
            }
            else
            {
                gold = _gold;
            }
            GoldBuyFullSlot1.text = gold.ToString();
        }
        else
        {
            btnBuyAmmoSlot1.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same steps as onSetDataWeaponSlot1, applied to slot 2's fields and buy button.
    /// </summary>
    private void onSetDataWeaponSlot2(PLAYER_ARMS arm)
    {
        weaponSlot2 = arm;
        imgIconWeaponSlot2.gameObject.SetActive(true);
        imgIconWeaponSlot2.sprite = ResourceMapHandle.Instance.OnGetIconWeaponArm(arm);
        int bulletLevel = GameManager.Instance.OnGetPlayerGun(arm).numberBullet;
        int bulletMax = GameManager.Instance.OnGetPlayerGun(arm).numberBulletFullAmmo;
        txtAmmoSlot2.text = bulletLevel.ToString() + "/" + bulletMax.ToString();

        float goldRate = DataManager.OnPriceBoughtAmmo(weaponSlot2) / DataManager.OnGetBoughtAmmo(weaponSlot2);

        if (bulletLevel < bulletMax && GameManager.Instance.gold >= goldRate)
        {
            btnBuyAmmoSlot2.gameObject.SetActive(true);
            int _gold = GameManager.Instance.gold;
            ModelGun _playerGun = GameManager.Instance.OnGetPlayerGun(weaponSlot2);
            int gold;
            if ((_playerGun.numberBulletFullAmmo - _playerGun.numberBullet) * goldRate <= _gold)
            {
                gold = (int)((_playerGun.numberBulletFullAmmo - _playerGun.numberBullet) * goldRate);
            }
            else
            {
                gold = _gold;
            }
            GoldBuyFullSlot2.text = gold.ToString();
        }
        else
        {
            btnBuyAmmoSlot2.gameObject.SetActive(false);
        }
    }

    private void onClickButtonBuyAmmoSlot1()
    {       
        int _gold = GameManager.Instance.gold;
        float goldRate = DataManager.OnPriceBoughtAmmo(weaponSlot1) / DataManager.OnGetBoughtAmmo(weaponSlot1);
        ModelGun _playerGun = GameManager.Instance.OnGetPlayerGun(weaponSlot1);
        int amountBuy, gold;
        // Buy a full refill when affordable; otherwise spend all gold on as many bullets as it
        // covers, so 40 gold at 2 each buys 20, with any fraction truncated.
        if ((_playerGun.numberBulletFullAmmo - _playerGun.numberBullet) * goldRate <= _gold)
        {
            amountBuy = _playerGun.numberBulletFullAmmo - _playerGun.numberBullet;
            gold = (int)((_playerGun.numberBulletFullAmmo - _playerGun.numberBullet) * goldRate);
        }
        else
        {
            amountBuy = (int)(_gold / goldRate);
            gold = _gold;
        }

        // Spend the gold and add the bullets, persist the gun data, then hide the button and
        // redraw the slot, which shows the button again if the gun is still not full and one
        // bullet is affordable.
        GameManager.Instance.OnBuyBullet(weaponSlot1, gold, amountBuy);
        DataManager.OnSaveDataPlayerGun(GameManager.Instance.MODELPLAYERARM);
        btnBuyAmmoSlot1.gameObject.SetActive(false);
        onSetDataWeaponSlot1(weaponSlot1);
    }

    /// <summary>
    /// Mirror of the slot 1 purchase, using the slot 2 arm and button.
    /// </summary>
    private void onClickButtonBuyAmmoSlot2()
    {
        int _gold = GameManager.Instance.gold;
        float goldRate = DataManager.OnPriceBoughtAmmo(weaponSlot2) / DataManager.OnGetBoughtAmmo(weaponSlot2);
        ModelGun _playerGun = GameManager.Instance.OnGetPlayerGun(weaponSlot2);
        int amountBuy, gold;        
        if ((_playerGun.numberBulletFullAmmo - _playerGun.numberBullet) * goldRate <= _gold)
        {
            amountBuy = _playerGun.numberBulletFullAmmo - _playerGun.numberBullet;
            gold = (int)((_playerGun.numberBulletFullAmmo - _playerGun.numberBullet) * goldRate);
        }
        else
        {
            amountBuy = (int)(_gold / goldRate);
            gold = _gold;
        }

        GameManager.Instance.OnBuyBullet(weaponSlot2, gold, amountBuy);
        DataManager.OnSaveDataPlayerGun(GameManager.Instance.MODELPLAYERARM);
        btnBuyAmmoSlot2.gameObject.SetActive(false);
        onSetDataWeaponSlot2(weaponSlot2);
    }

    private void onClickButtonStart()
    {
        // Turns off back navigation on the map before leaving for gameplay.
        UIMapHandle.Instance.canBackHard = false;
        UIMapHandle.Instance.OnUnSubcribeText();
        Debug.Log("onClickButtonStart");
        // Range(0, 100) returns 0 to 99 and the test is inclusive, so a setting of 30 passes on 31
        // of the 100 values.
        if (UnityEngine.Random.Range(0, 100) <= FindObjectOfType<SDKManager>().clickLevelRandom)
        {
            FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, EventTypeCode._eventCodeIndex, "点击关卡开始界面的开始弹出", EventTypeCodeRewardADSCode.NONE);
        }
        // Logs the selected map and the current level id before the scene change.
        GameAnalys.Instance.OnSetData(UIMapHandle.Instance.mapSelected, GameManager.Instance.modelLevel.id);

        SoundManager.Instance.OnStopBGM("bgm_home");
        SoundManager.Instance.OnPlaySFX("click_button", 1);
        GameManager.Instance.OnLoadingSceneAsync("4.GamePlay", null);
        AdsManager.Instance.IsRecentlyShowFulAtSelectLevel = false;
    }

    #region ClickChaneSomeThing

    private void onShowUIquip()
    {
        equipPanel.OnShow(FocusPanel.WEAPON);
    }

    private void onShowSpellEquip()
    {
        equipPanel.OnShow(FocusPanel.SKILL);
    }

    private void onShowShop()
    {
        UIMapHandle.Instance.shopItemHandle.OnShow(FocusPanel.OTHER);
    }
    #endregion

    private void onClickButtonClose()
    {
        Debug.Log("onClickButtonClose");
        // Slide this panel out before telling the map handle that the level panel is closed.
        OnHide();
        UIMapHandle.Instance.OnHideUILevel();
    }

    private void onLockButtons()
    {
        btnClose.enabled = false;
        btnStart.enabled = false;

    }

    private void onUnLockButtons()
    {
        btnClose.enabled = true;
        btnStart.enabled = true;
    }

    /// <summary>
    /// Unlike OnShow, this leaves close and start locked; they are enabled again only when the next
    /// slide-in finishes.
    /// </summary>
    public void OnHide()
    {
        UIMapHandle.Instance.OnBlockBackHard(0.6f);
        UIMapHandle.Instance.OnUnlockSelectLevel();
        modelLevel = null;
        GameManager.Instance.OnResetLevel();
        onLockButtons();
        rectLevelBG.DOAnchorPos(endLeftPanelLevel, timeTween).OnComplete(() =>
        {
            // After sliding out, reset to the start offset, deactivate the panel, and pop the
            // LEVEL entry that OnShow pushed.
            rectLevelBG.anchoredPosition = startRightPanelLevel;
            rectPanelLevel.gameObject.SetActive(false);
            UIMapHandle.Instance.currentUI.Pop();
        });
        // tween is assigned in OnShow, so this expects OnShow to have run first.
        tween.Pause();

    }

    #endregion
    #region Private
    /// <summary>
    /// Stars with index below rank get the orange background, white text and lit sprite, the rest
    /// grey; rank 2 lights stars 0 and 1, rank 0 lights none, and 3 or more lights all three.
    /// </summary>
    private void onSetLevelRank(int rank)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i < rank)
            {
                imgRankBG[i].color = GameSupportUI.OnGetColorByHexCode(hexColorRankBGOrange);
                txtRanks[i].color = GameSupportUI.OnGetColorByHexCode(hexColorTextRank);
                imgStarRank[i].sprite = ResourceMapHandle.Instance.spriteStar;

            }
            else
            {
                imgRankBG[i].color = GameSupportUI.OnGetColorByHexCode(hexColorRankBGGray);
                txtRanks[i].color = GameSupportUI.OnGetColorByHexCode(hexColorTextRankDis);
                imgStarRank[i].sprite = ResourceMapHandle.Instance.spriteStarDisable;
            }
        }
    }
    #endregion
}
