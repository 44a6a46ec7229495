/*
 * Holds progress for a map type: a level, a star total and the per-map entries the total is summed
 * from.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class ModelGameMap
{
    public GameSupport.MAP_TYPES type;

    public int level;

    public int totalStar;

    public List<ModelMap> listMap;

    public ModelGameMap()
    {
    }

    public ModelGameMap(GameSupport.MAP_TYPES type, int level, int totalStar, List<ModelMap> listMap)
    {
        this.type = type;

        this.level = level;

        this.totalStar = totalStar;

        listMap = new List<ModelMap>();

        this.listMap = listMap;
    }

    public void OnUpdateTotalStar()
    {
        // Recomputes totalStar as the sum of each map's earned stars; maps with 5 and 7 stars give
        // 12.
        int total = 0;
        for(int i = 0; i < this.listMap.Count; i++){
            total += this.listMap[i].OnGetMapStar();
        }
        this.totalStar = total;
    }
}
