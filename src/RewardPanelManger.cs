/*
 * Wires a gift-pack panel. Start attaches click handlers that either start SDKManager purchases
 * for three packs or close the panel and request an ad, and the public callbacks grant each pack's
 * contents through GameManager. IsFirst tracks the one-time pack in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardPanelManger : MonoBehaviour {
	public Button denmandPanelBtn;
	public Button PlayPanelBtn;
	public Button luxuryPanelBtn;
    int _isFirst;
    /// <summary>
    /// The getter rereads PlayerPrefs on every call. The setter writes the key but leaves writing
    /// it to disk to a later PlayerPrefs.Save.
    /// </summary>
    public int IsFirst
    {
        get
        {
            _isFirst = PlayerPrefs.GetInt("_isFirst", 0);
            return _isFirst;
        }
        set
        {
            _isFirst = value;
            PlayerPrefs.SetInt("_isFirst", _isFirst);
        }
    }
    public Button closeBtn;
    public Image selectImg;
	// Use this for initialization
	void Start () {
        // A value of 1 means the one-time pack was already granted, so its button is disabled.
        if (IsFirst ==1)
        {
            denmandPanelBtn.interactable = false;
        }
		closeBtn.onClick.AddListener(() =>
		{
			gameObject.SetActive(false);
			// FindObjectOfType searches the scene on each click and returns null when no
			// SDKManager exists, which makes this call throw.
			FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "2", "点击礼包关闭按钮弹出广告", EventTypeCodeRewardADSCode.NONE);
		});
		denmandPanelBtn.onClick.AddListener(() =>
				{
					FindObjectOfType<SDKManager>().UPay("特价礼包", "6元购买价值10元的40钻石,限购一次", 600, 1015);
				});

		PlayPanelBtn.onClick.AddListener(() =>
				{
					FindObjectOfType<SDKManager>().UPay("畅玩礼包", "6元购买价值12元的(加速鞋×4+能量饮料×3+急救包×2)礼包", 600, 1016);
				});

		luxuryPanelBtn.onClick.AddListener(() =>
				{
					FindObjectOfType<SDKManager>().UPay("豪华礼包", "18元购买价值50元的(盔甲×2+猎枪×1+2000金币)", 1800, 1017);
				});
	}

	public void luxuryPanelBtnCallBack()
	{
		GameManager.Instance.OnAddItem(GameSupport.ITEM_TYPE.IRON, 5);
		GameManager.Instance.OnSaveGameGold(2000);
		GameManager.Instance.OnAddNewArm(GameSupport.PLAYER_ARMS.SHOTGUN);
	}

	public void PlayPanelBtnCallBack()
	{
		GameManager.Instance.OnAddItem(GameSupport.ITEM_TYPE.SHOE_SPEED, 4);
		GameManager.Instance.OnAddItem(GameSupport.ITEM_TYPE.POWER_DRINK, 3);
		GameManager.Instance.OnAddItem(GameSupport.ITEM_TYPE.BLOOD_BOX, 2);
	}

	public void denmandPanelBtnCallBack()
	{
		GameManager.Instance.OnSaveGameDiamond(40);
		// Marks the one-time pack as used and saves at once, so the limit survives a restart. The
		// button itself is only disabled on the next Start.
		IsFirst = 1;
		PlayerPrefs.Save();
	}

	// Update is called once per frame
	void Update () {
		
	}
}
