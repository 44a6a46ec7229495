using GameSupport;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Game-over popup (GamePlayUIHandle.uiGameOver), shown when the player's death clip has ended.
/// Replay and exit run the pause menu's own replay and exit handlers of GamePlayUIPopupHandle;
/// the equip button opens the equipment panel so weapons can be changed before a replay.
/// </summary>
public class UIGameOverHandle : MonoBehaviour
{
    public UIEquipPanel _equipPanel;

    public EventTrigger btnReplay;
    public EventTrigger btnExit;
    public EventTrigger btnEquip;

    void Start()
    {
        // The pause menu's handlers play the click sound themselves.
        GameSupportUI.OnInitButton(btnReplay, onClickButtonReplay, string.Empty);
        GameSupportUI.OnInitButton(btnExit, onClickButtonExit, string.Empty);
        GameSupportUI.OnInitButton(btnEquip, onClickButtonEquip);
    }

    public void OnShow()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// An equipment panel left open is closed too, which drops its gold and diamond subscriptions.
    /// </summary>
    public void OnHide()
    {
        if (_equipPanel.gameObject.activeSelf)
        {
            _equipPanel.OnHide();
        }
        gameObject.SetActive(false);
    }

    void onClickButtonReplay()
    {
        onClickPopupButton(GamePlayUIHandle.Instance.popupHandle.btnReplay);
    }

    void onClickButtonExit()
    {
        onClickPopupButton(GamePlayUIHandle.Instance.popupHandle.btnExit);
    }

    void onClickButtonEquip()
    {
        _equipPanel.OnShow(FocusPanel.WEAPON);
    }

    /// <summary>
    /// Clicks a pause-menu button of the popup, which runs the handler its Start registered.
    /// </summary>
    void onClickPopupButton(EventTrigger button)
    {
        button.OnPointerClick(new PointerEventData(EventSystem.current));
    }
}
