namespace GameSupport {
    /// <summary>
    /// Weapons; order sets the implicit values from 0. SWORD = 0 to NUCLEAR_GUN = 11 are saved and sent
    /// as ints, so NONE comes last.
    /// </summary>
    public enum PLAYER_ARMS
    {
        SWORD, BOW, PISTOL, DUAL_PISTOL, AK47, SHOTGUN, GATLING_GUN, AWM_GUN, BAZOOKA, FIRE_GUN, THUNDER_GUN,
        NUCLEAR_GUN, NONE
    }
}
