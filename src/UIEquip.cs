/*
 * Switches an equipment screen between three tabbed panels and shows the player's gold and diamond
 * totals. Each tab handler marks its own tab as selected and moves it out to x = 60. It pushes the
 * other two tabs back to x = 30, then assigns FocusPanel, whose setter enables only the matching
 * panel. Each time the object is enabled it replays the handler for the stored focus and refreshes
 * both currency labels from GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using GameSupport;
public class UIEquip : MonoBehaviour
{
    public Text lbGold;
    public Text lbDiamond;
    [Header("Panel")]
    public WeaponPanel weaponPanel;
    public StickmanPanel stickmanPanel;
    public SkillPanel skillPanel;
    [Header("Button")]
    public GameObject btnWeaponActive;
    public GameObject btnWeaponDeactive;
    public GameObject btnStickmanActive;
    public GameObject btnStickmanDeactive;
    public GameObject btnSkillActive;
    public GameObject btnSkillDeactive;
    [Header("Button RectTransform")]
    public RectTransform weaponRectTransform;
    public RectTransform stickmanRectTransform;
    public RectTransform skillRectTransform;
    /// <summary>
    /// Backing field for FocusPanel; until a tab is clicked it holds the enum's default value, and
    /// setupUI switches on that value at the first enable.
    /// </summary>
    private FocusPanel focusPanel;
    /// <summary>
    /// Local x positions for an unselected tab (30) and a selected tab (60); only x changes, while
    /// y and z are kept from each tab's current position.
    /// </summary>
    private float deactivePosionX = 30;
    private float activePosionX = 60;
    
    public FocusPanel FocusPanel
    {
        get { return focusPanel; }
        set
        {
            // Assigning the current value does nothing, so panel visibility is touched only on a
            // real change; on re-enable, setupUI's handler call restores the tab buttons but
            // leaves the panels' active states as they were.
            if(focusPanel != value)
            {
                focusPanel = value;

                // At most one of the three panels ends up active; a value outside these three
                // cases changes none of them.
                switch (focusPanel)
                {
                    case FocusPanel.WEAPON:
                        weaponPanel.gameObject.SetActive(true);
                        stickmanPanel.gameObject.SetActive(false);
                        skillPanel.gameObject.SetActive(false);
                        break;
                    case FocusPanel.STICKMAN:
                        weaponPanel.gameObject.SetActive(false);
                        stickmanPanel.gameObject.SetActive(true);
                        skillPanel.gameObject.SetActive(false);
                        break;
                    case FocusPanel.SKILL:
                        weaponPanel.gameObject.SetActive(false);
                        stickmanPanel.gameObject.SetActive(false);
                        skillPanel.gameObject.SetActive(true);
                        break;
                }
            }
        }
    }
    
    void Start()
    {
        
    }

    private void OnEnable()
    {
        // Runs on every enable, not just once, so coming back to this screen re-syncs the tab
        // buttons and the currency labels.
        setupUI();
    }
    private void setupUI()
    {
        switch (focusPanel)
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
        updateGold();
        updateDiamond();
    }

    public void OnClickWeaponButton()
    {
        // Worked example: clicking Weapon puts the weapon tab at (60, y, z) and the skill and
        // stickman tabs at (30, y, z), swapping each tab's active/deactive button pair to match.
        btnWeaponActive.SetActive(true);
        btnWeaponDeactive.SetActive(false);
        weaponRectTransform.localPosition = new Vector3(activePosionX, weaponRectTransform.localPosition.y, weaponRectTransform.localPosition.z);
        FocusPanel = FocusPanel.WEAPON;

        btnSkillActive.SetActive(false);
        btnSkillDeactive.SetActive(true);
        skillRectTransform.localPosition = new Vector3(deactivePosionX, skillRectTransform.localPosition.y, skillRectTransform.localPosition.z);

        btnStickmanActive.SetActive(false);
        btnStickmanDeactive.SetActive(true);
        stickmanRectTransform.localPosition = new Vector3(deactivePosionX, stickmanRectTransform.localPosition.y, stickmanRectTransform.localPosition.z);
    }

    public void OnClickStickmanButton()
    {
        btnStickmanActive.SetActive(true);
        btnStickmanDeactive.SetActive(false);
        stickmanRectTransform.localPosition = new Vector3(activePosionX, stickmanRectTransform.localPosition.y, stickmanRectTransform.localPosition.z);
        FocusPanel = FocusPanel.STICKMAN;

        btnSkillActive.SetActive(false);
        btnSkillDeactive.SetActive(true);
        skillRectTransform.localPosition = new Vector3(deactivePosionX, skillRectTransform.localPosition.y, skillRectTransform.localPosition.z);

        btnWeaponActive.SetActive(false);
        btnWeaponDeactive.SetActive(true);
        weaponRectTransform.localPosition = new Vector3(deactivePosionX, weaponRectTransform.localPosition.y, weaponRectTransform.localPosition.z);
    }

    public void OnClickSkillButton()
    {
        btnSkillActive.SetActive(true);
        btnSkillDeactive.SetActive(false);
        skillRectTransform.localPosition = new Vector3(activePosionX, skillRectTransform.localPosition.y, skillRectTransform.localPosition.z);
        FocusPanel = FocusPanel.SKILL;

        btnStickmanActive.SetActive(false);
        btnStickmanDeactive.SetActive(true);
        stickmanRectTransform.localPosition = new Vector3(deactivePosionX, stickmanRectTransform.localPosition.y, stickmanRectTransform.localPosition.z);

        btnWeaponActive.SetActive(false);
        btnWeaponDeactive.SetActive(true);
        weaponRectTransform.localPosition = new Vector3(deactivePosionX, weaponRectTransform.localPosition.y, weaponRectTransform.localPosition.z);
    }

    public void OnClickBackButton()
    {
        // Leaving the screen is handed to the home UI handler; this component does not deactivate
        // itself here.
        UIHomeHandle.Instance.BackFromEquipPanel();
    }
    
    private void updateGold()
    {
        // The "#,##0" format groups thousands and always shows at least one digit, so 1234567
        // reads as 1,234,567 under a culture that groups with commas, and 0 reads as 0.
        lbGold.text = GameManager.Instance.gold.ToString("#,##0");
    }
    private void updateDiamond()
    {
        lbDiamond.text = GameManager.Instance.diamond.ToString("#,##0");
    }
}
