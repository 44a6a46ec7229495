/*
 * Holds an energy container's hit points and state, starting at 1000 hp in IDLE_100.
 */
using System;

using UnityEngine;

[System.Serializable]
public class ModelEnergyContainer
{
    public float hp;
	public GameSupport.ENERGY_CONTAINER_STATE state;

	public ModelEnergyContainer()
	{
        this.hp = 1000f;

		this.state = GameSupport.ENERGY_CONTAINER_STATE.IDLE_100;
	}
}
