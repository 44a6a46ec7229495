namespace GameSupport {
    /// <summary>
    /// Sound switch; order sets the implicit values from 0: ON = 0, OFF = 1.
    /// </summary>
    public enum SOUND_STATE
    {
        ON, OFF
    }
}
