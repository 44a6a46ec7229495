/*
 * Acts as a single, persistent Unity IAP listener that keeps track of store products and applies
 * the game-side effects of each purchase. Awake claims the singleton and builds a fixed list of
 * product ids, storing 0 in PlayerPrefs for each id on first run. When the store finishes
 * initializing, OnInitialized caches its purchasable products by id, and OnGetProductInfo reads
 * from that cache. OnPurchaseProduct either re-activates a non-consumable the player already owns
 * or starts a store purchase. The store then calls back into ProcessPurchase, which grants
 * diamonds or unlocks the product through GameManager, writes PlayerPrefs flags and refreshes
 * whichever store screens are present.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using DG.Tweening;
using GameSupport;

public class StoreManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Set by the first instance whose Awake runs. Any later copy destroys its own GameObject, so
	/// other scripts keep reaching this one object across scene loads.
	/// </summary>
	public static StoreManager Instance { get; private set; }

	private IStoreController storeController;
	private IExtensionProvider storeExtensionProvider;

	private const string GOOGLE_BASE_KEY64 = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	/// <summary>
	/// Checked by OnRestorePurchase, OnPurchaseProduct and OnGetProductInfo; while it is false they
	/// return early or return null. It starts as true.
	/// </summary>
	public bool IsInitialized = true;

	/// <summary>
	/// Products keyed by definition id, rebuilt by OnInitialized. Until then it is empty, so
	/// OnGetProductInfo returns null for every id.
	/// </summary>
	private Dictionary<string, Product> ListProduct = new Dictionary<string, Product>();

	/// <summary>
	/// Fixed list built by onLoadProductID. Each id is also used as a PlayerPrefs key.
	/// </summary>
	public List<string> ListProductID { get; private set; }
	public List<string> ListProductNoneConsume { get; private set; }

	// Use this for initialization
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
		}

		// The id list must exist before the check below indexes it. If the first id has no
		// PlayerPrefs key yet, every id is stored as 0, so later reads of these keys find a value.
		onLoadProductID();
		if(!PlayerPrefs.HasKey(ListProductID[0]))
		{
			for(int i = 0; i < ListProductID.Count; i++)
				GameSupportUI.OnSetIntPlayerPrefs(ListProductID[i], 0);
		}
	}
	void Start()
	{
		onInitStore();
	}
	public void OnRestorePurchase()
	{
		if(!this.IsInitialized)
		{
			return;
		}

		// For each listed non-consumable that the store reports as having a receipt, this sets
		// IsPurchase to 1 and re-activates the product. If its arm type matches
		// modelEvent.playerArm, the event is hidden and saved. RestorePurchase is set to 1 after
		// the loop in every case.
		for(int i = 0; i < ListProductNoneConsume.Count; i++)
		{
			Product product = OnGetProductInfo(ListProductNoneConsume[i]);
			if(product.hasReceipt)
			{
				GameSupportUI.OnSetIntPlayerPrefs("IsPurchase", 1);
				onActiveProduct(ListProductNoneConsume[i]);

				if(GameManager.Instance.modelEvent.playerArm == onGetTypeArm(ListProductNoneConsume[i]))
				{
					GameManager.Instance.modelEvent.SetShowEvent(false);
					DataManager.OnSaveDataEvent(GameManager.Instance.modelEvent);
				}
			}
		}

		GameSupportUI.OnSetIntPlayerPrefs("RestorePurchase", 1);
	}

	public void OnPurchaseProduct(string idProduct)
	{
		if(!IsInitialized)
		{
			return;
		}
		Debug.LogError("aaaaaaaaaaaaaaaaaaa");
		Product product = OnGetProductInfo(idProduct);
		
		// An unknown id, or a call made before products are cached, gives null and nothing
		// happens. A non-consumable the store already holds a receipt for is re-activated and
		// reported as a success with no new charge. Every other product starts a store purchase,
		// whose outcome arrives later in ProcessPurchase or OnPurchaseFailed.
		if(product != null)
		{
			if(product.definition.type == ProductType.NonConsumable 
				&& product.hasReceipt)
			{
				onActiveProduct(product.definition.id);

				if(UIStoreHandle.Instance != null)
				{
					UIStoreHandle.Instance.OnPurchaseSuccess(true);
				}
			}
			else
			{
				storeController.InitiatePurchase(idProduct);
				Debug.LogError("bbbbbbbbbbbbb");
			}
		}
	}

	public Product OnGetProductInfo(string productID)
	{
		if(!IsInitialized) return null;

		if(ListProduct.ContainsKey(productID))
			return ListProduct[productID];
		return null;
	}

	public Product OnGetProductInfo(PLAYER_ARMS playerArm)
	{
		return null;
	}

	public void OnInitialized(IStoreController _iStoreController, IExtensionProvider _iExtensionProvider)
	{
		this.storeController = _iStoreController;
		this.storeExtensionProvider = _iExtensionProvider;

		ListProduct = new Dictionary<string, Product>();
		// Only products the store marks as available to purchase are cached. ContainsValue skips a
		// Product object that was already added; it scans the dictionary linearly.
		foreach(Product p in storeController.products.all)
		{
			if(p.availableToPurchase && !ListProduct.ContainsValue(p))
			{
				ListProduct.Add(p.definition.id, p);
			}
		}
	}

	public void OnInitializeFailed(UnityEngine.Purchasing.InitializationFailureReason error)
	{
		Debug.LogError("Error: " + error.ToString());
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _purchaseEventArgs)
	{
		// A value of 0 means no purchase has been processed yet. The first purchase sets it to 1,
		// stores FirstPurchase as 1 and lets the home screen update, and later purchases skip this
		// block.
		if(GameManager.Instance._gotFirstCharge == 0)
		{
			GameManager.Instance._gotFirstCharge = 1;
			GameSupportUI.OnSetIntPlayerPrefs("FirstPurchase", 1);

			if(UIHomeHandle.Instance != null)
			{
				UIHomeHandle.Instance.SetupFirstPurchase();
			}
		}


        Product _product = _purchaseEventArgs.purchasedProduct;
        
		// Stays false for diamond and special packs and becomes true only in the default branch.
		// It is passed to OnPurchaseSuccess below.
		bool isReturnResult = false;
		switch (_product.definition.id) 
		{
			// Each diamond pack reports its id to APIController and then adds the diamond reward
			// that GameSupportUI returns for that same id.
			case "com.solritra.stickman.diamond.smallpack":
			{
				APIController.Instance.PostGoldpackBoughtTracking(_product.definition.id);
				GameManager.Instance.OnSaveGameDiamond(
					GameSupportUI.OnGetDiamondReward("com.solritra.stickman.diamond.smallpack"));
				break;
			}

			case "com.solritra.stickman.diamond.mediumpack":
			{
				APIController.Instance.PostGoldpackBoughtTracking(_product.definition.id);
				GameManager.Instance.OnSaveGameDiamond(
					GameSupportUI.OnGetDiamondReward("com.solritra.stickman.diamond.mediumpack"));
				break;
			}

			case "com.solritra.stickman.diamond.largepack":
			{
				APIController.Instance.PostGoldpackBoughtTracking(_product.definition.id);
				GameManager.Instance.OnSaveGameDiamond(
					GameSupportUI.OnGetDiamondReward("com.solritra.stickman.diamond.largepack"));
				break;
			}

			case "com.solritra.stickman.diamond.xlpack":
			{
				APIController.Instance.PostGoldpackBoughtTracking(_product.definition.id);
				GameManager.Instance.OnSaveGameDiamond(
					GameSupportUI.OnGetDiamondReward("com.solritra.stickman.diamond.xlpack"));
				break;
			}

			case "com.solritra.stickman.diamond.hugepack":
			{
				APIController.Instance.PostGoldpackBoughtTracking(_product.definition.id);
				GameManager.Instance.OnSaveGameDiamond(
					GameSupportUI.OnGetDiamondReward("com.solritra.stickman.diamond.hugepack"));
				break;
			}

			case "com.solritra.stickman.diamond.xxlpack":
			{
				APIController.Instance.PostGoldpackBoughtTracking(_product.definition.id);
				GameManager.Instance.OnSaveGameDiamond(
					GameSupportUI.OnGetDiamondReward("com.solritra.stickman.diamond.xxlpack"));
				break;
			}

			// The "left" variants also store 1 under their own id, the same key Awake seeded with
			// 0, before refreshing that pack's store item through OnSetData.
			case "com.solritra.stickman.diamond.smallpackleft":
			{
				GameSupportUI.OnSetIntPlayerPrefs("com.solritra.stickman.diamond.smallpackleft", 1);
				APIController.Instance.PostGoldpackBoughtTracking(_product.definition.id);
				GameManager.Instance.OnSaveGameDiamond(
					GameSupportUI.OnGetDiamondReward("com.solritra.stickman.diamond.smallpackleft"));

				UIStoreHandle.Instance.OnGetIAPItemControllerByID("com.solritra.stickman.diamond.smallpackleft").OnSetData();
				break;
			}

			case "com.solritra.stickman.diamond.mediumpackleft":
			{
				GameSupportUI.OnSetIntPlayerPrefs("com.solritra.stickman.diamond.mediumpackleft", 1);
				APIController.Instance.PostGoldpackBoughtTracking(_product.definition.id);
				GameManager.Instance.OnSaveGameDiamond(
					GameSupportUI.OnGetDiamondReward("com.solritra.stickman.diamond.mediumpackleft"));

				UIStoreHandle.Instance.OnGetIAPItemControllerByID("com.solritra.stickman.diamond.mediumpackleft").OnSetData();
				break;
			}

			case "com.solritra.stickman.diamond.largepackleft":
			{
				GameSupportUI.OnSetIntPlayerPrefs("com.solritra.stickman.diamond.largepackleft", 1);
				APIController.Instance.PostGoldpackBoughtTracking(_product.definition.id);
				GameManager.Instance.OnSaveGameDiamond(
					GameSupportUI.OnGetDiamondReward("com.solritra.stickman.diamond.largepackleft"));

				UIStoreHandle.Instance.OnGetIAPItemControllerByID("com.solritra.stickman.diamond.largepackleft").OnSetData();
				break;
			}

			case "com.solritra.stickman.diamond.xlpackleft":
			{
				GameSupportUI.OnSetIntPlayerPrefs("com.solritra.stickman.diamond.xlpackleft", 1);
				APIController.Instance.PostGoldpackBoughtTracking(_product.definition.id);
				GameManager.Instance.OnSaveGameDiamond(
					GameSupportUI.OnGetDiamondReward("com.solritra.stickman.diamond.xlpackleft"));

				UIStoreHandle.Instance.OnGetIAPItemControllerByID("com.solritra.stickman.diamond.xlpackleft").OnSetData();
				break;
			}

			case "com.solritra.stickman.diamond.hugepackleft":
			{
				GameSupportUI.OnSetIntPlayerPrefs("com.solritra.stickman.diamond.hugepackleft", 1);
				APIController.Instance.PostGoldpackBoughtTracking(_product.definition.id);
				GameManager.Instance.OnSaveGameDiamond(
					GameSupportUI.OnGetDiamondReward("com.solritra.stickman.diamond.hugepackleft"));

				UIStoreHandle.Instance.OnGetIAPItemControllerByID("com.solritra.stickman.diamond.hugepackleft").OnSetData();
				break;
			}

			case "com.solritra.stickman.diamond.xxlpackleft":
			{
				GameSupportUI.OnSetIntPlayerPrefs("com.solritra.stickman.diamond.xxlpackleft", 1);
				APIController.Instance.PostGoldpackBoughtTracking(_product.definition.id);
				GameManager.Instance.OnSaveGameDiamond(
					GameSupportUI.OnGetDiamondReward("com.solritra.stickman.diamond.xxlpackleft"));

				UIStoreHandle.Instance.OnGetIAPItemControllerByID("com.solritra.stickman.diamond.xxlpackleft").OnSetData();
				break;
			}

			case "com.solritra.stickman.special":
			{
				// The special pack stores 1 under its id, 29 under SpecialPackRecieveCounter, and
				// the current local time as the text of DateTime.ToBinary, which reads back with
				// long.Parse followed by DateTime.FromBinary. It then grants diamonds and
				// refreshes the special item.
				GameSupportUI.OnSetIntPlayerPrefs("com.solritra.stickman.special", 1);
				GameSupportUI.OnSetIntPlayerPrefs("SpecialPackRecieveCounter", 29);
				GameSupportUI.OnSetStringPlayerPrefs("SpecialPackRecieveTime",
					DateTime.Now.ToBinary().ToString());
				APIController.Instance.PostGoldpackBoughtTracking(_product.definition.id);
				GameManager.Instance.OnSaveGameDiamond(
					GameSupportUI.OnGetDiamondReward("com.solritra.stickman.special"));

				UIStoreHandle.Instance.specialItem.OnSetData();
				break;
			}
				
			// Any id without its own case is treated as an unlock: the product is activated, the
			// event is hidden and saved, and OnPurchaseSuccess receives true.
			default:
			{
				onActiveProduct(_product.definition.id);
				GameManager.Instance.modelEvent.SetShowEvent(false);
				DataManager.OnSaveDataEvent(GameManager.Instance.modelEvent);
				isReturnResult = true;
				break;
			}
		}



        if (UIStoreHandle.Instance != null)
        {
			UIStoreHandle.Instance.OnPurchaseSuccess(isReturnResult);
        }

        UIBuyGoldController.Instance.SetUpButton();

        // Finds the weapon shop object by name and sends SetUpButton to it and all of its
        // children. DontRequireReceiver stops components that lack that method from logging an
        // error, and the step is skipped when no object has that name.
        var obj = GameObject.Find("UIShopItemWeapon");
        if (obj != null)
        {
            obj.BroadcastMessage("SetUpButton", SendMessageOptions.DontRequireReceiver);
        }

        // Complete tells Unity IAP the transaction is finished rather than pending. Every branch
        // above reaches this line.
        return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Only logs the product id and the reason; no state or UI changes on failure.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason purchaseFailureReason)
	{
		//log id purchase
		Debug.LogError("Error buy: " + product.definition.id + " " + purchaseFailureReason.ToString());
	}

	private void onInitStore()
	{
		if(IsInitialized)
			return;
	}

	private void onLoadProductID()
	{
		ListProductID = new List<string>();
		ListProductNoneConsume = new List<string>();

		// Awake relies on this first entry as the marker for whether the PlayerPrefs keys were
		// already seeded.
		ListProductID.Add("com.solritra.stickman.special");
		ListProductID.Add("com.solritra.stickman.diamond.smallpack");
		ListProductID.Add("com.solritra.stickman.diamond.smallpackleft");
		ListProductID.Add("com.solritra.stickman.diamond.mediumpack");
		ListProductID.Add("com.solritra.stickman.diamond.mediumpackleft");
		ListProductID.Add("com.solritra.stickman.diamond.largepack");
		ListProductID.Add("com.solritra.stickman.diamond.largepackleft");
		ListProductID.Add("com.solritra.stickman.diamond.xlpack");
		ListProductID.Add("com.solritra.stickman.diamond.xlpackleft");
		ListProductID.Add("com.solritra.stickman.diamond.hugepack");
		ListProductID.Add("com.solritra.stickman.diamond.hugepackleft");
		ListProductID.Add("com.solritra.stickman.diamond.xxlpack");
		ListProductID.Add("com.solritra.stickman.diamond.xxlpackleft");
		ListProductID.Add("com.solritra.stickman.testpurchase");

		ListProductID.Add(
			"com.solritra.stickman.smallpack");
	}

	/// <summary>
	/// Shared by restore, by re-purchase of an owned item and by the default ProcessPurchase
	/// branch. GameManager applies the product, and the map screen's event button is hidden when
	/// that screen exists.
	/// </summary>
	private void onActiveProduct(string idProduct)
	{
		GameManager.Instance.OnActiveProduct(idProduct);

		if(UIMapHandle.Instance != null)
		{
			UIMapHandle.Instance.OnHideButtonEvent();
		}
	}

	private PLAYER_ARMS onGetTypeArm(string productID)
	{
		return PLAYER_ARMS.SWORD;
	}

	private void onRegisPurchaseProduct(ConfigurationBuilder builder, string idProduct, ProductType type)
	{
		builder.AddProduct(idProduct, type, new IDs(){
			{ idProduct, GooglePlay.Name},
			{ idProduct, AppleAppStore.Name},
		});
	}
}
