/*
 * Two monster waves for a boss level, plus a per-wave cap and a reward item name. Each wave is a
 * pair of lists, monster ids and spawn rates. OnParseData fills all of it from one JSON object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelLevelBoss
{	
	public List<string> ListMonsterNameWave1 { get; private set; }

	public List<float> ListMonsterRateWave1 { get; private set; }

	public List<string> ListMonsterNameWave2 { get; private set; }

    public List<float> ListMonsterRateWave2 { get; private set; }

	public int MaxMonsterWave1;

	public int MaxMonsterWave2;

	public string ItemReward;

	public ModelLevelBoss(){
		this.ListMonsterNameWave1 = new List<string>();
		this.ListMonsterRateWave1 = new List<float> ();

		this.ListMonsterNameWave2 = new List<string> ();
		this.ListMonsterRateWave2 = new List<float> ();
	}

	public void OnParseData(JSONObject data){
		JSONObject jsonListMonsterData = data.GetField ("ListMonsterWave1");
		// Names and rates stay index-aligned within each wave. The lists are appended to, so
		// parsing twice doubles them.
		for (int i = 0; i < jsonListMonsterData.Count; i++) {
            ListMonsterNameWave1.Add(jsonListMonsterData [i].GetField ("idMonster").str);
			ListMonsterRateWave1.Add(jsonListMonsterData [i].GetField ("rate").f);
        }

		JSONObject jsonListMonsterData1 = data.GetField ("ListMonsterWave2");
		for (int i = 0; i < jsonListMonsterData1.Count; i++) {
            ListMonsterNameWave2.Add(jsonListMonsterData1 [i].GetField ("idMonster").str);
			ListMonsterRateWave2.Add(jsonListMonsterData1 [i].GetField ("rate").f);
        }

		// The caps come from the JSON integer value, while the rates come from the float value.
		MaxMonsterWave1 = (int)data.GetField ("MaxMonsterWave1").i;
		MaxMonsterWave2 = (int)data.GetField ("MaxMonsterWave2").i;
		this.ItemReward = data.GetField ("ItemReward").str;
		Debug.Log (this.ItemReward);
	}


}
