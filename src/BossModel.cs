using UnityEngine;

[System.Serializable]
public class BossModel : ModelMonster
{
	public float skillDistance = 0; // skill distance
	/// <summary>
	/// Seconds, compared against accumulated Time.deltaTime.
	/// </summary>
	public float skillCoolDown = 0; // cooldown skill
	public float skillDamage = 0; // damage's that skill through it to their target
	public float percentDohitAnimation = 0;
}
