namespace GameSupport {
    /// <summary>
    /// Energy container states; IDLE_100 = 0 is the full container.
    /// </summary>
    public enum ENERGY_CONTAINER_STATE
    {
        IDLE_100
    }
}
