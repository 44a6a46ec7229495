/*
 * Plain data holder wrapping a list of per-map star reward models.
 */
using System.Collections.Generic;

public class GameStarRewardModel
{
    public List<MapStarRewardModel> GameReward;

    public GameStarRewardModel()
    {
    }
}
