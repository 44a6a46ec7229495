namespace GameSupport {
    /// <summary>
    /// Player skins; order sets the implicit values from 0, and NONE = 0 is the plain player.
    /// </summary>
    public enum PLAYER_SKIN
    {
        NONE, IRON, EDEN
    }
}
