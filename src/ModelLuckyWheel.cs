/*
 * Holds three lucky wheels (free, normal, advance), each with a prize pool and a twelve-slot
 * showing list, plus daily swap and free-spin counters. A Mix call fills a showing list with set
 * numbers of prizes from each rate tier, in tier order. The matching getRandom call then picks a
 * slot by fixed percentage bands over those positions, so Mix must run first. CheckResetAll
 * restores the counters once a day.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class ModelLuckyWheel {

	public List<ModelItemLuckyWheel> listItemFreeWheel;
	public List<ModelItemLuckyWheel> listItemNormalWheel;
	public List<ModelItemLuckyWheel> listItemAdvanceWheel;

	public List<ModelItemLuckyWheel> ItemShowingFreeWheel;

	public List<ModelItemLuckyWheel> ItemShowingNormalWheel;

	public List<ModelItemLuckyWheel> ItemShowingAdvanceWheel;

    public int CurrentSwap;

    public int CurrentFreeSpin;

    public long DateTime;

    public long DateTimeReset;

	public ModelLuckyWheel(){
		listItemFreeWheel = new List<ModelItemLuckyWheel>();
		listItemNormalWheel = new List<ModelItemLuckyWheel>();
		listItemAdvanceWheel = new List<ModelItemLuckyWheel>();
		ItemShowingFreeWheel = new List<ModelItemLuckyWheel>();
		ItemShowingNormalWheel = new List<ModelItemLuckyWheel>();
		ItemShowingAdvanceWheel = new List<ModelItemLuckyWheel>();
	}

	public void MixFreeWheel(){
		ItemShowingFreeWheel = new List<ModelItemLuckyWheel>();
		List<ModelItemLuckyWheel> list0 = getListItemByRate(0, listItemFreeWheel);
		List<ModelItemLuckyWheel> list1 = getListItemByRate(1, listItemFreeWheel);
		// Slots 0–8 hold rate-0 prizes and slots 9–11 hold rate-1 prizes.
		ItemShowingFreeWheel.AddRange(getRandomArrayModelItemLuckyWheel(9, list0));
		ItemShowingFreeWheel.AddRange(getRandomArrayModelItemLuckyWheel(3, list1));
	}

	public void MixNormalWheel(){
		ItemShowingNormalWheel = new List<ModelItemLuckyWheel>();
		List<ModelItemLuckyWheel> list0 = getListItemByRate(0, listItemNormalWheel);
		List<ModelItemLuckyWheel> list1 = getListItemByRate(1, listItemNormalWheel);
		List<ModelItemLuckyWheel> list2 = getListItemByRate(2, listItemNormalWheel);
		List<ModelItemLuckyWheel> list3 = getListItemByRate(3, listItemNormalWheel);
		// Slots 0–2 hold rate 0, slots 3–8 rate 1, slots 9–10 rate 2 and slot 11 rate 3.
		ItemShowingNormalWheel.AddRange(getRandomArrayModelItemLuckyWheel(3, list0));
		ItemShowingNormalWheel.AddRange(getRandomArrayModelItemLuckyWheel(6, list1));
		ItemShowingNormalWheel.AddRange(getRandomArrayModelItemLuckyWheel(2, list2));
		ItemShowingNormalWheel.AddRange(getRandomArrayModelItemLuckyWheel(1, list3));
	}

	public void MixAdvanceWheel(){
		ItemShowingAdvanceWheel = new List<ModelItemLuckyWheel>();
		List<ModelItemLuckyWheel> list0 = getListItemByRate(0, listItemAdvanceWheel);
		List<ModelItemLuckyWheel> list1 = getListItemByRate(1, listItemAdvanceWheel);
		List<ModelItemLuckyWheel> list2 = getListItemByRate(2, listItemAdvanceWheel);
		List<ModelItemLuckyWheel> list3 = getListItemByRate(3, listItemAdvanceWheel);
		List<ModelItemLuckyWheel> list4 = getListItemByRate(4, listItemAdvanceWheel);
		// Rate-3 and rate-4 prizes share one pool, so slots 10–11 can hold either. Slots 0–1 hold
		// rate 0, 2–5 rate 1 and 6–9 rate 2.
		list3.AddRange(list4);
		ItemShowingAdvanceWheel.AddRange(getRandomArrayModelItemLuckyWheel(2, list0));
		ItemShowingAdvanceWheel.AddRange(getRandomArrayModelItemLuckyWheel(4, list1));
		ItemShowingAdvanceWheel.AddRange(getRandomArrayModelItemLuckyWheel(4, list2));
		ItemShowingAdvanceWheel.AddRange(getRandomArrayModelItemLuckyWheel(2, list3));
	}

	List<ModelItemLuckyWheel> getListItemByRate(int rate, List<ModelItemLuckyWheel> list){
		List<ModelItemLuckyWheel> saveList = new List<ModelItemLuckyWheel>();
		foreach (var item in list) {
			if(item.rate == rate){
				saveList.Add(item);
			}
		}
		return saveList;
	}

	ModelItemLuckyWheel[] getRandomArrayModelItemLuckyWheel(int number, List<ModelItemLuckyWheel> list){
		// When fewer picks are asked than the pool holds, each slot is redrawn until its type is
		// not already in the array, so the types are distinct. Otherwise picks may repeat; for
		// example, 3 picks from a 3-item pool can repeat.
		if(number > 0 && number < list.Count){
			ModelItemLuckyWheel[] arr = new ModelItemLuckyWheel[number];
			for(int i = 0; i < number; i ++){
				arr[i] = null;
			}
			for(int i = 0; i < number; i ++){
				bool isGoIn = true;
				while(isGoIn){
					int index = UnityEngine.Random.Range(0, list.Count);
					if(!CheckArrayContainType(list[index].type, arr)){
						arr[i] = list[index];
						isGoIn = false;
					}
				}
			}
			return arr;
		}
		else{
			ModelItemLuckyWheel[] arr = new ModelItemLuckyWheel[number];
			for(int i = 0; i < number; i ++){
				arr[i] = null;
			}
			for(int i = 0; i < number; i ++){
				int index = UnityEngine.Random.Range(0, list.Count);
				arr[i] = list[index];
			}
			return arr;
		}
	}

	bool CheckArrayContainType(GameSupport.ITEM_LUCKY_WHEEL type, ModelItemLuckyWheel[] arr){
		// The array fills front to back, so the first null marks the end of the chosen entries and
		// the search stops there.
		for(int i = 0; i < arr.Length; i ++){
			if(arr[i] == null){
				return false;
			}else{
				if(arr[i].type == type){
					return true;
				}
			}
		}
		return false;
	}

	public ModelItemLuckyWheel getRandomFreeWheel(){
		// Int Random.Range excludes the upper bound: draws 0–89 pick slots 0–7 and draws 90–99
		// pick slots 8–11.
		int r = UnityEngine.Random.Range(0, 100);
		if(r < 90){
			r = UnityEngine.Random.Range(0, 8);
			return ItemShowingFreeWheel[r];
		}else{
			r = UnityEngine.Random.Range(8, 12);
			return ItemShowingFreeWheel[r];
		}
	}
	public ModelItemLuckyWheel getRandomNormalWheel(){
		// Draws 0–34 pick slots 0–3, 35–94 pick slots 4–6, 95–98 pick slots 7–10, and 99 picks
		// slot 11.
		int r = UnityEngine.Random.Range(0, 100);
		if(r < 35){
			r = UnityEngine.Random.Range(0, 4);
			return ItemShowingNormalWheel[r];
		}else if(r < 95){
			r = UnityEngine.Random.Range(4, 7);
			return ItemShowingNormalWheel[r];
		}else if(r < 99){
			r = UnityEngine.Random.Range(7, 11);
			return ItemShowingNormalWheel[r];
		}else{
			return ItemShowingNormalWheel[11];
		}
	}
	public ModelItemLuckyWheel getRandomAdvanceWheel(){
		// Draws 0–19 pick slots 0–2, 20–89 slots 3–4, 90–97 slots 5–9, and 98–99 slots 10–11.
		int r = UnityEngine.Random.Range(0, 100);
		if(r < 20){
			r = UnityEngine.Random.Range(0, 3);
			return ItemShowingAdvanceWheel[r];
		}else if(r < 90){
			r = UnityEngine.Random.Range(3, 5);
			return ItemShowingAdvanceWheel[r];
		}else if(r < 98){
			r = UnityEngine.Random.Range(5, 10);
			return ItemShowingAdvanceWheel[r];
		}else{
			// When exactly one of slots 10 and 11 holds a rate-4 prize, the other slot is
			// returned; otherwise one of the two is chosen at random.
			if(ItemShowingAdvanceWheel[10].rate == 4 && ItemShowingAdvanceWheel[11].rate != 4){
				return ItemShowingAdvanceWheel[11];
			}else if(ItemShowingAdvanceWheel[10].rate != 4 && ItemShowingAdvanceWheel[11].rate == 4){
				return ItemShowingAdvanceWheel[10];
			}else{
				return ItemShowingAdvanceWheel[UnityEngine.Random.Range(10, 12)];
			}
		}
	}

    public void CheckResetAll() {
        // A DateTimeReset of 0 decodes to the earliest DateTime, so a new model resets on its
        // first check. After that, a reset happens once more than 86400 seconds have passed since
        // the stored stamp.
        if ((System.DateTime.Now - System.DateTime.FromBinary(DateTimeReset)).TotalSeconds > 86400) {//24hour
            Debug.Log("WTFHH");
            ResetCurrentSwap();
            ResetCurrentSpin();
            DateTimeReset = System.DateTime.Now.ToBinary();
            // The model saved is GameManager.Instance.modelLuckyWheel, written after the counters
            // and stamp change.
            DataManager.OnSaveDataLuckyWheel(GameManager.Instance.modelLuckyWheel);
        }
    }

    public void ResetCurrentSwap() {
        // A reset gives 10 swaps, and ResetCurrentSpin gives 5 free spins.
        CurrentSwap = 10;
    }

    public void ResetCurrentSpin() {
        CurrentFreeSpin = 5;
    }


}
