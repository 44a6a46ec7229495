namespace GameSupport {
    /// <summary>
    /// Monster hats; order sets the implicit values from 0, and NONE = 0 means no hat.
    /// </summary>
    public enum MONSTER_HAT
    {
        NONE, BLUE, BROWN
    }
}
