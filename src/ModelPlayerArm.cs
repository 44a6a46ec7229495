using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class ModelPlayerArm
{
	/// <summary>
	/// The list model gun.
	/// </summary>
	public List<ModelGun> ListModelGun;
	/// <summary>
	/// The list gun type.
	/// </summary>
	public List<GameSupport.PLAYER_ARMS> ListGunType;
	/// <summary>
	/// The ID arm equiped.
	/// </summary>
	public int[] IDArmEquiped;
	/// <summary>
	/// Leaves every field null, so callers must fill the lists and IDArmEquiped before use.
	/// </summary>
	public ModelPlayerArm ()
	{

	}
	/// <summary>
	/// Initializes a new instance of the <see cref="ModelPlayerArm"/> class.
	/// </summary>
	/// <param name="strDefault">String default.</param>
	public ModelPlayerArm (string strDefault)
	{
		this.ListModelGun = new List<ModelGun> ();
		this.ListGunType = new List<GameSupport.PLAYER_ARMS> ();
		// Three equip slots start as 0, 1 and -1. Only the bow is added to the owned lists.
		this.IDArmEquiped = new int[3];
		this.IDArmEquiped [0] = 0;
		this.IDArmEquiped [1] = 1;
		this.IDArmEquiped [2] = -1;
		this.ListGunType.Add (GameSupport.PLAYER_ARMS.BOW);
		ModelGun modelGun = DataManager.OnGetModelGunDefault (this.ListGunType[0]);
		// State 1 puts the default bow in the equipped state.
		modelGun.OnSetEquipState(1);
		this.ListModelGun.Add (modelGun);
	}
	public ModelPlayerArm(ModelPlayerArm mpa)
	{
		// The lists are shared with mpa by reference, not duplicated, so changes show in both
		// objects. Slot 0 is always reset to 0 instead of copied.
		this.ListModelGun = mpa.ListModelGun;
		this.ListGunType = mpa.ListGunType;
		this.IDArmEquiped = new int[3];
		this.IDArmEquiped [0] = 0;
		this.IDArmEquiped [1] = mpa.IDArmEquiped [1];
		this.IDArmEquiped [2] = mpa.IDArmEquiped [2];
	}
}
