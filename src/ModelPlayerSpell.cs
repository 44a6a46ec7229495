/*
 * Tracks two equipped spell slots and the bought spell types and models. The string constructor
 * builds the starting loadout, and the copy constructor carries an existing loadout over into a
 * new instance.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class ModelPlayerSpell
{
	/// <summary>
	/// Data default.
	/// </summary>
	public GameSupport.SPELL_TYPE spellEquip1;
	public GameSupport.SPELL_TYPE spellEquip2;
	/// <summary>
	/// The list spell bought.
	/// </summary>
	public List<GameSupport.SPELL_TYPE> ListSpellBoughtID;
	public List<ModelSpell> ListSpellBoughtModel;
	/// <summary>
	/// Leaves both lists null and both slots at the enum's default, so callers must fill them
	/// before use.
	/// </summary>
	public ModelPlayerSpell()
	{
	}
	public ModelPlayerSpell(string strDefault)
	{
		this.ListSpellBoughtID = new List<GameSupport.SPELL_TYPE> ();
		ListSpellBoughtModel = new List<ModelSpell> ();
		spellEquip1= GameSupport.SPELL_TYPE.FLASH;
		spellEquip2= GameSupport.SPELL_TYPE.ROCKET_DROP;
		// Both default spells are recorded as bought and equipped, so the ID list, the model list
		// and the two slots agree.
		ListSpellBoughtID.Add (GameSupport.SPELL_TYPE.FLASH);
		ListSpellBoughtID.Add (GameSupport.SPELL_TYPE.ROCKET_DROP);
		ModelSpell modelSpell1 = DataManager.OnGetModelSpellDefault (GameSupport.SPELL_TYPE.FLASH,-1);
		// Equip state 1 is set on each default model to match it being placed in an equip slot
		// above.
		modelSpell1.OnSetEquipState (1);
		ListSpellBoughtModel.Add (modelSpell1);
		ModelSpell modelSpell2 = DataManager.OnGetModelSpellDefault (GameSupport.SPELL_TYPE.ROCKET_DROP,-1);
		modelSpell2.OnSetEquipState (1);
		ListSpellBoughtModel.Add (modelSpell2);
	}
	public ModelPlayerSpell(ModelPlayerSpell mps)
	{
		// The list references are assigned, not copied, so adding to either instance's lists
		// changes both.
		this.ListSpellBoughtID = mps.ListSpellBoughtID;
		ListSpellBoughtModel = mps.ListSpellBoughtModel;
		spellEquip1 = mps.spellEquip1;
		spellEquip2 = mps.spellEquip2;
	}
}
