namespace GameSupport {
    /// <summary>
    /// Map scene panels and popups; NONE first, the rest in any order (names keep their mixed case).
    /// </summary>
    public enum MAP_PANEL_UI
    {
        NONE, MAP, LEVEL, SHOP, STORE, IAP, ShopItem, MORE_GAME, UPGRADE_PLAYER, UPGRADE_WEAPON, UPGRADE_WEAPON_2,
        POPUP_WATCHVIDEOS, POPUP_EQUIP, POPUP_UPGRADE, POPUP_QUIT, POPUP_NOT_ENOUGH_MONEY, POPUP_CLAIM_STAR_REWARD,
        ChangeGold, Equip, Upgrade
    }
}
