/*
 * Drives one diamond-pack entry in the store, chosen by idProduct. OnEnable fills the reward, tag,
 * price, currency, pack name and icon, then sets the name and description that the payment call
 * uses. Start subscribes a Messenger handler under the pack's event key that asks StoreManager to
 * buy the product. onClickButtonBuy instead calls SDKManager.UPay, using a price parsed from the
 * displayed string and the numeric event key. Packs whose id contains "left" are limited by a
 * per-product PlayerPrefs value. The BuyState properties wrap six separate PlayerPrefs keys.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using GameSupport;

public class IAPItemController : MonoBehaviour {

    private string _name;
    private string _des;
    private int _buyState;
    private int _buyState1;
    private int _buyState2;
    private int _buyState3;
    private int _buyState4;
    private int _buyState5;

    public string idProduct = string.Empty;

    public Image imgIconPack;

    public Text txtPackName;
    public Text txtGold;

    public Image imgButtonBuy;
    public Button btnBuy;
    public Text txtPrice;
    public Text txtCurrencyCode;

    public GameObject ItemTag;
    public Text txtItemTag;

    // Use this for initialization
    void Start () {
        // The key comes from getEventIndex, so an id it does not know subscribes under "0".
        Messenger.AddListener(getEventIndex(), () =>
        {
            StoreManager.Instance.OnPurchaseProduct(idProduct);
        });
    }

    public void OnLockButtons()
    {
        btnBuy.enabled  = false;
    }

    public void OnEnable()
    {
        OnSetData();

        init();
    }

    public void OnSetData()
    {
        txtGold.gameObject.SetActive(true);
        // The reward is formatted with thousands separators, so 1500 shows as +1,500 followed by
        // the currency word.
        txtGold.text = "+" + GameSupportUI.OnGetDiamondReward(idProduct).ToString("#,##0") + " 钻石";

		// The tag starts hidden, and only the two branches below can show it again.
		ItemTag.SetActive(false);
		// For ids containing "left", a saved value of 0 under the product id shows the once-a-day
		// label. Any nonzero value shows the hot-sale label and turns off the buy button.
		if (idProduct.Contains ("left")) {
			ItemTag.SetActive (true);
			if (GameSupport.GameSupportUI.OnGetIntPlayerPrefs(idProduct)  == 0) {
				txtItemTag.text = "每日限购一次";
			}else {
				txtItemTag.text = "热卖";
				OnLockButtons();
			}
		}
        if (idProduct=="com.solritra.stickman.diamond.hugepack")
        {
            ItemTag.SetActive(true);
            txtItemTag.text = "热卖";
        }

        Product product= StoreManager.Instance.OnGetProductInfo(idProduct);

        if (product != null)
        {
            txtPrice.text = GameSupport.GameSupportUI.OnGetPrice(idProduct);
            txtCurrencyCode.text = GameSupport.GameSupportUI.OnGetCurrencyCode();

            // A non-consumable product that already has a receipt has its buy button hidden.
            // Consumables always keep the button.
            if (product.definition.type == ProductType.NonConsumable)
            {
                if (product.hasReceipt)
                {
                    btnBuy.gameObject.SetActive(false);
                }
            }
        }

        else
        {
            txtPrice.text = GameSupport.GameSupportUI.OnGetPrice(idProduct);
            txtCurrencyCode.text = GameSupport.GameSupportUI.OnGetCurrencyCode();
        }

        txtPackName.text = GameSupport.GameSupportUI.OnGetNamePackPurchase(idProduct);

        // The pack name and icon are looked up by idProduct, so each id needs an entry in
        // GameSupportUI and UIStoreHandle.
        imgIconPack.sprite = UIStoreHandle.Instance.OnGetIconPack(idProduct);
    }

    public void OnUnlockButtons()
    {
        btnBuy.enabled  = true;
    }

    private void onClickButtonBuy() {
		Debug.Log ("onClickButtonBuy");
		string priceStr = GameSupport.GameSupportUI.OnGetPrice(idProduct);
		Debug.LogError (int.Parse (getEventIndex()));
		// The price is turned into an integer by stripping ".00" and multiplying by 100, so
		// "28.00" becomes 2800. A price with other decimals, such as "28.50", or a non-numeric
		// event key makes int.Parse throw a FormatException.
		GameObject.FindObjectOfType<SDKManager>().UPay(_name, _des, int.Parse(priceStr.Replace(".00", string.Empty)) * 100, int.Parse(getEventIndex()));
	}

    /// <summary>
    /// OnEnable runs this after OnSetData. An id that matches none of these checks leaves _name and
    /// _des null, and those values are passed on to UPay.
    /// </summary>
    private void init()
    {
        if (idProduct == "com.solritra.stickman.diamond.hugepackleft")
        {
            _name = "1500钻石";
            _des = "购买1500钻石，每日限购1次";
        }
        if (idProduct == "com.solritra.stickman.diamond.smallpackleft")
        {
            _name = "80钻石";
            _des = "购买80钻石，每日限购1次";
        }
        if (idProduct == "com.solritra.stickman.diamond.mediumpackleft")
        {
            _name = "288钻石";
            _des = "购买288钻石，每日限购1次";
        }
        if (idProduct == "com.solritra.stickman.diamond.largepackleft")
        {
            _name = "640钻石";
            _des = "购买640钻石，每日限购1次";
        }
        if (idProduct == "com.solritra.stickman.diamond.xlpackleft")
        {
            _name = "2080钻石";
            _des = "购买2080钻石，每日限购1次";
        }
        if (idProduct == "com.solritra.stickman.diamond.xxlpackleft")
        {
            _name = "2960钻石";
            _des = "购买2960钻石，每日限购1次";
        }
        if (idProduct == "com.solritra.stickman.diamond.hugepack")
        {
            _name = "1000钻石";
			_des = "购买1000钻石";
        }
        if (idProduct == "com.solritra.stickman.diamond.smallpack")
        {
            _name = "50钻石";
			_des = "购买50钻石";
        }
        if (idProduct == "com.solritra.stickman.diamond.mediumpack")
        {
            _name = "180钻石";
			_des = "购买180钻石";
        }
        if (idProduct == "com.solritra.stickman.diamond.largepack")
        {
            _name = "400钻石";
			_des = "购买400钻石";
        }
        if (idProduct == "com.solritra.stickman.diamond.xlpack")
        {
            _name = "1300钻石";
			_des = "购买1300钻石";
        }
        if (idProduct == "com.solritra.stickman.diamond.xxlpack")
        {
            _name = "1850钻石";
			_des = "购买1850钻石";
        }
    }

    /// <summary>
    /// Each "left" id maps to the first six event codes and each plain id to codes 7 through 12.
    /// The first match returns at once.
    /// </summary>
    private string getEventIndex()
    {
        if (idProduct == "com.solritra.stickman.diamond.hugepackleft")
        {
            return EventTypeCode._eventCodePayIndex;
        }		
        if (idProduct == "com.solritra.stickman.diamond.smallpackleft")
        {
            return EventTypeCode._eventCodePayIndex2;
        }		
        if (idProduct == "com.solritra.stickman.diamond.mediumpackleft")
        {
            return EventTypeCode._eventCodePayIndex3;
        }       
        if (idProduct == "com.solritra.stickman.diamond.largepackleft")
        {
            return EventTypeCode._eventCodePayIndex4;
        }		
        if (idProduct == "com.solritra.stickman.diamond.xlpackleft")
        {
            return EventTypeCode._eventCodePayIndex5;
        }        
        if (idProduct == "com.solritra.stickman.diamond.xxlpackleft")
        {
            return EventTypeCode._eventCodePayIndex6;
        }
        if (idProduct == "com.solritra.stickman.diamond.hugepack")
        {
            return EventTypeCode._eventCodePayIndex7;
        }		
        if (idProduct == "com.solritra.stickman.diamond.smallpack")
        {
            return EventTypeCode._eventCodePayIndex8;
        }		
        if (idProduct == "com.solritra.stickman.diamond.mediumpack")
        {
            return EventTypeCode._eventCodePayIndex9;
        }		
        if (idProduct == "com.solritra.stickman.diamond.largepack")
        {
            return EventTypeCode._eventCodePayIndex10;
        }		
        if (idProduct == "com.solritra.stickman.diamond.xlpack")
        {
            return EventTypeCode._eventCodePayIndex11;
        }		
        if (idProduct == "com.solritra.stickman.diamond.xxlpack")
        {
            return EventTypeCode._eventCodePayIndex12;
        }
        // Unknown ids get "0", which still parses as an integer in onClickButtonBuy.
        return "0";
    }

    /// <summary>
    /// This property and BuyState1 through BuyState5 follow the same pattern: each get reads its
    /// own PlayerPrefs key with a default of 0, and each set writes it back.
    /// </summary>
    public int BuyState
    {
        get
        {
            _buyState = PlayerPrefs.GetInt("_buyState", 0);
            return _buyState;
        }
        set
        {
            _buyState = value;
            PlayerPrefs.SetInt("_buyState", _buyState);
        }
    }

    public int BuyState1
    {
        get
        {
            _buyState1 = PlayerPrefs.GetInt("_buyState1", 0);
            return _buyState1;
        }
        set
        {
            _buyState1 = value;
            PlayerPrefs.SetInt("_buyState1", _buyState1);
        }
    }

    public int BuyState2
    {
        get
        {
            _buyState2 = PlayerPrefs.GetInt("_buyState2", 0);
            return _buyState2;
        }
        set
        {
            _buyState2 = value;
            PlayerPrefs.SetInt("_buyState2", _buyState2);
        }
    }

    public int BuyState3
    {
        get
        {
            _buyState3 = PlayerPrefs.GetInt("_buyState3", 0);
            return _buyState3;
        }
        set
        {
            _buyState3 = value;
            PlayerPrefs.SetInt("_buyState3", _buyState3);
        }
    }

    public int BuyState4
    {
        get
        {
            _buyState4 = PlayerPrefs.GetInt("_buyState4", 0);
            return _buyState4;
        }
        set
        {
            _buyState4 = value;
            PlayerPrefs.SetInt("_buyState4", _buyState4);
        }
    }

    public int BuyState5
    {
        get
        {
            _buyState5 = PlayerPrefs.GetInt("_buyState5", 0);
            return _buyState5;
        }
        set
        {
            _buyState5 = value;
            PlayerPrefs.SetInt("_buyState5", _buyState5);
        }
    }
}
