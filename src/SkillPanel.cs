using GameSupport;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Spell tab of the equip screen: the two spell slots, the owned spells (FLASH and ROCKET_DROP) with
/// their levels, and for the selected spell its info, equip or unequip, and a gold upgrade. Equip
/// rules and upgrades are GameManager's; the upgrade price is the spell's gold times (level + 1),
/// and level 10 is the cap (the last level the spell tables of GameManager know).
/// </summary>
public class SkillPanel : MonoBehaviour
{
    const int MAX_SPELL_LEVEL = 10;

    [Header("Equipped")]
    public Image imgSlot1Icon;
    public Text txtSlot1Level;
    public Image imgSlot2Icon;
    public Text txtSlot2Level;

    [Header("Spells")]
    public EventTrigger btnSpellFlash;
    public Text txtLevelFlash;
    public EventTrigger btnSpellRocketDrop;
    public Text txtLevelRocketDrop;

    [Header("Info")]
    public Image InfoIcon;
    public Text InfoName;
    public Text InfoDescription;
    public Text InfoLevel;
    public Text txtPriceUpgrade;
    public EventTrigger btnEquip;
    public EventTrigger btnUnEquip;
    public GameObject btnEquipOff;
    public EventTrigger btnUpgrade;
    public GameObject btnUpgradeOff;

    private SPELL_TYPE selectedSpell = SPELL_TYPE.NONE;

    void Start()
    {
        GameSupportUI.OnInitButton(btnSpellFlash, () => OnClickToSpell(SPELL_TYPE.FLASH), "click_button");
        GameSupportUI.OnInitButton(btnSpellRocketDrop, () => OnClickToSpell(SPELL_TYPE.ROCKET_DROP), "click_button");
        GameSupportUI.OnInitButton(btnEquip, () => OnClickEquip(selectedSpell), "click_button");
        GameSupportUI.OnInitButton(btnUnEquip, () => OnClickUnEquip(selectedSpell), "click_button");
        GameSupportUI.OnInitButton(btnUpgrade, () => OnClickUpgrade(selectedSpell), "click_button");
    }

    /// <summary>
    /// Keeps the spell selected last time; FLASH the first time.
    /// </summary>
    public void OnShow()
    {
        gameObject.SetActive(true);
        if (selectedSpell == SPELL_TYPE.NONE)
        {
            selectedSpell = SPELL_TYPE.FLASH;
        }
        OnRefreshSpellUse();
    }

    /// <summary>
    /// Redraws the slots, the spell levels and the selected spell's info.
    /// </summary>
    public void OnRefreshSpellUse()
    {
        onSetDataSlot(imgSlot1Icon, txtSlot1Level, GameManager.Instance.OnGetModelSpell(0));
        onSetDataSlot(imgSlot2Icon, txtSlot2Level, GameManager.Instance.OnGetModelSpell(1));

        ModelSpell flash = onGetOwnedSpell(SPELL_TYPE.FLASH);
        txtLevelFlash.text = flash != null ? flash.spellLevel.get().ToString() : "";
        ModelSpell rocket = onGetOwnedSpell(SPELL_TYPE.ROCKET_DROP);
        txtLevelRocketDrop.text = rocket != null ? rocket.spellLevel.get().ToString() : "";

        if (selectedSpell != SPELL_TYPE.NONE)
        {
            onSetDataInfo(selectedSpell);
        }
    }

    public void OnClickToSpell(SPELL_TYPE type)
    {
        selectedSpell = type;
        onSetDataInfo(type);
    }

    /// <summary>
    /// Takes the first free slot; refused when the spell is not owned, already equipped, or both
    /// slots are full.
    /// </summary>
    public void OnClickEquip(SPELL_TYPE type)
    {
        if (GameManager.Instance.OnEquipSpell(type))
        {
            selectedSpell = type;
            onChangeUseSpell();
        }
    }

    public void OnClickUnEquip(SPELL_TYPE type)
    {
        if (GameManager.Instance.OnUnEquipedSpell(type))
        {
            selectedSpell = type;
            onChangeUseSpell();
        }
    }

    /// <summary>
    /// FLASH keeps its mana cost and cooldown (its distance grows with the level); ROCKET_DROP costs
    /// 5 more mana per level (GameManager). Too little gold shows the shortfall popup.
    /// </summary>
    public void OnClickUpgrade(SPELL_TYPE type)
    {
        ModelSpell model = onGetOwnedSpell(type);
        if (model == null || model.spellLevel.get() >= MAX_SPELL_LEVEL)
            return;

        int price = onPriceUpgrade(model);
        bool isUpgradeSuccess;
        switch (type)
        {
            case SPELL_TYPE.FLASH:
                isUpgradeSuccess = GameManager.Instance.OnUpgradeSpellFlash(price, (int)model.manaCost.get(), (int)model.coolDown.get());
                break;
            case SPELL_TYPE.ROCKET_DROP:
                isUpgradeSuccess = GameManager.Instance.OnUpgradeSpellRocketDrop(price);
                break;
            default:
                return;
        }

        if (isUpgradeSuccess)
        {
            selectedSpell = type;
            onChangeUseSpell();
        }
        else
        {
            UIShopItemWeaponController.OnShowNotEnoughGold(price);
        }
    }

    /// <summary>
    /// On the map the level panel shows the spell slots too; UIMapHandle redraws it.
    /// </summary>
    private void onChangeUseSpell()
    {
        OnRefreshSpellUse();
        if (UIMapHandle.Instance != null)
        {
            UIMapHandle.Instance.OnChangeUseSpellSuccess();
        }
    }

    private int onPriceUpgrade(ModelSpell model)
    {
        return model.gold.get() * (model.spellLevel.get() + 1);
    }

    /// <summary>
    /// Null for a spell the player does not own.
    /// </summary>
    private ModelSpell onGetOwnedSpell(SPELL_TYPE type)
    {
        if (type == SPELL_TYPE.NONE || !GameManager.Instance.MODELPLAYERSPELL.ListSpellBoughtID.Contains(type))
            return null;
        return GameManager.Instance.OnGetModelSpell(type);
    }

    /// <summary>
    /// An empty slot shows the "none" icon and no level.
    /// </summary>
    private void onSetDataSlot(Image imgIcon, Text txtLevel, ModelSpell spell)
    {
        imgIcon.sprite = onGetIconSpell(spell.type);
        txtLevel.text = spell.type != SPELL_TYPE.NONE ? spell.spellLevel.get().ToString() : "";
    }

    private void onSetDataInfo(SPELL_TYPE type)
    {
        InfoIcon.sprite = onGetIconSpell(type);

        btnEquip.gameObject.SetActive(false);
        btnUnEquip.gameObject.SetActive(false);
        btnEquipOff.SetActive(false);
        btnUpgrade.gameObject.SetActive(false);
        btnUpgradeOff.SetActive(false);

        ModelSpell model = onGetOwnedSpell(type);
        if (model == null)
        {
            InfoName.text = "";
            InfoDescription.text = "";
            InfoLevel.text = "";
            txtPriceUpgrade.text = "";
            btnEquipOff.SetActive(true);
            btnUpgradeOff.SetActive(true);
            return;
        }

        InfoName.text = model.spellName;
        InfoDescription.text = model.description;
        InfoLevel.text = "等级 : " + model.spellLevel.get().ToString();

        // state 1 is equipped; otherwise equip is offered while a slot is free.
        if (model.state == 1)
        {
            btnUnEquip.gameObject.SetActive(true);
        }
        else if (GameManager.Instance.MODELPLAYERSPELL.spellEquip1 == SPELL_TYPE.NONE
            || GameManager.Instance.MODELPLAYERSPELL.spellEquip2 == SPELL_TYPE.NONE)
        {
            btnEquip.gameObject.SetActive(true);
        }
        else
        {
            btnEquipOff.SetActive(true);
        }

        if (model.spellLevel.get() >= MAX_SPELL_LEVEL)
        {
            txtPriceUpgrade.text = "";
            btnUpgradeOff.SetActive(true);
        }
        else
        {
            txtPriceUpgrade.text = onPriceUpgrade(model).ToString("#,##0");
            btnUpgrade.gameObject.SetActive(true);
        }
    }

    private Sprite onGetIconSpell(SPELL_TYPE type)
    {
        if (ResourceMapHandle.Instance != null)
        {
            return ResourceMapHandle.Instance.OnGetIconSpell(type);
        }
        return ResourceHomeHandle.Instance.OnGetIconSpell(type);
    }
}
