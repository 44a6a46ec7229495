namespace GameSupport {
    /// <summary>
    /// Maps in unlock order, numbered from 1 after NONE = 0; MAP_1_1 and MAP_1_5 name the first and last map.
    /// </summary>
    public enum MAP_TYPES
    {
        NONE = 0, GRAY_1 = 1, YELLOW_2 = 2, GREEN_3 = 3, WHILE_4 = 4, RED_5 = 5, MAP_1_1 = GRAY_1, MAP_1_5 = RED_5
    }
}
