using System.Collections.Generic;
using GameSupport;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Shop panel with two tabs: weapons, bought with gold or diamonds once their unlock requirements
/// are met (strength level and cleared map level, see GameManager.OnBuyNewArm), and the item shop
/// (UIShopOtherPanel, FocusPanel.OTHER). Its object is named "UIShopItemWeapon": purchases elsewhere
/// broadcast "SetUpButton" to it. On the map it shows SHOP and pushes ShopItem onto the back-key
/// stack while open.
/// </summary>
public class UIShopItemWeaponController : MonoBehaviour
{
    public GameObject PrefabUnitItem;

    [Header("Tabs")]
    public GameObject panelWeapon;
    public UIShopOtherPanel shopOtherPanel;
    public EventTrigger btnTabWeapon;
    public EventTrigger btnTabOther;
    public EventTrigger btnClose;

    [Header("Weapon")]
    public Transform ArmContent;
    public Image InfoIcon;
    public Text InfoName;
    public Text InfoDescription;
    public Text InfoRequire;
    public EventTrigger btnBuyGold;
    public EventTrigger btnBuyDiamond;
    public Text txtGoldBuy;
    public Text txtDiamondBuy;
    public Image imgButtonBuyGold;
    public Image imgButtonBuyDiamond;
    public GameObject objBought;

    /// <summary>
    /// Guns for sale, in PLAYER_ARMS order; the sword is never sold.
    /// </summary>
    private readonly PLAYER_ARMS[] ListArmShop = new PLAYER_ARMS[]
    {
        PLAYER_ARMS.BOW, PLAYER_ARMS.PISTOL, PLAYER_ARMS.DUAL_PISTOL, PLAYER_ARMS.AK47, PLAYER_ARMS.SHOTGUN,
        PLAYER_ARMS.GATLING_GUN, PLAYER_ARMS.AWM_GUN, PLAYER_ARMS.BAZOOKA, PLAYER_ARMS.FIRE_GUN,
        PLAYER_ARMS.THUNDER_GUN, PLAYER_ARMS.NUCLEAR_GUN
    };

    /// <summary>
    /// Pooled rows; hidden and reused, never destroyed.
    /// </summary>
    private List<UnitItemController> ListItem = new List<UnitItemController>();

    private PLAYER_ARMS CurrentSelectedArm = PLAYER_ARMS.NONE;
    private bool isOpen = false;

    /// <summary>
    /// Starts hidden, unless the first OnShow is what wakes it.
    /// </summary>
    void Awake()
    {
        if (!isOpen)
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        GameSupportUI.OnInitButton(btnTabWeapon, () => onShowTab(FocusPanel.WEAPON), "click_button");
        GameSupportUI.OnInitButton(btnTabOther, () => onShowTab(FocusPanel.OTHER), "click_button");
        GameSupportUI.OnInitButton(btnClose, OnHide, "click_button");
        GameSupportUI.OnInitButton(btnBuyGold, () => OnClickBuyWeaponGold(CurrentSelectedArm), "click_button");
        GameSupportUI.OnInitButton(btnBuyDiamond, () => OnClickBuyWeaponDiamond(CurrentSelectedArm), "click_button");
    }

    /// <summary>
    /// OTHER opens the item tab; any other value the weapon tab. Called again while open, it only
    /// switches the tab.
    /// </summary>
    public void OnShow(FocusPanel focus)
    {
        if (!isOpen)
        {
            isOpen = true;
            gameObject.SetActive(true);
            if (UIMapHandle.Instance != null)
            {
                UIMapHandle.Instance.mapPanel = MAP_PANEL_UI.SHOP;
                UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.ShopItem);
            }
        }
        onShowTab(focus == FocusPanel.OTHER ? FocusPanel.OTHER : FocusPanel.WEAPON);
    }

    /// <summary>
    /// Pops the ShopItem entry; the map goes back to the equip popup if it is open under the shop,
    /// otherwise to the level panel (as the back key's SHOP branch does).
    /// </summary>
    public void OnHide()
    {
        if (!isOpen)
            return;

        isOpen = false;
        gameObject.SetActive(false);
        if (UIMapHandle.Instance != null)
        {
            UIMapHandle map = UIMapHandle.Instance;
            if (map.currentUI.Count > 0 && map.currentUI.Peek() == MAP_PANEL_UI.ShopItem)
            {
                map.currentUI.Pop();
            }
            map.mapPanel = map.uiLevelHandle.equipPanel.gameObject.activeSelf ? MAP_PANEL_UI.POPUP_EQUIP : MAP_PANEL_UI.LEVEL;
        }
    }

    /// <summary>
    /// Message from a weapon row (UnitItemController.OnClickItem): shows the gun, its requirements
    /// and its prices.
    /// </summary>
    public void OnClickToWeapon(PLAYER_ARMS arm)
    {
        if (arm != CurrentSelectedArm && CurrentSelectedArm != PLAYER_ARMS.NONE)
        {
            UnitItemController previous = GetUnitItemControllerByType(CurrentSelectedArm);
            if (previous != null)
                previous.OnUnselected();
        }
        CurrentSelectedArm = arm;

        if (ResourceMapHandle.Instance != null)
            InfoIcon.sprite = ResourceMapHandle.Instance.OnGetIconWeaponArm(arm);
        else
            InfoIcon.sprite = ResourceHomeHandle.Instance.OnGetIconWeaponArm(arm);
        InfoIcon.SetNativeSize();

        ModelGun model = onGetModelGun(arm);
        if (model != null)
        {
            InfoName.text = model.name;
            InfoDescription.text = "*伤害 : " + model.modelBullet.damage.ToString() + "\n" + model.description;
        }
        else
        {
            InfoName.text = GameSupportUI.OnGetArmName(arm);
            InfoDescription.text = "";
        }
        InfoRequire.text = onGetRequireText(arm);

        SetUpButton();
    }

    /// <summary>
    /// Redraws the buy buttons for the selected gun: hidden once it is owned, gray while it is locked
    /// or too dear. Also the receiver of the "SetUpButton" broadcast after gold or diamonds change.
    /// </summary>
    public void SetUpButton()
    {
        if (CurrentSelectedArm == PLAYER_ARMS.NONE)
            return;

        bool isOwned = GameManager.Instance.OnGetPlayerGun(CurrentSelectedArm) != null;
        objBought.SetActive(isOwned);
        btnBuyGold.gameObject.SetActive(!isOwned);
        btnBuyDiamond.gameObject.SetActive(!isOwned);
        if (isOwned)
            return;

        int gold = GameManager.Instance.OnPriceNewArm(CurrentSelectedArm);
        int diamond = GameManager.Instance.OnPriceDiamondNewArm(CurrentSelectedArm);
        txtGoldBuy.text = gold.ToString("#,##0");
        txtDiamondBuy.text = diamond.ToString("#,##0");

        bool isUnlocked = onIsUnlocked(CurrentSelectedArm);
        imgButtonBuyGold.sprite = onGetButtonSprite(isUnlocked && GameManager.Instance.gold >= gold);
        imgButtonBuyDiamond.sprite = onGetButtonSprite(isUnlocked && GameManager.Instance.diamond >= diamond);
    }

    /// <summary>
    /// Buys the gun for OnPriceNewArm gold. A locked gun shows its requirements; too little gold
    /// shows the shortfall popup, whose OK opens the gold exchange.
    /// </summary>
    public void OnClickBuyWeaponGold(PLAYER_ARMS arm)
    {
        if (arm == PLAYER_ARMS.NONE || arm == PLAYER_ARMS.SWORD || GameManager.Instance.OnGetPlayerGun(arm) != null)
            return;

        if (!onIsUnlocked(arm))
        {
            onShowPopup("解锁需要: " + onGetRequireText(arm), false, false);
            return;
        }

        int price = GameManager.Instance.OnPriceNewArm(arm);
        if (GameManager.Instance.OnBuyNewArm(arm, price))
        {
            onBuySuccess(arm);
        }
        else if (GameManager.Instance.gold < price)
        {
            OnShowNotEnoughGold(price);
        }
    }

    /// <summary>
    /// Buys the gun for OnPriceDiamondNewArm diamonds. Too few diamonds shows the shortfall popup,
    /// whose OK opens the store.
    /// </summary>
    public void OnClickBuyWeaponDiamond(PLAYER_ARMS arm)
    {
        if (arm == PLAYER_ARMS.NONE || arm == PLAYER_ARMS.SWORD || GameManager.Instance.OnGetPlayerGun(arm) != null)
            return;

        if (!onIsUnlocked(arm))
        {
            onShowPopup("解锁需要: " + onGetRequireText(arm), false, false);
            return;
        }

        int price = GameManager.Instance.OnPriceDiamondNewArm(arm);
        if (GameManager.Instance.OnBuyNewArmDiamond(arm, price))
        {
            onBuySuccess(arm);
        }
        else if (GameManager.Instance.diamond < price)
        {
            onShowPopup("你需要 " + (price - GameManager.Instance.diamond).ToString("#,##0") + "  钻石来完成你的购买", true, true);
        }
    }

    /// <summary>
    /// The row gets its bought tag, and the weapon lists that may be open under the shop are rebuilt
    /// so the new gun shows in them.
    /// </summary>
    private void onBuySuccess(PLAYER_ARMS arm)
    {
        UnitItemController row = GetUnitItemControllerByType(arm);
        if (row != null)
            row.OnBought();
        OnClickToWeapon(arm);

        if (UIMapHandle.Instance != null)
        {
            if (UIMapHandle.Instance.uiLevelHandle.equipPanel.weaponPanel.gameObject.activeInHierarchy)
                UIMapHandle.Instance.uiLevelHandle.equipPanel.weaponPanel.OnShow();
        }
        else if (UIHomeHandle.Instance != null)
        {
            if (UIHomeHandle.Instance.equipPanel.weaponPanel.gameObject.activeInHierarchy)
                UIHomeHandle.Instance.equipPanel.weaponPanel.OnShow();
        }
        if (UIUpgradeWeaponHandle.Instance != null)
        {
            UIUpgradeWeaponHandle.Instance.OnShowPanelEquip();
        }
    }

    private void onShowTab(FocusPanel focus)
    {
        bool isWeapon = focus != FocusPanel.OTHER;
        panelWeapon.SetActive(isWeapon);
        shopOtherPanel.gameObject.SetActive(!isWeapon);
        if (isWeapon)
        {
            HideAllItems();
            InitArm();
        }
        else
        {
            shopOtherPanel.OnShow();
        }
    }

    /// <summary>
    /// One row per gun for sale; owned guns show their bought tag. The gun selected last time stays
    /// selected, else the first one not owned yet.
    /// </summary>
    private void InitArm()
    {
        foreach (PLAYER_ARMS arm in ListArmShop)
        {
            UnitItemController item = onGetPrefabItem();
            item.gameObject.transform.SetParent(ArmContent.transform);
            item.SetupData(ITEM_TYPE.NONE, arm, gameObject, true);
        }

        if (CurrentSelectedArm == PLAYER_ARMS.NONE)
        {
            CurrentSelectedArm = ListArmShop[ListArmShop.Length - 1];
            foreach (PLAYER_ARMS arm in ListArmShop)
            {
                if (GameManager.Instance.OnGetPlayerGun(arm) == null)
                {
                    CurrentSelectedArm = arm;
                    break;
                }
            }
        }
        GetUnitItemControllerByType(CurrentSelectedArm).OnClickItem();
    }

    /// <summary>
    /// Strength level (OnStrongRequire counts from 1, the stored level from 0) and the map level
    /// GameSupportUI.OnCheckWeaponLevelRequire asks for, as GameManager.OnBuyNewArm checks them.
    /// </summary>
    private bool onIsUnlocked(PLAYER_ARMS arm)
    {
        return GameSupportUI.OnCheckWeaponLevelRequire(arm)
            && GameManager.Instance.playerLevelStrong >= GameManager.Instance.OnStrongRequire(arm) - 1;
    }

    /// <summary>
    /// "力量 Lv N", then the required map and level when there is one (BOW and PISTOL have none).
    /// </summary>
    private string onGetRequireText(PLAYER_ARMS arm)
    {
        string text = "力量 Lv " + GameManager.Instance.OnStrongRequire(arm);
        if (arm != PLAYER_ARMS.BOW && arm != PLAYER_ARMS.PISTOL)
        {
            ModelGun model = DataManager.OnGetModelGunDefault(arm);
            if (model != null && model.mapRequire != MAP_TYPES.NONE)
            {
                text += "\n" + GameSupportUI.OnGetMapName(model.mapRequire) + " LV" + (model.levelRequire + 1);
            }
        }
        return text;
    }

    /// <summary>
    /// The owned model, else the default one, which holds the requirements and the base damage.
    /// </summary>
    private ModelGun onGetModelGun(PLAYER_ARMS arm)
    {
        ModelGun model = GameManager.Instance.OnGetPlayerGun(arm);
        if (model == null)
        {
            model = DataManager.OnGetModelGunDefault(arm);
        }
        return model;
    }

    private Sprite onGetButtonSprite(bool isGreen)
    {
        if (ResourceMapHandle.Instance != null)
            return isGreen ? ResourceMapHandle.Instance.spriteButtonGreen : ResourceMapHandle.Instance.spriteButtonGray;
        return isGreen ? ResourceHomeHandle.Instance.spriteButtonGreen : ResourceHomeHandle.Instance.spriteButtonGray;
    }

    /// <summary>
    /// The shared OK popup with its own POPUP_NOT_ENOUGH_MONEY stack entry, popped by its OK. For a
    /// shortfall the OK then opens the store (diamonds) or the gold exchange (gold).
    /// </summary>
    public static void OnShowNotEnoughGold(int price)
    {
        onShowPopup("你需要 " + (price - GameManager.Instance.gold).ToString("#,##0") + "  金币来完成你的购买", true, false);
    }

    static void onShowPopup(string message, bool isShortfall, bool isDiamond)
    {
        if (UIMapHandle.Instance != null)
            UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
        if (UIHomeHandle.Instance != null)
            UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);

        UIMapPopUpHandle.Instance.OnShow(message, () =>
        {
            if (UIMapHandle.Instance != null)
                UIMapHandle.Instance.currentUI.Pop();
            if (UIHomeHandle.Instance != null)
                UIHomeHandle.Instance.currentUI.Pop();

            if (!isShortfall)
                return;
            if (isDiamond)
                UIStoreHandle.Instance.OnShow();
            else
                UIBuyGoldController.Instance.OnShow();
        });
    }

    private UnitItemController GetUnitItemControllerByType(PLAYER_ARMS ArmType)
    {
        foreach (UnitItemController item in ListItem)
        {
            if (item.gameObject.activeSelf && item.ArmType == ArmType)
            {
                return item;
            }
        }
        return null;
    }

    private void HideAllItems()
    {
        foreach (UnitItemController item in ListItem)
        {
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The first hidden row, reactivated; a new one only when all are in use.
    /// </summary>
    private UnitItemController onGetPrefabItem()
    {
        foreach (UnitItemController item in ListItem)
        {
            if (!item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(true);
                return item;
            }
        }

        GameObject go = Instantiate(PrefabUnitItem);
        UnitItemController unit = go.GetComponent<UnitItemController>();
        ListItem.Add(unit);
        return unit;
    }
}
