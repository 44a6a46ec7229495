namespace GameSupport {
    /// <summary>
    /// Usable items; order sets the implicit values from 0, and NONE = 0 means no item.
    /// </summary>
    public enum ITEM_TYPE
    {
        NONE, CARTRIDGE_BOX, SHOE_SPEED, POWER_DRINK, BLOOD_BOX, IRON
    }
}
