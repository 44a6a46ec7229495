namespace GameSupport {
    /// <summary>
    /// Spells; order sets the implicit values from 0, and NONE = 0 marks an empty slot.
    /// </summary>
    public enum SPELL_TYPE
    {
        NONE, FLASH, ROCKET_DROP, SUPER_STRENGH
    }
}
