/*
 * Runs a pop-up that trades 10 diamonds for 1000 gold. Awake registers the object as Instance if
 * none exists and hides it at once, so Start, which wires the buy and close buttons, first runs
 * when OnShow activates it. OnShow pushes a ChangeGold entry onto the home and map UI stacks,
 * whichever exist, and closing pops them again. SetUpButton picks the on or off sprites and sets
 * canBuy from the current diamond count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameSupport;

public class UIBuyGoldController : MonoBehaviour {
    [SerializeField]
    public Image imgBuy;
    [SerializeField]
    public Image textBuy;
    [SerializeField]
    public EventTrigger btnClose;
    [SerializeField]
    public EventTrigger btnBuy;

    public Sprite imgBuyOn, imgBuyOff;
    public Sprite textBuyOn, textBuyOff;

    /// <summary>
    /// Cached by SetUpButton, so the buy handler reads this flag instead of the diamond count.
    /// </summary>
    private bool canBuy;

    public static UIBuyGoldController Instance { get; private set; }

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
        gameObject.SetActive(false);
    }

    void Start() {
        GameSupportUI.OnInitButton(btnBuy, onClickButtonBuy, "click_button");
        GameSupportUI.OnInitButton(btnClose, onClickButtonClose, "click_button");
    }

    public void OnHide() {
        onClickButtonClose();
    }


    public void OnShow() {
        gameObject.SetActive(true);
        SetUpButton();
        if (UIHomeHandle.Instance != null) {
            UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.ChangeGold);
        }
        if (UIMapHandle.Instance != null) {
            UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.ChangeGold);
        }
    }

    public void SetUpButton() {
        if (GameManager.Instance.diamond >= 10) {
            imgBuy.sprite = imgBuyOn;
            textBuy.sprite = textBuyOn;
            canBuy = true;
        }
        else {
            imgBuy.sprite = imgBuyOff;
            textBuy.sprite = textBuyOff;
            canBuy = false;
        }
    }

    void onClickButtonBuy() {
        if (canBuy) {
            GameManager.Instance.OnSaveGameGold(1000);
            GameManager.Instance.OnSaveGameDiamond(-10);
            // After a purchase, a weapon shop panel found by this name, if any, is asked to rerun
            // its own SetUpButton, because gold and diamonds have changed.
            var shopItemWeapon = GameObject.Find("UIShopItemWeapon");
            if (shopItemWeapon != null) {
                shopItemWeapon.BroadcastMessage("SetUpButton", SendMessageOptions.DontRequireReceiver);
            }
            SetUpButton();
        }
        else {
            // The shortfall is 10 minus the held diamonds, formatted with thousands separators;
            // with 4 diamonds it shows 6.
            string msgFull = "你需要 " + (10 - GameManager.Instance.diamond).ToString("#,##0") + "  钻石来完成你的购买";
            if (UIMapHandle.Instance != null) {
                UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
            }
            if (UIHomeHandle.Instance != null) {
                UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
            }
            // The pop-up's callback pops the POPUP_NOT_ENOUGH_MONEY entries pushed just above,
            // which keeps each stack balanced.
            UIMapPopUpHandle.Instance.OnShow(msgFull, () => {
                if (UIMapHandle.Instance != null) {
                    UIMapHandle.Instance.currentUI.Pop();
                }
                if (UIHomeHandle.Instance != null) {
                    UIHomeHandle.Instance.currentUI.Pop();
                }
            });
        }
    }

    void onClickButtonClose() {
        gameObject.SetActive(false);
        if (UIHomeHandle.Instance != null) {
            UIHomeHandle.Instance.currentUI.Pop();
        }
        if (UIMapHandle.Instance != null) {
            UIMapHandle.Instance.currentUI.Pop();
        }
    }
}
