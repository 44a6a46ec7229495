namespace GameSupport {
    /// <summary>
    /// Monster kinds; the zombies first, then the bosses BUTCHER to HULK, then SPIDER.
    /// </summary>
    public enum MONSTER_TYPE
    {
        BAT, HAND, STONE, SPEAR, SALIVA, BRAVE, DOG, DOGFISH, BUTCHER, MORIA, KINGKONG, HULK, SPIDER
    }
}
