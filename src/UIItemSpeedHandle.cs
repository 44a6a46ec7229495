using GameSupport;

/// <summary>
/// Free speed-shoe pickup that EffectManager shows on the first map.
/// </summary>
public class UIItemSpeedHandle : UIItemPickupHandle
{
    protected override ITEM_TYPE itemType { get { return ITEM_TYPE.SHOE_SPEED; } }
}
