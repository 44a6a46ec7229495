namespace GameSupport {
    /// <summary>
    /// Player body states; left and right pairs first, then the single states.
    /// </summary>
    public enum PLAYER_BODY_STATE
    {
        IDE_LEFT, IDE_RIGHT, ATTACK_LEFT, ATTACK_RIGHT, APPEAR, DEAD, CHANGE_SKIN
    }
}
