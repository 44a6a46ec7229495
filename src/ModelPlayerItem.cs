/*
 * Records the item types in two equip slots plus the bought item types and models; a new instance
 * starts with both slots NONE and both lists empty.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class ModelPlayerItem
{
	/// <summary>
	/// Data default.
	/// </summary>
	public GameSupport.ITEM_TYPE itemEquip;
	public GameSupport.ITEM_TYPE itemEquip2;
	/// <summary>
	/// The list item bought.
	/// </summary>
	public List<GameSupport.ITEM_TYPE> ListItemBoughtID;
	public List<ModelItem> ListItemBoughtModel;
	public ModelPlayerItem()
	{
		this.ListItemBoughtID = new List<GameSupport.ITEM_TYPE> ();
		ListItemBoughtModel = new List<ModelItem> ();
		itemEquip= GameSupport.ITEM_TYPE.NONE;
		itemEquip2= GameSupport.ITEM_TYPE.NONE;
	}
}
