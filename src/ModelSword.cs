using UnityEngine;
[System.Serializable]
public class ModelSword : ModelArm {

	/// <summary>
	/// The damage.
	/// </summary>
	public float damage;

	public float stamina;
	/// <summary>
	/// Stamina starts at 200. Damage is left at its default of 0 until it is set.
	/// </summary>
	public ModelSword()
	{
		stamina = 200;
	}
}
