/*
 * Runs a shop panel for a fixed set of four item types. It lists them as pooled tiles, shows the
 * selected item's details, prices it in gold and diamonds, and handles buy, equip and unequip
 * clicks. OnShow hides every tile, clears the selection and rebuilds the list, which selects
 * SHOE_SPEED by default. Selecting an item fills the info area and calls SetUpButton, which caches
 * the gold price and sets the two buy flags. The click handlers read that cached state, ask
 * GameManager to change player data, and on success refresh the tiles and notify the map, home or
 * gameplay UI that is present.
 */
using System.Collections.Generic;
using GameSupport;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIShopOtherPanel : MonoBehaviour
{
    public GameObject PrefabUnitItem;
    public Transform ItemContent;

    /// <summary>
    /// ITEM_TYPE.NONE means nothing is selected. OnShow resets it to NONE so that InitItem picks a
    /// default, while OnRefreshItemUse keeps it so the same item is re-selected after a rebuild.
    /// </summary>
    private ITEM_TYPE CurrentSelectedItem;

    [Header("Info")]
    public Image InfoIcon;
    public Text InfoName;
    public Text InfoDescription;
    public Text InfoQuality;
    public EventTrigger btnBuyGold;
    public EventTrigger btnBuyDiamond;
    public EventTrigger btnItemEquipOn;
    public EventTrigger btnItemUnEquip;
    public GameObject btnItemEquipOff;
    public Text txtGoldBuy;
    public Text txtDiamondBuy;
    public Image imgButtonBuyGold;
    public Image imgButtonBuyDiamond;

    /// <summary>
    /// The two flags are written only by onShowButtonBuyGold and onShowButtonBuyDiamond. The buy
    /// click handlers read them to decide between attempting a purchase and going straight to the
    /// shortage popup.
    /// </summary>
    private bool canBuyGold = false;
    private bool canBuyDiamond = false;
    /// <summary>
    /// Gold price of the current item as last computed by SetUpButton. onBtnBuyGoldClick passes
    /// this cached value to GameManager.OnBuyNewItem, so SetUpButton must have run for the current
    /// selection before that click.
    /// </summary>
    private int gold;


    /// <summary>
    /// Pool of spawned tiles. Entries are never removed; they are only deactivated by HideAllItems
    /// and reactivated by onGetPrefabItem.
    /// </summary>
    private List<UnitItemController> ListItem = new List<UnitItemController>();

    private ITEM_TYPE[] ListPlayerItemDefault;

    void Awake()
    {
        // The order here is the order in which tiles are reactivated and set up. InitItem relies
        // on SHOE_SPEED being in this list to find a tile to select by default.
        ListPlayerItemDefault = new ITEM_TYPE[]
        {
            ITEM_TYPE.BLOOD_BOX,
            ITEM_TYPE.IRON,
            ITEM_TYPE.POWER_DRINK,
            ITEM_TYPE.SHOE_SPEED
        };
    }

    // Use this for initialization
    void Start()
    {
        // Each button's EventTrigger is wired to a private handler. Those handlers act on
        // CurrentSelectedItem, so they assume an item was selected through OnClickToItem first.
        GameSupportUI.OnInitButton(btnBuyGold, onBtnBuyGoldClick);
        GameSupportUI.OnInitButton(btnBuyDiamond, onBtnBuyDiamondClick);
        GameSupportUI.OnInitButton(btnItemEquipOn, onBtnEquipItemClick);
        GameSupportUI.OnInitButton(btnItemUnEquip, onBtnUnEquipItemClick);

    }

    public void OnShow()
    {
        // Tiles are hidden before InitItem so that onGetPrefabItem reuses them. Without this, each
        // showing would instantiate four more tiles.
        HideAllItems();
        CurrentSelectedItem = ITEM_TYPE.NONE;
        InitItem();
    }

    public void OnClickToItem(ITEM_TYPE ItemType)
    {
        // Only the previously selected tile is told it is unselected, and only when the selection
        // actually changes and a previous one exists.
        if(ItemType != CurrentSelectedItem && CurrentSelectedItem != ITEM_TYPE.NONE)
        {
            GetUnitItemControllerByType(CurrentSelectedItem).OnUnselected();
        }
        CurrentSelectedItem = ItemType;
        InfoIcon.sprite = ResourceHomeHandle.Instance.OnGetIconItem(ItemType);
        ModelItem model;
        // Bought items take their data from the player's record through GameManager. Unbought
        // items fall back to DataManager's default model, so the panel can show and price items
        // the player does not own. The same lookup is repeated in SetUpButton and
        // onBtnBuyGoldClick.
        if(GameManager.Instance.MODELPLAYERITEM.ListItemBoughtID.Contains(ItemType))
        {
            model = GameManager.Instance.OnGetPlayerItem(ItemType);
        }
        else
        {
            model = DataManager.OnGetModelItemDefault(ItemType);
        }
        InfoName.text = model.name;
        InfoDescription.text = model.description;
        // InfoQuality displays the model's quantity value.
        InfoQuality.text = model.quantity.get().ToString();
        SetUpButton();

        // All three equip-state controls are cleared first, so exactly one of them ends up active
        // through the chain below.
        btnItemEquipOn.gameObject.SetActive(false);
        btnItemUnEquip.gameObject.SetActive(false);
        btnItemEquipOff.SetActive(false);

        // OnGetModelItems is read at indexes 0 and 1. Equipping is offered only when one of these
        // two entries has type NONE.
        ModelItem item0 = GameManager.Instance.OnGetModelItems(0);
        ModelItem item1 = GameManager.Instance.OnGetModelItems(1);

        
        // The model's state picks the control. State -1 shows btnItemEquipOff, state 1 shows the
        // unequip button, and any other state shows the equip button only if one of the two
        // entries above is empty; otherwise btnItemEquipOff is shown.
        if(model.state == -1)
        {
            btnItemEquipOff.SetActive(true);
            
        }
        else if(model.state == 1)
        {
            btnItemUnEquip.gameObject.SetActive(true);
        }
        else if(item0.type == ITEM_TYPE.NONE || item1.type == ITEM_TYPE.NONE)
        {
            btnItemEquipOn.gameObject.SetActive(true);
        }
        else
        {
            btnItemEquipOff.SetActive(true);
        }
    }
    
    public void SetUpButton()
    {
        ModelItem model;
        if (GameManager.Instance.MODELPLAYERITEM.ListItemBoughtID.Contains(CurrentSelectedItem))
        {
            model = GameManager.Instance.OnGetPlayerItem(CurrentSelectedItem);
        }
        else
        {
            model = DataManager.OnGetModelItemDefault(CurrentSelectedItem);
        }
        if(model.state != -1)
        {
            // The price is the base gold plus half the base gold, using integer division, for each
            // unit of quantity. For example, base 100 and quantity 3 give 100 + 50 * 3 = 250, and
            // with base 101 the half is still 50.
            gold = model.gold.get() + model.gold.get() / 2 * model.quantity.get();
        }
        else
        {
            // For state -1 the quantity count is reduced by one. Base 100 and quantity 3 then give
            // 100 + 50 * 2 = 200.
            gold = model.gold.get() + model.gold.get() / 2 * (model.quantity.get() - 1);
        }
        
        // Whether the player can afford the price only changes the flag and sprite; the price text
        // is shown either way.
        if (GameManager.Instance.gold < gold)
        {
            onShowButtonBuyGold(false, gold);
        }
        else
        {
            onShowButtonBuyGold(true, gold);
        }
        // The diamond price comes from GameManager.OnPriceDiamondNewItem rather than from the
        // model, and it is compared directly with the player's diamond count.
        if (GameManager.Instance.diamond < GameManager.Instance.OnPriceDiamondNewItem(CurrentSelectedItem))
        {
            onShowButtonBuyDiamond(false, GameManager.Instance.OnPriceDiamondNewItem(CurrentSelectedItem));
        }
        else
        {
            onShowButtonBuyDiamond(true, GameManager.Instance.OnPriceDiamondNewItem(CurrentSelectedItem));
        }
    }

    public void OnRefreshItemUse()
    {
        // Only a panel that is active rebuilds itself. OnClickToItem is then called directly so
        // the info area and buttons reflect the new equip state of the kept selection.
        if(gameObject.activeSelf)
        {
            HideAllItems();
            InitItem();
            OnClickToItem(CurrentSelectedItem);
        }
    }

    void onBtnUnEquipItemClick()
    {
        // The panel refreshes and the map UI is notified only when GameManager reports success.
        // The map UI is notified only while it exists and is active.
        bool check = GameManager.Instance.OnUnEquipedItem(CurrentSelectedItem);
        if (check)
        {
            if(UIMapHandle.Instance != null && UIMapHandle.Instance.gameObject.activeSelf)
            {
                UIMapHandle.Instance.OnUnUseItemSuccess();
            }
            OnRefreshItemUse();
        }
    }

    void onBtnEquipItemClick()
    {
        bool check = GameManager.Instance.OnEquipItem(CurrentSelectedItem);
        if (check)
        {
            if (UIMapHandle.Instance != null && UIMapHandle.Instance.gameObject.activeSelf)
            {
                UIMapHandle.Instance.OnUseItemSuccess();
            }
            OnRefreshItemUse();
        }
    }

    private UnitItemController GetUnitItemControllerByType(ITEM_TYPE Type)
    {
        // This is a linear search over the pool, including hidden tiles, and it returns the first
        // match. It returns null when no tile has that type.
        foreach(UnitItemController item in ListItem)
        {
            if (item.ItemType == Type)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Four pooled tiles are activated and set up under ItemContent, one for each default type,
    /// with PLAYER_ARMS.NONE and this panel's GameObject.
    /// </summary>
    private void InitItem()
    {
        foreach (ITEM_TYPE type in ListPlayerItemDefault)
        {
            UnitItemController item = onGetPrefabItem();
            item.gameObject.transform.SetParent(ItemContent.transform);
            item.SetupData(type, PLAYER_ARMS.NONE, gameObject, true);
        }
        // When nothing is selected, the SHOE_SPEED tile is clicked on the panel's behalf so the
        // info area is not left empty.
        if(CurrentSelectedItem == ITEM_TYPE.NONE)
        {
            GetUnitItemControllerByType(ITEM_TYPE.SHOE_SPEED).OnClickItem();
        }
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

    private UnitItemController onGetPrefabItem()
    {
        // The first inactive pooled tile is reused. A new instance is created only when every
        // pooled tile is already active.
        if (ListItem.Count > 0)
        {
            foreach (UnitItemController unit in ListItem)
            {
                if (!unit.gameObject.activeSelf)
                {
                    unit.gameObject.SetActive(true);
                    return unit;
                }
            }
        }
        // The prefab must carry a UnitItemController, because the component returned here is added
        // to the pool and used without a check.
        GameObject prefabUnit = Instantiate(PrefabUnitItem);
        UnitItemController unitController = prefabUnit.GetComponent<UnitItemController>();
        ListItem.Add(unitController);
        return unitController;
    }

    void onBtnBuyGoldClick()
    {
        Debug.Log("onClickButtonBuy");
        if (canBuyGold)
        {
            // The purchase is attempted only when SetUpButton found enough gold. The cached gold
            // price is sent to GameManager, which decides whether the purchase succeeds.
            bool checkBuyItem = GameManager.Instance.OnBuyNewItem(CurrentSelectedItem, gold);
            if(checkBuyItem)
            {
                onShowButtonBuyDiamond(true, GameManager.Instance.OnPriceDiamondNewItem(CurrentSelectedItem));
                onShowButtonBuyGold(true, gold);
                // After a purchase the tile is set up again and clicked, so its display and the
                // info area show the updated item data.
                GetUnitItemControllerByType(CurrentSelectedItem).SetupData(CurrentSelectedItem, PLAYER_ARMS.NONE, gameObject, true);
                GetUnitItemControllerByType(CurrentSelectedItem).OnClickItem();
                // Only the first non-null handle in the order map, home, gameplay is told about
                // the purchase.
                if(UIMapHandle.Instance != null)
                {
                    UIMapHandle.Instance.OnBuyItemSuccess();
                }
                else if(UIHomeHandle.Instance != null)
                {
                    UIHomeHandle.Instance.OnBuyItemSuccess();
                }
                else if(GamePlayUIHandle.Instance != null)
                {
                    GamePlayUIHandle.Instance.OnBuyItemSuccess();
                }
            }
            else
            {
                ModelItem model;
                if (GameManager.Instance.MODELPLAYERITEM.ListItemBoughtID.Contains(CurrentSelectedItem))
                {
                    model = GameManager.Instance.OnGetPlayerItem(CurrentSelectedItem);
                }
                else
                {
                    model = DataManager.OnGetModelItemDefault(CurrentSelectedItem);
                }
                // On failure the price is computed again with the same formula, in a local
                // variable that shadows the gold field.
                int gold;
                if (model.state != -1)
                {
                    gold = model.gold.get() + model.gold.get() / 2 * model.quantity.get();
                }
                else
                {
                    gold = model.gold.get() + model.gold.get() / 2 * (model.quantity.get() - 1);
                }

                int costMoney = gold;
                if (costMoney > 0)
                {
                    // The message contains the full gold price, formatted with digit grouping.
                    string message = "你需要 " + costMoney.ToString("#,##0") + "  金币来完成你的购买";
                    // The popup state is pushed onto the map UI stack, the home UI stack, or both,
                    // whichever exist. The popup callback pops the same stacks before opening the
                    // gold purchase screen, which keeps each push matched with a pop.
                    if (UIMapHandle.Instance != null)
                    {
                        UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
                    }
                    if (UIHomeHandle.Instance != null)
                    {
                        UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
                    }
                    UIMapPopUpHandle.Instance.OnShow(message, () =>
                    {
                        if (UIMapHandle.Instance != null)
                        {
                            UIMapHandle.Instance.currentUI.Pop();
                        }
                        if (UIHomeHandle.Instance != null)
                        {
                            UIHomeHandle.Instance.currentUI.Pop();
                        }
                        UIBuyGoldController.Instance.OnShow();
                    });    
                }
            }
            return;
        }
        else
        {
            // When canBuyGold is false, no purchase is attempted, and the shortage popup is built
            // in the same way as in the failure branch above.
            ModelItem model;
            if (GameManager.Instance.MODELPLAYERITEM.ListItemBoughtID.Contains(CurrentSelectedItem))
            {
                model = GameManager.Instance.OnGetPlayerItem(CurrentSelectedItem);
            }
            else
            {
                model = DataManager.OnGetModelItemDefault(CurrentSelectedItem);
            }
            int gold;
            if (model.state != -1)
            {
                gold = model.gold.get() + model.gold.get() / 2 * model.quantity.get();
            }
            else
            {
                gold = model.gold.get() + model.gold.get() / 2 * (model.quantity.get() - 1);
            }

            int costMoney = gold;
            if (costMoney > 0)
            {
                string message = "你需要 " + costMoney.ToString("#,##0") + "  金币来完成你的购买";
                if (UIMapHandle.Instance != null)
                {
                    UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
                }
                if (UIHomeHandle.Instance != null)
                {
                    UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
                }
                UIMapPopUpHandle.Instance.OnShow(message, () =>
                {
                    if (UIMapHandle.Instance != null)
                    {
                        UIMapHandle.Instance.currentUI.Pop();
                    }
                    if (UIHomeHandle.Instance != null)
                    {
                        UIHomeHandle.Instance.currentUI.Pop();
                    }
                    UIBuyGoldController.Instance.OnShow();
                });
            }
        } 
    }

    void onBtnBuyDiamondClick()
    {
        if (canBuyDiamond)
        {
            // The diamond price is fetched again here instead of being cached.
            // onShowButtonBuyDiamond also calls the same GameManager method.
            bool checkBuyItem = GameManager.Instance.OnBuyNewItemDiamond(CurrentSelectedItem, GameManager.Instance.OnPriceDiamondNewItem(CurrentSelectedItem));
            if (checkBuyItem)
            {
                onShowButtonBuyDiamond(true, GameManager.Instance.OnPriceDiamondNewItem(CurrentSelectedItem));
                onShowButtonBuyGold(true, gold);
                GetUnitItemControllerByType(CurrentSelectedItem).SetupData(CurrentSelectedItem, PLAYER_ARMS.NONE, gameObject, true);
                GetUnitItemControllerByType(CurrentSelectedItem).OnClickItem();
                if (UIMapHandle.Instance != null)
                {
                    UIMapHandle.Instance.OnBuyItemSuccess();
                }
                else if (UIHomeHandle.Instance != null)
                {
                    UIHomeHandle.Instance.OnBuyItemSuccess();
                }
                else if (GamePlayUIHandle.Instance != null)
                {
                    GamePlayUIHandle.Instance.OnBuyItemSuccess();
                }
            }
            else
            {
                // Unlike the gold message, this amount is the shortfall: the price minus the
                // diamonds held. For example, a price of 30 with 12 held gives 18. If the
                // difference is zero or less, no popup is shown.
                int diamond = GameManager.Instance.OnPriceDiamondNewItem(CurrentSelectedItem) - GameManager.Instance.diamond;
                if (diamond > 0)
                {
                    string message = "你需要 " + diamond.ToString("#,##0") + "  钻石来完成你的购买";
                    if (UIMapHandle.Instance != null)
                    {
                        UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
                    }
                    if (UIHomeHandle.Instance != null)
                    {
                        UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
                    }
                    UIMapPopUpHandle.Instance.OnShow(message, () =>
                    {
                        if (UIMapHandle.Instance != null)
                        {
                            UIMapHandle.Instance.currentUI.Pop();
                        }
                        if (UIHomeHandle.Instance != null)
                        {
                            UIHomeHandle.Instance.currentUI.Pop();
                        }
                        // The diamond shortage popup leads to UIStoreHandle, whereas the gold
                        // shortage popup leads to UIBuyGoldController.
                        UIStoreHandle.Instance.OnShow();
                    });
                }
            }
            return;
        }
        else
        {
            int diamond = GameManager.Instance.OnPriceDiamondNewItem(CurrentSelectedItem) - GameManager.Instance.diamond;
            if (diamond > 0)
            {
                string message = "你需要 " + diamond.ToString("#,##0") + "  钻石来完成你的购买";
                if (UIMapHandle.Instance != null)
                {
                    UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
                }
                if (UIHomeHandle.Instance != null)
                {
                    UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
                }
                UIMapPopUpHandle.Instance.OnShow(message, () =>
                {
                    if (UIMapHandle.Instance != null)
                    {
                        UIMapHandle.Instance.currentUI.Pop();
                    }
                    if (UIHomeHandle.Instance != null)
                    {
                        UIHomeHandle.Instance.currentUI.Pop();
                    }
                    UIStoreHandle.Instance.OnShow();
                });
            }
        }
    }

    /// <summary>
    /// This sets the flag the gold click handler reads and always makes the button visible. The
    /// amount is formatted with digit grouping and no decimals, so 1250 becomes "1,250".
    /// </summary>
    void onShowButtonBuyGold(bool isGreen, float gold)
    {
        canBuyGold = isGreen;
        btnBuyGold.gameObject.SetActive(true);
        txtGoldBuy.text = gold.ToString("#,##0");
        if (isGreen)
        {

            imgButtonBuyGold.sprite = ResourceHomeHandle.Instance.spriteButtonGreen;
        }
        else
        {
            imgButtonBuyGold.sprite = ResourceHomeHandle.Instance.spriteButtonGray;
        }
        // SetNativeSize resizes the image to the sprite that was just assigned.
        imgButtonBuyGold.SetNativeSize();
    }
    /// <summary>
    /// This mirrors onShowButtonBuyGold for the diamond button and the canBuyDiamond flag.
    /// </summary>
    void onShowButtonBuyDiamond(bool isGreen, float diamond)
    {
        canBuyDiamond = isGreen;
        btnBuyDiamond.gameObject.SetActive(true);
        txtDiamondBuy.text = diamond.ToString("#,##0");
        if (isGreen)
        {

            imgButtonBuyDiamond.sprite = ResourceHomeHandle.Instance.spriteButtonGreen;
        }
        else
        {
            imgButtonBuyDiamond.sprite = ResourceHomeHandle.Instance.spriteButtonGray;
        }
        imgButtonBuyDiamond.SetNativeSize();
    }
}
