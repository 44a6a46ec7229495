using System;

/// <summary>
/// One star-reward chest of a map, read from the GameStarReward JSON. Index is 0 to 2, the chest's
/// place in its map; isClaimed is restored from PlayerPrefs.
/// </summary>
[Serializable]
public class StarRewardModel
{
    public int Star;
    public int CoinReward;
    public int DiamondReward;
    public int Index;
    public bool isClaimed;
}
