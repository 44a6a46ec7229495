using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameSupport;

/// <summary>
/// Controller for the home screen: the back key, gold and diamonds, the way to the map, and the
/// full-screen panels that have no open and close of their own (lucky wheel, equipment).
/// Instance is set only while the home scene is loaded, so callers test it to tell home from map.
/// </summary>
public class UIHomeHandle : MonoBehaviour
{
    /// <summary>
    /// Set by the loading screen at each launch; the first home visit after it runs the daily
    /// check and clears it.
    /// </summary>
    public static bool isShow;

    public static UIHomeHandle Instance { get; private set; }

    /// <summary>
    /// Stack of open panels for the back key. Each panel pushes its own entry when it opens and
    /// pops it when it closes; the home screen itself has no entry, so the stack is empty on it.
    /// </summary>
    public Stack<HOME_PANEL_UI> currentUI = new Stack<HOME_PANEL_UI>();

    [Header("Panels")]
    public LuckyWheelController luckyWheel;
    public UIEquipPanel equipPanel;
    public UIQuestPanel questPanel;
    public Checkin checkin;
    public OnlineReward onlineReward;

    [Header("Top Right")]
    public Text lbGold;
    public Text lbDiamond;

    [Header("Buttons")]
    public EventTrigger btnPlay;
    public GameObject btnOnlineReward;
    public GameObject btnWatchVideo;
    public GameObject btnFirstPurchase;
    public BtnMoreGameController btnMoreGame;
    /// <summary>Badge shown while an unlocked achievement's gold is unclaimed.</summary>
    public GameObject objAchievementNoti;

    [Header("PopUp")]
    public PopUpController PopUpLuckyGetCoin;

    /// <summary>
    /// Gate for the back key, closed by OnLockBack while a panel slides in or out.
    /// </summary>
    bool canBack = true;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        canBack = true;
        GameSupportUI.OnInitButton(btnPlay, OnClickPlay, "click_button");
        btnMoreGame.RegistHandler();

        OnUpdateGold();
        OnUpdateDiamond();
        GameManager.Instance.OnSubcribeGoldText(this.gameObject);
        GameManager.Instance.OnSubcribeDiamondText(this.gameObject);

        if (GameManager.Instance.HideOnlineReward)
        {
            OnHideOnlineReward();
        }
        SetupFirstPurchase();
        OnUpdateAchievement();

        // Once per launch: the daily check-in is decided on the first home visit and, when a gift
        // is due, shown at once, since it is granted only while the check-in panel opens.
        if (isShow)
        {
            isShow = false;
            GameAnalys.Instance.OnCheckLastOpenGame();
            if (GameAnalys.Instance.isDailyReward)
            {
                checkin.OnShow();
            }
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
        if (GameManager.Instance != null)
        {
            GameManager.Instance.OnUnSubcribeGoldText(this.gameObject);
            GameManager.Instance.OnUnSubcribeDiamondText(this.gameObject);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && canBack)
        {
            // Each panel closes through its own close call, which pops its entry.
            if (currentUI.Count > 0)
            {
                switch (currentUI.Peek())
                {
                    case HOME_PANEL_UI.Checkin:
                        checkin.Close();
                        break;
                    case HOME_PANEL_UI.LookCheckinPopup:
                        checkin._lookCheckinPopupController.OnHide();
                        break;
                    case HOME_PANEL_UI.OnlineReward:
                        onlineReward.OnClickClose();
                        break;
                    case HOME_PANEL_UI.Equip:
                        equipPanel.OnHide();
                        break;
                    case HOME_PANEL_UI.Upgrade:
                        equipPanel.weaponPanel.uiPopupUpgrade.OnHide();
                        break;
                    case HOME_PANEL_UI.ChangeGold:
                        UIBuyGoldController.Instance.OnHide();
                        break;
                    case HOME_PANEL_UI.IAP:
                        UIStoreHandle.Instance.OnHide();
                        break;
                    case HOME_PANEL_UI.POPUP_NOT_ENOUGH_MONEY:
                        UIMapPopUpHandle.Instance.OnAnimationHideFinish();
                        break;
                    default:
                        break;
                }
            }
            // Panels without a stack entry close through their back buttons; on the bare home
            // screen the key does nothing.
            else if (luckyWheel.gameObject.activeSelf)
            {
                luckyWheel.OnClickBackButton();
            }
            else if (questPanel.gameObject.activeSelf)
            {
                questPanel.OnHide();
            }
        }
    }

    /// <summary>
    /// Leaves home for the world map.
    /// </summary>
    public void OnClickPlay()
    {
        Debug.Log("OnClickPlay");
        GameManager.Instance.OnLoadingSceneAsync("3.Map");
    }

    public void OnLockBack()
    {
        canBack = false;
    }

    public void OnUnLockBack()
    {
        canBack = true;
    }

    #region Panels
    public void OnShowLuckyWheel()
    {
        luckyWheel.gameObject.SetActive(true);
    }

    public void BackFromLuckyWheelPanel()
    {
        luckyWheel.gameObject.SetActive(false);
    }

    public void OnShowEquip()
    {
        equipPanel.OnShow(FocusPanel.WEAPON);
    }

    public void BackFromEquipPanel()
    {
        equipPanel.OnHide();
    }

    /// <summary>
    /// Called once all online-reward tiers are used up.
    /// </summary>
    public void OnHideOnlineReward()
    {
        btnOnlineReward.SetActive(false);
    }

    /// <summary>
    /// The first-purchase offer stays only until a first purchase is made.
    /// </summary>
    public void SetupFirstPurchase()
    {
        btnFirstPurchase.SetActive(GameManager.Instance._gotFirstCharge == 0);
    }

    public void OnBuyItemSuccess()
    {
        equipPanel.weaponPanel.OnRefreshItemUse();
    }

    /// <summary>
    /// Refreshes the achievement badge, e.g. after a claim.
    /// </summary>
    public void OnUpdateAchievement()
    {
        bool canClaim = false;
        if (SocialManager.Instance != null)
        {
            foreach (ModelAchievement model in SocialManager.Instance.ListModelAchievement)
            {
                if (model.isUnlocked && PlayerPrefs.GetInt(model.id, 0) == 0)
                {
                    canClaim = true;
                }
            }
        }
        objAchievementNoti.SetActive(canClaim);
    }
    #endregion

    #region Watch video for coins
    /// <summary>
    /// The video button: rolls the coins (AdsManager reward 1), then plays the video that gives them.
    /// </summary>
    public void OnClickWatchVideo()
    {
        AdsManager.Instance.GetRandomCoin(1);
        AdsManager.Instance.ShowVideosAds(1);
    }

    public void HideBtnWatchVideo()
    {
        btnWatchVideo.SetActive(false);
    }

    /// <summary>
    /// Shows the coins that the video just gave (AdsManager.AddRandomCoin).
    /// </summary>
    public void ShowPUWatchVideoForCoinResult()
    {
        PopUpLuckyGetCoin.transform.parent.gameObject.SetActive(true);
        PopUpLuckyGetCoin.SetTitle(string.Format("恭喜你获得 {0} 金币", AdsManager.Instance.AddRandomCoin.get()));
    }
    #endregion

    #region UIGold
    public void OnUpdateGold()
    {
        // "#,##0" groups thousands, e.g. 1234567 shows as "1,234,567", and 0 shows as "0".
        lbGold.text = GameManager.Instance.gold.ToString("#,##0");
    }

    public void OnUpdateDiamond()
    {
        lbDiamond.text = GameManager.Instance.diamond.ToString("#,##0");
    }

    public void OnUpdateGoldText()
    {
        OnUpdateGold();
    }

    public void OnUpdateDiamondText()
    {
        OnUpdateDiamond();
    }
    #endregion
}
