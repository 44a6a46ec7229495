/*
 * Drives the world-map screen: it tracks which panel is open, routes the Escape key, steps between
 * maps with the next and previous buttons, and keeps the gold, diamond and star-reward displays
 * current. Panel state lives in mapPanel, and preMapPanel remembers where to return after a store
 * or popup, while Escape reads the top of the currentUI stack instead. Most actions first call
 * onLockButtons, which disables the EventTriggers and the map's input. Input comes back through
 * OnUnlockButtons from a tween or move callback once the animation ends. Map stepping writes the
 * chosen map into GameAnalys and lets MapHandle animate the camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameSupport;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;

public class UIMapHandle : MonoBehaviour
{

    public static UIMapHandle Instance { get; private set; }
    /// <summary>
    /// Stack of open panels read by Escape. In this class it starts with MAP in Start and changes
    /// only when the star reward popup pushes and its claim button pops.
    /// </summary>
    public Stack<MAP_PANEL_UI> currentUI = new Stack<MAP_PANEL_UI>();

    public MAP_TYPES mapSelected = MAP_TYPES.NONE;

    public MAP_PANEL_UI mapPanel = MAP_PANEL_UI.MAP;
    /// <summary>
    /// Panel to return to when a store or popup closes; NONE means return to MAP, as ReSetMapPanel
    /// applies it.
    /// </summary>
    public MAP_PANEL_UI preMapPanel = MAP_PANEL_UI.NONE;
    /// <summary>
    /// Gate for the Escape key. OnBlockBackHard clears it briefly so quick presses do not trigger
    /// several back steps.
    /// </summary>
    public bool canBackHard = true;
    public PLAYER_ARMS playerArm;

    [Space(10)]
    public UIShopItemWeaponController shopItemHandle;

    public PlayerUIAnimation playerAnimation;
    public UIDailyRewardHandle uiDailyReward;

    [Header("Objects Child")]
    public GameObject objUIMapRoot;
    public Camera cameraMap;

    [Header("Top Left")]
    public EventTrigger btnBack;
    public Image imgTitle;
    public RectTransform rectBGShop;
    public RectTransform rectBGTitle;
    public RectTransform rectIconSetting;

    [Header("Top Right")]
    public Text lbGold;

    [Header("Top Right")]
    public Text lbDiamond;

    [Space(10)]
    public EventTrigger btnPrev;

    [Header("Right")]
    public EventTrigger btnNext;
    public GameObject btnNextHidden;

    public UILevelHandle uiLevelHandle;
    MapHandle mapHandle;

    [Header("PopUp")]
    public PopUpController PopUpWatchVideoAds;
    public PopUpController PopUpLuckyGetCoin;
    public PopUpController PopUpFirstPurchase;
    public PopUpController PopUpQuitGame;
    public PopUpController PopUpNotConnection;

    /// <summary>
    /// Orthographic sizes: 5 for the whole map, 3.5 for the zoomed-in view of one map.
    /// </summary>
    const float CAMERA_DEFAULT = 5;
    const float CAMERA_ZOOM = 3.5f;
    /// <summary>
    /// Full duration of the title and camera tweens; the title slide uses half of it each way.
    /// </summary>
    float timeTween = 0.5f;
    [Header("StarReward")]
    public Text txtCurrentStar;
    public Image imgStarProcess;
    [Header("Pop up Claim Star Reward")]
    public GameObject PopupClaimStarReward;
    public GameObject coinRewardInfo;
    public GameObject diamondRewardInfo;
    public Text txtCoinRewardInfo;
    public Text txtDiamondRewardInfo;
    public EventTrigger btnClaimStarReward;
    /// <summary>
    /// Reward shown in the claim popup, kept so the claim button knows which chest index to save.
    /// </summary>
    StarRewardModel _starRewardModel;
    /// <summary>
    /// Delayed call that re-enables Escape, kept so a new block can cancel the pending one.
    /// </summary>
    Tween t;
    void Awake()
    {
        // The first instance becomes the singleton and turns off multi-touch for the app; later
        // instances still cache their components below.
        if (Instance == null)
        {
            Instance = this;
            Input.multiTouchEnabled = false;
        }

        // UILevelHandle sits on the same GameObject and MapHandle on a child; both must be cached
        // before Start uses them.
        uiLevelHandle = GetComponent<UILevelHandle>();
        mapHandle = GetComponentInChildren<MapHandle>();
    }


    // Use this for initialization
    void Start()
    {
        // Seeds the Escape stack with the map so Peek has a value from the first frame.
        currentUI.Push(MAP_PANEL_UI.MAP);
        canBackHard = true;
        mapPanel = MAP_PANEL_UI.MAP;
        preMapPanel = MAP_PANEL_UI.NONE;
        if (AdsManager.Instance.ForceShowMoreGame)
            AdsManager.Instance.ShowMoreGameIcon();

        // Buttons are bound before any popup below may open.
        onSettingButtons();

        OnUpdateGold();
        mapHandle.OnLockMap();

        // One-shot flag, cleared here so the watch-video popup opens only once per time it is set.
        // mapPanel becomes POPUP_WATCHVIDEOS, so the next and add-gold buttons, which check
        // mapPanel, stay inactive, and the random coin amount is inserted into the popup title.
        if (AdsManager.Instance.canShowWatchVideosLose)
        {
            AdsManager.Instance.canShowWatchVideosLose = false;
            mapHandle.OnLockMap();
            PopUpWatchVideoAds.transform.parent.gameObject.SetActive(true);
            mapPanel = MAP_PANEL_UI.POPUP_WATCHVIDEOS;
            AdsManager.Instance.GetRandomCoin(2);            
            PopUpWatchVideoAds.SetTitle(string.Format("游戏难吗? 你想看短视频来获得 {0} 金币吗？", AdsManager.Instance.AddRandomCoin.get()));
        }
        if (GameManager.Instance.GetShowRatePopUp())
        {
            ShowPopUpRate();
        }

        // While a level loads automatically, the buttons stay locked so the player cannot step
        // between maps.
        if (GameAnalys.Instance.isAutoLoadNextLevel)
        {
            onLockButtons();
        }

        // Registers this GameObject with GameManager for gold and diamond text updates;
        // OnUnSubcribeText undoes both.
        GameManager.Instance.OnSubcribeGoldText(this.gameObject);
        GameManager.Instance.OnSubcribeDiamondText(this.gameObject);
        OnUpdateDiamondText();
    }

    // Update is called once per frame
    void Update()
    {
        // A 2D raycast with a zero direction tests only the point under the cursor, converted
        // through Camera.main. Any collider hit there is handed on as a level.
        if (Input.GetMouseButtonDown(0) && mapHandle.enableSelectLevel)
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                OnSelectLevel(hit.collider);
            }
        }

        // Escape dispatches on the top of currentUI, not on mapPanel, and does nothing while
        // canBackHard is false.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (canBackHard)
            {
                switch (currentUI.Peek())
                {
                    // Leaving for the home scene. canBackHard stays false so repeated presses
                    // during the fade do not start it again.
                    case MAP_PANEL_UI.MAP:
                        onClickButtonBack();
                        canBackHard = false;
                        break;
                    case MAP_PANEL_UI.UPGRADE_PLAYER:
                        onClickButtonBack();
                        break;
                    case MAP_PANEL_UI.UPGRADE_WEAPON:
                        onClickButtonBack();
                        break;
                    // Closes the inner upgrade popup and falls back to the weapon upgrade panel
                    // without touching the stack.
                    case MAP_PANEL_UI.UPGRADE_WEAPON_2:
                        UIUpgradeWeaponHandle.Instance.uiPopupUpgrade.OnHide();
                        mapPanel = MAP_PANEL_UI.UPGRADE_WEAPON;
                        preMapPanel = MAP_PANEL_UI.NONE;
                        break;
                    // After the shop closes, the panel returns to the equip popup if that is still
                    // open, otherwise to the level panel.
                    case MAP_PANEL_UI.SHOP:
                        shopItemHandle.OnHide();
                        if (uiLevelHandle.equipPanel.gameObject.activeSelf)
                        {
                            mapPanel = MAP_PANEL_UI.POPUP_EQUIP;
                        }
                        else
                        {
                            mapPanel = MAP_PANEL_UI.LEVEL;
                        }
                        break;
                    // Closing the level panel returns to the map and blocks Escape for 0.6 seconds
                    // so a quick second press does not also leave for home.
                    case MAP_PANEL_UI.LEVEL:
                        uiLevelHandle.OnHide();
                        mapPanel = MAP_PANEL_UI.MAP;
                        OnBlockBackHard();
                        break;
                    case MAP_PANEL_UI.POPUP_WATCHVIDEOS:
                        PopUpWatchVideoAds.OnBtnNoClick();
                        ReSetMapPanel();
                        break;
                    case MAP_PANEL_UI.POPUP_UPGRADE:
                        uiLevelHandle.equipPanel.weaponPanel.uiPopupUpgrade.OnHide();
                        break;
                    case MAP_PANEL_UI.POPUP_EQUIP:
                        uiLevelHandle.equipPanel.OnHide();
                        break;
                    case MAP_PANEL_UI.POPUP_QUIT:
                        mapPanel = MAP_PANEL_UI.MAP;
                        PopUpQuitGame.OnBtnNoClick();
                        OnBlockBackHard();
                        break;
                    case MAP_PANEL_UI.POPUP_NOT_ENOUGH_MONEY:
                        UIMapPopUpHandle.Instance.OnAnimationHideFinish();
                        break;
                    case MAP_PANEL_UI.MORE_GAME:
                        AdsManager.Instance.HideFullScreenAds();
                        mapPanel = MAP_PANEL_UI.MAP;
                        break;
                    case MAP_PANEL_UI.ShopItem:
                        shopItemHandle.OnHide();
                        break;
                    case MAP_PANEL_UI.IAP:
                        UIStoreHandle.Instance.OnHide();
                        break;
                    case MAP_PANEL_UI.ChangeGold:
                        UIBuyGoldController.Instance.OnHide();
                        break;
                    case MAP_PANEL_UI.Equip:
                        uiLevelHandle.equipPanel.OnHide();
                        break;
                    case MAP_PANEL_UI.Upgrade:
                        uiLevelHandle.equipPanel.weaponPanel.uiPopupUpgrade.OnHide();
                        break;
                    // Any other panel, including the star reward popup, ignores Escape.
                    default:
                        break;
                }
                Debug.Log(currentUI.Peek());
            }
        }
    }

    /// <summary>
    /// Restores the panel saved in preMapPanel, or MAP when none was saved, and always clears the
    /// saved value so it is used only once.
    /// </summary>
    public void ReSetMapPanel()
    {
        if (preMapPanel != MAP_PANEL_UI.NONE)
        {
            mapPanel = preMapPanel;
        }
        else
        {
            mapPanel = MAP_PANEL_UI.MAP;
        }
        preMapPanel = MAP_PANEL_UI.NONE;
    }

    /// <summary>
    /// Locks the buttons before handing the collider to MapHandle so nothing else can be clicked
    /// while it responds.
    /// </summary>
    public void OnSelectLevel(Collider2D levelCollider)
    {
        onLockButtons();
        mapHandle.OnClickLevel(levelCollider);
    }

    public void OnShowButtonMoreGame()
    {
        if (AdsManager.Instance.ForceShowMoreGame)
        {
        }
    }

    public void OnHideButtonMoreGame()
    {
    }

    public void OnShowButtonEvent()
    {
    }

    public void OnHideButtonEvent()
    {
    }

    /// <summary>
    /// With no map chosen the whole map is unlocked. With one chosen, only level selection is
    /// re-enabled.
    /// </summary>
    public void OnCloseStore()
    {
        mapPanel = MAP_PANEL_UI.MAP;
        if (mapSelected == MAP_TYPES.NONE)
        {
            mapHandle.OnUnlockMap();
        }
        else
        {
            mapHandle.OnUnlockSelectLevel();
        }
    }

    public void OnUnSubcribeText()
    {
        GameManager.Instance.OnUnSubcribeGoldText(this.gameObject);
        GameManager.Instance.OnUnSubcribeDiamondText(this.gameObject);
    }



    /// <summary>
    /// A coroutine, so it must be run with StartCoroutine. The end-of-frame wait comes after the
    /// optional interstitial call and before the level panel opens and mapPanel becomes LEVEL.
    /// </summary>
    public IEnumerator OnShowUILevel()
    {
        if (AdsManager.Instance.IsForceShowInterstialAtSelectLevel)
        {
            AdsManager.Instance.ShowInterstitialAtSelectlevel();
        }
        yield return new WaitForEndOfFrame();
        uiLevelHandle.OnShow();
        mapPanel = MAP_PANEL_UI.LEVEL;
    }

    public void OnHideUILevel()
    {
        mapPanel = MAP_PANEL_UI.MAP;
    }

    public void OnLockMap()
    {
        mapHandle.OnLockMap();
    }

    public void OnLockSelectLevel()
    {
        mapHandle.OnLockSelectLevel();
    }

    public void OnUnlockSelectLevel()
    {
        mapHandle.OnUnlockSelectLevel();
    }

    public void OnUnLockMap()
    {
        mapHandle.OnUnlockMap();
    }

    /// <summary>
    /// The old arm is passed before the field is overwritten so the animation gets both the
    /// previous and the new weapon.
    /// </summary>
    public void OnPlayerUseNewWeapon(PLAYER_ARMS _playerArm)
    {
        playerAnimation.OnUseNewArm(playerArm, _playerArm);
        playerArm = _playerArm;
    }

    public void OnUpdateGold()
    {
        // Group separators with no decimals, e.g. 1234567 shows as "1,234,567" and 0 as "0".
        lbGold.text = GameManager.Instance.gold.ToString("#,##0");
    }

    public void ChangetxtGold(int fromValue)
    {
        // Tweens the label from fromValue to the current gold over one second, so callers pass the
        // amount shown before the change.
        GameSupportUI.OnTweenTextValueCallback(lbGold, fromValue, GameManager.Instance.gold, 1f);
    }

    public void OnBuyItemSuccess()
    {
        uiLevelHandle.OnRefreshItemUse();
        uiLevelHandle.equipPanel.weaponPanel.OnRefreshItemUse();
    }

    public void OnUseItemSuccess()
    {
        uiLevelHandle.OnRefreshItemUse();
        uiLevelHandle.equipPanel.weaponPanel.OnRefreshItemUse();
    }

    public void OnChangeUseSpellSuccess()
    {
        uiLevelHandle.OnRefreshSpellUse();
        uiLevelHandle.equipPanel.skillPanel.OnRefreshSpellUse();
    }

    public void OnUnUseItemSuccess()
    {
        uiLevelHandle.OnRefreshItemUse();
        uiLevelHandle.equipPanel.weaponPanel.OnRefreshItemUse();
    }

    public void OnHideScene()
    {
        objUIMapRoot.SetActive(false);
        mapHandle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Re-enables the three EventTriggers. The map itself is unlocked only when mapSelected is
    /// NONE.
    /// </summary>
    public void OnUnlockButtons()
    {
        btnBack.enabled = true;
        btnNext.enabled = true;
        btnPrev.enabled = true;
        if (mapSelected == MAP_TYPES.NONE)
        {
            mapHandle.OnUnlockMap();
        }
    }

    public void ShowBtnWatchVideo()
    {
        // The watch-video timer is reset only when AdsManager currently allows the button.
        if (AdsManager.Instance.canShowShowBtnWatchVideos)
        {
            AdsManager.Instance.ResetlastTimeShowBtnWatchVideos();
        }
    }

    public void HideBtnWatchVideo()
    {
    }

    public void ShowPopUpFirstPurchase()
    {
        PopUpFirstPurchase.transform.parent.gameObject.SetActive(true);
    }

    public void HidePopUpFirstPurchase()
    {
        PopUpFirstPurchase.transform.parent.gameObject.SetActive(false);
    }

    public void ShowPopupNotConnection()
    {
        PopUpNotConnection.transform.parent.gameObject.SetActive(true);
    }

    public void HidePopNotConnection()
    {
        PopUpNotConnection.transform.parent.gameObject.SetActive(false);
    }

    public void ShowPopUpRate()
    {
        GameManager.Instance.SetDataRateModel();
    }

    public void HidePopUpRate()
    {

    }

    /// <summary>
    /// Each call kills the pending timer. Example: calls at 0 and 0.4 seconds bring Escape back at
    /// 1.0 seconds rather than 0.6.
    /// </summary>
    public void OnBlockBackHard(float time = 0.6f)
    {
        canBackHard = false;
        if (t != null) t.Kill();
        t = DOVirtual.DelayedCall(time, () => canBackHard = true);
    }
    #region UI-Star-Reward
    public void SetCurrentStar(int current, int total)
    {
        txtCurrentStar.text = current.ToString();
        // Fill is the fraction of stars earned, e.g. 3 of 9 gives about 0.33.
        imgStarProcess.fillAmount = (float)current / total;
    }
    /// <summary>
    /// Also pushed onto currentUI so this popup is on top for Escape. The coin or diamond row is
    /// hidden when its amount is zero, and the model is kept for the claim button.
    /// </summary>
    public void OnShowPopupClaimStarReward(StarRewardModel model)
    {
        mapPanel = MAP_PANEL_UI.POPUP_CLAIM_STAR_REWARD;
        currentUI.Push(MAP_PANEL_UI.POPUP_CLAIM_STAR_REWARD);
        PopupClaimStarReward.SetActive(true);
        txtCoinRewardInfo.text = model.CoinReward.ToString();
        txtDiamondRewardInfo.text = model.DiamondReward.ToString();
        coinRewardInfo.SetActive(model.CoinReward != 0);
        diamondRewardInfo.SetActive(model.DiamondReward != 0);
        _starRewardModel = model;
    }
    public void OnHidePopupClaimStarReward()
    {
        PopupClaimStarReward.SetActive(false);
    }

    #endregion

    #region UIGold
    public void OnUpdateDiamond()
    {
        this.lbDiamond.text = GameManager.Instance.diamond.ToString("#,##0");
    }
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
        UIStoreHandle.Instance.OnShow();
    }

    public void OnShowChangeGold()
    {
        UIBuyGoldController.Instance.OnShow();
    }
    #endregion

    void onClickButtonNext()
    {
        Debug.Log("onClickButtonNext");

        if (mapPanel != MAP_PANEL_UI.MAP)
            return;

        onLockButtons();

        // Map types are stepped as integers. The value advances only while below MAP_1_5, and
        // GameAnalys is set to the new map with that map's current level.
        var mapType = (int)GameAnalys.Instance.mapType;

        if (mapType < (int)MAP_TYPES.MAP_1_5)
        {
            mapType++;
            GameAnalys.Instance.OnSetData((MAP_TYPES)mapType, GameManager.Instance.GetCurrentLevelOfMap((MAP_TYPES)mapType));
        }

        // Next is hidden at MAP_1_5 or once the map reaches the highest unlocked map in
        // modelGameMap. Example: stepping from 2 to 3 with modelGameMap.type at 3 hides it.
        if (mapType == (int)MAP_TYPES.MAP_1_5 || mapType >= (int)GameManager.Instance.modelGameMap.type)
        {
            btnNext.gameObject.SetActive(false);
            btnNextHidden.SetActive(false);
        }
        // Zoom and slide start on the new map; the buttons are set up and unlocked only when the
        // slide finishes.
        mapHandle.OnZoomInMap(GameAnalys.Instance.mapType);
            mapHandle.OnMoveLeft(() =>
        {
                SetupBtnNextPre();
            OnUnlockButtons();
        });
    }

    /// <summary>
    /// Mirror of next: it acts only from the map panel, steps down while above 1, hides Prev on
    /// reaching 1, and slides right before restoring the buttons.
    /// </summary>
    void onClickButtonPrev()
    {
        Debug.Log("onClickButtonPrev");
        if (mapPanel != MAP_PANEL_UI.MAP)
            return;

        onLockButtons();

        var mapType = (int)GameAnalys.Instance.mapType;
        if (mapType > 1)
        {
            mapType--;
            GameAnalys.Instance.OnSetData((MAP_TYPES)mapType, GameManager.Instance.GetCurrentLevelOfMap((MAP_TYPES)mapType));
        }

        if (mapType == 1)
        {
            btnPrev.gameObject.SetActive(false);
        }
        mapHandle.OnZoomInMap(GameAnalys.Instance.mapType);

            mapHandle.OnMoveRight(() =>
        {
            OnUnlockButtons();
            SetupBtnNextPre();
        });
    }

    /// <summary>
    /// Refreshes the title sprite and both arrows from the current map. Later checks override
    /// earlier ones: the comparison with modelGameMap.type always decides between btnNext and
    /// btnNextHidden. For example, map 3 with 3 unlocked shows btnNextHidden, and map 2 shows
    /// btnNext.
    /// </summary>
    public void SetupBtnNextPre()
    {
        var mapType = (int)GameAnalys.Instance.mapType;

        imgTitle.sprite = ResourceMapHandle.Instance.OnGetTitleMap(GameAnalys.Instance.mapType);

        if (mapType == (int)MAP_TYPES.MAP_1_5)
        {
            btnNext.gameObject.SetActive(false);
            btnNextHidden.SetActive(false);
        }
        if (mapType == 1)
        {
            btnPrev.gameObject.SetActive(false);
        }

        if (mapType < (int)GameManager.Instance.modelGameMap.type)
        {
            btnNext.gameObject.SetActive(true);
            btnNextHidden.SetActive(false);
        }

        if (mapType >= (int)GameManager.Instance.modelGameMap.type)
        {
            btnNext.gameObject.SetActive(false);
            btnNextHidden.SetActive(true);
        }

        // Prev is shown on any map above MAP_1_1 and hidden on map 1.
        if (mapType > (int)MAP_TYPES.MAP_1_1)
        {
            btnPrev.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Assumes the claim popup was opened, since it pops currentUI and reads _starRewardModel. The
    /// claim is saved per map type and reward index, and the MapHandle chest with the same index is
    /// marked claimed.
    /// </summary>
    void onClickButtonClaimStarReward()
    {
        currentUI.Pop();
        OnHidePopupClaimStarReward();
        mapPanel = MAP_PANEL_UI.MAP;
        DataManager.OnSaveClaimGameMapStarReward(GameAnalys.Instance.mapType, _starRewardModel.Index, true);
        mapHandle.listInfoChestController[_starRewardModel.Index].OnClaimed();
    }

    /// <summary>
    /// Remembers the current panel for ReSetMapPanel and locks input.
    /// </summary>
    void onClickButtonShop()
    {
        Debug.Log("onClickButtonShop");
        preMapPanel = mapPanel;
        onLockButtons();
    }

    void onClickButtonBack()
    {
        GameManager.Instance.OnFadingSceneAsync("2.Home");
        GameManager.Instance.OnResetLevel();
    }

    /// <summary>
    /// The store opens only from the map and the two upgrade panels, and any other panel ignores
    /// the button. The current panel is saved so ReSetMapPanel can return to it, and only the map
    /// case also locks the map and level selection.
    /// </summary>
    void onClickButtonAddGold()
    {
        Debug.Log("onClickButtonAddGold");
        if (mapPanel == MAP_PANEL_UI.MAP)
        {
            UIStoreHandle.Instance.OnShow();
            preMapPanel = mapPanel;
            mapPanel = MAP_PANEL_UI.STORE;
            mapHandle.OnLockMap();
            mapHandle.OnLockSelectLevel();
        }
        else if (mapPanel == MAP_PANEL_UI.UPGRADE_PLAYER)
        {
            preMapPanel = mapPanel;
            mapPanel = MAP_PANEL_UI.STORE;
            UIStoreHandle.Instance.OnShow();
        }
        else if (mapPanel == MAP_PANEL_UI.UPGRADE_WEAPON)
        {
            preMapPanel = mapPanel;
            mapPanel = MAP_PANEL_UI.STORE;
            UIStoreHandle.Instance.OnShow();
        }
    }

    /// <summary>
    /// Fades the image's alpha over the duration, then runs the callback, if one was given, when
    /// the tween completes.
    /// </summary>
    void onTweenAlphaImage(Image img, float alpha, float duration, UnityEngine.Events.UnityAction callback = null)
    {
        img.DOFade(alpha, duration).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Same as the image fade, applied to a Text's alpha.
    /// </summary>
    void onTweenAlphaText(Text txt, float alpha, float duration, UnityEngine.Events.UnityAction callback = null)
    {
        txt.DOFade(alpha, duration).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Slides the title bar out to x -500 in half of timeTween, swaps the sprite while it is away,
    /// and slides it back, while the settings icon spins to 180 degrees and back. onComplete runs
    /// at the midpoint of the spin, after 0.25 seconds with the default timeTween, not at the end.
    /// </summary>
    void onChangeTitleState(Sprite spriteTitle = null, Action onComplete = null)
    {
        rectBGTitle.DOAnchorPosX(-500, timeTween / 2).OnComplete(() =>
        {
            rectBGTitle.DOAnchorPosX(0, timeTween / 2);
            if (spriteTitle != null)
            {
                imgTitle.sprite = spriteTitle;
                imgTitle.SetNativeSize();
            }
        });
        DOTween.To(() => rectIconSetting.transform.localEulerAngles, x => rectIconSetting.transform.localEulerAngles = x, new Vector3(0, 0, 180), timeTween / 2).OnComplete(() =>
        {
            DOTween.To(() => rectIconSetting.transform.localEulerAngles, x => rectIconSetting.transform.localEulerAngles = x, new Vector3(0, 0, 0), timeTween / 2);
            if (onComplete != null)
            {
                onComplete();
            }
        });

    }

    /// <summary>
    /// Disables the back, prev and next EventTriggers and locks the map; OnUnlockButtons is the
    /// counterpart.
    /// </summary>
    private void onLockButtons()
    {
        btnBack.enabled = false;
        btnPrev.enabled = false;
        btnNext.enabled = false;
        mapHandle.OnLockMap();
    }

    /// <summary>
    /// Binds each EventTrigger to its handler with the "click_button" key.
    /// </summary>
    void onSettingButtons()
    {
        GameSupport.GameSupportUI.OnInitButton(btnBack, onClickButtonBack, "click_button");
        GameSupport.GameSupportUI.OnInitButton(btnPrev, onClickButtonPrev, "click_button");
        GameSupport.GameSupportUI.OnInitButton(btnNext, onClickButtonNext, "click_button");
        GameSupport.GameSupportUI.OnInitButton(btnClaimStarReward, onClickButtonClaimStarReward, "click_button");

    }

    /// <summary>
    /// With isAutoNexLevel the camera jumps to the target at once; otherwise it tweens position and
    /// zoom over timeTween and finishes in the zoom callback. Either way z is kept and the size
    /// ends at CAMERA_ZOOM. Buttons are unlocked before MapHandle and actComplete are notified.
    /// </summary>
    void onZoomInMap(MAP_TYPES type, Vector3 targetPos, Action actComplete = null, bool isAutoNexLevel = false)
    {
        onLockButtons();
        onChangeTitleState(ResourceMapHandle.Instance.OnGetTitleMap(type));
        btnNext.gameObject.SetActive(false);
        btnPrev.gameObject.SetActive(false);
        OnHideButtonEvent();
        OnHideButtonMoreGame();
        if (!isAutoNexLevel)
        {
            cameraMap.transform.DOMove(new Vector3(targetPos.x, targetPos.y, cameraMap.transform.position.z), timeTween);
            cameraMap.DOOrthoSize(CAMERA_ZOOM, timeTween).OnComplete(() =>
            {
                OnUnlockButtons();
                mapHandle.OnZoomInMap(type);
                if (actComplete != null)
                {
                    actComplete();
                }
            });
        }
        else
        {
            cameraMap.transform.position = new Vector3(targetPos.x, targetPos.y, cameraMap.transform.position.z);
            cameraMap.orthographicSize = CAMERA_ZOOM;
            OnUnlockButtons();
            mapHandle.OnZoomInMap(type);
            if (actComplete != null)
            {
                actComplete();
            }
        }

        UIUpgradeWeaponHandle.Instance.OnShowPanelEquip();
    }

    /// <summary>
    /// Moves the camera back to the origin and to CAMERA_DEFAULT size in parallel. The completion
    /// work hangs on the move tween, which has the same duration as the zoom.
    /// </summary>
    void onZoomOutMap(Action actComplete = null)
    {
        onLockButtons();
        onChangeTitleState(ResourceMapHandle.Instance.OnGetTitleMap(GameAnalys.Instance.mapType));
        cameraMap.transform.DOMove(new Vector3(0, 0, cameraMap.transform.position.z), timeTween).OnComplete(() =>
        {
            mapHandle.OnZoomOutMap();
            OnUnlockButtons();
            btnPrev.gameObject.SetActive(false);
            btnNext.gameObject.SetActive(true);
            OnShowButtonEvent();
            OnShowButtonMoreGame();
            if (actComplete != null)
            {
                actComplete();
            }
        });
        cameraMap.DOOrthoSize(CAMERA_DEFAULT, timeTween);
    }
}
