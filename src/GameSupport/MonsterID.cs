namespace GameSupport
{
    /// <summary>
    /// The monster id strings of the level files. A monster id is its type's family and a tier 1-4
    /// ("TK1" … "TK4"); a boss id has no tier. The table, and what the tier does, is described in
    /// DataManager, whose OnConvertMonsterTypeFromName reads it back through
    /// OnConvertMonsterTypeToName.
    /// </summary>
    public static class MonsterID
    {
        static readonly MONSTER_TYPE[] BOSSES = { MONSTER_TYPE.BUTCHER, MONSTER_TYPE.MORIA, MONSTER_TYPE.KINGKONG, MONSTER_TYPE.HULK };

        /// <summary>
        /// True only for the exact id of one of the four bosses.
        /// </summary>
        public static bool CheckIsBoss(string monsterId)
        {
            foreach (MONSTER_TYPE boss in BOSSES)
            {
                if (monsterId == OnConvertMonsterTypeToName(boss))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The tier-1 id of a monster type (Moria's summoned bats are "BT1"), or the boss id.
        /// </summary>
        public static string OnConvertMonsterTypeToName(MONSTER_TYPE type)
        {
            switch (type)
            {
                case MONSTER_TYPE.HAND:
                    return "TK1";
                case MONSTER_TYPE.STONE:
                    return "ND1";
                case MONSTER_TYPE.SPEAR:
                    return "NK1";
                case MONSTER_TYPE.SALIVA:
                    return "NB1";
                case MONSTER_TYPE.BRAVE:
                    return "BR1";
                case MONSTER_TYPE.DOG:
                    return "DG1";
                case MONSTER_TYPE.BAT:
                    return "BT1";
                case MONSTER_TYPE.DOGFISH:
                    return "DF1";
                case MONSTER_TYPE.SPIDER:
                    return "SP1";
                case MONSTER_TYPE.BUTCHER:
                    return "BOSS_BUTCHER";
                case MONSTER_TYPE.MORIA:
                    return "BOSS_MORIA";
                case MONSTER_TYPE.KINGKONG:
                    return "BOSS_KINGKONG";
                case MONSTER_TYPE.HULK:
                    return "BOSS_HULK";
                default:
                    return "TK1";
            }
        }
    }
}
