/*
 * Shows one weapon entry in the upgrade list. Awake caches the Button, the background Image and
 * the icon and name children, and wires a click to UIUpgradeWeaponHandle.OnClickItem. It also
 * wires press and release on the info button to showing and hiding the weapon info. Start renames
 * the GameObject after the arm and sets the icon and upper-case name. OnSetData switches between
 * an owned view (purchase area, equip mark) and a locked view (level and map requirements with a
 * tick or lock). The choice depends on equipState of the player's gun or the default gun model.
 * OnSelect and OnDeselect shift the background sideways to mark the selection.
 */
using DG.Tweening;
using GameSupport;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIWeaponItem : MonoBehaviour
{
    public PLAYER_ARMS playerArm;
    public Image imgEquip;

    [Header("Requirement")]
    public RectTransform rectRequirement;

    public Image imgLevelRequireBG;
    public Image imgLevelRequireTick;
    public Text txtLevelRequire;

    [Space(10)]
    public Image imgMapRequireBG;
    public Image imgMapRequireTick;
    public Text txtMapRequire;

    [Header("Info")]
    public EventTrigger btnInfo;

    [Header("Purchase")]
    public RectTransform rectPurchase;

    private Button btnWeapon;
    private Image imgWeaponBG;
    private Image imgWeaponIcon;
    private Text txtWeaponName;

    /// <summary>
    /// These are the background colours for a requirement that is met or unmet, shared by the level
    /// and map rows.
    /// </summary>
    private string hexColorRequireUnlock = "edbb63";
    private string hexColorRequireLock = "918260";
    /// <summary>
    /// The background x is 302 normally and 270 when selected, so selection moves it 32 units in
    /// the negative x direction.
    /// </summary>
    private int localStandarPosX = 302;
    private int localSelectPosX = 270;

    void Awake()
    {
        btnWeapon = GetComponent<Button>();

        imgWeaponBG = GetComponent<Image>();

        // Child 0 must hold the icon Image and child 1 the name Text; reordering the children
        // breaks these lookups.
        imgWeaponIcon = transform.GetChild(0).GetComponent<Image>();
        txtWeaponName = transform.GetChild(1).GetComponent<Text>();

        btnWeapon.onClick.AddListener(() =>
        {
            onClickButtonWeapon();
        });


        // Registered in Awake, so the info triggers are added once per instance.
        onRegisEventInfo();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Renames the GameObject to the enum value's name, for example the string form of
        // playerArm.
        name = playerArm.ToString();

        imgWeaponIcon.sprite = ResourceMapHandle.Instance.OnGetIconArm(playerArm);

        txtWeaponName.text = GameSupportUI.OnGetArmName(playerArm).ToUpper();
    }

    private void onClickButtonWeapon()
    {
        Debug.Log("onClickButtonWeapon");

        UIUpgradeWeaponHandle.Instance.OnClickItem(playerArm);
        SoundManager.Instance.OnPlaySFX("click_button", 1);
    }

    public void OnSelect()
    {
        imgWeaponBG.rectTransform.anchoredPosition = new Vector2(localSelectPosX, imgWeaponBG.rectTransform.anchoredPosition.y);
    }

    public void OnDeselect()
    {
        imgWeaponBG.rectTransform.anchoredPosition = new Vector2(localStandarPosX, imgWeaponBG.rectTransform.anchoredPosition.y);
    }

    /// <summary>
    /// The sword is always shown as unlocked and carrying the equip mark. Other arms go through the
    /// model's equipState.
    /// </summary>
    public void OnSetData()
    {
        if (playerArm == PLAYER_ARMS.SWORD)
        {
            rectRequirement.gameObject.SetActive(false);
            imgEquip.gameObject.SetActive(true);

            imgWeaponBG.sprite = ResourceMapHandle.Instance.spriteWeapinItemEnable;

            rectPurchase.gameObject.SetActive(true);

        }
        else
        {
            ModelGun armModel = new ModelGun();


            // When the player has no model for this gun, the default model is used so that its
            // requirements can still be displayed.
            if (GameManager.Instance.OnGetPlayerGun(playerArm) == null)
            {
                armModel = DataManager.OnGetModelGunDefault(playerArm);

            }
            else
            {
                armModel = GameManager.Instance.OnGetPlayerGun(playerArm);

            }

            // An equipState of -1 selects the locked view, 1 shows the equip mark, and any other
            // value shows the unlocked view without the mark.
            int state = armModel.equipState;

            if (state != -1)
            {
                rectRequirement.gameObject.SetActive(false);

                rectPurchase.gameObject.SetActive(true);

                if (armModel.equipState == 1)
                {
                    imgEquip.gameObject.SetActive(true);

                }
                else
                {
                    imgEquip.gameObject.SetActive(false);

                }

                imgWeaponBG.sprite = ResourceMapHandle.Instance.spriteWeapinItemEnable;
            }
            else
            {
                imgEquip.gameObject.SetActive(false);

                rectRequirement.gameObject.SetActive(true);

                rectPurchase.gameObject.SetActive(false);

                txtLevelRequire.text = "Lv " + GameManager.Instance.OnStrongRequire(playerArm);

                // One is added to playerLevelStrong before comparing. Example: level 4 against a
                // requirement of 5 gives 5 >= 5, which shows the tick.
                if (GameManager.Instance.playerLevelStrong + 1 >= GameManager.Instance.OnStrongRequire(playerArm))
                {
                    imgLevelRequireTick.sprite = ResourceMapHandle.Instance.spriteIconTick;
                    imgLevelRequireBG.color = GameSupportUI.OnGetColorByHexCode(hexColorRequireUnlock);

                }
                else
                {
                    imgLevelRequireTick.sprite = ResourceMapHandle.Instance.spriteIconLock;
                    imgLevelRequireBG.color = GameSupportUI.OnGetColorByHexCode(hexColorRequireLock);
                }


                onCheckMapRequire(armModel.mapRequire, armModel.levelRequire);

                imgWeaponBG.sprite = ResourceMapHandle.Instance.spriteWeaponItemDisable;

            }

        }
    }

    /// <summary>
    /// PointerDown shows the info at the button's position and PointerUp hides it, so the info is
    /// visible only while the button is held.
    /// </summary>
    private void onRegisEventInfo()
    {
        EventTrigger.Entry entryPointDown = new EventTrigger.Entry();
        entryPointDown.eventID = EventTriggerType.PointerDown;
        entryPointDown.callback.AddListener((data) => { UIUpgradeWeaponHandle.Instance.OnShowWeaponInfo(btnInfo.transform.position, playerArm); });
        btnInfo.triggers.Add(entryPointDown);

        EventTrigger.Entry entryPointUp = new EventTrigger.Entry();
        entryPointUp.eventID = EventTriggerType.PointerUp;
        entryPointUp.callback.AddListener((data) => { UIUpgradeWeaponHandle.Instance.OnHideWeaponInfo(); });
        btnInfo.triggers.Add(entryPointUp);
    }

    /// <summary>
    /// A mapRequire of NONE hides the map row. Otherwise the row shows the lock if the current map
    /// comes earlier in enum order than the required one. If not, it shows the tick when
    /// levels[levelRequire] of the required map is above 0. levelRequire indexes that array, so it
    /// must be within its range.
    /// </summary>
    private void onCheckMapRequire(MAP_TYPES mapRequire, int levelRequire)
    {
        imgMapRequireBG.gameObject.SetActive(true);

        if (mapRequire == MAP_TYPES.NONE)
        {
            imgMapRequireBG.gameObject.SetActive(false);
            return;
        }

        MAP_TYPES currentMap = GameManager.Instance.modelGameMap.type;

        // Turns off best-fit so that the fixed size of 30 applies.
        txtMapRequire.resizeTextForBestFit = false;
        txtMapRequire.fontSize = 30;
        // The label is one-based: a levelRequire of 2 shows "LV3".
        txtMapRequire.text = GameSupportUI.OnGetMapName(mapRequire) + " LV" + (levelRequire + 1);

        if (currentMap < mapRequire)
        {
            imgMapRequireTick.sprite = ResourceMapHandle.Instance.spriteIconLock;
            imgMapRequireBG.color = GameSupportUI.OnGetColorByHexCode(hexColorRequireLock);

        }
        else if (GameManager.Instance.OnGetModelMap(mapRequire).levels[levelRequire] > 0)
        {
            imgMapRequireTick.sprite = ResourceMapHandle.Instance.spriteIconTick;
            imgMapRequireBG.color = GameSupportUI.OnGetColorByHexCode(hexColorRequireUnlock);

        }
        else
        {
            imgMapRequireTick.sprite = ResourceMapHandle.Instance.spriteIconLock;
            imgMapRequireBG.color = GameSupportUI.OnGetColorByHexCode(hexColorRequireLock);

        }

    }
}
