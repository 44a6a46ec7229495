using System.Collections.Generic;
using GameSupport;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Diamond store (the in-app packs), in the home and map scenes. It registers in Awake and hides
/// itself, so callers can test Instance != null while it is closed. OnShow pushes IAP onto the
/// scene's back-key stack and OnHide pops it; on the map the callers set mapPanel to STORE themselves.
/// </summary>
public class UIStoreHandle : MonoBehaviour
{
    public static UIStoreHandle Instance { get; private set; }

    /// <summary>
    /// One row per product id (IAPItemController.idProduct). Left empty, the rows below this object
    /// are used.
    /// </summary>
    public List<IAPItemController> listIAPItem;

    /// <summary>
    /// Row of the one-off special pack, "com.solritra.stickman.special".
    /// </summary>
    public IAPHOTItemController specialItem;

    public EventTrigger btnClose;

    [Header("Icon Pack")]
    public Sprite spriteIconPackSmall;
    public Sprite spriteIconPackMedium;
    public Sprite spriteIconPackLarge;
    public Sprite spriteIconPackXL;
    public Sprite spriteIconPackHuge;
    public Sprite spriteIconPackXXL;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        if (listIAPItem == null || listIAPItem.Count == 0)
        {
            listIAPItem = new List<IAPItemController>(GetComponentsInChildren<IAPItemController>(true));
        }
        // Hidden at wake; the rows fill themselves when OnShow enables them.
        gameObject.SetActive(false);
    }

    void Start()
    {
        GameSupportUI.OnInitButton(btnClose, OnHide, "click_button");
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Does nothing while already open, so the stack gets one entry per opening.
    /// </summary>
    public void OnShow()
    {
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);
        if (UIMapHandle.Instance != null)
        {
            UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.IAP);
        }
        if (UIHomeHandle.Instance != null)
        {
            UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.IAP);
        }
    }

    /// <summary>
    /// Pops the IAP entry. When the map shows STORE, the panel saved in preMapPanel comes back; from
    /// the map itself (or with nothing saved) the map is unlocked again.
    /// </summary>
    public void OnHide()
    {
        if (!gameObject.activeSelf)
            return;

        gameObject.SetActive(false);
        if (UIHomeHandle.Instance != null && UIHomeHandle.Instance.currentUI.Count > 0 && UIHomeHandle.Instance.currentUI.Peek() == HOME_PANEL_UI.IAP)
        {
            UIHomeHandle.Instance.currentUI.Pop();
        }
        if (UIMapHandle.Instance != null)
        {
            UIMapHandle map = UIMapHandle.Instance;
            if (map.currentUI.Count > 0 && map.currentUI.Peek() == MAP_PANEL_UI.IAP)
            {
                map.currentUI.Pop();
            }

            if (map.mapPanel == MAP_PANEL_UI.STORE)
            {
                if (map.preMapPanel == MAP_PANEL_UI.NONE || map.preMapPanel == MAP_PANEL_UI.MAP)
                {
                    map.preMapPanel = MAP_PANEL_UI.NONE;
                    map.OnCloseStore();
                }
                else
                {
                    map.ReSetMapPanel();
                }
            }
        }
    }

    /// <summary>
    /// Redraws every row (a "left" pack locks once bought). With isReturnResult a popup confirms the
    /// purchase.
    /// </summary>
    public void OnPurchaseSuccess(bool isReturnResult)
    {
        for (int i = 0; i < listIAPItem.Count; i++)
        {
            if (listIAPItem[i] != null)
            {
                listIAPItem[i].OnSetData();
            }
        }
        if (specialItem != null)
        {
            specialItem.OnSetData();
        }

        if (isReturnResult)
        {
            if (UIMapHandle.Instance != null)
                UIMapHandle.Instance.currentUI.Push(MAP_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);
            if (UIHomeHandle.Instance != null)
                UIHomeHandle.Instance.currentUI.Push(HOME_PANEL_UI.POPUP_NOT_ENOUGH_MONEY);

            UIMapPopUpHandle.Instance.OnShow("购买成功", () =>
            {
                if (UIMapHandle.Instance != null)
                    UIMapHandle.Instance.currentUI.Pop();
                if (UIHomeHandle.Instance != null)
                    UIHomeHandle.Instance.currentUI.Pop();
            });
        }
    }

    /// <summary>
    /// Null when no row has this product id.
    /// </summary>
    public IAPItemController OnGetIAPItemControllerByID(string productId)
    {
        for (int i = 0; i < listIAPItem.Count; i++)
        {
            if (listIAPItem[i] != null && listIAPItem[i].idProduct == productId)
            {
                return listIAPItem[i];
            }
        }
        return null;
    }

    /// <summary>
    /// A "left" pack shows the icon of its base pack. Unknown ids get null.
    /// </summary>
    public Sprite OnGetIconPack(string productId)
    {
        switch (productId.Replace("left", string.Empty))
        {
            case "com.solritra.stickman.diamond.smallpack":
                return spriteIconPackSmall;
            case "com.solritra.stickman.diamond.mediumpack":
                return spriteIconPackMedium;
            case "com.solritra.stickman.diamond.largepack":
                return spriteIconPackLarge;
            case "com.solritra.stickman.diamond.xlpack":
                return spriteIconPackXL;
            case "com.solritra.stickman.diamond.hugepack":
                return spriteIconPackHuge;
            case "com.solritra.stickman.diamond.xxlpack":
                return spriteIconPackXXL;
            default:
                return null;
        }
    }
}
