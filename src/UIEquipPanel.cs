/*
 * Drives an equipment popup that can open over either the map screen or the home screen, with
 * three tabs. Selecting a tab shows one panel and calls its OnShow. OnShow subscribes the gold and
 * diamond labels with GameManager, pushes the popup onto whichever UI stack handler exists,
 * activates the object and then selects the requested tab. OnHide reverses these steps and
 * refreshes the level screen's weapon, item and spell displays. Tab clicks arrive through
 * EventTrigger buttons wired in Start, and the stickman panel receives the weapon panel's chosen
 * arm, falling back to a sword.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.EventSystems;
using GameSupport;
public class UIEquipPanel : MonoBehaviour
{
    [Header("Menu")]
    public GameObject tapWeapon;
    /// <summary>
    /// The deactive buttons are EventTriggers so Start can wire them through GameSupportUI; the
    /// active ones are plain objects that only show which tab is selected.
    /// </summary>
    public EventTrigger btnWeaponDeactive;
    public GameObject btnWeaponActive;

    public GameObject tapStickman;
    public GameObject btnStickmanActive;
    public EventTrigger btnStickmanDeactive;

    public GameObject tapSkill;
    public EventTrigger btnSkillDeactive;
    public GameObject btnSkillActive;

    [Header("Panel")]
    public WeaponPanel weaponPanel;
    public StickmanPanel stickmanPanel;
    public SkillPanel skillPanel;
    
    private FocusPanel focusPanel;

    public Text lbGold;
    public Text lbDiamond;

    private float deactivePosionX = 30;
    private float activePosionX = 60;

    public FocusPanel FocusPanel
    {
        get { return focusPanel; }
        // No equality check here, so every assignment re-runs the switch; selecting the already
        // focused tab still calls that panel's OnShow again.
        set
        {
            focusPanel = value;

            switch (focusPanel)
            {
                case FocusPanel.WEAPON:
                    weaponPanel.gameObject.SetActive(true);
                    stickmanPanel.gameObject.SetActive(false);
                    skillPanel.gameObject.SetActive(false);
                    weaponPanel.OnShow();
                    break;
                case FocusPanel.STICKMAN:
                    weaponPanel.gameObject.SetActive(false);
                    stickmanPanel.gameObject.SetActive(true);
                    skillPanel.gameObject.SetActive(false);
                    // Passes playerArm so the stickman panel reflects the arm currently chosen in
                    // the weapon panel.
                    stickmanPanel.OnShow(playerArm);
                    break;
                case FocusPanel.SKILL:
                    weaponPanel.gameObject.SetActive(false);
                    stickmanPanel.gameObject.SetActive(false);
                    skillPanel.gameObject.SetActive(true);
                    skillPanel.OnShow();
                    break;
                default:
                    break;
            }
        }
    }

    public PLAYER_ARMS playerArm
    {
        get
        {
            // NONE counts as no selection; for example, when the weapon panel reports NONE, the
            // stickman panel is shown with SWORD.
            if(weaponPanel.playerArm != PLAYER_ARMS.NONE)
            {
                return weaponPanel.playerArm;
            }
            else
            {
                return PLAYER_ARMS.SWORD;
            }
        }
    }

    void Start()
    {
        // Only deactive buttons get click handlers, and a tab's deactive button is hidden while
        // that tab is selected, so these triggers cannot reselect the current tab.
        GameSupportUI.OnInitButton(btnWeaponDeactive, () => OnClickWeaponButton(), "click_button");
        GameSupportUI.OnInitButton(btnStickmanDeactive, () => OnClickStickmanButton(), "click_button");
        GameSupportUI.OnInitButton(btnSkillDeactive, () => OnClickSkillButton(), "click_button");
    }

    /// <summary>
    /// Drops both label subscriptions without hiding the popup or popping any UI stack.
    /// </summary>
    public void OnUnsupcribeText()
    {
        GameManager.Instance.OnUnSubcribeGoldText(this.gameObject);
        GameManager.Instance.OnUnSubcribeDiamondText(this.gameObject);
    }

    private void OnClickWeaponButton()
    {
        btnWeaponActive.SetActive(true);
        btnWeaponDeactive.gameObject.SetActive(false);
        // As in the other two handlers, the chosen tab moves to x = 60 and the other two to x =
        // 30, keeping their y and z.
        tapWeapon.transform.localPosition = new Vector3(activePosionX, tapWeapon.transform.localPosition.y, tapWeapon.transform.localPosition.z);
        FocusPanel = FocusPanel.WEAPON;

        btnSkillActive.SetActive(false);
        btnSkillDeactive.gameObject.SetActive(true);
        tapSkill.transform.localPosition = new Vector3(deactivePosionX, tapSkill.transform.localPosition.y, tapSkill.transform.localPosition.z);

        btnStickmanActive.SetActive(false);
        btnStickmanDeactive.gameObject.SetActive(true);
        tapStickman.transform.localPosition = new Vector3(deactivePosionX, tapStickman.transform.localPosition.y, tapStickman.transform.localPosition.z);
    }

    private void OnClickStickmanButton()
    {
        btnStickmanActive.SetActive(true);
        btnStickmanDeactive.gameObject.SetActive(false);
        tapStickman.transform.localPosition = new Vector3(activePosionX, tapStickman.transform.localPosition.y, tapStickman.transform.localPosition.z);
        FocusPanel = FocusPanel.STICKMAN;

        btnSkillActive.SetActive(false);
        btnSkillDeactive.gameObject.SetActive(true);
        tapSkill.transform.localPosition = new Vector3(deactivePosionX, tapSkill.transform.localPosition.y, tapSkill.transform.localPosition.z);

        btnWeaponActive.SetActive(false);
        btnWeaponDeactive.gameObject.SetActive(true);
        tapWeapon.transform.localPosition = new Vector3(deactivePosionX, tapWeapon.transform.localPosition.y, tapWeapon.transform.localPosition.z);
    }

    private void OnClickSkillButton()
    {
        btnSkillActive.SetActive(true);
        btnSkillDeactive.gameObject.SetActive(false);
        tapSkill.transform.localPosition = new Vector3(activePosionX, tapSkill.transform.localPosition.y, tapSkill.transform.localPosition.z);
        FocusPanel = FocusPanel.SKILL;

        btnStickmanActive.SetActive(false);
        btnStickmanDeactive.gameObject.SetActive(true);
        tapStickman.transform.localPosition = new Vector3(deactivePosionX, tapStickman.transform.localPosition.y, tapStickman.transform.localPosition.z);

        btnWeaponActive.SetActive(false);
        btnWeaponDeactive.gameObject.SetActive(true);
        tapWeapon.transform.localPosition = new Vector3(deactivePosionX, tapWeapon.transform.localPosition.y, tapWeapon.transform.localPosition.z);
    }
    
    public void OnShow(FocusPanel fp)
    {
        // Registers this object with GameManager for gold and diamond text, then refreshes both
        // labels at once so they are correct before anything changes.
        GameManager.Instance.OnSubcribeGoldText(this.gameObject);
        GameManager.Instance.OnSubcribeDiamondText(this.gameObject);
        OnUpdateGold();
        OnUpdateDiamond();
        // Each handler that is present gets an Equip entry pushed, which OnHide pops, so every
        // OnShow must be matched by exactly one OnHide to keep these stacks balanced.
        if(UIMapHandle.Instance != null)
        {
            UIMapHandle.Instance.mapPanel = MAP_PANEL_UI.POPUP_EQUIP;
            UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.Equip);
        }
        if(UIHomeHandle.Instance != null)
        {
            UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.Equip);
        }
        // The popup is activated before a tab is selected, so the chosen panel's OnShow runs while
        // its parent is already active.
        gameObject.SetActive(true);
        switch (fp)
        {
            case FocusPanel.WEAPON:
                OnClickWeaponButton();
                break;
            case FocusPanel.STICKMAN:
                OnClickStickmanButton();
                break;
            case FocusPanel.SKILL:
                OnClickSkillButton();
                break;
        }
    }
    public void OnHide()
    {
        // The popup is deactivated first; then the map state returns to LEVEL and the level screen
        // reloads its equipped weapon, items and spells, picking up any changes made here.
        gameObject.SetActive(false);
        if(UIMapHandle.Instance != null)
        {
            UIMapHandle.Instance.mapPanel = MAP_PANEL_UI.LEVEL;
            UIMapHandle.Instance.currentUI.Pop();
            UIMapHandle.Instance.uiLevelHandle.SetEquipWeapon();
            UIMapHandle.Instance.uiLevelHandle.OnRefreshItemUse();
            UIMapHandle.Instance.uiLevelHandle.OnRefreshSpellUse();
        }
        if(UIHomeHandle.Instance != null)
        {
            UIHomeHandle.Instance.currentUI.Pop();
        }
        // Unsubscribing last mirrors the subscription made at the start of OnShow.
        GameManager.Instance.OnUnSubcribeGoldText(this.gameObject);
        GameManager.Instance.OnUnSubcribeDiamondText(this.gameObject);
    }

    public void OnUpdateGold()
    {
        lbGold.text = GameManager.Instance.gold.ToString("#,##0");
    }

    public void OnUpdateDiamond()
    {
        lbDiamond.text = GameManager.Instance.diamond.ToString("#,##0");
    }

    /// <summary>
    /// Thin wrappers that refresh the same labels as OnUpdateGold and OnUpdateDiamond.
    /// </summary>
    public void OnUpdateGoldText()
    {
        OnUpdateGold();
    }

    public void OnUpdateDiamondText()
    {
        OnUpdateDiamond();
    }

    public void OnShowIAP()
    {
        // Opens the store popup without hiding this panel.
        UIStoreHandle.Instance.OnShow();
    }

    public void OnShowChangeGold()
    {
        UIBuyGoldController.Instance.OnShow();
    }
}
