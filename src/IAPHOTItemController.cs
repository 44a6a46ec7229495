/*
 * Shows the month-card offer in the store and grants its daily reward. On enable it fills the tag,
 * day counter, price and currency from saved prefs and GameSupportUI. It then subscribes a
 * Messenger handler that asks StoreManager to buy the product. The buy button goes through
 * SDKManager.UPay, and monthCardCallBack credits diamonds and saves a flag that keeps the button
 * non-interactable on later enables.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class IAPHOTItemController : MonoBehaviour {

     private string _name;
     private string _des;
     private int _isBuyMonthCard;

     public string idProduct = string.Empty;

     public Text txtTag;
     public Text txtCounter;
     public Text txtPrice;
     public Text txtCurrency;
     public Button btnBuy;

       /// <summary>
       /// Every get re-reads PlayerPrefs, defaulting to 0 when nothing is saved, so the field only
       /// mirrors the last value read or written.
       /// </summary>
       public int IsBuyMonthCard
    {
        get
        {
            _isBuyMonthCard = PlayerPrefs.GetInt("_isBuyMonthCard", 0);
            return _isBuyMonthCard;
        }
        set
        {
            _isBuyMonthCard = value;
            PlayerPrefs.SetInt("_isBuyMonthCard", _isBuyMonthCard);
        }
    }

    public void OnEnable()
    {
        OnSetData();

        init();

        Messenger.AddListener(getEventIndex(), () =>
        {
            StoreManager.Instance.OnPurchaseProduct(idProduct);
        });

        if (IsBuyMonthCard == 1) {
            btnBuy.interactable=false;
        }
    }

    public void OnSetData()
    {
        // A nonzero value saved under the product id puts the offer in its locked state and shows
        // the days left from the SpecialPackRecieveCounter pref; for example, 12 gives 还剩 12 天.
        if (GameSupport.GameSupportUI.OnGetIntPlayerPrefs(idProduct) == 0)
        {
            txtTag.text = "热卖";
        }
        else
        {
            txtTag.text = "热卖";
            OnLockButtons();

            txtCounter.text = "还剩 " + GameSupport.GameSupportUI.OnGetIntPlayerPrefs("SpecialPackRecieveCounter").ToString() + " 天";
        }

        Product product = StoreManager.Instance.OnGetProductInfo(idProduct);

        if (product != null)
        {
            txtPrice.text = GameSupport.GameSupportUI.OnGetPrice(idProduct);
            txtCurrency.text = GameSupport.GameSupportUI.OnGetCurrencyCode();
        }

        else
        {
            txtPrice.text = GameSupport.GameSupportUI.OnGetPrice(idProduct);
            txtCurrency.text = GameSupport.GameSupportUI.OnGetCurrencyCode();
        }
    }

    public void OnLockButtons()
    {
        btnBuy .enabled= false;
    }

    public void OnClickButtonBuy() {
		    Debug.Log ("onClickButtonBuy");

		// Passes a literal name, description and fixed numbers rather than the _name and _des that
		// init sets.
		GameObject.FindObjectOfType<SDKManager>().UPay("白银月卡", "28元购买价值216元的900钻石，连续30天每天30钻石", 2800, 1020);
            
    }

	/****月卡用户支付逻辑****/
	public void monthCardCallBack(){
		// Saving the flag after the credit makes every later OnEnable turn the button off again.
		GameManager.Instance.OnSaveGameDiamond(30);
		btnBuy.interactable = false;
		IsBuyMonthCard = 1;
	}

    private void init()
    {
        // Only this id gets a name and description; for any other id both fields stay null.
        if (idProduct == "com.solritra.stickman.special")
        {
            _name = "白银月卡";
            _des = "28元购买价值216元的900钻石，连续30天每天30钻石";
        }
    }

    private string getEventIndex()
    {
        if (idProduct == "com.solritra.stickman.special")
        {
            return EventTypeCode._eventCodePayIndex13;
        }
        return string.Empty;
    }
}
