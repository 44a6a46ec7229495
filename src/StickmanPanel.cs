using GameSupport;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Stickman tab of the equip screen: the player's HP, speed and strength, each with its level, its
/// value now and after the next upgrade, and the gold price of that upgrade. Prices and values come
/// from GameManager; a refused upgrade (too little gold) shows the shortfall popup that leads to the
/// gold exchange.
/// </summary>
public class StickmanPanel : MonoBehaviour
{
    public PlayerUIAnimation playerAnimation;

    [Header("HP")]
    public Text txtLevelHP;
    public Text txtValueHP;
    public Text txtNextValueHP;
    public Text txtPriceHP;
    public EventTrigger btnUpgradeHP;

    [Header("Speed")]
    public Text txtLevelSpeed;
    public Text txtValueSpeed;
    public Text txtNextValueSpeed;
    public Text txtPriceSpeed;
    public EventTrigger btnUpgradeSpeed;

    [Header("Strong")]
    public Text txtLevelStrong;
    public Text txtValueStrong;
    public Text txtNextValueStrong;
    public Text txtPriceStrong;
    public EventTrigger btnUpgradeStrong;

    void Start()
    {
        GameSupportUI.OnInitButton(btnUpgradeHP, OnClickUpgradeHP, "click_button");
        GameSupportUI.OnInitButton(btnUpgradeSpeed, OnClickUpgradeSpeed, "click_button");
        GameSupportUI.OnInitButton(btnUpgradeStrong, OnClickUpgradeStrong, "click_button");
    }

    /// <summary>
    /// The preview takes up the weapon chosen on the weapon tab.
    /// </summary>
    public void OnShow(PLAYER_ARMS currentArm)
    {
        gameObject.SetActive(true);
        playerAnimation.OnUseNewArm(PLAYER_ARMS.NONE, currentArm);
        onSetData();
    }

    public void OnClickUpgradeHP()
    {
        int price = GameManager.Instance.OnPriceUpgradePlayerHP();
        if (GameManager.Instance.OnUpgradePlayerHP(price, GameManager.Instance.OnCalculateUpgradePlayerHP()))
        {
            onSetData();
            playerAnimation.OnPlayAnimationHP();
        }
        else
        {
            UIShopItemWeaponController.OnShowNotEnoughGold(price);
        }
    }

    public void OnClickUpgradeSpeed()
    {
        int price = GameManager.Instance.OnPriceUpgradeSpeed();
        if (GameManager.Instance.OnUpgradePlayerSpeed(price, GameManager.Instance.OnCalculateUpgradePlayerSpeed()))
        {
            onSetData();
            playerAnimation.OnPlayAnimationSpeed();
        }
        else
        {
            UIShopItemWeaponController.OnShowNotEnoughGold(price);
        }
    }

    public void OnClickUpgradeStrong()
    {
        int price = GameManager.Instance.OnPriceUpgradeStrong();
        if (GameManager.Instance.OnUpgradePlayerStrong(price, GameManager.Instance.OnCalculateUpgradePlayerStrong()))
        {
            onSetData();
            playerAnimation.OnPlayAnimationStrong();
        }
        else
        {
            UIShopItemWeaponController.OnShowNotEnoughGold(price);
        }
    }

    /// <summary>
    /// Levels are stored from zero and shown from one, as the weapon levels are.
    /// </summary>
    private void onSetData()
    {
        GameManager gm = GameManager.Instance;

        txtLevelHP.text = "等级 : " + (gm.playerLevelHP + 1).ToString();
        txtValueHP.text = gm.playerHP.ToString("#,##0");
        txtNextValueHP.text = gm.OnCalculateUpgradePlayerHP().ToString("#,##0");
        txtPriceHP.text = gm.OnPriceUpgradePlayerHP().ToString("#,##0");

        txtLevelSpeed.text = "等级 : " + (gm.playerLevelSpeed + 1).ToString();
        txtValueSpeed.text = gm.playerSpeed.ToString("0.0");
        txtNextValueSpeed.text = gm.OnCalculateUpgradePlayerSpeed().ToString("0.0");
        txtPriceSpeed.text = gm.OnPriceUpgradeSpeed().ToString("#,##0");

        txtLevelStrong.text = "等级 : " + (gm.playerLevelStrong + 1).ToString();
        txtValueStrong.text = gm.playerStrong.ToString("#,##0");
        txtNextValueStrong.text = gm.OnCalculateUpgradePlayerStrong().ToString("#,##0");
        txtPriceStrong.text = gm.OnPriceUpgradeStrong().ToString("#,##0");
    }
}
