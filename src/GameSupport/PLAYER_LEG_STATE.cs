namespace GameSupport {
    /// <summary>
    /// Player leg states; left and right pairs first, then the single states.
    /// </summary>
    public enum PLAYER_LEG_STATE
    {
        IDE_LEFT, IDE_RIGHT, RUN_LEFT, RUN_RIGHT, ATTACK_LEFT, ATTACK_RIGHT, APPEAR, DEAD, STUN, CHANGE_SKIN
    }
}
