/*
 * Gun data built on ModelArm: bullet stats, current and full ammo counts, ammo level, equip state,
 * and a required map and level.
 */
using System;

using UnityEngine;

[System.Serializable]
public class ModelGun:ModelArm
{
    public ModelBullet modelBullet;

    public int numberBullet;

    public int numberBulletFullAmmo;

    public int  levelAmmo;

    public int equipState;

    public GameSupport.MAP_TYPES mapRequire;

    public int levelRequire;

    public ModelGun()
	{
        this.modelBullet = new ModelBullet();
        this.levelAmmo = 0;
        // equipState stays -1 until OnSetEquipState stores another value.
        this.equipState = -1;
        this.numberBullet = 0;
        this.numberBulletFullAmmo = 0;
	}

    public void OnIncrementLevelAmmo(){
        this.levelAmmo ++;
    }

    public void OnSetEquipState(int state)
    {
        this.equipState = state;
    }
}
