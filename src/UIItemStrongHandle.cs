using GameSupport;

/// <summary>
/// Free power-drink pickup that EffectManager shows on the first map.
/// </summary>
public class UIItemStrongHandle : UIItemPickupHandle
{
    protected override ITEM_TYPE itemType { get { return ITEM_TYPE.POWER_DRINK; } }
}
