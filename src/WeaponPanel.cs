/*
 * Drives the screen where the player browses weapons and bought items, reads their details, equips
 * or unequips them and opens the upgrade popup. OnShow clears all selection and slot state, then
 * rebuilds the weapon list, the item list and the two weapon and two item slots from GameManager
 * data. List entries are pooled in ListItem: HideAllItems deactivates them and onGetPrefabItem
 * hands inactive ones back out before instantiating more. Clicks on entries or slots lead to
 * OnClickToWeapon or OnClickToItem, which fill the info panel and choose which buttons show; equip
 * handlers change GameManager state, then redraw the slots.
 */
using GameSupport;
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WeaponPanel : MonoBehaviour {

    /// <summary>
    /// Template cloned by onGetPrefabItem when the pool has no inactive entry to reuse.
    /// </summary>
    public GameObject PrefabUnitItem;

    public PlayerUIAnimation playerAnimation;

    /// <summary>
    /// Arm shown in the preview animation and acted on by the equip, unequip and upgrade buttons;
    /// NONE after OnShow until a weapon is selected.
    /// </summary>
    public PLAYER_ARMS playerArm;

    public UIUpgradeWeaponPopup uiPopupUpgrade;

    public UIShopItemWeaponController shopItemHandle;

    [Header("Arm")]
    public Transform ArmContent;

    /// <summary>
    /// Pool of every list entry created so far, for both weapons and items, active or hidden;
    /// entries are reused and never removed.
    /// </summary>
    private List<UnitItemController> ListItem = new List<UnitItemController>();

    [Header("Item")]
    public Transform ItemContent;

    [Header("Info")]
    public Image InfoIcon;
    public Text InfoName;
    public Text InfoInfo;
    public Text InfoDescription;

    public EventTrigger btnUpgradeOn;
    public EventTrigger btnEquipOn;
    public EventTrigger btnUnEquip;

    public GameObject btnUpgradeOff;
    public GameObject btnEquipOff;

    public Text UpradeText;

    public GameObject ItemButton;
    public GameObject ArmButton;

    public EventTrigger btnShop;

    public EventTrigger btnItemEquipOn;
    public EventTrigger btnItemUnEquip;
    public GameObject btnItemEquipOff;

    [Header("Left Equip")]
    public Image EquipSlot1Icon;
    public Image EquipSlot2Icon;
    /// <summary>
    /// Weapons shown in the two left slots, NONE when a slot is empty; OnClickToWeapon enables the
    /// equip button only while at least one of them is NONE.
    /// </summary>
    PLAYER_ARMS playerArmEquipSlot1;
    PLAYER_ARMS playerArmEquipSlot2;
    public EventTrigger btnArmEquipSlot1;
    public EventTrigger btnArmEquipSlot2;

    public EventTrigger btnItemEquipSlot1;
    public EventTrigger btnItemEquipSlot2;
    public Image EquipItemSlot1Icon;
    public Image EquipItemSlot2Icon;
    public Text txtEquipItemSlot1;
    public Text txtEquipItemSlot2;

    /// <summary>
    /// Items shown in the two item slots; a NONE here is what lets OnClickToItem offer the equip
    /// button.
    /// </summary>
    ITEM_TYPE ItemEquipSlot1 = ITEM_TYPE.NONE;
    ITEM_TYPE ItemEquipSlot2 = ITEM_TYPE.NONE;
    /// <summary>
    /// Entries currently highlighted in the lists, remembered so the previous one can be unselected
    /// when another is chosen.
    /// </summary>
    ITEM_TYPE CurrentSelectedItem = ITEM_TYPE.NONE;
    PLAYER_ARMS CurrentSelectedArm;

    // Use this for initialization
    void Start () {
        {//Upgrade
            // Each button is bound once, at Start, to its handler together with the shared
            // "click_button" argument.
            GameSupportUI.OnInitButton(btnUpgradeOn, onClickButtonUpgrade, "click_button");
        }
        {//Equip
            GameSupportUI.OnInitButton(btnEquipOn, onBtnEquipClick, "click_button");
        }
        {//Unequip
            GameSupportUI.OnInitButton(btnUnEquip, onBtnUnEquipClick, "click_button");
        }
        {//Shop
            GameSupportUI.OnInitButton(btnShop, onBtnShopClick, "click_button");
        }
         {//Item Equip
            GameSupportUI.OnInitButton(btnItemEquipOn, onBtnEquipItemClick, "click_button");
        }
          {//Item UnEquip
            GameSupportUI.OnInitButton(btnItemUnEquip, onBtnUnEquipItemClick, "click_button");
        }
    
        {//Btn Select Equip 1
            GameSupportUI.OnInitButton(btnArmEquipSlot1, onBtnArmEquipSlot1Click, "click_button");
        }
         {//Btn Select Equip 2
            GameSupportUI.OnInitButton(btnArmEquipSlot2, onBtnArmEquipSlot2Click, "click_button");
        }

         {//Btn Select Equip Item 1
            GameSupportUI.OnInitButton(btnItemEquipSlot1, onBtnItemEquipSlot1Click, "click_button");
        }
         {//Btn Select Equip Item 2
            GameSupportUI.OnInitButton(btnItemEquipSlot2, onBtnItemEquipSlot2Click, "click_button");
        }
    }

    public void OnShow()
    {
        Debug.Log("WeaponPanel.OnShow");

        // Every pooled entry is hidden first so the Init calls below reuse them instead of leaving
        // the old entries visible and instantiating new ones beside them.
        HideAllItems();

        // Clearing selection and slot state makes the rebuild start fresh; in particular playerArm
        // being NONE is what makes InitArm select the sword by default.
        CurrentSelectedItem = ITEM_TYPE.NONE;
        CurrentSelectedArm = PLAYER_ARMS.NONE;

        playerArmEquipSlot1 = PLAYER_ARMS.NONE;
        playerArmEquipSlot2 = PLAYER_ARMS.NONE;

        playerArm = PLAYER_ARMS.NONE;

        ItemEquipSlot1 = ITEM_TYPE.NONE;
        ItemEquipSlot2 = ITEM_TYPE.NONE;

        gameObject.SetActive(true);

        InitArm();

        InitItem();

        // Slots are filled after the lists, so while InitArm runs both weapon slots still read
        // NONE.
        InitEquipArmSlot();

        InitEquipItemSlot();
    }

    /// <summary>
    /// Shows an item's icon, name, description and count, and picks one of three item buttons:
    /// unequip when the item's state is 1, equip when either item slot is free, otherwise the
    /// disabled equip button.
    /// </summary>
    public void OnClickToItem(ITEM_TYPE ItemType)
    {
        ItemButton.SetActive(true);
        ArmButton.SetActive(false);

        // The previous item is unselected only when a different one is picked; clicking the same
        // item again keeps its highlight.
        if (ItemType != CurrentSelectedItem && CurrentSelectedItem != ITEM_TYPE.NONE)
        {
            GetUnitItemControllerByType(CurrentSelectedItem).OnUnselected();
        }

        // Any selected weapon entry is unselected too, since the info panel now describes an item.
        if (CurrentSelectedArm != PLAYER_ARMS.NONE)
        {
            GetUnitItemControllerByType(CurrentSelectedArm).OnUnselected();
        }

        CurrentSelectedItem = ItemType;

        ModelItem ite = GameManager.Instance.OnGetModelItem(ItemType);

        // ResourceMapHandle is preferred when its instance exists, with ResourceHomeHandle as the
        // fallback; the same choice recurs for every icon in this class.
        if (ResourceMapHandle.Instance != null)
        {
            InfoIcon.sprite = ResourceMapHandle.Instance.OnGetIconItem(ItemType);
        }
        else 
        {
            InfoIcon.sprite = ResourceHomeHandle.Instance.OnGetIconItem(ItemType);
        }

        InfoIcon.SetNativeSize();

        InfoName.text = ite.name;
        InfoDescription.text = ite.description;
        InfoInfo.text = "数量 : " + ite.quantity.get().ToString();

        // All three item buttons are hidden first so that exactly one is shown by the branches
        // below.
        btnItemEquipOn.gameObject.SetActive(false);
        btnItemUnEquip.gameObject.SetActive(false);
        btnItemEquipOff.SetActive(false);

        if (ite.state == 1)
        {
            btnItemUnEquip.gameObject.SetActive(true);
        }
        else
        {
             // Example: slots holding (item A, NONE) leave one free, so equip is offered; with two
             // items slotted only the disabled button appears.
             if (ItemEquipSlot1 == ITEM_TYPE.NONE
                || ItemEquipSlot2 == ITEM_TYPE.NONE)
            {
                btnItemEquipOn.gameObject.SetActive(true);
            }
            else
            {
                btnItemEquipOff.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Selects a weapon: plays the switch animation, moves the highlight, fills the info panel and
    /// decides which upgrade and equip buttons to show, then records the weapon in playerArm.
    /// </summary>
    public void OnClickToWeapon(PLAYER_ARMS ArmType)
    {
        // Both upgrade buttons and all three equip buttons are hidden first; each branch below
        // turns on exactly one upgrade button and one equip-related button.
        btnUpgradeOn.gameObject.SetActive(false);
        btnUpgradeOff.SetActive(false);

        btnEquipOn.gameObject.SetActive(false);
        btnEquipOff.SetActive(false);
        btnUnEquip.gameObject.SetActive(false);

        ItemButton.SetActive(false);
        ArmButton.SetActive(true);

        // Must run before playerArm is overwritten, because OnPlayerUseNewWeapon passes the old
        // playerArm to the animation as the arm being replaced.
        OnPlayerUseNewWeapon(ArmType);
        
        if (ArmType != CurrentSelectedArm && CurrentSelectedArm != PLAYER_ARMS.NONE)
        {
            GetUnitItemControllerByType(CurrentSelectedArm).OnUnselected();
        }

        if (CurrentSelectedItem != ITEM_TYPE.NONE)
        {
            GetUnitItemControllerByType(CurrentSelectedItem).OnUnselected();
        }

        CurrentSelectedArm = ArmType;
        GetUnitItemControllerByType(CurrentSelectedArm).SetupData(ITEM_TYPE.NONE, CurrentSelectedArm, gameObject, false);

        // Guns read their model from GameManager.OnGetPlayerGun; the sword has its own ModelSword
        // and takes the else branch.
        if (ArmType != PLAYER_ARMS.SWORD)
        {
            ModelGun model = GameManager.Instance.OnGetPlayerGun(ArmType);

            if (ResourceMapHandle.Instance != null)
            {
                InfoIcon.sprite = ResourceMapHandle.Instance.OnGetIconWeaponArm(ArmType);
            }
            else 
            {
                InfoIcon.sprite = ResourceHomeHandle.Instance.OnGetIconWeaponArm(ArmType);
            }

            InfoIcon.SetNativeSize();

            InfoName.text = model.name;
            InfoDescription.text = "*伤害 : " + model.modelBullet.damage.ToString() + "\n" +  model.description;
            // levelDamage is zero-based, so levelDamage 0 shows level 1; at 9, shown as level 10,
            // only the disabled upgrade button appears.
            InfoInfo.text = "等级 : " + (model.levelDamage + 1).ToString();

            if (model.levelDamage >= 9)
            {
                btnUpgradeOff.SetActive(true);
            }
            else
            {
                btnUpgradeOn.gameObject.SetActive(true);
            }

            // equipState 1 means the gun is equipped, so unequip is offered; otherwise equip is
            // offered only while a weapon slot is free, the same rule as for items.
            if (model.equipState == 1)
            {
                btnUnEquip.gameObject.SetActive(true);
            }
            else
            {
                if (playerArmEquipSlot1 == PLAYER_ARMS.NONE || playerArmEquipSlot2 == PLAYER_ARMS.NONE)
                {
                    btnEquipOn.gameObject.SetActive(true);
                }
                else
                {
                    btnEquipOff.SetActive(true);
                }
            }
        }
        else
        {
            ModelSword model = GameManager.Instance.modelSword;

            if (ResourceMapHandle.Instance != null)
            {
                InfoIcon.sprite = ResourceMapHandle.Instance.OnGetIconWeaponArm(ArmType);
            }
            else
            {
                InfoIcon.sprite = ResourceHomeHandle.Instance.OnGetIconWeaponArm(ArmType);
            }

            InfoIcon.SetNativeSize();

            InfoName.text = model.name;
            InfoDescription.text = "*伤害 : " + model.damage.ToString() + "\n" + model.description;
            InfoInfo.text = "等级 : " + (model.levelDamage + 1).ToString();

            if (model.levelDamage >= 9)
            {
                btnUpgradeOff.SetActive(true);
            }
            else
            {
                btnUpgradeOn.gameObject.SetActive(true);
            }

            // The sword always gets the disabled equip button, and onBtnUnEquipClick ignores it,
            // so it cannot be equipped or unequipped from this panel.
            btnEquipOff.SetActive(true);
        }

        playerArm = ArmType;
    }

    /// <summary>
    /// The three animation methods forward straight to playerAnimation.
    /// </summary>
    public void OnPlayAnimationStrong()
    {
        playerAnimation.OnPlayAnimationStrong();
    }

    public void OnPlayAnimationSpeed()
    {
        playerAnimation.OnPlayAnimationSpeed();
    }

    public void OnPlayAnimationHP()
    {
        playerAnimation.OnPlayAnimationHP();
    }

    /// <summary>
    /// Hands the preview both the arm being replaced and the new one, then stores the new arm as
    /// current.
    /// </summary>
    public void OnPlayerUseNewWeapon(PLAYER_ARMS _playerArm)
    {
        playerAnimation.OnUseNewArm(playerArm, _playerArm);
        playerArm = _playerArm;
    }

    #region EVENT

    void onBtnShopClick()
    {
        shopItemHandle.OnShow(FocusPanel.OTHER);
    }

    /// <summary>
    /// Unequips playerArm through GameManager; on success swaps the equip buttons, redraws the
    /// weapon slots from the updated equipped list and marks the list entry unequipped. A false
    /// result leaves the panel unchanged.
    /// </summary>
    void onBtnUnEquipClick()
    {
        Debug.Log("onClickButtonUnEquip");

        if (playerArm == PLAYER_ARMS.SWORD)
            return;

        bool sucess = GameManager.Instance.OnUnEquipArm(playerArm);

        if (sucess)
        {
            btnEquipOn.gameObject.SetActive(true);
            btnUnEquip.gameObject.SetActive(false);

            InitEquipArmSlot();

            GetUnitItemControllerByType(playerArm).OnEqip(false);
        }
    }

    /// <summary>
    /// Opens the upgrade popup for whichever arm playerArm holds.
    /// </summary>
    void onClickButtonUpgrade()
    {
        uiPopupUpgrade.OnShow(playerArm);
    }

    /// <summary>
    /// On success, UIMapHandle is notified only when its instance exists and its object is active;
    /// the panel is then rebuilt through OnRefreshItemUse so slots, lists and buttons match the new
    /// state.
    /// </summary>
    void onBtnUnEquipItemClick()
    {
        bool success = GameManager.Instance.OnUnEquipedItem(CurrentSelectedItem);

        if (success)
        {
            if (UIMapHandle.Instance != null && UIMapHandle.Instance.gameObject.activeSelf)
            {
                UIMapHandle.Instance.OnUnUseItemSuccess();
            }

            OnRefreshItemUse();
        }
    }

    /// <summary>
    /// Counterpart of onBtnUnEquipItemClick for equipping CurrentSelectedItem, notifying through
    /// OnUseItemSuccess instead.
    /// </summary>
    void onBtnEquipItemClick()
    {
        bool success = GameManager.Instance.OnEquipItem(CurrentSelectedItem);

        if (success)
        {
            if (UIMapHandle.Instance != null && UIMapHandle.Instance.gameObject.activeSelf)
            {
                UIMapHandle.Instance.OnUseItemSuccess();
            }

            OnRefreshItemUse();
        }
    }

    /// <summary>
    /// Slot clicks select the weapon or item sitting in that slot through the same path as a list
    /// click; empty (NONE) slots are ignored.
    /// </summary>
    void onBtnArmEquipSlot1Click()
    {
        if (playerArmEquipSlot1 != PLAYER_ARMS.NONE)
            OnClickToWeapon(playerArmEquipSlot1);
    }

    void onBtnArmEquipSlot2Click()
    {
        if (playerArmEquipSlot2 != PLAYER_ARMS.NONE)
            OnClickToWeapon(playerArmEquipSlot2);
    }

    void onBtnItemEquipSlot1Click()
    {
           if (ItemEquipSlot1 != ITEM_TYPE.NONE)
            OnClickToItem(ItemEquipSlot1);
    }

    void onBtnItemEquipSlot2Click()
    {
           if (ItemEquipSlot2 != ITEM_TYPE.NONE)
            OnClickToItem(ItemEquipSlot2);
    }

    /// <summary>
    /// Equips playerArm; the equip button is only visible when a weapon slot was free, and on
    /// success the buttons swap, the slots redraw and the entry is marked equipped.
    /// </summary>
    void onBtnEquipClick()
    {
        Debug.Log("onClickButtonEquip");

        bool success = GameManager.Instance.OnEquipArm(playerArm);

        if (success)
        {
            btnEquipOn.gameObject.SetActive(false);
            btnUnEquip.gameObject.SetActive(true);

            InitEquipArmSlot();

            GetUnitItemControllerByType(playerArm).OnEqip(true);
        }
    }

    #endregion

    void onPlayAnimation(PLAYER_ARMS arm)
    {
        playerAnimation.OnPlayAnimation(arm);
    }

    /// <summary>
    /// Plays the attack animation for the current playerArm.
    /// </summary>
    public void OnShowArmAttack()
    {
        onPlayAnimation(playerArm);
    }

    /// <summary>
    /// Linear search of the whole pool, hidden entries included, returning the first entry whose
    /// ItemType matches, or null. Weapon entries are set up with ITEM_TYPE.NONE, so a NONE lookup
    /// could return one of them; callers test for NONE first.
    /// </summary>
    public UnitItemController GetUnitItemControllerByType(ITEM_TYPE ItemType)
    {
        foreach (UnitItemController itemController in ListItem)
        {
            if (itemController.ItemType == ItemType)
            {
                return itemController;
            }
        }

        return null;
    }

    /// <summary>
    /// Rebuilds the panel after an item change, only while the panel is active. Slots are redrawn
    /// first so the reselection of CurrentSelectedItem at the end sees the new slot contents when
    /// choosing its buttons. Unlike OnShow, playerArm is not reset here, so InitArm's default sword
    /// selection applies only while playerArm is still NONE.
    /// </summary>
    public void OnRefreshItemUse()
    {
        if(gameObject.activeSelf)
        {
        InitEquipItemSlot();
        HideAllItems();
        InitArm();
        InitItem();

        OnClickToItem(CurrentSelectedItem);
        }
    }

    /// <summary>
    /// Weapon counterpart of the item lookup; item entries are set up with PLAYER_ARMS.NONE, so a
    /// NONE lookup could return one of them.
    /// </summary>
    public UnitItemController GetUnitItemControllerByType(PLAYER_ARMS ArmType)
    {
        foreach (UnitItemController itemController in ListItem)
        {
            if (itemController.ArmType == ArmType)
            {
                return itemController;
            }
        }

        return null;
    }

    /// <summary>
    /// Reads the manager's equipped items at indexes 0 and 1 and draws them into the two item
    /// slots, starting from empty sprites and "x0" counts.
    /// </summary>
    void InitEquipItemSlot()
    {
        txtEquipItemSlot1.text = "x0";
        txtEquipItemSlot2.text = "x0";

        ModelItem item1 = GameManager.Instance.OnGetModelItems(0);
        ModelItem item2 = GameManager.Instance.OnGetModelItems(1);

        if (ResourceMapHandle.Instance != null)
        {
            EquipItemSlot1Icon.sprite = ResourceMapHandle.Instance.spriteItemNull;
            EquipItemSlot2Icon.sprite = ResourceMapHandle.Instance.spriteItemNull;
        }
        else 
        {
            EquipItemSlot1Icon.sprite = ResourceHomeHandle.Instance.spriteItemNull;
            EquipItemSlot2Icon.sprite = ResourceHomeHandle.Instance.spriteItemNull;
        }

        // Neither item is equipped: the slots keep their empty sprites and are only resized.
        if (item1.type == ITEM_TYPE.NONE && item2.type == ITEM_TYPE.NONE)
        {
            EquipItemSlot1Icon.SetNativeSize();
            EquipItemSlot2Icon.SetNativeSize();
        }
        else if (item1.type == ITEM_TYPE.NONE && item2.type != ITEM_TYPE.NONE)
        {
            // Only the second entry is set, so it is moved into slot 1; for example a second entry
            // with quantity 3 shows "x3" under slot 1, and slot 2's count is hidden.
            ItemEquipSlot1 = item2.type;
            ItemEquipSlot2 = ITEM_TYPE.NONE;
			if (ResourceMapHandle.Instance != null)
			{
				EquipItemSlot1Icon.sprite = ResourceMapHandle.Instance.OnGetIconItem(ItemEquipSlot1);
			}
			else 
			{
				EquipItemSlot1Icon.sprite = ResourceHomeHandle.Instance.OnGetIconItem(ItemEquipSlot1);
			}
            EquipItemSlot1Icon.SetNativeSize();
            EquipItemSlot2Icon.SetNativeSize();

            txtEquipItemSlot1.gameObject.transform.parent.gameObject.SetActive(true);
            txtEquipItemSlot1.text = "x" + item2.quantity.get().ToString();

            txtEquipItemSlot2.gameObject.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            // Otherwise both slots mirror the two entries as they are, and both count labels are
            // shown.
            ItemEquipSlot1 = item1.type;
            ItemEquipSlot2 = item2.type;

            if (ResourceMapHandle.Instance != null)
            {
                EquipItemSlot1Icon.sprite = ResourceMapHandle.Instance.OnGetIconItem(ItemEquipSlot1);
                EquipItemSlot2Icon.sprite = ResourceMapHandle.Instance.OnGetIconItem(ItemEquipSlot2);
            }
            else 
            {
                EquipItemSlot1Icon.sprite = ResourceHomeHandle.Instance.OnGetIconItem(ItemEquipSlot1);
                EquipItemSlot2Icon.sprite = ResourceHomeHandle.Instance.OnGetIconItem(ItemEquipSlot2);
            }
           
            EquipItemSlot1Icon.SetNativeSize();
            EquipItemSlot2Icon.SetNativeSize();

            txtEquipItemSlot1.gameObject.transform.parent.gameObject.SetActive(true);
            txtEquipItemSlot1.text = "x" + item1.quantity.get().ToString();

            txtEquipItemSlot2.gameObject.transform.parent.gameObject.SetActive(true);
            txtEquipItemSlot2.text = "x" + item2.quantity.get().ToString();
        }
    }

    /// <summary>
    /// Rebuilds the two weapon slots from the equipped list, filling them from index 1: a list [a,
    /// b, c] gives slot 1 = b and slot 2 = c, two entries fill slot 1 only, and one entry leaves
    /// both empty.
    /// </summary>
    void InitEquipArmSlot()
    {
        List<PLAYER_ARMS> list = GameManager.Instance.OnGetListArmEquiped();

        playerArmEquipSlot1 = PLAYER_ARMS.NONE;
        playerArmEquipSlot2 = PLAYER_ARMS.NONE;

        // Counts with no case, such as 0 or more than 3, leave both slots NONE and the icons as
        // they were.
        switch (list.Count)
        {
            case 2:
                {
                    playerArmEquipSlot1 = list[1];

                    EquipSlot1Icon.gameObject.SetActive(true);

                    if (ResourceMapHandle.Instance != null)
                    {
                        EquipSlot1Icon.sprite = ResourceMapHandle.Instance.OnGetIconWeaponArm(playerArmEquipSlot1);

                        EquipSlot2Icon.sprite = ResourceMapHandle.Instance.spriteWeaponNull;
                    }
                    else
                    {
                        EquipSlot1Icon.sprite = ResourceHomeHandle.Instance.OnGetIconWeaponArm(playerArmEquipSlot1);

                        EquipSlot2Icon.sprite = ResourceHomeHandle.Instance.spriteWeaponNull;
                    }
                    break;
                }
            case 3:
                {
                    playerArmEquipSlot1 = list[1];

                    EquipSlot1Icon.gameObject.SetActive(true);

                    playerArmEquipSlot2 = list[2];

                    EquipSlot2Icon.gameObject.SetActive(true);

                    if (ResourceMapHandle.Instance != null)
                    {
                        EquipSlot2Icon.sprite = ResourceMapHandle.Instance.OnGetIconWeaponArm(playerArmEquipSlot2);

                        EquipSlot1Icon.sprite = ResourceMapHandle.Instance.OnGetIconWeaponArm(playerArmEquipSlot1);
                    }
                    else 
                    {
                        EquipSlot2Icon.sprite = ResourceHomeHandle.Instance.OnGetIconWeaponArm(playerArmEquipSlot2);

                        EquipSlot1Icon.sprite = ResourceHomeHandle.Instance.OnGetIconWeaponArm(playerArmEquipSlot1);
                    }
                    break;
                }
            case 1:
                {
                    if (ResourceMapHandle.Instance != null)
                    {
                        EquipSlot1Icon.sprite = ResourceMapHandle.Instance.spriteWeaponNull;
                        EquipSlot2Icon.sprite = ResourceMapHandle.Instance.spriteWeaponNull;
                    }
                    else
                    {
                        EquipSlot1Icon.sprite = ResourceHomeHandle.Instance.spriteWeaponNull;
                        EquipSlot2Icon.sprite = ResourceHomeHandle.Instance.spriteWeaponNull;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Builds the weapon list: the sword entry first, then one entry per gun type from ListGunType,
    /// skipping SWORD so it is never listed twice. Equipped guns are clicked as they are added.
    /// </summary>
    void InitArm()
    {
        UnitItemController item_ = onGetPrefabItem();
        item_.gameObject.transform.SetParent(ArmContent.transform);
        item_.SetupData(ITEM_TYPE.NONE, PLAYER_ARMS.SWORD, gameObject, false);

        foreach (PLAYER_ARMS arm in GameManager.Instance.MODELPLAYERARM.ListGunType)
        {
            if (arm != PLAYER_ARMS.SWORD)
            {
                UnitItemController item = onGetPrefabItem();
                item.gameObject.transform.SetParent(ArmContent.transform);
                item.SetupData(ITEM_TYPE.NONE, arm, gameObject, false);

                ModelGun model = GameManager.Instance.OnGetPlayerGun(arm);

                if (model.equipState == 1)
                {
                    item.OnClickItem();
                }
            }
        }

        // Default selection: when playerArm is still NONE after the loop, the sword entry is
        // clicked.
        if (playerArm == PLAYER_ARMS.NONE)
        {
            GetUnitItemControllerByType(PLAYER_ARMS.SWORD).OnClickItem();
        }
    }

    /// <summary>
    /// One entry per ID in ListItemBoughtID, parented under ItemContent; a repeated ID yields a
    /// repeated entry.
    /// </summary>
    void InitItem()
    {
        List<ITEM_TYPE> ListItemBoughtID = GameManager.Instance.MODELPLAYERITEM.ListItemBoughtID;

        foreach (ITEM_TYPE ItemType in ListItemBoughtID)
        {
            UnitItemController item = onGetPrefabItem();
            item.gameObject.transform.SetParent(ItemContent.transform);
            item.SetupData(ItemType, PLAYER_ARMS.NONE, gameObject, false);
        }
    }

    /// <summary>
    /// Deactivating is what returns an entry to the pool; onGetPrefabItem treats any inactive entry
    /// as free.
    /// </summary>
    void HideAllItems()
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
    /// Returns the first inactive pooled entry, reactivated, or else instantiates PrefabUnitItem
    /// and adds it to the pool. Callers reparent the result, since Instantiate here gives it no
    /// parent.
    /// </summary>
    UnitItemController onGetPrefabItem()
    {
        if (ListItem.Count > 0)
        {
            foreach (UnitItemController item in ListItem)
            {
                if (!item.gameObject.activeSelf)
                {
                    item.gameObject.SetActive(true);

                    return item;
                }
            }
        }

        GameObject go1 = Instantiate(PrefabUnitItem);
        UnitItemController item1 = go1.GetComponent<UnitItemController>();

        ListItem.Add(item1);

        return item1;
    }
}
