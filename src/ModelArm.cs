/*
 * Base weapon data: a name, a description and a damage level that OnIncrementLevelDamage raises by
 * one.
 */
using System;


[System.Serializable]
public class ModelArm
{
    public string  name;

    public int levelDamage;

    public string description;

	public ModelArm()
	{
        levelDamage = 0;
        name = string.Empty;
        description = string.Empty;
	}

    public void OnIncrementLevelDamage(){
        levelDamage ++;
    }
}
