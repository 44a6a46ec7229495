/*
 * One map's progress: type, name, rank, current level id, and a star count per level that starts
 * at 0. Star sums, the clear check and fixed star thresholds per map type all come from the levels
 * list or the type.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class ModelMap
{
    public GameSupport.MAP_TYPES type;

    public string name;

    public int rank;

    public int idLevel;

    public List<int> levels;

    public ModelMap()
    {
    }

    public ModelMap(GameSupport.MAP_TYPES type, string name, int numberLevel)
    {
        this.type = type;

        this.name = name;

        this.rank = 0;

        this.idLevel = 0;

        this.levels = new List<int>();

        // A numberLevel of 0 gives an empty list, which the star methods count as 0.
        for(int i = 0; i < numberLevel; i++)
        {
            this.levels.Add(0);
        }
    }

    public ModelMap(GameSupport.MAP_TYPES type, string name, int rank, int idLevel, List<int> levels)
    {
        this.type = type;

        this.name = name;

        this.rank = rank;

        this.idLevel = idLevel;

        // Keeps the caller's list itself, so changes through either reference are shared.
        this.levels = levels;
    }

    private bool onPassAllLevel()
    {
        bool isPass = true;
        for(int i = 0; i < this.levels.Count; i++ )
        {
            // A map is cleared only when no level has 0 stars, so an empty list counts as cleared.
            if(this.levels[i] == 0)
            {
                isPass = false;
            }
        }
        return isPass;
    }

    private int onStarRequirePass()
    {
        // The stars needed to pass a map equal the next map type's unlock threshold; GRAY_1 needs
        // 25, which is YELLOW_2's unlock value. Types without a case get 10000.
        switch (this.type)
        {
            case GameSupport.MAP_TYPES.GRAY_1:
                return 25;
            case GameSupport.MAP_TYPES.YELLOW_2:
                return 70;
            case GameSupport.MAP_TYPES.GREEN_3:
                return 115;
            case GameSupport.MAP_TYPES.WHILE_4:
                return 175;
            default:
                return 10000;
        }
    }

    public bool OnCheckClearMap()
    {
        return onPassAllLevel();
    }

    public int OnGetStarUnlockMap()
    {
        switch (this.type)
        {
            case GameSupport.MAP_TYPES.GRAY_1:
                return 0;
            case GameSupport.MAP_TYPES.YELLOW_2:
                return 25;
            case GameSupport.MAP_TYPES.GREEN_3:
                return 70;
            case GameSupport.MAP_TYPES.WHILE_4:
                return 115;
            case GameSupport.MAP_TYPES.RED_5:
                return 175;
            default:
                return 10000;
        }
    }

    public int OnGetMapStar()
    {
        // For example, levels [3, 2, 0] give 5 earned stars out of 9 possible.
        if (this.levels.Count == 0) {
            return 0;
        }
        int star = 0;
        for (int i = 0; i < this.levels.Count; i++) {
            star += this.levels [i];
        }
        return star;
    }

    public int OnGetMapTotalStar()
    {
        if (this.levels.Count == 0) {
            return 0;
        }
        // Each level is worth at most 3 stars.
        return this.levels.Count * 3;
    }
}
