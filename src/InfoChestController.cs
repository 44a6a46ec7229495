/*
 * Drives one star-reward chest on a map progress bar. SetupData must run before any pointer
 * events, since it stores the reward model and the map's current and total stars that the pointer
 * handlers read. Pressing the chest enlarges it and starts a timer that Update uses to reveal the
 * reward details after a short hold. Releasing restores it, hides the details and, for an
 * unclaimed chest whose star target is met, asks the map UI to open the claim popup. OnClaimed
 * then switches the chest to its opened look and saves any coin and diamond rewards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using GameSupport;

public class InfoChestController : MonoBehaviour
{
    [Header("Info")]
    public GameObject Content;
    public GameObject coinRewardInfo;
    public GameObject diamondRewardInfo;
    public Text txtCoinRewardInfo;
    public Text txtDiamondRewardInfo;

    [Header("Chest")]
	public GameObject ChestOn;
	public GameObject ChestOff;
    public GameObject Effect;
    public Text txtChestStar;

    /// <summary>
    /// Width of the progress bar in local units; SetupData places the chest at the fraction Star /
    /// TotalStar of it.
    /// </summary>
    float FullLength = 1100f;

    public EventTrigger trigger;

    StarRewardModel model = null;

    int CurrentStar;
    int TotalStar;

    float countTime;
    bool isCountingTime = false;

    Animator pickMeAnimator;

    #region UNITY_EVENT
    void Awake ()
    {
        // Cached once here because SetupData and OnClaimed enable or disable this animator on
        // every refresh.
        pickMeAnimator = ChestOff.GetComponent<Animator>();
    }
	// Use this for initialization
	void Start ()
    {
        //--- Add the Event Trigger
        EventTrigger.Entry entryPointerUp = new EventTrigger.Entry();
        entryPointerUp.eventID = EventTriggerType.PointerUp;
        // The cast is needed because EventTrigger callbacks deliver a BaseEventData, and pointer
        // entries receive PointerEventData.
        entryPointerUp.callback.AddListener((data) => { OnPointerUp((PointerEventData)data); });
        trigger.triggers.Add(entryPointerUp);

        EventTrigger.Entry entryPointerDown = new EventTrigger.Entry();
        entryPointerDown.eventID = EventTriggerType.PointerDown;
        entryPointerDown.callback.AddListener((data) => { OnPointerDown((PointerEventData)data); });
        trigger.triggers.Add(entryPointerDown);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (isCountingTime)
        {
            countTime += Time.deltaTime;

            // The details appear only after the press has lasted more than 0.1 seconds, so a quick
            // tap reaches OnPointerUp without flashing them; the activeSelf check avoids calling
            // SetActive every frame.
            if (countTime > 0.1f && !Content.activeSelf)
            {
                Content.SetActive(true);
            }
        }

    }
    #endregion

    #region PUBLIC_FUNCTION
    public void SetupData(StarRewardModel model, GameSupport.MAP_TYPES mapType)
    {
        this.model = model;

        CurrentStar = GameManager.Instance.OnGetModelMap(mapType).OnGetMapStar();
        TotalStar = GameManager.Instance.OnGetModelMap(mapType).OnGetMapTotalStar();

        isCountingTime = false;

        if (model.isClaimed)
        {
            ChestOn.SetActive(true);
            ChestOff.SetActive(false);
            Effect.SetActive(false);
        }
        else
        {
            // An unclaimed chest gets the effect and animation only once the map's stars reach its
            // target, e.g. 12 stars against a target of 10.
            if (CurrentStar >= model.Star)
            {
                Effect.SetActive(true);
                pickMeAnimator.enabled = true;
            }
            else
            {
                Effect.SetActive(false);
                pickMeAnimator.enabled = false;
            }
            
            ChestOn.SetActive(false);
            ChestOff.SetActive(true);

            ChestOff.transform.localPosition = new Vector3(ChestOff.transform.localPosition.x, 0);
        }

        this.txtChestStar.text = model.Star.ToString();

        this.txtCoinRewardInfo.text = model.CoinReward.ToString();
        this.txtDiamondRewardInfo.text = model.DiamondReward.ToString();

        // Rows for a zero reward are hidden, so a chest with only coins shows just the coin row.
        this.coinRewardInfo.SetActive(model.CoinReward != 0);
        this.diamondRewardInfo.SetActive(model.DiamondReward != 0);

        this.HideInfo();

        // Example: Star 10 on a map with TotalStar 30 gives x = 10 * 1100 / 30 ≈ 366.7.
        this.gameObject.transform.localPosition = new Vector3(model.Star * FullLength / TotalStar, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.x);
    }

    public void OnClaimed()
    {
        Effect.SetActive(false);
        pickMeAnimator.enabled = false;

        ChestOn.SetActive(true);
        ChestOff.SetActive(false);

        // Only positive amounts are saved, so a zero reward makes no save call.
        if (model.CoinReward > 0)
        {
            GameManager.Instance.OnSaveGameGold(model.CoinReward);
        }

        if (model.DiamondReward > 0)
        {
            GameManager.Instance.OnSaveGameDiamond(model.DiamondReward);
        }
    }
    #endregion

    #region PRIVATE_FUNCTION
    void ShowInfo()
    {
        Content.SetActive(true);
    }

    void HideInfo()
    {
        Content.SetActive(false);
    }

    void ShowEffect()
    {
        Effect.SetActive(true);
    }

    void HideEffect()
    {
        Effect.SetActive(false);
    }

    void OnPointerUp(PointerEventData data)
    {
        transform.localScale = Vector3.one;

        isCountingTime = false;

        HideInfo();

        // The popup opens on release however long the press lasted.
        if (!model.isClaimed && CurrentStar >= model.Star)
        {
            UIMapHandle.Instance.OnShowPopupClaimStarReward(this.model);
        }
    }

    void OnPointerDown(PointerEventData data)
    {
        transform.localScale = Vector3.one*1.1f;

        isCountingTime = true;
        countTime = 0;
    }
    #endregion
}
