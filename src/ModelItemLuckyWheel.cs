/*
 * One lucky wheel prize, where rate is the tier ModelLuckyWheel groups prizes by, not a
 * percentage.
 */
using UnityEngine;

[System.Serializable]
public class ModelItemLuckyWheel {

	public GameSupport.ITEM_LUCKY_WHEEL type;

	public string name;

	public int rate;

	public int quantity;

	public ModelItemLuckyWheel(){}

	public ModelItemLuckyWheel(GameSupport.ITEM_LUCKY_WHEEL type, string name, int rate, int quantity){
		this.type = type;
		this.name = name;
		this.rate = rate;
		this.quantity = quantity;
	}
}
