namespace GameSupport {
    /// <summary>
    /// Achievement IDs reported on boss kills. Every value is a placeholder key, not a real ID; each must
    /// be swapped for the ID registered with the game service before reporting can work.
    /// </summary>
    public static class AchievementID
    {
        public const string KILL_USING_SWORD = "ACHIEVEMENT_ID_KILL_USING_SWORD";
        public const string KILL_BY_WEAPONS = "ACHIEVEMENT_ID_KILL_BY_WEAPONS";
        public const string NEVER_FOUND = "ACHIEVEMENT_ID_NEVER_FOUND";
        public const string WOODSMAN = "ACHIEVEMENT_ID_WOODSMAN";
        public const string FIRST_ASSAULTER = "ACHIEVEMENT_ID_FIRST_ASSAULTER";
        public const string FIRST_SNIPER = "ACHIEVEMENT_ID_FIRST_SNIPER";
        public const string WORLD_EXPLOSION = "ACHIEVEMENT_ID_WORLD_EXPLOSION";
        public const string GOD_OF_THUNDER = "ACHIEVEMENT_ID_GOD_OF_THUNDER";
    }
}
