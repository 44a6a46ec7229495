/*
 * Groups one map's three star-reward tiers, which MapHandle hands to its three chest controllers.
 */
using UnityEngine;

public class MapStarRewardModel
{
    public StarRewardModel Reward1;
    public StarRewardModel Reward2;
    public StarRewardModel Reward3;
}
