/*
 * Data shapes for check-in rewards: daily gifts with day, type, name, quantity and status, plus
 * extra gift lists keyed by combo. Only NormalGiftItem is marked serializable.
 */
using UnityEngine;
using System.Collections.Generic;
using GameSupport;

[System.Serializable]
public struct NormalGiftItem
{
    public int day;
    public int type;

    public string itemName;

    public int quantity;

    public int status;
}

public struct CheckinGiftModel
{
    public List<NormalGiftItem> dailyGifts;

    public List<ExtraGiftCombo> extraGifts;
}

public struct ExtraGiftCombo
{
    public int combo;

    public List<ExtraGiftItem> gifts;
}

public struct ExtraGiftItem
{
    public int type;

    public string itemName;

    public int quantity;
}
