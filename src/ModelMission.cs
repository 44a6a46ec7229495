/*
 * A daily mission's type, text, start time, progress counts, state and gold reward.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ModelMission {
	public GameSupport.MISSION_TYPE type;

	public string description;

	public DateTime timeBegin;

	public float currentMission;

	public float maxMission;

	public int missionState;

	public ProtectedInteger goldReward;

	public ModelMission()
	{
		// The state starts at -1. MissionItem allows claiming only at 0 and shows a tick at 1.
		this.missionState = -1;
		timeBegin = DateTime.Now;
        this.goldReward = new ProtectedInteger(0);
		this.currentMission = 0;
		this.maxMission = 0;
		this.type = GameSupport.MISSION_TYPE.NONE;
		this.description = string.Empty;
	}
}
