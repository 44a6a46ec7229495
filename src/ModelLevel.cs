/*
 * Describes a level read from JSON: id, map, rank, type, timePass, monster count, gold reward, a
 * spawn table of monster ids with rates, and optional boss wave data. OnParseData must run before
 * the monster helpers. Those helpers turn the table's ids into ModelMonster or BossModel objects
 * through DataManager.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class ModelLevel
{
    public int id{private set;get;}

    public GameSupport.MAP_TYPES map{private set;get;}

    public int rank{private set;get;}

	public GameSupport.LEVEL_TYPE type{private set;get;}

    public string description{private set;get;}

	public string name { get; private set; }

	public float timePass{ private set;get;}

	public int countMonster{ private set;get;}

	public string idMonster{ private set;get;}
    
    public int goldReward{ private set;get;}

    public bool bossCanDie;

	public List<string> ListMonsterName { get; private set; }

    public string master { get; private set; }

	public List<float> ListMonsterRate { get; private set; }

	public ModelLevelBoss levelBossData {  get; private set; }

	public ModelLevel()
	{
        this.map = GameSupport.MAP_TYPES.NONE;
        this.rank = 0;

        this.goldReward = 0;
        this.idMonster = string.Empty;
        this.description = string.Empty;

        this.ListMonsterName = new List<string>();
		this.ListMonsterRate = new List<float> ();

        this.master = string.Empty;
		this.levelBossData = new ModelLevelBoss ();
	}

    public void OnSetLevelRank(int _rank)
    {
        // Clamps the rank to 0..3, so -2 gives 0 and 5 gives 3.
        if(_rank < 0)
        {
            this.rank = 0;
        }else if(_rank > 3)
        {
            this.rank = 3;
        }else{
            this.rank = _rank;
        }
    }

    public void OnParseData(GameSupport.MAP_TYPES _map, JSONObject data)
    {
        this.id = (int)data.GetField ("id").f;
        this.map = _map;
        this.name = data.GetField ("name").str;
        this.description = data.GetField ("description").str;
        // The rank read here is stored as given, without the clamp OnSetLevelRank applies.
        this.rank = (int)data.GetField ("rank").f;
        this.type = (GameSupport.LEVEL_TYPE)(int)data.GetField ("type").f;
        this.timePass = data.GetField ("timePass").f;
        this.countMonster = (int)data.GetField ("countMonster").f;
        this.idMonster = data.GetField ("idMonster").str;
        this.goldReward = (int)data.GetField ("goldReward").f;
        // When the field is absent, bossCanDie keeps its previous value, which is false on a new
        // object.
        if (data.HasField ("bossCanDie")) {
            bossCanDie = data.GetField ("bossCanDie").b;
        }
        JSONObject jsonListMonsterData = data.GetField ("ListMonster");
        // Names and rates are added side by side, so index i in both lists is the same spawn
        // entry. Parsing again appends to the existing entries.
        for (int i = 0; i < jsonListMonsterData.Count; i++) {
            ListMonsterName.Add(jsonListMonsterData [i].GetField ("idMonster").str);
			ListMonsterRate.Add(jsonListMonsterData [i].GetField ("rate").f);
        }
        this.master = data.GetField("master").str;
		if (data.HasField ("LevelBossData")) {
			this.levelBossData.OnParseData (data.GetField("LevelBossData"));
		}
    }

	public ModelMonster OnCreareModelMonsterMaster(){
		ModelMonster modelMonster = new ModelMonster ();
		// master is the id looked up in both branches. The second argument is true only when
		// idMonster holds an id other than "-1" or empty.
		if (this.idMonster != "-1" && this.idMonster != string.Empty) {
			modelMonster = DataManager.OnGetModelMonster(this.master, true);
		} else {
			modelMonster = DataManager.OnGetModelMonster(this.master, false);
		}
		return modelMonster;
	}

	public ModelMonster OnCreateModelMonster(float rate){
        ModelMonster modelMonster = new ModelMonster();

        for(int i = 0; i < this.ListMonsterRate.Count;i++)
        {
            // Returns the first entry whose rate is at least the draw, so the rates act as rising
            // thresholds. With rates 0.5, 0.8 and 1.0, a draw of 0.6 picks entry 1. If no
            // threshold is reached, an empty ModelMonster is returned.
            if(rate <= this.ListMonsterRate[i])
            {
                string id = this.ListMonsterName[i];
                if (this.idMonster != "-1" && this.idMonster != string.Empty)
                {
                    // When idMonster is set, the entry matching it is requested with false and all
                    // others with true. Without idMonster, every entry is requested with false.
                    if (id == this.idMonster)
                    {
                        modelMonster = DataManager.OnGetModelMonster(id, false);
                    }else{
                        modelMonster = DataManager.OnGetModelMonster(id, true);
                    }
                }else{
                    modelMonster = DataManager.OnGetModelMonster(id, false);
                }
                return modelMonster;
            }
        }
        return modelMonster;
	}

	/// <summary>
	/// The array holds every non-boss entry of the list, in order.
	/// </summary>
	public ModelMonster[] OnGetArrayModelMonster(){
		List<ModelMonster> arr = new List<ModelMonster>();
		for (int i = 0; i < ListMonsterName.Count; i++) {
			if(!GameSupport.MonsterID.CheckIsBoss(ListMonsterName[i]))
			{
				arr.Add(DataManager.OnGetModelMonster(ListMonsterName[i],true));
			}
		}
		return arr.ToArray();
	}

	public int OnGetMonsterNumber()
    {
        // Builds the whole non-boss array just to return its length.
        return this.OnGetArrayModelMonster().Length;
    }

	public BossModel OnGetBossModel(){
		// Uses the first boss id in the table, or returns an empty BossModel when the table lists
		// none.
		for (int i = 0; i < ListMonsterName.Count; i++) {
			if(GameSupport.MonsterID.CheckIsBoss(ListMonsterName[i]))
			{
				return DataManager.OnGetModelBoss(ListMonsterName[i]);
			}
		}
		return new BossModel();
	}
}
