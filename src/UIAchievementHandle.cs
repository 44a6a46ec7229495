/*
 * Shows and hides an achievement panel that slides in from the right and out to the left, and
 * fills a scroll list with one item per achievement model held by SocialManager. OnShow places the
 * background off-screen right and refreshes the items. It then tweens the background to the
 * center, keeping the close button disabled until the tween ends, and after that it locks the map.
 * OnHide tweens the background left, then resets it, unlocks the map, sets the map panel back to
 * MAP and destroys the items, so the next show builds them anew. Items are created on the first
 * refresh and only rebound on later ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameSupport;
using DG.Tweening;

public class UIAchievementHandle : MonoBehaviour {
    [SerializeField]
    public RectTransform rectPanelAchievement;
    [SerializeField]
    public RectTransform rectAchievementBG;
    [SerializeField]
    public GameObject prefabAchievementItem;

    [Header("Top Right")]
    [SerializeField]
    public EventTrigger btnClose;
    [Header("Center")]
    [SerializeField]
    public ScrollRect scrollListAchievement;
    [SerializeField]
    public Transform tranformAchievementParent;

    [Space(10)]
    public List<AchievementItem> ListAchievementItem = new List<AchievementItem>();

    /// <summary>
    /// Off-screen positions 1700 units either side of center, so the panel enters from the right
    /// and leaves to the left.
    /// </summary>
    private Vector2 startPosBGRight = new Vector2(1700, 0);
    private Vector2 endPosBGCenter = Vector2.zero;
    private Vector2 endPosBGLeft = new Vector2(-1700, 0);
    private float timeTween = 0.6f;

    void Start() {
        GameSupportUI.OnInitButton(btnClose, onClickButtonClose, "click_button");
    }

    #region Public Function

    public void OnUpdateAchievement() {
        onUpdateAchievementItem();
    }

    public void OnShow() {
        rectAchievementBG.anchoredPosition = startPosBGRight;
        rectPanelAchievement.gameObject.SetActive(true);
        onLockButtons();
        onUpdateAchievementItem();
        // A normalized position of 1 scrolls the list to its top each time the panel opens.
        scrollListAchievement.verticalNormalizedPosition = 1;
        rectAchievementBG.DOAnchorPos(endPosBGCenter, timeTween, false).OnComplete(() => {
            onUnLockButtons();
            UIMapHandle.Instance.OnLockMap();
        });
    }

    public void OnHide() {
        onLockButtons();
        rectAchievementBG.DOAnchorPos(endPosBGLeft, timeTween, false).OnComplete(() => {
            // Snapping back to the right after leaving to the left means the next OnShow slides in
            // from the same side.
            rectAchievementBG.anchoredPosition = startPosBGRight;
            rectPanelAchievement.gameObject.SetActive(false);
            UIMapHandle.Instance.OnUnLockMap();
            UIMapHandle.Instance.mapPanel = MAP_PANEL_UI.MAP;
            onClearData();
        });
    }

    #endregion

    #region Private Function

    private void onUpdateAchievementItem() {
        SocialManager.Instance.OnUpdateAchievement();
        // An empty list means the items were never built or were cleared by OnHide, so one item is
        // made per model. Otherwise the existing items are reused by index and rebound to the
        // refreshed models.
        if (ListAchievementItem.Count == 0) {
            for (int i = 0; i < SocialManager.Instance.ListModelAchievement.Count; i++) {
                onCreateObjectItem(SocialManager.Instance.ListModelAchievement[i]);
            }
        }
        else {
            for (int i = 0; i < ListAchievementItem.Count; i++) {
                ListAchievementItem[i].OnSetData(SocialManager.Instance.ListModelAchievement[i]);
            }
        }
    }

    private void onClearData() {
        ListAchievementItem.Clear();
        // Unity defers Destroy to the end of the frame, so the children can still be walked while
        // they are queued for removal.
        foreach (Transform item in tranformAchievementParent) {
            Destroy(item.gameObject);
        }
    }

    private void onLockButtons() {
        btnClose.enabled = false;
    }

    private void onUnLockButtons() {
        btnClose.enabled = true;
    }

    private void onClickButtonClose() {
        Debug.Log("onClickButtonClose");
        OnHide();
    }

    private void onCreateObjectItem(ModelAchievement model) {
        GameObject item = Instantiate(prefabAchievementItem, Vector3.zero, Quaternion.identity, tranformAchievementParent);
        item.transform.localScale = Vector3.one;
        item.name = model.name;
        AchievementItem component = item.GetComponent<AchievementItem>();
        component.OnSetData(model);
        ListAchievementItem.Add(component);
    }
    #endregion
}
