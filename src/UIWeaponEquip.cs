/*
 * Shows one equipped-weapon slot and its info board in the map UI. OnSetData fills the slot from
 * GameManager's gun model, or from the sword model, and OnHideData empties it again. A click on an
 * equipped slot either opens or closes the board on the MAP panel, or selects the weapon on the
 * UPGRADE_WEAPON panel. OnShowBoard and OnHideBoard move the slot between endX and startX and swap
 * the board with the bullet gauge. OnClickBuyAmmo shows the purchase amounts, animates the count,
 * asks GameManager to buy, recolours the gauge and saves gun data. playerArm and isEquip are set
 * by OnSetData and OnHideData and read by the click and buy handlers.
 */
using DG.Tweening;
using GameSupport;
using UnityEngine;
using UnityEngine.UI;

public class UIWeaponEquip : MonoBehaviour
{
    /// <summary>
    /// Holds the arm from the last OnSetData call. OnHideData resets it to SWORD, and OnHideBoard
    /// then keeps the bullet gauge hidden because of that.
    /// </summary>
    public PLAYER_ARMS playerArm;

    public Button btnWeaponClick;
    public Button btnBuyAmmo;

    public RectTransform rectBoardParent;
    public Image imgIconWeapon;
    public Text txtNameWeapon;
    public Text txtDamageWeapon;
    public Text txtAmmoWeapon;
    public Text txtInfoWeapon;
    public Image imgIconPlus;
    /// <summary>
    /// This is true only between OnSetData and OnHideData, and onClickButtonWeapon ignores clicks
    /// while it is false.
    /// </summary>
    public bool isEquip = false;

    public RectTransform rectTransform;
    public RectTransform rectBulletQuantityBG;
    public Text txtCurrentQuantity;
    public Text txtTotalQuantity;
    public Image imgCurrentBulletQuantity;
    public Text txtAmmoBuy;
    public Text txtGoldBuy;
    public GameObject objInfoBuyAmmo;

    /// <summary>
    /// OnHideBoard restores the slot to this x position, while OnShowBoard shifts it to endX.
    /// </summary>
    private float startX;
    private float endX = 15f;

    // Start is called before the first frame update
    void Start()
    {
        // The listener is added in Start, so clicks reach onClickButtonWeapon only once the
        // component has started.
        btnWeaponClick.onClick.AddListener(() =>
        {
            onClickButtonWeapon();
        });
    }

    /// <summary>
    /// Setting enabled on a Button stops or restores click handling without hiding it. btnBuyAmmo
    /// may be unassigned, so it is null-checked here and in OnLockButton.
    /// </summary>
    public void OnUnLockButton()
    {
        btnWeaponClick.enabled = true;
        if (btnBuyAmmo != null)
        {
            btnBuyAmmo.enabled = true;
        }
    }

    public void OnLockButton()
    {
        btnWeaponClick.enabled = false;
        if (btnBuyAmmo != null)
        {
            btnBuyAmmo.enabled = false;
        }
    }

    public void OnSetData(PLAYER_ARMS arm)
    {
        imgIconWeapon.gameObject.SetActive(true);
        isEquip = true;

        // Guns read live values from GameManager.OnGetPlayerGun. The sword branch uses modelSword
        // instead and hides the bullet gauge.
        if (arm != PLAYER_ARMS.SWORD)
        {
            txtAmmoWeapon.text = GameManager.Instance.OnGetPlayerGun(arm).numberBullet.ToString();
            txtDamageWeapon.text = GameManager.Instance.OnGetPlayerGun(arm).modelBullet.damage.ToString();
            txtInfoWeapon.text = GameManager.Instance.OnGetPlayerGun(arm).description;
            txtNameWeapon.text = GameSupportUI.OnGetArmName(arm);
            imgIconWeapon.sprite = ResourceMapHandle.Instance.OnGetIconArm(arm);

            imgIconPlus.gameObject.SetActive(true);
            rectBulletQuantityBG.gameObject.SetActive(true);

            int currentBulletQuantity = GameManager.Instance.OnGetPlayerGun(arm).numberBullet;
            int totalBulletQuantity = GameManager.Instance.OnGetPlayerGun(arm).numberBulletFullAmmo;

            txtCurrentQuantity.text = currentBulletQuantity.ToString();
            txtTotalQuantity.text = totalBulletQuantity.ToString();
            UpdateCurrentBulletStatusColor(currentBulletQuantity, totalBulletQuantity);

            // The buy button stays visible only if one more pack still fits. Example: with current
            // 20, pack 15 and full 30, 35 > 30 hides it; with current 10, 25 ≤ 30 shows it. A
            // purchase that lands exactly on full is still allowed.
            if (currentBulletQuantity + DataManager.OnGetBoughtAmmo(arm) > totalBulletQuantity)
            {
                btnBuyAmmo.gameObject.SetActive(false);

            }
            else
            {
                btnBuyAmmo.gameObject.SetActive(true);

            }

        }
        else
        {
            txtAmmoWeapon.text = "None";
            txtDamageWeapon.text = GameManager.Instance.modelSword.damage.ToString();
            txtInfoWeapon.text = GameManager.Instance.modelSword.description;
            txtNameWeapon.text = GameSupportUI.OnGetArmName(arm);

            imgIconWeapon.sprite = ResourceMapHandle.Instance.spriteIconSword;

            imgIconPlus.gameObject.SetActive(true);
            rectBulletQuantityBG.gameObject.SetActive(false);
        }
        playerArm = arm;
    }

    /// <summary>
    /// The counts are captured before buying, so the tween runs from the old count to the old count
    /// plus one pack. The labels, tween and gauge colour are applied whatever OnBuyBullet returns;
    /// only the gold display refresh depends on its result.
    /// </summary>
    public void OnClickBuyAmmo()
    {
        int currentBulletQuantity = GameManager.Instance.OnGetPlayerGun(playerArm).numberBullet;
        int currentBulletQuantityAfterBought = GameManager.Instance.OnGetPlayerGun(playerArm).numberBullet + DataManager.OnGetBoughtAmmo(playerArm);
        int totalBulletQuantity = GameManager.Instance.OnGetPlayerGun(playerArm).numberBulletFullAmmo;


        txtAmmoBuy.text = "+" + DataManager.OnGetBoughtAmmo(playerArm);
        txtGoldBuy.text = "-" + DataManager.OnPriceBoughtAmmo(playerArm);

        GameSupportUI.OnTweenBuyAmmoCallback(objInfoBuyAmmo, txtCurrentQuantity, currentBulletQuantity, currentBulletQuantityAfterBought, 1f);

        if (GameManager.Instance.OnBuyBullet(playerArm, DataManager.OnPriceBoughtAmmo(playerArm), DataManager.OnGetBoughtAmmo(playerArm)))
        {
            UIMapHandle.Instance.OnUpdateGold();

        }

        UpdateCurrentBulletStatusColor(currentBulletQuantityAfterBought, totalBulletQuantity);
        // Persists the whole MODELPLAYERARM after the purchase attempt.
        DataManager.OnSaveDataPlayerGun(GameManager.Instance.MODELPLAYERARM);

        // This is recomputed from the gun's numberBullet after buying, so it means "after the next
        // pack". Example: new count 25, pack 15, full 30 gives 40 > 30, and the button hides.
        currentBulletQuantityAfterBought = GameManager.Instance.OnGetPlayerGun(playerArm).numberBullet + DataManager.OnGetBoughtAmmo(playerArm);
        if (currentBulletQuantityAfterBought > totalBulletQuantity)
        {
            btnBuyAmmo.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// The thresholds use integer division. With a total of 30, the cut-offs are 24 and 12: 24 or
    /// more gets the first colour, 12 to 23 the second, and below 12 the third. With a total of 7,
    /// the cut-offs are 5 and 2.
    /// </summary>
    public void UpdateCurrentBulletStatusColor(int currentQuantity, int totalQuantity)
    {
        if (currentQuantity >= totalQuantity * 4 / 5)
        {
            imgCurrentBulletQuantity.color = GameSupportUI.OnGetColorByHexCode("4ce6f0");

        }
        else if (currentQuantity >= totalQuantity * 2 / 5)
        {
            imgCurrentBulletQuantity.color = GameSupportUI.OnGetColorByHexCode("f0954c");
        }
        else
        {
            imgCurrentBulletQuantity.color = GameSupportUI.OnGetColorByHexCode("f04c4c");
        }
    }

    /// <summary>
    /// Clears the slot back to an unequipped state and closes its board.
    /// </summary>
    public void OnHideData()
    {
        imgIconWeapon.gameObject.SetActive(false);
        isEquip = false;
        rectBoardParent.gameObject.SetActive(false);
        playerArm = PLAYER_ARMS.SWORD;
        imgIconPlus.gameObject.SetActive(true);
        rectBulletQuantityBG.gameObject.SetActive(false);
    }

    /// <summary>
    /// Puts the slot back at startX and shows the bullet gauge again only for guns.
    /// </summary>
    public void OnHideBoard()
    {
        rectBoardParent.gameObject.SetActive(false);
        rectTransform.anchoredPosition = new Vector2(startX, rectTransform.anchoredPosition.y);

        if (playerArm != PLAYER_ARMS.SWORD)
        {
            rectBulletQuantityBG.gameObject.SetActive(true);

        }
    }

    /// <summary>
    /// Shifts the slot to endX and opens the board; the gauge is hidden while the board is shown.
    /// </summary>
    public void OnShowBoard()
    {
        rectTransform.anchoredPosition = new Vector2(endX, rectTransform.anchoredPosition.y);
        rectBoardParent.gameObject.SetActive(true);
        rectBulletQuantityBG.gameObject.SetActive(false);
    }

    private void onClickButtonWeapon()
    {
        Debug.Log("onClickButtonWeapon");

        if (!isEquip)
        {
            return;
        }

        // On the MAP panel, the board is opened through UIUpgradeWeaponHandle.OnShowBoard, which
        // receives this slot, or closed locally. On UPGRADE_WEAPON it selects playerArm. On any
        // other panel the click does nothing.
        if (UIMapHandle.Instance.mapPanel == MAP_PANEL_UI.MAP)
        {
            SoundManager.Instance.OnPlaySFX("click_button", 1);

            if (!rectBoardParent.gameObject.activeSelf)
            {

                UIUpgradeWeaponHandle.Instance.OnShowBoard(this);
            }
            else
            {
                OnHideBoard();
            }
        }
        else if (UIMapHandle.Instance.mapPanel == MAP_PANEL_UI.UPGRADE_WEAPON)
        {
            UIUpgradeWeaponHandle.Instance.OnSelectEquip(playerArm);
            SoundManager.Instance.OnPlaySFX("click_button", 1);
        }

    }
}
