namespace GameSupport {
    /// <summary>
    /// Home scene panels and popups; NONE first, the rest in any order (names keep their mixed case).
    /// </summary>
    public enum HOME_PANEL_UI
    {
        NONE, Checkin, LookCheckinPopup, OnlineReward, Equip, Upgrade, ChangeGold, POPUP_NOT_ENOUGH_MONEY, IAP
    }
}
