namespace GameSupport {
    /// <summary>
    /// Level kinds; order sets the implicit values from 0 (NORMAL = 0 to CAMPAIGN = 5), the numbers the
    /// map JSON files use.
    /// </summary>
    public enum LEVEL_TYPE
    {
        NORMAL, COUNT_TIME, DEFENSE, KILL_MONSTER, KILL_BOSS, CAMPAIGN
    }
}
