/*
 * Runs a lucky-wheel panel with three tabs: a free wheel on a ten-minute cooldown, a normal wheel
 * that costs 1000 gold and an advance wheel that costs 50 diamonds. The wheel contents, spin and
 * swap counters and the last free-spin time are read from GameManager.Instance.modelLuckyWheel and
 * saved through DataManager.OnSaveDataLuckyWheel. A spin click draws the prize from the model
 * before any animation runs. The doSpin coroutine then walks a highlight around twelve cells until
 * it stops on that prize, and doShowResult grants it. Continue reshuffles the current wheel and
 * releases islockBtn, which blocks tab, swap, back and spin input from the start of a spin until
 * then. Update redraws the free tab's countdown every frame.
 */
using GameSupport;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Unity drives Start, OnEnable, OnDisable and Update while the panel's GameObject exists or is
/// active. Every currency, item and weapon change goes through GameManager.Instance rather than
/// being kept here.
/// </summary>
public class LuckyWheelController : MonoBehaviour {

    public Text lbGold;
    public Text lbDiamond;
    /// <summary>
    /// doSpin steps through indices 0 to 11 and wraps back to index 11, so this array needs at
    /// least twelve cells. The tab handlers index the model's ItemShowing lists by this array's
    /// length, so those lists must be at least as long.
    /// </summary>
    public ItemLuckyWheelController[] itemLuckyWheelController;

    /// <summary>
    /// Holds the prize drawn for the current spin. The spin methods set it before the animation
    /// starts, and doShowResult reads it once the animation ends.
    /// </summary>
    private ModelItemLuckyWheel selectedItem;

    //MenuButton
    [Header("Button Menu")]
    public GameObject btnFreeActive;
    public GameObject btnFreeDeactive;
    public GameObject btnNormalActive;
    public GameObject btnNormalDeactive;
    public GameObject btnAdvanceActive;
    public GameObject btnAdvanceDeactive;

    //Button Right
    [Header("Button Right")]
    //SwapButton
    public EventTrigger btnSwap;
    public EventTrigger btnSpin;
    public EventTrigger btnContinue;
    public Text txtSwap;
    public Text txtSpin;
    public GameObject btnSpinFree;
    public GameObject btnSpinNormal;
    public GameObject btnSpinAdvance;
    public GameObject btnSpinFreeYes;
    public GameObject btnSpinFreeNo;
    public GameObject btnSpinFreeYesVideo;
    public GameObject btnSpinFreeVideoDisable;
    public GameObject btnSwapYes;
    public GameObject btnSwapNo;

    //Popup
    public GameObject PopUpNoNetworkAds;

    /// <summary>
    /// Local x offsets for each tab's parent transform: the selected tab moves out to 60 and the
    /// others sit at 30.
    /// </summary>
    private float deactivePosionX = 30;
    private float activePosionX = 60;

    [Header("Result")]
    public GameObject ResultStart;
    public GameObject ResultPrize;
    public ItemLuckyWheelController prizeItem;

    /// <summary>
    /// 1 = free, 2 = normal, 3 = advance. It stays 0 until the first tab handler runs, and every
    /// switch in this class does nothing for 0.
    /// </summary>
    private int currentMenu;
    /// <summary>
    /// Set to true when a spin starts and cleared only by OnBtnContinueClick or OnEnable. While
    /// true, the back, swap, spin and tab handlers ignore input.
    /// </summary>
    public bool islockBtn;

    /// <summary>
    /// Binds the three EventTrigger buttons to their handlers, each with the same "click_button"
    /// argument.
    /// </summary>
    void Start () {
        GameSupportUI.OnInitButton(btnSwap, OnBtnSwapClick, "click_button");
        GameSupportUI.OnInitButton(btnSpin, OnBtnSpinClick, "click_button");
        GameSupportUI.OnInitButton(btnContinue, OnBtnContinueClick, "click_button");
    }

    /// <summary>
    /// Subscribes this panel to gold and diamond updates and fills both labels right away. It then
    /// lets the model reset its counters before the free wheel's items are read.
    /// </summary>
    void OnEnable () {
        GameManager.Instance.OnSubcribeGoldText(gameObject);
        GameManager.Instance.OnSubcribeDiamondText(gameObject);
        OnUpdateGold();
        OnUpdateDiamond();
        GameManager.Instance.modelLuckyWheel.CheckResetAll();

        // The lock is cleared before OnBtnFreeDeactiveClick is called. If the panel was closed in
        // the middle of a spin, the tab handler would otherwise return early and leave the wheel
        // unset.
        islockBtn = false;
        OnBtnFreeDeactiveClick();
        setupSwapBtn();
        setupSpinBtn();
        ResultStart.SetActive(true);
        ResultPrize.SetActive(false);
    }

    /// <summary>
    /// Undoes the two subscriptions from OnEnable, so a hidden panel's labels are not updated.
    /// </summary>
    void OnDisable () {
        GameManager.Instance.OnUnSubcribeGoldText(gameObject);
        GameManager.Instance.OnUnSubcribeDiamondText(gameObject);
    }

    /// <summary>
    /// "#,##0" adds group separators and drops decimals, so 1234567 shows as 1,234,567 under an
    /// English culture.
    /// </summary>
    public void OnUpdateGold () {
        lbGold.text = GameManager.Instance.gold.ToString("#,##0");
    }

    public void OnUpdateDiamond () {
        lbDiamond.text = GameManager.Instance.diamond.ToString("#,##0");
    }

    /// <summary>
    /// Same work as OnUpdateGold and OnUpdateDiamond, exposed under a second pair of names.
    /// </summary>
    public void OnUpdateGoldText () { OnUpdateGold(); }
    public void OnUpdateDiamondText () { OnUpdateDiamond(); }

    public void OnClickBackButton () {
        if (!islockBtn) {
            UIHomeHandle.Instance.BackFromLuckyWheelPanel();
        }
    }

    /// <summary>
    /// Uses one free swap to reshuffle the current wheel. The tab handler then redraws the cells
    /// from the reshuffled model, and the counter is saved.
    /// </summary>
    public void OnBtnSwapClick () {
        if (!islockBtn) {
            // With no swaps left nothing changes; only the swap button is refreshed below.
            if (GameManager.Instance.modelLuckyWheel.CurrentSwap >= 1) {
                GameManager.Instance.modelLuckyWheel.CurrentSwap--;

                switch (currentMenu)
                {
                    case 1:
                        GameManager.Instance.modelLuckyWheel.MixFreeWheel();
                        OnBtnFreeDeactiveClick();
                        break;
                    case 2:
                        GameManager.Instance.modelLuckyWheel.MixNormalWheel();
                        OnBtnNormalDeactiveClick();
                        break;
                    case 3:
                        GameManager.Instance.modelLuckyWheel.MixAdvanceWheel();
                        OnBtnAdvanceDeactiveClick();
                        break;
                    default:
                        break;
                }

                setupSpinBtn();
                DataManager.OnSaveDataLuckyWheel(GameManager.Instance.modelLuckyWheel);
            }
        }

        // Runs even when locked or out of swaps, so the swap label and its yes/no graphics always
        // match CurrentSwap.
        setupSwapBtn();
    }
    public void OnBtnSpinClick () {
        if (!islockBtn) {
            // A fresh empty item is assigned first, so the Debug.Log at the end has an object even
            // when the spin is refused.
            selectedItem = new ModelItemLuckyWheel();
            switch (currentMenu) {
                case 1:
                    // A free spin counts as available only when one is left and the video variant
                    // of the button is hidden, meaning the ten-minute cooldown in setupSpinBtn/Update
                    // has elapsed. Otherwise the no-network-ads popup opens and the spin is refused.
                    if (!btnSpinFreeYesVideo.activeSelf && GameManager.Instance.modelLuckyWheel.CurrentFreeSpin > 0) {
                        // Locks input, draws the prize, uses one free spin and stores the current
                        // time with ToBinary. That timestamp starts the ten-minute cooldown that
                        // setupSpinBtn and Update check, and the model is saved before the
                        // animation begins.
                        islockBtn = true;
                        selectedItem = GameManager.Instance.modelLuckyWheel.getRandomFreeWheel();
                        GameManager.Instance.modelLuckyWheel.CurrentFreeSpin--;
                        GameManager.Instance.modelLuckyWheel.DateTime = System.DateTime.Now.ToBinary();
                        DataManager.OnSaveDataLuckyWheel(GameManager.Instance.modelLuckyWheel);

                        ResultStart.SetActive(true);
                        ResultPrize.SetActive(false);
                        // Clears any cell left lit by an earlier spin so that only the moving
                        // highlight shows.
                        for (int i = 0; i < itemLuckyWheelController.Length; i++) {
                            itemLuckyWheelController[i].OnUnHighLight();
                        }

                        StartCoroutine(doSpin(0.03f, 2));
                    } else {
                        PopUpNoNetworkAds.SetActive(true);
                        islockBtn = false;
                    }
                    break;
                case 2:
                    // The 1000-gold price is checked here and charged through
                    // OnSaveGameGold(-1000) right after the animation starts.
                    if (GameManager.Instance.gold >= 1000) {
                        islockBtn = true;
                        selectedItem = GameManager.Instance.modelLuckyWheel.getRandomNormalWheel();

                        ResultStart.SetActive(true);
                        ResultPrize.SetActive(false);
                        for (int i = 0; i < itemLuckyWheelController.Length; i++) {
                            itemLuckyWheelController[i].OnUnHighLight();
                        }

                        StartCoroutine(doSpin(0.03f, 2));
                        GameManager.Instance.OnSaveGameGold(-1000);
                    } else {
                        // The message gives the shortfall. With 750 gold, for example, it shows
                        // 250.
                        string msg = "你需要 " + (1000 - GameManager.Instance.gold).ToString("#,##0") + " 金币来完成你的购买";
                        if (UIHomeHandle.Instance != null) {
                            // Pushes the not-enough-money popup onto the home UI stack. The popup
                            // callback pops the map and home stacks, then opens the gold purchase
                            // panel.
                            UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
                        }
                        UIMapPopUpHandle.Instance.OnShow(msg, () => {
                            if (UIMapHandle.Instance != null) {
                                UIMapHandle.Instance.currentUI.Pop();
                            }
                            if (UIHomeHandle.Instance != null) {
                                UIHomeHandle.Instance.currentUI.Pop();
                            }

                            UIBuyGoldController.Instance.OnShow();
                        });
                    }
                    break;
                case 3:
                    // The 50-diamond price is checked here and charged with OnSaveGameDiamond(-50)
                    // once the animation starts.
                    if (GameManager.Instance.diamond >= 50) {
                        islockBtn = true;
                        selectedItem = GameManager.Instance.modelLuckyWheel.getRandomAdvanceWheel();

                        ResultStart.SetActive(true);
                        ResultPrize.SetActive(false);
                        for (int i = 0; i < itemLuckyWheelController.Length; i++) {
                            itemLuckyWheelController[i].OnUnHighLight();
                        }

                        StartCoroutine(doSpin(0.03f, 2));
                        GameManager.Instance.OnSaveGameDiamond(-50);
                    } else {
                        // The diamond shortfall is shown the same way, for example 30 diamonds
                        // gives 20. The callback pops only the home stack and then opens the
                        // store.
                        string msg = "你需要 " + (50 - GameManager.Instance.diamond).ToString("#,##0") + " 钻石来完成你的购买";
                        if(UIHomeHandle.Instance != null) {
                            UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
                        }
                        UIMapPopUpHandle.Instance.OnShow(msg, () => {
                            if (UIHomeHandle.Instance != null) {
                                UIHomeHandle.Instance.currentUI.Pop();
                            }

                            UIStoreHandle.Instance.OnShow();
                        });
                    }
                    break;
                default:
                    break;
            }
            Debug.Log(selectedItem.type);
        }
    }

    /// <summary>
    /// Selects the free tab. It highlights that tab's graphic, moves its parent out to
    /// activePosionX, pushes the other two tabs back and fills every cell from
    /// ItemShowingFreeWheel. It also runs from OnEnable, swaps and Continue, and does nothing while
    /// islockBtn is set.
    /// </summary>
    public void OnBtnFreeDeactiveClick () {
        if (!islockBtn) {
            currentMenu = 1;

            btnFreeActive.SetActive(true);
            btnFreeDeactive.SetActive(false);
            btnFreeActive.transform.parent.localPosition = new Vector3 (activePosionX, btnFreeActive.transform.parent.localPosition.y, btnFreeActive.transform.parent.localPosition.z);

            btnNormalActive.SetActive(false);
            btnNormalDeactive.SetActive(true);
            btnNormalDeactive.transform.parent.localPosition = new Vector3(deactivePosionX, btnNormalDeactive.transform.parent.localPosition.y, btnNormalDeactive.transform.parent.localPosition.z);

            btnAdvanceActive.SetActive(false);
            btnAdvanceDeactive.SetActive(true);
            btnAdvanceDeactive.transform.parent.localPosition = new Vector3(deactivePosionX, btnAdvanceDeactive.transform.parent.localPosition.y, btnAdvanceDeactive.transform.parent.localPosition.z);

            for (int i = 0; i < itemLuckyWheelController.Length; i++) {
                itemLuckyWheelController[i].SetupData(GameManager.Instance.modelLuckyWheel.ItemShowingFreeWheel[i]);
            }

            setupSpinBtn();
        }
    }

    /// <summary>
    /// Selects the normal tab, with the same layout steps as the free tab, and fills the cells from
    /// ItemShowingNormalWheel.
    /// </summary>
    public void OnBtnNormalDeactiveClick () {
        if (!islockBtn) {
            currentMenu = 2;

            btnFreeActive.SetActive(false);
            btnFreeDeactive.SetActive(true);
            btnFreeActive.transform.parent.localPosition = new Vector3(deactivePosionX, btnFreeActive.transform.parent.localPosition.y, btnFreeActive.transform.parent.localPosition.z);

            btnNormalActive.SetActive(true);
            btnNormalDeactive.SetActive(false);
            btnNormalDeactive.transform.parent.localPosition = new Vector3(activePosionX, btnNormalDeactive.transform.parent.localPosition.y, btnNormalDeactive.transform.parent.localPosition.z);

            btnAdvanceActive.SetActive(false);
            btnAdvanceDeactive.SetActive(true);
            btnAdvanceDeactive.transform.parent.localPosition = new Vector3(deactivePosionX, btnAdvanceDeactive.transform.parent.localPosition.y, btnAdvanceDeactive.transform.parent.localPosition.z);

            for (int i = 0; i < itemLuckyWheelController.Length; i++) {
                itemLuckyWheelController[i].SetupData(GameManager.Instance.modelLuckyWheel.ItemShowingNormalWheel[i]);
            }

            setupSpinBtn();
        }
    }

    /// <summary>
    /// Selects the advance tab, with the same layout steps, and fills the cells from
    /// ItemShowingAdvanceWheel.
    /// </summary>
    public void OnBtnAdvanceDeactiveClick () {
        if (!islockBtn) {
            currentMenu = 3;

            btnFreeActive.SetActive(false);
            btnFreeDeactive.SetActive(true);
            btnFreeActive.transform.parent.localPosition = new Vector3(deactivePosionX, btnFreeActive.transform.parent.localPosition.y, btnFreeActive.transform.parent.localPosition.z);

            btnNormalActive.SetActive(false);
            btnNormalDeactive.SetActive(true);
            btnNormalDeactive.transform.parent.localPosition = new Vector3(deactivePosionX, btnNormalDeactive.transform.parent.localPosition.y, btnNormalDeactive.transform.parent.localPosition.z);

            btnAdvanceActive.SetActive(true);
            btnAdvanceDeactive.SetActive(false);
            btnAdvanceDeactive.transform.parent.localPosition = new Vector3(activePosionX, btnAdvanceDeactive.transform.parent.localPosition.y, btnAdvanceDeactive.transform.parent.localPosition.z);

            for (int i = 0; i < itemLuckyWheelController.Length; i++) {
                itemLuckyWheelController[i].SetupData(GameManager.Instance.modelLuckyWheel.ItemShowingAdvanceWheel[i]);
            }

            setupSpinBtn();
        }
    }

    /// <summary>
    /// This is the video-reward path. It repeats the free-spin steps without checking islockBtn,
    /// and locks the buttons for this spin as the other spins do.
    /// </summary>
    public void OnCallBackSpinAfterWatchVide() {
        // Neither CurrentFreeSpin nor the cooldown is checked here. The new timestamp restarts the
        // ten-minute wait, so the setupSpinBtn call at the end puts the free button back into its
        // countdown state.
        islockBtn = true;
        selectedItem = GameManager.Instance.modelLuckyWheel.getRandomFreeWheel();
        GameManager.Instance.modelLuckyWheel.CurrentFreeSpin--;
        GameManager.Instance.modelLuckyWheel.DateTime = System.DateTime.Now.ToBinary();
        DataManager.OnSaveDataLuckyWheel(GameManager.Instance.modelLuckyWheel);

        ResultStart.SetActive(true);
        ResultPrize.SetActive(false);
        for (int i = 0; i < itemLuckyWheelController.Length; i++) {
            itemLuckyWheelController[i].OnUnHighLight();
        }

        StartCoroutine(doSpin(0.03f, 2));
        setupSpinBtn();
    }

    /// <summary>
    /// Each step waits `time` seconds, lights one cell and turns off the one before it, wrapping
    /// from cell 0 back to cell 11. A call with round &gt; 1 runs `round` full laps of twelve
    /// steps. It then starts a new coroutine with round - 1 and ends, so round 2 gives two fast
    /// laps (24 steps × 0.03 s ≈ 0.72 s) followed by the slowing phase.
    /// </summary>
    private IEnumerator doSpin(float time, int round) {
        int count = 0;
        if (round > 1) {
            int i = 0;
            while (count < round) {
                yield return new WaitForSeconds(time);
                itemLuckyWheelController[i].OnHighLight();
                if (i - 1 < 0) {
                    itemLuckyWheelController[11].OnUnHighLight();
                } else {
                    itemLuckyWheelController[i - 1].OnUnHighLight();
                }
                i++;
                // A lap finishes after cell 11 is lit. The count is then raised and i goes back to
                // 0.
                if (i == 12) {
                    i = 0;
                    count++;
                }
            }

            StartCoroutine(doSpin(time, round - 1));
        } else {
            // Finds the cell that shows the prize. If several cells share its type the last one
            // wins, and if none match the wheel stops on cell 0.
            int indext = 0;
            for (int i = 0; i < itemLuckyWheelController.Length; i++) {
                if (itemLuckyWheelController[i].mil.type == selectedItem.type) {
                    indext = i;
                }
            }

            int nextCount = 0;
            int j = 0;
            // Takes indext + 37 steps, each slower by 0.005 s than the one before. Because 36 is
            // three full laps, the last step lands on cell indext. For indext 5 there are 42
            // steps, the last waits 0.03 + 41 × 0.005 = 0.235 s and lights cell 41 mod 12 = 5.
            while (nextCount <= indext + 36) {
                yield return new WaitForSeconds((time + (nextCount * 0.005f)));
                itemLuckyWheelController[j].OnHighLight();
                if (j - 1 < 0) {
                    itemLuckyWheelController[11].OnUnHighLight();
                } else {
                    itemLuckyWheelController[j - 1].OnUnHighLight();
                }
                j++;
                nextCount++;
                if (j == 12) {
                    j = 0;
                }
            }

            // Reached only after the highlight has stopped, so the prize is granted after the
            // animation ends.
            doShowResult();
        }
    }

    /// <summary>
    /// Swaps the start view for the prize view, shows the prize and grants it according to its
    /// type.
    /// </summary>
    private void doShowResult () {
        ResultStart.SetActive(false);
        ResultPrize.SetActive(true);

        prizeItem.SetupData(selectedItem); 
        switch (selectedItem.type) {
            case ITEM_LUCKY_WHEEL.GOLD1:
            case ITEM_LUCKY_WHEEL.GOLD2:
            case ITEM_LUCKY_WHEEL.GOLD3:
            case ITEM_LUCKY_WHEEL.GOLD4:
            case ITEM_LUCKY_WHEEL.GOLD5:
            case ITEM_LUCKY_WHEEL.GOLD6:
            case ITEM_LUCKY_WHEEL.GOLD7:
            case ITEM_LUCKY_WHEEL.GOLD8:
            case ITEM_LUCKY_WHEEL.GOLD9:
            case ITEM_LUCKY_WHEEL.GOLD10:
                // Gold and diamond prizes add selectedItem.quantity to the matching currency.
                GameManager.Instance.OnSaveGameGold(selectedItem.quantity);
                break;

            case ITEM_LUCKY_WHEEL.DIAMON1:
            case ITEM_LUCKY_WHEEL.DIAMON2:
            case ITEM_LUCKY_WHEEL.DIAMON3:
            case ITEM_LUCKY_WHEEL.DIAMON4:
            case ITEM_LUCKY_WHEEL.DIAMON5:
            case ITEM_LUCKY_WHEEL.DIAMON6:
                GameManager.Instance.OnSaveGameDiamond(selectedItem.quantity);
                break;

            case ITEM_LUCKY_WHEEL.SHOE_SPEED1:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED2:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED3:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED4:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED5:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED10:
                // Each group of consumable variants maps to a single ITEM_TYPE and adds the
                // quantity stored on the item.
                GameManager.Instance.OnAddItem(ITEM_TYPE.SHOE_SPEED, selectedItem.quantity);
                break;

            case ITEM_LUCKY_WHEEL.POWER_DRINK1:
            case ITEM_LUCKY_WHEEL.POWER_DRINK2:
            case ITEM_LUCKY_WHEEL.POWER_DRINK3:
            case ITEM_LUCKY_WHEEL.POWER_DRINK4:
            case ITEM_LUCKY_WHEEL.POWER_DRINK5:
            case ITEM_LUCKY_WHEEL.POWER_DRINK10:
                GameManager.Instance.OnAddItem(ITEM_TYPE.POWER_DRINK, selectedItem.quantity);
                break;

            case ITEM_LUCKY_WHEEL.BLOOD_BOX1:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX2:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX3:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX4:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX5:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX10:
                GameManager.Instance.OnAddItem(ITEM_TYPE.BLOOD_BOX, selectedItem.quantity);
                break;

            case ITEM_LUCKY_WHEEL.IRON1:
            case ITEM_LUCKY_WHEEL.IRON2:
            case ITEM_LUCKY_WHEEL.IRON5:
                GameManager.Instance.OnAddItem(ITEM_TYPE.IRON, selectedItem.quantity);
                break;
            case ITEM_LUCKY_WHEEL.AK47:
                // Weapon prizes add that weapon through OnAddNewArm and ignore quantity.
                GameManager.Instance.OnAddNewArm(PLAYER_ARMS.AK47);
                break;
            case ITEM_LUCKY_WHEEL.SHOTGUN:
                GameManager.Instance.OnAddNewArm(PLAYER_ARMS.SHOTGUN);
                break;
            case ITEM_LUCKY_WHEEL.GATLING_GUN:
                GameManager.Instance.OnAddNewArm(PLAYER_ARMS.GATLING_GUN);
                break;
            case ITEM_LUCKY_WHEEL.AWM_GUN:
                GameManager.Instance.OnAddNewArm(PLAYER_ARMS.AWM_GUN);
                break;
            case ITEM_LUCKY_WHEEL.BAZOOKA:
                GameManager.Instance.OnAddNewArm(PLAYER_ARMS.BAZOOKA);
                break;
            case ITEM_LUCKY_WHEEL.FIRE_GUN:
                GameManager.Instance.OnAddNewArm(PLAYER_ARMS.FIRE_GUN);
                break;
            case ITEM_LUCKY_WHEEL.THUNDER_GUN:
                GameManager.Instance.OnAddNewArm(PLAYER_ARMS.THUNDER_GUN);
                break;
            case ITEM_LUCKY_WHEEL.NUCLEAR_GUN:
                GameManager.Instance.OnAddNewArm(PLAYER_ARMS.NUCLEAR_GUN);
                break;
            // A type not listed here shows on the prize panel but grants nothing.
            default:
                break;
        }

        // islockBtn stays true here, so only Continue can unlock the panel.
        btnSpin.gameObject.SetActive(false);
        btnContinue.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets the result view and swaps the Continue button back to Spin.
    /// </summary>
    private void OnBtnContinueClick () {
        
        ResultStart.SetActive(true);
        ResultPrize.SetActive(false);
        btnSpin.gameObject.SetActive(true);
        btnContinue.gameObject.SetActive(false);
        // The lock has to be cleared before the switch below, because the tab handlers return
        // early while islockBtn is true and the reshuffled wheel would not be redrawn.
        islockBtn = false;

        // Every finished spin reshuffles the wheel it was played on.
        switch (currentMenu) {
            case 1:
                GameManager.Instance.modelLuckyWheel.MixFreeWheel();
                OnBtnFreeDeactiveClick();
                break;
            case 2:
                GameManager.Instance.modelLuckyWheel.MixNormalWheel();
                OnBtnNormalDeactiveClick();
                break;
            case 3:
                GameManager.Instance.modelLuckyWheel.MixAdvanceWheel();
                OnBtnAdvanceDeactiveClick();
                break;
            default:
                break;
        }

        setupSpinBtn();
    }

    /// <summary>
    /// Shows the spin button that matches the current tab.
    /// </summary>
    private void setupSpinBtn () {
        switch (currentMenu) {
            case 1:
                if (GameManager.Instance.modelLuckyWheel.CurrentFreeSpin > 0) {
                    btnSpinFree.SetActive(true);
                    btnSpinAdvance.SetActive(false);
                    btnSpinNormal.SetActive(false);

                    // A free spin is ready once more than 600 seconds have passed since the stored
                    // time. If the last free spin was 4 minutes ago, 240 ≤ 600, so the countdown
                    // and the video button show instead.
                    if (System.DateTime.Now.Subtract(System.DateTime.FromBinary(GameManager.Instance.modelLuckyWheel.DateTime)).TotalSeconds > 10 * 60) {
                        txtSpin.gameObject.transform.parent.gameObject.SetActive(false);

                        btnSpinFreeYesVideo.SetActive(false);
                        btnSpinFreeYes.SetActive(true);
                        btnSpinFreeNo.SetActive(false);
                    } else {
                        txtSpin.gameObject.transform.parent.gameObject.SetActive(true);
                        btnSpinFreeYesVideo.SetActive(true);
                        btnSpinFreeYes.SetActive(false);
                        btnSpinFreeNo.SetActive(false);
                    }
                } else {
                    // With no free spins left this only hides the disabled-video graphic; Update
                    // sets the full out-of-spins state on the next frame.
                    btnSpinFreeVideoDisable.SetActive(false);
                }
                break;
            case 2:
                // The paid tabs hide the free-spin extras and the countdown before showing their
                // own spin button.
                btnSpinFreeVideoDisable.SetActive(false);
                txtSpin.gameObject.transform.parent.gameObject.SetActive(false);

                btnSpinFree.SetActive(false);
                btnSpinAdvance.SetActive(false);
                btnSpinNormal.SetActive(true);
                break;
            case 3:
                btnSpinFreeVideoDisable.SetActive(false);
                txtSpin.gameObject.transform.parent.gameObject.SetActive(false);

                btnSpinFree.SetActive(false);
                btnSpinAdvance.SetActive(true);
                btnSpinNormal.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// With 3 swaps left, for example, the label reads "3 FREE Swap". With none, the label's parent
    /// is hidden and the "no" graphic shows.
    /// </summary>
    private void setupSwapBtn() {
        if (GameManager.Instance.modelLuckyWheel.CurrentSwap >= 1) {
            txtSwap.gameObject.transform.parent.gameObject.SetActive(true);
            btnSwapYes.SetActive(true);
            btnSwapNo.SetActive(false);
            txtSwap.text = GameManager.Instance.modelLuckyWheel.CurrentSwap.ToString() + " FREE Swap";
        } else {
            txtSwap.gameObject.transform.parent.gameObject.SetActive(false);
            btnSwapYes.SetActive(false);
            btnSwapNo.SetActive(true);
        }
    }

    private static Action no = null;
    private static Action np = null;

    /// <summary>
    /// Acts only on the free tab and repeats setupSpinBtn's cooldown check each frame. When the ten
    /// minutes pass, the free button turns on without any other call.
    /// </summary>
    private void Update () {
        if (currentMenu == 1) {
            if (GameManager.Instance.modelLuckyWheel.CurrentFreeSpin > 0) {
                btnSpinFreeVideoDisable.SetActive(false);
                if (System.DateTime.Now.Subtract(System.DateTime.FromBinary(GameManager.Instance.modelLuckyWheel.DateTime)).TotalSeconds > 10 * 60) {
                    txtSpin.gameObject.transform.parent.gameObject.SetActive(false);

                    btnSpinFreeYes.SetActive(true);
                    btnSpinFreeYesVideo.SetActive(false);

                    txtSpin.gameObject.transform.parent.gameObject.SetActive(false);
                } else {
                    txtSpin.gameObject.transform.parent.gameObject.SetActive(true);

                    TimeSpan time;
                    // Remaining time is the stored time plus ten minutes, minus now. This is what
                    // the label counts down from.
                    time = DateTime.FromBinary(GameManager.Instance.modelLuckyWheel.DateTime).AddMinutes(10) - DateTime.Now;
                    string temp = string.Empty;
                    // Pads seconds to two digits and puts a literal "0" before minutes. With 7
                    // minutes 5 seconds left the label reads "FREE in 07:05".
                    if(time.Seconds >= 10) {
                        temp += time.Seconds.ToString();
                    } else {
                        temp = "0" + time.Seconds.ToString();
                    }
                    txtSpin.text = "FREE in 0" + time.Minutes + ":" + temp;
                }
            } else {
                // Once free spins run out, all free-spin buttons are hidden and only the
                // disabled-video graphic shows.
                txtSpin.gameObject.transform.parent.gameObject.SetActive(false);

                btnSpinFreeYesVideo.SetActive(false);
                btnSpinFreeYes.SetActive(false);
                btnSpinFreeNo.SetActive(false);
                btnSpinFreeVideoDisable.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Same formatting as OnUpdateGold, writing to the same label.
    /// </summary>
    void updateGold () {
        lbGold.text = GameManager.Instance.gold.ToString("#,##0");
    }

    void updateDiamond () {
        lbDiamond.text = GameManager.Instance.diamond.ToString("#,##0");
    }

    /// <summary>
    /// Opens the store panel, the same one the diamond-shortfall popup opens.
    /// </summary>
    public void OnShowIAP () {
        UIStoreHandle.Instance.OnShow();
    }

    /// <summary>
    /// Opens the gold purchase panel, the same one the gold-shortfall popup opens.
    /// </summary>
    public void OnShowChangeGold () {
        UIBuyGoldController.Instance.OnShow();
    }
}
