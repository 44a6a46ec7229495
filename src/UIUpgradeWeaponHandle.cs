using GameSupport;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Weapon screen of the map scene. It owns the three equipped-weapon slots shown on the map (sword,
/// gun slot 1, gun slot 2, in IDArmEquiped order) and the upgrade panel with the weapon list, where
/// the selected weapon is equipped or unequipped; upgrades go through the equip screen's popup. While the
/// panel is open the map shows UPGRADE_WEAPON.
/// </summary>
public class UIUpgradeWeaponHandle : MonoBehaviour
{
    public static UIUpgradeWeaponHandle Instance { get; private set; }

    public UIUpgradeWeaponPopup uiPopupUpgrade;

    /// <summary>
    /// Slot i shows IDArmEquiped[i]. Left empty, the UIWeaponEquip objects below this one are used,
    /// in hierarchy order.
    /// </summary>
    [Header("Equip Slots")]
    public UIWeaponEquip[] listWeaponEquip;

    [Header("Upgrade Panel")]
    public GameObject objPanelUpgrade;
    public EventTrigger btnClose;
    /// <summary>
    /// Rows of the weapon list. Left empty, the UIWeaponItem objects below this one are used.
    /// </summary>
    public UIWeaponItem[] listWeaponItem;
    public EventTrigger btnEquip;
    public EventTrigger btnUnEquip;

    [Header("Weapon Info")]
    public GameObject objWeaponInfo;
    public Text txtWeaponInfoName;
    public Text txtWeaponInfoDamage;
    public Text txtWeaponInfoDescription;

    private PLAYER_ARMS selectedArm = PLAYER_ARMS.NONE;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        if (listWeaponEquip == null || listWeaponEquip.Length == 0)
        {
            listWeaponEquip = GetComponentsInChildren<UIWeaponEquip>(true);
        }
        if (listWeaponItem == null || listWeaponItem.Length == 0)
        {
            listWeaponItem = GetComponentsInChildren<UIWeaponItem>(true);
        }

        // Both start hidden; OnShow and OnShowWeaponInfo open them.
        objPanelUpgrade.SetActive(false);
        objWeaponInfo.SetActive(false);
    }

    void Start()
    {
        GameSupportUI.OnInitButton(btnClose, OnHide, "click_button");
        GameSupportUI.OnInitButton(btnEquip, OnClickEquip, "click_button");
        GameSupportUI.OnInitButton(btnUnEquip, OnClickUnEquip, "click_button");
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Opens the upgrade panel over the map, which is locked meanwhile, and selects the weapon held
    /// (the sword at first).
    /// </summary>
    public void OnShow()
    {
        if (objPanelUpgrade.activeSelf)
            return;

        objPanelUpgrade.SetActive(true);
        UIMapHandle.Instance.mapPanel = MAP_PANEL_UI.UPGRADE_WEAPON;
        UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.UPGRADE_WEAPON);
        UIMapHandle.Instance.OnLockMap();
        UIMapHandle.Instance.OnLockSelectLevel();

        OnShowPanelEquip();
        OnClickItem(selectedArm != PLAYER_ARMS.NONE ? selectedArm : UIMapHandle.Instance.playerArm);
    }

    /// <summary>
    /// Closes the panel, pops its stack entry and gives the map back.
    /// </summary>
    public void OnHide()
    {
        if (!objPanelUpgrade.activeSelf)
            return;

        objPanelUpgrade.SetActive(false);
        OnHideWeaponInfo();
        if (UIMapHandle.Instance.currentUI.Count > 0 && UIMapHandle.Instance.currentUI.Peek() == MAP_PANEL_UI.UPGRADE_WEAPON)
        {
            UIMapHandle.Instance.currentUI.Pop();
        }
        UIMapHandle.Instance.OnCloseStore();
    }

    /// <summary>
    /// Redraws the equipped slots from GameManager (closing any open board) and the weapon rows
    /// that are showing.
    /// </summary>
    public void OnShowPanelEquip()
    {
        int[] idArmEquiped = GameManager.Instance.OnGetPlayerArmEquiped();
        for (int i = 0; i < listWeaponEquip.Length; i++)
        {
            UIWeaponEquip slot = listWeaponEquip[i];
            slot.OnHideBoard();
            // A negative id marks an empty slot.
            if (i < idArmEquiped.Length && idArmEquiped[i] >= 0)
            {
                slot.OnSetData((PLAYER_ARMS)idArmEquiped[i]);
            }
            else
            {
                slot.OnHideData();
            }
        }

        for (int i = 0; i < listWeaponItem.Length; i++)
        {
            // A row wakes only when shown; before that it has no parts to draw into.
            if (listWeaponItem[i].gameObject.activeInHierarchy)
            {
                listWeaponItem[i].OnSetData();
            }
        }
    }

    /// <summary>
    /// Opens the details board of one slot and closes the others'.
    /// </summary>
    public void OnShowBoard(UIWeaponEquip weaponEquip)
    {
        for (int i = 0; i < listWeaponEquip.Length; i++)
        {
            if (listWeaponEquip[i] != weaponEquip && listWeaponEquip[i].isEquip)
            {
                listWeaponEquip[i].OnHideBoard();
            }
        }
        weaponEquip.OnShowBoard();
    }

    /// <summary>
    /// An equipped slot tapped on the upgrade panel selects its weapon in the list.
    /// </summary>
    public void OnSelectEquip(PLAYER_ARMS arm)
    {
        OnClickItem(arm);
    }

    /// <summary>
    /// Selects a weapon row. An owned weapon becomes the preview's weapon; the equip, unequip and
    /// upgrade buttons follow what the player may do with it.
    /// </summary>
    public void OnClickItem(PLAYER_ARMS arm)
    {
        selectedArm = arm;
        for (int i = 0; i < listWeaponItem.Length; i++)
        {
            if (!listWeaponItem[i].gameObject.activeInHierarchy)
                continue;
            if (listWeaponItem[i].playerArm == arm)
                listWeaponItem[i].OnSelect();
            else
                listWeaponItem[i].OnDeselect();
        }

        if (onIsOwned(arm) && UIMapHandle.Instance.playerArm != arm)
        {
            UIMapHandle.Instance.OnPlayerUseNewWeapon(arm);
        }
        onSetButtons();
    }

    /// <summary>
    /// Equips the selected gun into the first free slot; nothing happens when both slots are full.
    /// </summary>
    public void OnClickEquip()
    {
        if (GameManager.Instance.OnEquipArm(selectedArm))
        {
            onRefreshEquip();
        }
    }

    public void OnClickUnEquip()
    {
        if (selectedArm == PLAYER_ARMS.SWORD)
            return;

        if (GameManager.Instance.OnUnEquipArm(selectedArm))
        {
            onRefreshEquip();
        }
    }

    /// <summary>
    /// Info bubble shown while the info button of a row is held: name, damage and description, from
    /// the owned model or, for a gun not owned yet, its default model.
    /// </summary>
    public void OnShowWeaponInfo(Vector3 worldPos, PLAYER_ARMS arm)
    {
        objWeaponInfo.SetActive(true);
        objWeaponInfo.transform.position = worldPos;
        txtWeaponInfoName.text = GameSupportUI.OnGetArmName(arm);

        if (arm == PLAYER_ARMS.SWORD)
        {
            txtWeaponInfoDamage.text = "*伤害 : " + GameManager.Instance.modelSword.damage.ToString();
            txtWeaponInfoDescription.text = GameManager.Instance.modelSword.description;
        }
        else
        {
            ModelGun model = GameManager.Instance.OnGetPlayerGun(arm);
            if (model == null)
            {
                model = DataManager.OnGetModelGunDefault(arm);
            }
            if (model != null)
            {
                txtWeaponInfoDamage.text = "*伤害 : " + model.modelBullet.damage.ToString();
                txtWeaponInfoDescription.text = model.description;
            }
        }
    }

    public void OnHideWeaponInfo()
    {
        objWeaponInfo.SetActive(false);
    }

    private bool onIsOwned(PLAYER_ARMS arm)
    {
        return arm == PLAYER_ARMS.SWORD || (arm != PLAYER_ARMS.NONE && GameManager.Instance.OnGetPlayerGun(arm) != null);
    }

    private void onSetButtons()
    {
        ModelGun gun = selectedArm != PLAYER_ARMS.SWORD && selectedArm != PLAYER_ARMS.NONE ? GameManager.Instance.OnGetPlayerGun(selectedArm) : null;

        btnEquip.gameObject.SetActive(gun != null && gun.equipState != 1);
        btnUnEquip.gameObject.SetActive(gun != null && gun.equipState == 1);
    }

    /// <summary>
    /// After an equip change: the slots, the rows, the buttons and the level panel's weapon slots.
    /// </summary>
    private void onRefreshEquip()
    {
        OnShowPanelEquip();
        onSetButtons();
        UIMapHandle.Instance.uiLevelHandle.SetEquipWeapon();
    }
}
