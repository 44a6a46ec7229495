using UnityEngine;
[System.Serializable]
public class ModelSpell
{
	public GameSupport.SPELL_TYPE type;
	/// <summary>
	/// The name of the spell.
	/// </summary>
	public string spellName;
	/// <summary>
	/// The gold.
	/// </summary>
	public ProtectedInteger gold;
	/// <summary>
	/// The spell level.
	/// </summary>
	public ProtectedInteger spellLevel;
	/// <summary>
	/// The mana cost.
	/// </summary>
	public ProtectedFloat manaCost;
	/// <summary>
	/// The cool down.
	/// </summary>
	public ProtectedFloat coolDown;
	/// <summary>
	/// The description.
	/// </summary>
	public string description;
	/// <summary>
	/// Defaults to -1 in both constructors. OnSetEquipState(1) is how the default spells are marked
	/// as equipped.
	/// </summary>
	public int state;
	public ModelSpell()
	{
		this.spellName = string.Empty;
		this.gold= new ProtectedInteger(0);
		this.description = string.Empty;
		this.state = -1;

		this.spellLevel = new ProtectedInteger(0);
		this.manaCost = new ProtectedFloat(0);
		this.coolDown = new ProtectedFloat(0);
		type = GameSupport.SPELL_TYPE.NONE;
	}
	/// <summary>
	/// The numeric arguments are wrapped in the protected types here. Callers pass plain values and
	/// read them back through get().
	/// </summary>
	public ModelSpell(GameSupport.SPELL_TYPE type,string name, int gold, string description,int spellLevel,float manaCost,float coolDown, int state=-1)
	{
		this.gold= new ProtectedInteger(gold);
		this.spellName = name;
		this.description = description;
		this.state = state;
		this.spellLevel = new ProtectedInteger(spellLevel);
		this.manaCost=new ProtectedFloat(manaCost);
		this.type = type;
		this.coolDown = new ProtectedFloat(coolDown);
	}
	public void OnSetEquipState(int state)
	{
		this.state = state;
	}
}
