namespace GameSupport {
    /// <summary>
    /// Monster states; most are left and right pairs, and DEAD has thunder and fire variants.
    /// </summary>
    public enum MONSTER_STATE
    {
        IDLE_LEFT, IDLE_RIGHT, WALK_LEFT, WALK_RIGHT, HIT_LEFT, HIT_RIGHT, HIT_LEFT_THUNDER, HIT_RIGHT_THUNDER,
        APPEAR_LEFT, APPEAR_RIGHT, ATTACK_LEFT, ATTACK_RIGHT, DEAD, DEAD_THUNDER, DEAD_FIRE
    }
}
