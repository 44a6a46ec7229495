/*
 * Runs a daily reward screen with seven day tiles and three Spine-animated gift boxes. The player
 * opens one box, may open a second after an extra step, and then claims both rewards. OnShow reads
 * a saved day counter, marks past days, locks the buttons and, after a short wait, plays each
 * box's entrance animation, whose completion unlocks them. Clicking a box stores its index, locks
 * input, plays its open animation and draws a reward; when the open animation finishes, the claim
 * button and the reward icon appear. rewardOpenExtra lets a second box be opened, and claiming
 * grants the rewards and then OnHide advances the saved day.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.EventSystems;
using DG.Tweening;
using GameSupport;

public class UIDailyRewardHandle : MonoBehaviour {

    [SerializeField]
    public RectTransform rectDailyReward;

    [Space(5)]
    [SerializeField]
    public Sprite spriteDay;
    [SerializeField]
    public Sprite spriteDayDisable;
    [SerializeField]
    public Sprite spriteIconGold;

    [Space(10)]
    [SerializeField]
    public RectTransform rectListItemBG;
    [SerializeField]
    public RectTransform rectDayHighLight;
    [SerializeField]
    public EventTrigger btnClaim;
    [SerializeField]
    public EventTrigger btnExtra;

    [Header("Center")]
    [SerializeField]
    public SkeletonGraphic[] skeletonBoxGraphics = new SkeletonGraphic[3];
    [SerializeField]
    public Button[] buttonBoxGraphics = new Button[3];
    [SerializeField]
    public RectTransform[] rectListItem = new RectTransform[3];
    [SerializeField]
    public Image[] listImageIcon = new Image[3];
    [SerializeField]
    public Text[] txtItemQuantity = new Text[3];

    [Header("Bottom")]
    [SerializeField]
    public Image[] listImageDayBG = new Image[7];

    private const string animationBoxIdle = "idle";
    private const string animationBoxIncome = "income";
    private const string animationBoxJump = "jump";
    private const string animationBoxOpen = "open";

    /// <summary>
    /// Index 0 to 2 of the first box opened, or -1 while none has been. A box click while this is
    /// -1 draws the main reward, and any later click draws the extra one.
    /// </summary>
    private int indexBox = -1;
    /// <summary>
    /// Index of the box opened for the extra reward, or -1 until one is.
    /// </summary>
    private int indexExtraBox = -1;
    /// <summary>
    /// While true, Update makes a random box jump every two seconds; any box click turns it off.
    /// </summary>
    private bool isAutoAnimBox;
    private const float timeTween = 0.5f;
    private float timeCountJump;
    /// <summary>
    /// Set by rewardOpenExtra. It makes the open-animation handlers show the extra reward and makes
    /// claim grant it as well.
    /// </summary>
    private bool isExtra;

    /// <summary>
    /// A reward is either gold or an item: nonzero gold with item type NONE, or zero gold with a
    /// real item type. Any other mix is neither shown nor granted.
    /// </summary>
    private float goldReward, goldRewardExtra;
    private ModelItem modelItemReward, modelItemRewardExtra;
    private int dayOfWeek;

    void Start() {
        skeletonBoxGraphics[0].AnimationState.Complete += onCompleteEventBoxLeft;
        skeletonBoxGraphics[1].AnimationState.Complete += onCompleteEventBoxCenter;
        skeletonBoxGraphics[2].AnimationState.Complete += onCompleteEventBoxRight;
        GameSupportUI.OnInitButton(btnClaim, onClickButtonClaim, "click_button");
        GameSupportUI.OnInitButton(btnExtra, onClickButtonExtra, "click_button");
        buttonBoxGraphics[0].onClick.AddListener(onClickButtonBoxLeft);
        buttonBoxGraphics[1].onClick.AddListener(onClickButtonBoxCenter);
        buttonBoxGraphics[2].onClick.AddListener(onClickButtonBoxRight);
    }

    void Update() {
        if (isAutoAnimBox) {
            timeCountJump += Time.deltaTime;
            if (timeCountJump > 2) {
                // The draw repeats until the box differs from indexBox, so the opened box never
                // jumps; while indexBox is -1, any of the three can be picked.
                int randomBox = UnityEngine.Random.Range(0, 3);
                while (randomBox == indexBox) {
                    randomBox = UnityEngine.Random.Range(0, 3);
                }
                onPlayAnimationGraphic(skeletonBoxGraphics[randomBox], animationBoxJump, false);
                timeCountJump = 0;
            }
        }
        else {
            // Resetting the timer here makes the next auto phase wait a full two seconds.
            timeCountJump = 0;
        }
    }

    public void OnHide() {
        rectDailyReward.gameObject.SetActive(false);
        goldReward = 0;
        modelItemReward = new ModelItem();
        modelItemRewardExtra = new ModelItem();

        // Each hide, including the one after a claim, adds one to the saved day counter, so the
        // next OnShow highlights the following tile.
        dayOfWeek = GameSupportUI.OnGetIntPlayerPrefs("DailyReward");
        dayOfWeek++;
        GameSupportUI.OnSetIntPlayerPrefs("DailyReward", dayOfWeek);
        Debug.Log("SAVE DailyReward " + dayOfWeek.ToString());
        Debug.Log("SAVE DailyReward " + GameSupportUI.OnGetIntPlayerPrefs("DailyReward").ToString());
    }

    public void OnShow() {
        rectDailyReward.gameObject.SetActive(true);
        rectListItemBG.gameObject.SetActive(false);

        // The stored counter keeps growing and is wrapped to 0..6 here. For example, a stored 9
        // gives day 2: tiles 0 and 1 get the disabled sprite, tile 2 is highlighted, and tiles 3
        // to 6 keep the normal sprite.
        dayOfWeek = GameSupportUI.OnGetIntPlayerPrefs("DailyReward") % 7;
        Debug.Log("DAY : " + dayOfWeek.ToString());

        // The buttons stay locked until an entrance animation completes and its handler unlocks
        // them.
        onLocksButtons();

        for (int i = 0; i < listImageDayBG.Length; i++) {
            if (i == dayOfWeek) {
                listImageDayBG[i].sprite = spriteDay;
                rectDayHighLight.anchoredPosition = listImageDayBG[i].GetComponent<RectTransform>().anchoredPosition;
            }
            else {
                if (i < dayOfWeek) {
                    listImageDayBG[i].sprite = spriteDayDisable;
                }
                else {
                    listImageDayBG[i].sprite = spriteDay;
                }
            }
        }

        // Clears all per-visit state, so a reopened screen starts with no box chosen and no reward
        // drawn.
        isAutoAnimBox = true;
        indexBox = -1;
        indexExtraBox = -1;
        isExtra = false;
        btnClaim.gameObject.SetActive(false);
        btnExtra.gameObject.SetActive(false);
        modelItemReward = new ModelItem();
        modelItemRewardExtra = new ModelItem();
        goldReward = 0;
        goldRewardExtra = 0;
        StartCoroutine(onShow());
    }
    /// <summary>
    /// The three completion handlers differ only in the box index they check. Each runs when any
    /// animation on its own box finishes.
    /// </summary>
    private void onCompleteEventBoxLeft(Spine.TrackEntry trackEntry) {
        string animationName = trackEntry.Animation.Name;

        switch (animationName) {
            case animationBoxIncome:
                // At most the first of the three entrance completions changes anything, because
                // onUnlockButtons returns early once the claim button is enabled.
                onUnlockButtons();
                break;
            case animationBoxIdle:
                break;
            case animationBoxJump:
                // A box that finishes jumping goes back to a looping idle, unless it is the opened
                // or the extra box, which keeps its open pose.
                if (indexBox != 0 && indexExtraBox != 0) {
                    onPlayAnimationGraphic(skeletonBoxGraphics[0], animationBoxIdle, true);
                }
                break;
            case animationBoxOpen:
                // The claim button is shown only when an open animation finishes, so a reward
                // cannot be claimed before its box is seen open.
                btnClaim.gameObject.SetActive(true);
                btnClaim.enabled = true;
                if (isExtra) {
                    showItemExtra();
                }
                else {
                    // The extra button appears after the first open only; after an extra open it
                    // stays hidden, since rewardOpenExtra deactivated it.
                    btnExtra.gameObject.SetActive(true);
                    btnExtra.enabled = true;
                    showItem();
                }
                rectListItemBG.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    private void onCompleteEventBoxCenter(Spine.TrackEntry trackEntry) {
        string animationName = trackEntry.Animation.Name;

        switch (animationName) {
            case animationBoxIncome:
                onUnlockButtons();
                break;
            case animationBoxIdle:
                break;
            case animationBoxJump:
                if (indexBox != 1 && indexExtraBox != 1) {
                    onPlayAnimationGraphic(skeletonBoxGraphics[1], animationBoxIdle, true);
                }
                break;
            case animationBoxOpen:
                btnClaim.gameObject.SetActive(true);
                btnClaim.enabled = true;
                if (isExtra) {
                    showItemExtra();
                }
                else {
                    btnExtra.gameObject.SetActive(true);
                    btnExtra.enabled = true;
                    showItem();
                }
                rectListItemBG.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    private void onCompleteEventBoxRight(Spine.TrackEntry trackEntry) {
        string animationName = trackEntry.Animation.Name;

        switch (animationName) {
            case animationBoxIncome:
                onUnlockButtons();
                break;
            case animationBoxIdle:
                break;
            case animationBoxJump:
                if (indexBox != 2 && indexExtraBox != 2) {
                    onPlayAnimationGraphic(skeletonBoxGraphics[2], animationBoxIdle, true);
                }
                break;
            case animationBoxOpen:
                btnClaim.gameObject.SetActive(true);
                btnClaim.enabled = true;
                if (isExtra) {
                    showItemExtra();
                }
                else {
                    btnExtra.gameObject.SetActive(true);
                    btnExtra.enabled = true;
                    showItem();
                }
                rectListItemBG.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Re-enables every box except the one already opened and restarts the random jumps. The
    /// isExtra check turns repeat calls into no-ops.
    /// </summary>
    public void rewardOpenExtra() {
        if (!isExtra) {
            isAutoAnimBox = true;

            for (int i = 0; i < buttonBoxGraphics.Length; i++) {
                if (i != indexBox) {
                    buttonBoxGraphics[i].enabled = true;
                }
            }
            isExtra = true;
            btnExtra.gameObject.SetActive(false);
        }
    }

    private void onLocksButtons() {
        // The claim button's enabled flag doubles as the lock state, so locking or unlocking twice
        // has no further effect.
        if (!btnClaim.enabled) {
            return;
        }
        btnClaim.enabled = false;
        btnExtra.enabled = false;
        for (int i = 0; i < buttonBoxGraphics.Length; i++) {
            buttonBoxGraphics[i].enabled = false;
        }
    }

    private void onUnlockButtons() {
        if (btnClaim.enabled) {
            return;
        }
        btnClaim.enabled = true;
        btnExtra.enabled = true;
        for (int i = 0; i < buttonBoxGraphics.Length; i++) {
            buttonBoxGraphics[i].enabled = true;
        }
    }

    private void onClickButtonBoxLeft() {
        Debug.Log("onClickButtonBoxLeft");
        isAutoAnimBox = false;
        // With no box opened yet, this click draws the main reward; otherwise it draws the extra
        // reward into this box.
        if (indexBox == -1) {
            indexBox = 0;
            onRandomGift();
        }
        else {
            indexExtraBox = 0;
            onRandomGiftExtra();
        }
    }

    private void onClickButtonBoxCenter() {
        Debug.Log("onClickButtonBoxCenter");
        isAutoAnimBox = false;
        if (indexBox == -1) {
            indexBox = 1;
            onRandomGift();
        }
        else {
            indexExtraBox = 1;
            onRandomGiftExtra();
        }
    }

    private void onClickButtonBoxRight() {
        Debug.Log("onClickButtonBoxRight");
        isAutoAnimBox = false;
        if (indexBox == -1) {
            indexBox = 2;
            onRandomGift();
        }
        else {
            indexExtraBox = 2;
            onRandomGiftExtra();
        }
    }

    private void onClickButtonExtra() {
        // This handler only starts a rewarded video and changes no box state itself.
        AdsManager.Instance.ShowVideosAds(LIST_VIDEO_ADS.DAILY_REWARD);
    }

    private void onPlayAnimationGraphic(SkeletonGraphic skeletonGraphic, string animationName, bool loop) {
        skeletonGraphic.AnimationState.SetAnimation(0, animationName, loop);
    }

    private IEnumerator onShow() {
        // Waits the tween time, half a second, after the screen is activated before the boxes play
        // their entrance.
        yield return new WaitForSeconds(timeTween);
        onPlayAnimationGraphic(skeletonBoxGraphics[0], animationBoxIncome, false);
        onPlayAnimationGraphic(skeletonBoxGraphics[1], animationBoxIncome, false);
        onPlayAnimationGraphic(skeletonBoxGraphics[2], animationBoxIncome, false);
    }

    private void onRandomGift() {
        // Locking first blocks further clicks during the open animation. The draw fills goldReward
        // and modelItemReward, which showItem and claim read later.
        onLocksButtons();
        onPlayAnimationGraphic(skeletonBoxGraphics[indexBox], animationBoxOpen, false);
        DataManager.OnRandomDailyReward(dayOfWeek, out goldReward, out modelItemReward);
    }

    private void onRandomGiftExtra() {
        onLocksButtons();
        onPlayAnimationGraphic(skeletonBoxGraphics[indexExtraBox], animationBoxOpen, false);
        DataManager.OnRandomDailyReward(dayOfWeek, out goldRewardExtra, out modelItemRewardExtra);
    }

    private void showItem() {
        for (int i = 0; i < rectListItem.Length; i++) {
            // Only the tiles of opened boxes stay visible.
            if (i == indexBox || i == indexExtraBox) {
                rectListItem[i].gameObject.SetActive(true);
            }
            else {
                rectListItem[i].gameObject.SetActive(false);
            }
        }


        if (goldReward == 0 && modelItemReward.type != ITEM_TYPE.NONE) {
            listImageIcon[indexBox].sprite = ResourceMapHandle.Instance.OnGetIconItem(modelItemReward.type);
            txtItemQuantity[indexBox].text = "+" + modelItemReward.quantity.get();
            txtItemQuantity[indexBox].resizeTextForBestFit = true;
        }
        else if (goldReward != 0 && modelItemReward.type == ITEM_TYPE.NONE) {
            listImageIcon[indexBox].sprite = spriteIconGold;
            // Gold is truncated to an int and grouped by thousands, so 1500.7 shows as +1,500.
            txtItemQuantity[indexBox].text = "+" + ((int)goldReward).ToString("#,##0");
            txtItemQuantity[indexBox].resizeTextForBestFit = true;
        }
    }

    private void showItemExtra() {
        for (int i = 0; i < rectListItem.Length; i++) {
            if (i == indexBox || i == indexExtraBox) {
                rectListItem[i].gameObject.SetActive(true);
            }
            else {
                rectListItem[i].gameObject.SetActive(false);
            }
        }

        if (isExtra) {
            if (goldRewardExtra == 0 && modelItemRewardExtra.type != ITEM_TYPE.NONE) {
                listImageIcon[indexExtraBox].sprite = ResourceMapHandle.Instance.OnGetIconItem(modelItemRewardExtra.type);
                txtItemQuantity[indexExtraBox].text = "+" + modelItemRewardExtra.quantity.get();
                txtItemQuantity[indexExtraBox].resizeTextForBestFit = true;
            }
            else if (goldRewardExtra != 0 && modelItemRewardExtra.type == ITEM_TYPE.NONE) {
                listImageIcon[indexExtraBox].sprite = spriteIconGold;
                txtItemQuantity[indexExtraBox].text = "+" + ((int)goldRewardExtra).ToString("#,##0");
                txtItemQuantity[indexExtraBox].resizeTextForBestFit = true;
            }
        }
    }

    /// <summary>
    /// Grants the main reward, then the extra one if it was opened, and a gold reward also
    /// refreshes the map's gold display. OnHide then closes the screen and advances the day.
    /// </summary>
    private void onClickButtonClaim() {
        Debug.Log("onClickButtonClaim");
        if (goldReward == 0 && modelItemReward.type != ITEM_TYPE.NONE) {
            GameManager.Instance.OnRewardItem(modelItemReward);
        }
        else if (goldReward != 0 && modelItemReward.type == ITEM_TYPE.NONE) {
            GameManager.Instance.OnSaveGameGold((int)goldReward);
            UIMapHandle.Instance.OnUpdateGold();
        }

        if (isExtra) {
            Debug.Log("onClickButtonClaim");
            if (goldRewardExtra == 0 && modelItemRewardExtra.type != ITEM_TYPE.NONE) {
                GameManager.Instance.OnRewardItem(modelItemRewardExtra);
            }
            else if (goldRewardExtra != 0 && modelItemRewardExtra.type == ITEM_TYPE.NONE) {
                GameManager.Instance.OnSaveGameGold((int)goldRewardExtra);
                UIMapHandle.Instance.OnUpdateGold();
            }
        }
        OnHide();
    }
}
