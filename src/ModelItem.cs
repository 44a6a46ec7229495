/*
 * An item's type, name, gold value, description, state and quantity, with gold and quantity kept
 * as ProtectedInteger.
 */
using System;

using UnityEngine;

[System.Serializable]
public class ModelItem
{
    public GameSupport.ITEM_TYPE type;

    public string  name;

    public ProtectedInteger gold;

    public string description;

    public int state;

    public ProtectedInteger quantity;

    public ModelItem()
    {
        name = string.Empty;
        gold = new ProtectedInteger (0);
        description = string.Empty;
        this.state = -1;
        this.quantity = new ProtectedInteger (0);
        type = GameSupport.ITEM_TYPE.NONE;
    }

    public ModelItem (GameSupport.ITEM_TYPE type, string name, int gold, string description, int state = -1)
	{
        this.gold = new ProtectedInteger (gold);
		this.name = name;
		this.description = description;
        this.state = state;
        this.quantity = new ProtectedInteger (1);
        this.type = type;
	}
}
