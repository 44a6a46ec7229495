/*
 * Holds a player's upgradeable stats as ProtectedFloat and ProtectedInteger values, with three
 * level counters for HP, speed and strong that are raised one step at a time through the
 * OnIncrement methods.
 */
using UnityEngine;
[System.Serializable]
public class ModelPlayer: BaseModel
{
	/// <summary>
	/// The strong.
	/// </summary>
	public ProtectedFloat strong;
	/// <summary>
	/// The hp level.
	/// </summary>
	public ProtectedInteger levelHP;
	/// <summary>
	/// The speed level.
	/// </summary>
	public ProtectedInteger levelSpeed;
	/// <summary>
	/// The strong level.
	/// </summary>
	public ProtectedInteger levelStrong;
	public ProtectedFloat deltaSpeedSaliva;
	public ProtectedFloat deltaSpeedItem;
	public ProtectedFloat deltaStrong;
	public ProtectedInteger deltaStrongRecovery;
	public ProtectedFloat manaPool;
	public ProtectedFloat gainManaPerSec;
	/// <summary>
	/// Every field gets its own wrapper instance; all start at 0 except manaPool, which starts at
	/// 100, and gainManaPerSec, which starts at 1.
	/// </summary>
	public ModelPlayer()
	{
		this.strong = new ProtectedFloat(0);
		this.levelHP = new ProtectedInteger(0);
		this.levelSpeed = new ProtectedInteger(0);
		this.levelStrong = new ProtectedInteger(0);
		this.deltaSpeedSaliva = new ProtectedFloat(0);
		this.deltaStrong = new ProtectedFloat(0);
		this.deltaSpeedItem = new ProtectedFloat(0);
		this.deltaStrongRecovery = new ProtectedInteger(0);
		this.manaPool = new ProtectedFloat(100);
		this.gainManaPerSec = new ProtectedFloat(1);
	}
	/// <summary>
	/// Each OnIncrement method calls increment on one level counter and touches no other field.
	/// </summary>
	public void OnIncrementLevelHP()
	{
		this.levelHP.increment();
	}
	public void OnIncrementLevelStrong()
	{
		this.levelStrong.increment();
	}
	public void OnIncrementLevelSpeed()
	{
		this.levelSpeed.increment();
	}
}
