namespace GameSupport {
    /// <summary>
    /// Daily mission kinds; order sets the implicit values from 0: NONE = 0, and the four missions are 1 to 4.
    /// </summary>
    public enum MISSION_TYPE
    {
        NONE, KILL_ZOMBIE, KILL_ZOMBIE_KATANA, PASS_LEVEL, KILL_ZOMBIE_GUN
    }
}
