/*
 * Saved player data: gold and diamond as ProtectedInteger, the daily missions with their type
 * list, check-in status and rating state. OnCreateMission tops the mission list up to three
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class ModelGameData
{
    public ProtectedInteger gold;

    public ProtectedInteger diamond;

    public List<GameSupport.MISSION_TYPE> ListMissionID;

    public List<ModelMission> ListMission;

    public List<int> statusCheckin;

    public RateModel RateModel;

    public ModelGameData()
    {
        this.ListMission = new List<ModelMission>();
        this.ListMissionID = new List<GameSupport.MISSION_TYPE>();
        this.gold = new ProtectedInteger(0);
        this.diamond = new ProtectedInteger(0);

        this.RateModel = new RateModel();
        // The rating prompt time starts at the moment this data is created.
        RateModel.timeShowing = DateTime.Now;
        RateModel.finishRate = false;

        this.statusCheckin = new List<int>();
    }

    public void OnCreateMission()
    {
        while (this.ListMission.Count < 3) {
            // Random.Range with int bounds excludes 4, so the types drawn are 1 to 4. A mission is
            // added only when its type is not yet in ListMissionID, which keeps the types
            // distinct.
            int randomQuest = UnityEngine.Random.Range (0, 4) + 1;
            GameSupport.MISSION_TYPE type = (GameSupport.MISSION_TYPE)randomQuest;
            ModelMission model = DataManager.OnGetModelMission (type);
            if (!this.ListMissionID.Contains (type)) {
                this.ListMissionID.Add (type);
                this.ListMission.Add (model);
            }
        }
    }
}
