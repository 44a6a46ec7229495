using UnityEngine;
[System.Serializable]
public class ModelMonster: BaseModel
{
	/// <summary>
	/// The type.
	/// </summary>
	public GameSupport.MONSTER_TYPE type;
	/// <summary>
	/// The time begin find.
	/// </summary>
	public float timeBeginFind;
	/// <summary>
	/// The distance.
	/// </summary>
	public float distance;
	/// <summary>
	/// The delta y.
	/// </summary>
	public float deltaY;
	/// <summary>
	/// The delta x.
	/// </summary>
	public float deltaX;
	/// <summary>
	/// The time delay attack.
	/// </summary>
	public float timeDelayAttack;
	public string skinName;
	public GameSupport.MONSTER_HAT hat;
	public float hpHat;
	/// <summary>
	/// Defaults to no hat with zero hat HP, so a monster whose data sets no hat has no extra hat
	/// health.
	/// </summary>
	public ModelMonster()
	{
		this.hat = GameSupport.MONSTER_HAT.NONE;
		this.hpHat= 0;
	}
	public void OnParseData(JSONObject data)
	{
	}
}
