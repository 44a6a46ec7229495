namespace GameSupport {
    /// <summary>
    /// Game states in play order; START = 0 is the default.
    /// </summary>
    public enum GAME_STATE
    {
        START, PLAYING, GAMEOVER, WIN
    }
}
