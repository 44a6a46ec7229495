/*
 * Runs a slide-in popup that shows a weapon's current damage, its damage after the next upgrade
 * and that upgrade's gold price, and lets the player buy the upgrade. OnShow stores the arm, fills
 * the view through onSetData and tweens the panel down. OnHide tweens the panel back up and
 * deactivates it. Both lock back navigation on whichever of the home and map handlers exists, and
 * they push or pop that handler's currentUI stack only in the tween's completion callback. The
 * upgrade trigger is disabled while tweens run, and a purchase redraws the view with tweened
 * numbers and then re-selects the arm in the equip panel's weapon list.
 */
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using GameSupport;

public class UIUpgradeWeaponPopup : MonoBehaviour
{
    /// <summary>
    /// Moved between startPanelPos and endPanelPos by the show and hide tweens, and deactivated
    /// once the hide tween finishes.
    /// </summary>
    public RectTransform rectPanelUpgrade;
    public EventTrigger btnClose;
    /// <summary>
    /// The arm on display. SWORD selects the sword model path, and any other value selects the gun
    /// path. OnHide resets it to SWORD.
    /// </summary>
    public PLAYER_ARMS playerArm;

    #region Temp

    [Header("Info")]
    public Text txtNameWeapon;
    [Space(10f)]
    public RectTransform rectInfoDamage;
    /// <summary>
    /// Fill is current damage divided by 2850, while imgDamageProgressUpgrade is filled from the
    /// next-level damage the same way, so the gap between the two bars shows the gain.
    /// </summary>
    public Image imgDamageProgress;
    public Image imgDamageProgressUpgrade;
    /// <summary>
    /// Shows the stored level plus one, so a stored level of 0 reads "(lv1)".
    /// </summary>
    public Text txtLevelDamage;
    public Text txtDamageValue;

    [Header("Upgrade")]
    public RectTransform rectUpgradeDamage;
    public Text txtDamageAdd;
    public Text txtDamageUpgrade;
    public Image imgButtonUpgradeDamage;
    public Image imgTitleUpgradeDamage;
    public Text txtGoldUpgradeDamage;
    /// <summary>
    /// Shown in place of the upgrade group and the upgrade bar once the stored damage level reaches
    /// 9.
    /// </summary>
    public Text txtMaxLevelDamage;
    public EventTrigger btnUpgradeDamage;

    /// <summary>
    /// Duration used for the panel slide, the bar fills and the tweened numbers. The add-text tween
    /// spends half of it going out and half coming back.
    /// </summary>
    private float timeTween = 0.5f;
    /// <summary>
    /// Anchored X positions for txtDamageAdd: it slides to endTextAddX, gets its new text there,
    /// then returns to startTextAddX.
    /// </summary>
    private float startTextAddX = 50f;
    private float endTextAddX = -120f;
    /// <summary>
    /// Position the panel is snapped to before showing and tweened back to on hide, while
    /// endPanelPos is where it rests when shown.
    /// </summary>
    private Vector2 startPanelPos = new Vector2(0f, 1000f);
    private Vector2 endPanelPos = new Vector2(0f, 100f);
    #endregion

    #region Init
    // Use this for initialization
    void Start()
    {
        // Binds the upgrade and close triggers through the shared helper, each with the same click
        // sound name.
        GameSupportUI.OnInitButton(btnUpgradeDamage, onClickButtonUpgradeDamage, "click_button");
        GameSupportUI.OnInitButton(btnClose, onClickButtonsClose, "click_button");
    }
    #endregion
    #region OnUpdateState
    /// <summary>
    /// Redraws every value for the stored arm without replaying the slide or touching the
    /// navigation stacks.
    /// </summary>
    public void OnUpdateState()
    {
        onSetData(this.playerArm);
    }
    #endregion
    #region OnShow OnHide
    public void OnShow(PLAYER_ARMS arm)
    {
        // Back navigation is locked before the slide starts, and the home lock is lifted only in
        // the completion callback below.
        if (UIHomeHandle.Instance != null)
            UIHomeHandle.Instance.OnLockBack();
        if (UIMapHandle.Instance != null)
            UIMapHandle.Instance.OnBlockBackHard(0.6f);

        this.playerArm = arm;
        this.gameObject.SetActive(true);
        // The panel is snapped to the start position before it is activated, so each show slides
        // the same distance.
        this.rectPanelUpgrade.anchoredPosition = startPanelPos;
        this.rectPanelUpgrade.gameObject.SetActive(true);
        // The upgrade trigger stays disabled until the slide ends, while close is re-enabled at
        // once because OnHide disabled it.
        onLockButtons();
        btnClose.enabled = true;

        // Values are filled before the tween, so they are already correct while the panel moves
        // in.
        onSetData(arm);
        rectPanelUpgrade.DOAnchorPos(endPanelPos, timeTween).OnComplete(() =>
        {
            onUnLockButtons();

            // The map handler is updated only while its object is active, but the home handler
            // only needs to exist.
            if (UIMapHandle.Instance != null && UIMapHandle.Instance.gameObject.activeSelf)
            {
                UIMapHandle.Instance.mapPanel = MAP_PANEL_UI.POPUP_UPGRADE;
                // This push is matched by the Pop in OnHide's callback, so the two must stay
                // paired.
                UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.Upgrade);
            }

            if (UIHomeHandle.Instance != null)
            {
                UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.Upgrade);
                UIHomeHandle.Instance.OnUnLockBack();
            }
        });
    }

    /// <summary>
    /// Mirrors OnShow: it locks navigation, slides the panel back to startPanelPos and undoes the
    /// OnShow stack changes when the slide ends.
    /// </summary>
    public void OnHide()
    {
        if (UIHomeHandle.Instance != null)
            UIHomeHandle.Instance.OnLockBack();
        if (UIMapHandle.Instance != null)
            UIMapHandle.Instance.OnBlockBackHard(0.6f);

        onLockButtons();
        // Disabling close keeps another hide from starting while this slide runs. OnShow turns it
        // back on.
        btnClose.enabled = false;

        // Only after the slide do the panel and popup deactivate, the arm reset and the stack
        // entries pushed by OnShow get popped.
        rectPanelUpgrade.DOAnchorPos(startPanelPos, timeTween).OnComplete(() =>
        {
            this.rectPanelUpgrade.gameObject.SetActive(false);

            this.playerArm = PLAYER_ARMS.SWORD;
            this.gameObject.SetActive(false);

            if (UIMapHandle.Instance != null && UIMapHandle.Instance.gameObject.activeSelf)
            {
                // Returns the map's panel state to the equip popup that was current beneath this
                // one.
                UIMapHandle.Instance.mapPanel = MAP_PANEL_UI.POPUP_EQUIP;
                UIMapHandle.Instance.currentUI.Pop();
            }

            if (UIHomeHandle.Instance != null)
            {
                UIHomeHandle.Instance.currentUI.Pop();
                UIHomeHandle.Instance.OnUnLockBack();
            }
        });
    }
    #endregion

    #region function
    /// <summary>
    /// Compares the player's gold with the next damage price and swaps sprites to match. The sword
    /// path uses the sword price, and every other arm uses the arm price. Map resources take
    /// precedence over home resources when both exist. When gold is short only the title sprite
    /// changes, and the button sprite keeps whatever it had.
    /// </summary>
    private void onCheckGoldUpgrade(PLAYER_ARMS arm)
    {
        int gold = GameManager.Instance.gold;
        if (playerArm == PLAYER_ARMS.SWORD)
        {
            if (gold < GameManager.Instance.OnPriceUpgradeSwordDamage())
            {
                if (ResourceMapHandle.Instance != null)
                    imgTitleUpgradeDamage.sprite = ResourceMapHandle.Instance.spriteTextUpgradeDisable;
                else if (ResourceHomeHandle.Instance != null)
                    imgTitleUpgradeDamage.sprite = ResourceHomeHandle.Instance.spriteTextUpgradeDisable;
            }
            else
            {
                if (ResourceMapHandle.Instance != null)
                {
                    imgButtonUpgradeDamage.sprite = ResourceMapHandle.Instance.spriteButtonGreen;
                    imgTitleUpgradeDamage.sprite = ResourceMapHandle.Instance.spriteTextUpgradeEnable;
                }
                else if (ResourceHomeHandle.Instance != null)
                {
                    imgButtonUpgradeDamage.sprite = ResourceHomeHandle.Instance.spriteButtonGreen;
                    imgTitleUpgradeDamage.sprite = ResourceHomeHandle.Instance.spriteTextUpgradeEnable;
                }
                
            }
        }
        else
        {
            if (gold < GameManager.Instance.OnPriceUpgradeArmDamage(arm))
            {
                if (ResourceMapHandle.Instance != null)
                    imgTitleUpgradeDamage.sprite = ResourceMapHandle.Instance.spriteTextUpgradeDisable;
                else if (ResourceHomeHandle.Instance != null)
                    imgTitleUpgradeDamage.sprite = ResourceHomeHandle.Instance.spriteTextUpgradeDisable;
            }
            else
            {
                if (ResourceMapHandle.Instance != null)
                {
                    imgButtonUpgradeDamage.sprite = ResourceMapHandle.Instance.spriteButtonGreen;
                    imgTitleUpgradeDamage.sprite = ResourceMapHandle.Instance.spriteTextUpgradeEnable;
                }
                else if (ResourceHomeHandle.Instance != null)
                {
                    imgButtonUpgradeDamage.sprite = ResourceHomeHandle.Instance.spriteButtonGreen;
                    imgTitleUpgradeDamage.sprite = ResourceHomeHandle.Instance.spriteTextUpgradeEnable;
                }
            }
        }
    }
    /// <summary>
    /// Chooses the sword path for SWORD and the gun path for any other arm, since sword data lives
    /// on GameManager.modelSword rather than on a gun model.
    /// </summary>
    private void onSetData(PLAYER_ARMS playerArm)
    {
        if (playerArm != PLAYER_ARMS.SWORD)
        {
            onSetDataWeapon(playerArm);
        }
        else
        {
            onSetDataSword();
        }
    }

    /// <summary>
    /// Fills the view for a gun from its model's bullet damage and from GameManager's next-level
    /// damage and price.
    /// </summary>
    private void onSetDataWeapon(PLAYER_ARMS arm)
    {
        this.txtNameWeapon.text = GameSupportUI.OnGetArmName(arm);
     
        ModelGun modelGun = GameManager.Instance.OnGetPlayerGun(arm);

        float damage = modelGun.modelBullet.damage;
        float numberAmmo = modelGun.numberBulletFullAmmo;

        float damageUpgrade = GameManager.Instance.OnCalculateUpgradeArmDamage(arm);
        float numberAmmoUpgrade = GameManager.Instance.OnCalculateUpgradeNumberBullet(arm);

        int priceDamageUpgrade = GameManager.Instance.OnPriceUpgradeArmDamage(arm);
        int priceAmmoUpgrade = GameManager.Instance.OnPriceUpgradeNumberBullet(arm);

        int levelDamage = modelGun.levelDamage;
        int levelAmmo = modelGun.levelAmmo;

        this.txtLevelDamage.text = "(lv" + (levelDamage + 1) + ")";
        // The "#,##0" format rounds to a whole number with group separators, so 1234.6 shows as
        // "1,235".
        this.txtDamageValue.text = damage.ToString("#,##0");
        // Example: damage 1425 gives a fill of 0.5. Unity's Image clamps fillAmount to the 0 to 1
        // range, so damage above 2850 shows a full bar.
        this.imgDamageProgress.fillAmount = damage / 2850f;

        // A stored level of 8 or less still has an upgrade to show. At 9, shown as "(lv10)", only
        // the max-level label is visible.
        if (levelDamage < 9)
        {
            this.imgDamageProgressUpgrade.gameObject.SetActive(true);
            this.rectUpgradeDamage.gameObject.SetActive(true);
            this.txtMaxLevelDamage.gameObject.SetActive(false);

            this.imgDamageProgressUpgrade.fillAmount = damageUpgrade / 2850f;
            // Shows the gain, so damage 120 upgrading to 150 reads "+30".
            this.txtDamageAdd.text = "+" + (damageUpgrade - damage).ToString("#,##0");
            this.txtDamageUpgrade.text = damageUpgrade.ToString("#,##0");
            this.txtGoldUpgradeDamage.text = priceDamageUpgrade.ToString("#,##0");

            // The same gold-against-price sprite choice that onCheckGoldUpgrade makes.
            if (GameManager.Instance.gold < priceDamageUpgrade)
            {
                if (ResourceMapHandle.Instance != null)
                    imgTitleUpgradeDamage.sprite = ResourceMapHandle.Instance.spriteTextUpgradeDisable;
                else if (ResourceHomeHandle.Instance != null)
                    imgTitleUpgradeDamage.sprite = ResourceHomeHandle.Instance.spriteTextUpgradeDisable;
            }
            else
            {
                if (ResourceMapHandle.Instance != null)
                {
                    imgButtonUpgradeDamage.sprite = ResourceMapHandle.Instance.spriteButtonGreen;
                    imgTitleUpgradeDamage.sprite = ResourceMapHandle.Instance.spriteTextUpgradeEnable;
                }
                else if (ResourceHomeHandle.Instance != null)
                {
                    imgButtonUpgradeDamage.sprite = ResourceHomeHandle.Instance.spriteButtonGreen;
                    imgTitleUpgradeDamage.sprite = ResourceHomeHandle.Instance.spriteTextUpgradeEnable;
                }
            }
        }
        else
        {
            this.imgDamageProgressUpgrade.gameObject.SetActive(false);
            this.rectUpgradeDamage.gameObject.SetActive(false);
            this.txtMaxLevelDamage.gameObject.SetActive(true);
        }


    }

    /// <summary>
    /// Same layout as the gun path, but damage, level and price come from the sword model and the
    /// sword calculations.
    /// </summary>
    private void onSetDataSword()
    {
        this.txtNameWeapon.text = GameSupportUI.OnGetArmName(PLAYER_ARMS.SWORD);

        float damage = GameManager.Instance.modelSword.damage;
        float damageUpgrade = GameManager.Instance.OnCalculateUpgradeSwordDamage();

        int levelDamage = GameManager.Instance.modelSword.levelDamage;
        int priceDamageUpgrade = GameManager.Instance.OnPriceUpgradeSwordDamage();

        this.txtLevelDamage.text = "(lv" + (levelDamage + 1) + ")";
        this.txtDamageValue.text = damage.ToString("#,##0");
        this.imgDamageProgress.fillAmount = damage / 2850f;

        if (levelDamage < 9)
        {
            this.imgDamageProgressUpgrade.gameObject.SetActive(true);
            this.rectUpgradeDamage.gameObject.SetActive(true);
            this.txtMaxLevelDamage.gameObject.SetActive(false);

            this.imgDamageProgressUpgrade.fillAmount = damageUpgrade / 2850f;
            this.txtDamageAdd.text = "+" + (damageUpgrade - damage).ToString("#,##0");
            this.txtDamageUpgrade.text = damageUpgrade.ToString("#,##0");
            this.txtGoldUpgradeDamage.text = priceDamageUpgrade.ToString("#,##0");

            if (GameManager.Instance.gold < priceDamageUpgrade)
            {
                if (ResourceMapHandle.Instance != null)
                    imgTitleUpgradeDamage.sprite = ResourceMapHandle.Instance.spriteTextUpgradeDisable;
                else if (ResourceHomeHandle.Instance != null)
                    imgTitleUpgradeDamage.sprite = ResourceHomeHandle.Instance.spriteTextUpgradeDisable;
            }
            else
            {
                if (ResourceMapHandle.Instance != null)
                {
                    imgButtonUpgradeDamage.sprite = ResourceMapHandle.Instance.spriteButtonGreen;
                    imgTitleUpgradeDamage.sprite = ResourceMapHandle.Instance.spriteTextUpgradeEnable;
                }
                else if (ResourceHomeHandle.Instance != null)
                {
                    imgButtonUpgradeDamage.sprite = ResourceHomeHandle.Instance.spriteButtonGreen;
                    imgTitleUpgradeDamage.sprite = ResourceHomeHandle.Instance.spriteTextUpgradeEnable;
                }
            }
        }
        else
        {
            this.imgDamageProgressUpgrade.gameObject.SetActive(false);
            this.rectUpgradeDamage.gameObject.SetActive(false);
            this.txtMaxLevelDamage.gameObject.SetActive(true);
        }
    }

    private void onClickButtonsClose()
    {
        Debug.Log("onClickButtonsClose");
        OnHide();
    }

    /// <summary>
    /// Buys one damage level for the stored arm. The old damage, next damage and price are read
    /// before the purchase so the number tweens can run from old to new values. Afterward the same
    /// values are read again for the following level. On failure it pops up the gold shortfall
    /// instead.
    /// </summary>
    private void onClickButtonUpgradeDamage()
    {
        Debug.Log("onClickButtonUpgradeDamage");
        if (playerArm == PLAYER_ARMS.SWORD)
        {
            float damage = GameManager.Instance.modelSword.damage;
            float damageUpgrade = GameManager.Instance.OnCalculateUpgradeSwordDamage();

            int priceDamageUpgrade = GameManager.Instance.OnPriceUpgradeSwordDamage();

            // GameManager decides success from the price passed in, and the next damage is
            // recomputed for the call rather than reusing damageUpgrade.
            bool isUpgradeSuccess = GameManager.Instance.OnUpgradeSwordDamage(priceDamageUpgrade, GameManager.Instance.OnCalculateUpgradeSwordDamage());
            if (isUpgradeSuccess)
            {
                onCheckGoldUpgrade(PLAYER_ARMS.SWORD);
                //update view
                float updateDamage = GameManager.Instance.modelSword.damage;
                float updateDamageUpgrade = GameManager.Instance.OnCalculateUpgradeSwordDamage();

                int levelDamage = GameManager.Instance.modelSword.levelDamage;
                int priceNextDamageUpgrade = GameManager.Instance.OnPriceUpgradeSwordDamage();

                // The trigger is relocked here and re-enabled only by the main bar's completion
                // callback below.
                onLockButtons();

                onTweenImageFillAmount(this.imgDamageProgress, updateDamage / 2850f, () =>
                {
                    onUnLockButtons();
                });

                GameSupportUI.OnTweenTextValue(this.txtDamageValue, damage, updateDamage, timeTween);

                this.txtLevelDamage.text = "(lv" + (levelDamage + 1) + ")";

                // Uses the level after the upgrade, so buying level 9 hides the upgrade group
                // right away.
                if (levelDamage < 9)
                {
                    this.imgDamageProgressUpgrade.gameObject.SetActive(true);
                    this.txtMaxLevelDamage.gameObject.SetActive(false);
                    this.rectUpgradeDamage.gameObject.SetActive(true);

                    onTweenImageFillAmount(this.imgDamageProgressUpgrade, updateDamageUpgrade / 2850f);

                    // The add text slides out, takes the new difference and slides back.
                    this.onTweenAddText(txtDamageAdd, updateDamageUpgrade - updateDamage);

                    GameSupportUI.OnTweenTextValue(this.txtDamageUpgrade, damageUpgrade, updateDamageUpgrade, timeTween);

                    // The price tweens from the amount just paid to the next level's price.
                    GameSupportUI.OnTweenTextValue(this.txtGoldUpgradeDamage, priceDamageUpgrade, priceNextDamageUpgrade, timeTween);
                }
                else
                {
                    this.imgDamageProgressUpgrade.gameObject.SetActive(false);
                    this.rectUpgradeDamage.gameObject.SetActive(false);
                    this.txtMaxLevelDamage.gameObject.SetActive(true);
                }
            }
            else
            {
                // The shortfall is price minus gold, so a price of 500 with 320 gold shows 180.
                // Each handler that exists gets a not-enough-money entry pushed onto its stack.
                string message = "你需要 " + (priceDamageUpgrade - GameManager.Instance.gold).ToString("#,##0") + "  金币来完成你的购买";

                if (UIMapHandle.Instance != null)
                    UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
                if (UIHomeHandle.Instance != null)
                    UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);

                // When the popup's callback runs it pops the entries pushed above and then opens
                // the gold purchase screen.
                UIMapPopUpHandle.Instance.OnShow(message, () =>
                {
                    if (UIMapHandle.Instance != null)
                        UIMapHandle.Instance.currentUI.Pop();
                    if (UIHomeHandle.Instance != null)
                        UIHomeHandle.Instance.currentUI.Pop();

                    UIBuyGoldController.Instance.OnShow();
                });
            }

            // For the sword this re-selection runs after both success and failure. The map's equip
            // panel is preferred while the map is active.
            if (UIMapHandle.Instance != null && UIMapHandle.Instance.gameObject.activeSelf)
            {
                UIMapHandle.Instance.uiLevelHandle.equipPanel.weaponPanel.GetUnitItemControllerByType(playerArm).OnClickItem();
            }
            else if (UIHomeHandle.Instance != null)
            {
                UIHomeHandle.Instance.equipPanel.weaponPanel.GetUnitItemControllerByType(playerArm).OnClickItem();
            }
        }
        else
        {
            // The gun path matches the sword path, but here damage and the next damage are ints.
            // The equip item is re-selected only after a successful purchase.
            ModelGun modelGun = GameManager.Instance.OnGetPlayerGun(playerArm);
            int damage = modelGun.modelBullet.damage;
            int damageUpgrade = GameManager.Instance.OnCalculateUpgradeArmDamage(playerArm);
            int priceDamageUpgrade = GameManager.Instance.OnPriceUpgradeArmDamage(playerArm);

            bool isUpgradeSuccess = GameManager.Instance.OnUpgradeArmDamage(playerArm, priceDamageUpgrade, GameManager.Instance.OnCalculateUpgradeArmDamage(playerArm));
            if (isUpgradeSuccess)
            {
                onCheckGoldUpgrade(playerArm);

                //update view
                float updateDamage = GameManager.Instance.OnGetPlayerGun(playerArm).modelBullet.damage;
                float updateDamageUpgrade = GameManager.Instance.OnCalculateUpgradeArmDamage(playerArm);
                
                int updatePriceDamageUpgrade = GameManager.Instance.OnPriceUpgradeArmDamage(playerArm);

                // The level is read after the purchase, so the threshold check below sees the new
                // level.
                int levelDamage = GameManager.Instance.OnGetPlayerGun(playerArm).levelDamage;

                onLockButtons();

                onTweenImageFillAmount(this.imgDamageProgress, updateDamage / 2850f, () =>
                {
                    onUnLockButtons();
                });

                GameSupportUI.OnTweenTextValue(this.txtDamageValue, damage, updateDamage, timeTween);

                this.txtLevelDamage.text = "(lv" + (levelDamage + 1) + ")";

                if (levelDamage < 9)
                {
                    this.imgDamageProgressUpgrade.gameObject.SetActive(true);
                    this.txtMaxLevelDamage.gameObject.SetActive(false);
                    this.rectUpgradeDamage.gameObject.SetActive(true);

                    onTweenImageFillAmount(this.imgDamageProgressUpgrade, updateDamageUpgrade / 2850f);

                    this.onTweenAddText(txtDamageAdd, updateDamageUpgrade - updateDamage);

                    GameSupportUI.OnTweenTextValue(this.txtDamageUpgrade, damageUpgrade, updateDamageUpgrade, timeTween);

                    GameSupportUI.OnTweenTextValue(this.txtGoldUpgradeDamage, priceDamageUpgrade, updatePriceDamageUpgrade, timeTween);
                }
                else
                {
                    this.imgDamageProgressUpgrade.gameObject.SetActive(false);
                    this.rectUpgradeDamage.gameObject.SetActive(false);
                    this.txtMaxLevelDamage.gameObject.SetActive(true);
                }

                if (UIMapHandle.Instance != null && UIMapHandle.Instance.gameObject.activeSelf)
                {
                    UIMapHandle.Instance.uiLevelHandle.equipPanel.weaponPanel.GetUnitItemControllerByType(playerArm).OnClickItem();
                }
                else if (UIHomeHandle.Instance != null)
                {
                    UIHomeHandle.Instance.equipPanel.weaponPanel.GetUnitItemControllerByType(playerArm).OnClickItem();
                }
            }
            else
            {
                // Same shortfall message and stack handling as the sword path.
                string message = "你需要 " + (priceDamageUpgrade - GameManager.Instance.gold).ToString("#,##0") + "  金币来完成你的购买";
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

                    UIBuyGoldController.Instance.OnShow();
                });
            }
        }
    }

    /// <summary>
    /// Buys more full-ammo bullets for the stored gun and returns at once for the sword. On failure
    /// the shortage message appears only while the map handler is active, and no currentUI entries
    /// are pushed.
    /// </summary>
    private void onClickButtonUpgradeAmmo()
    {
        Debug.Log("onClickButtonUpgradeAmmo");
        if (playerArm == PLAYER_ARMS.SWORD)
            return;

        ModelGun modelGun = GameManager.Instance.OnGetPlayerGun(playerArm);
        int numberAmmo = modelGun.numberBulletFullAmmo;

        int numberAmmoUpgrade = GameManager.Instance.OnCalculateUpgradeNumberBullet(playerArm);
        int priceAmmoUpgrade = GameManager.Instance.OnPriceUpgradeNumberBullet(playerArm);

        // The price and new bullet count are computed just before the call and passed in as they
        // stand.
        bool isUpgradeSuccess = GameManager.Instance.OnUpgradeNumberBullet(playerArm, priceAmmoUpgrade, numberAmmoUpgrade);
        if (isUpgradeSuccess)
        {
            onCheckGoldUpgrade(playerArm);
            //update view 
            float updateNumberAmmo = GameManager.Instance.OnGetPlayerGun(playerArm).numberBulletFullAmmo;
            float updateNumberAmmoUpgrade = GameManager.Instance.OnCalculateUpgradeNumberBullet(playerArm);
            float updatePriceAmmoUpgrade = GameManager.Instance.OnPriceUpgradeNumberBullet(playerArm);

            int levelAmmo = GameManager.Instance.OnGetPlayerGun(playerArm).levelAmmo;

            onLockButtons();
        }
        else
        {
            string message = "你需要 " + (priceAmmoUpgrade - GameManager.Instance.gold).ToString("#,##0") + "  金币来完成你的购买";
            if (UIMapHandle.Instance != null && UIMapHandle.Instance.gameObject.activeSelf)
            {
                UIMapPopUpHandle.Instance.OnShow(message, () =>
                {
                    UIBuyGoldController.Instance.OnShow();
                });
            }
        }
    }

    /// <summary>
    /// Lock and unlock toggle only the damage upgrade trigger. Close is handled separately in
    /// OnShow and OnHide.
    /// </summary>
    private void onLockButtons()
    {
        btnUpgradeDamage.enabled = false;
    }

    private void onUnLockButtons()
    {
        btnUpgradeDamage.enabled = true;
    }


    /// <summary>
    /// Takes timeTween in total: half to slide to endTextAddX, where the text is swapped, and half
    /// to slide back to startTextAddX.
    /// </summary>
    private void onTweenAddText(Text txtAdd, float value)
    {
        txtAdd.rectTransform.DOAnchorPosX(endTextAddX, timeTween / 2f).OnComplete(() =>
        {
            txtAdd.text = "+" + value.ToString("#,##0");
            txtAdd.rectTransform.DOAnchorPosX(startTextAddX, timeTween / 2f);
        });
    }

    /// <summary>
    /// Values at or below 0 tween to 0, values at or above 1 tween to 1, and anything else tweens
    /// to the value itself. A tween starts only when the requested value differs from the current
    /// fill, and onComplete runs only from that tween's completion.
    /// </summary>
    private void onTweenImageFillAmount(Image img, float fillValue, Action onComplete = null)
    {
        if (fillValue <= 0.0f)
        {
            if (fillValue != img.fillAmount)
            {
                DOTween.To(() => img.fillAmount, x => img.fillAmount = x, 0.0f, timeTween).OnComplete(() =>
                {
                    if (onComplete != null)
                        onComplete();
                });
            }
        }
        else if (fillValue >= 1.0f)
        {
            if (fillValue != img.fillAmount)
            {
                DOTween.To(() => img.fillAmount, x => img.fillAmount = x, 1.0f, timeTween).OnComplete(() =>
                {
                    if (onComplete != null)
                        onComplete();
                });
            }
        }
        else if (fillValue != img.fillAmount)
        {
            DOTween.To(() => img.fillAmount, x => img.fillAmount = x, fillValue, timeTween).OnComplete(() =>
            {
                if (onComplete != null)
                    onComplete();
            });
        }
    }
    #endregion
}
