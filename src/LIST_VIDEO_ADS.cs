/// <summary>
/// Reward types for AdsManager.ShowVideosAds, which takes an int. 4 gives the daily reward's extra pick.
/// </summary>
public static class LIST_VIDEO_ADS
{
    public const int DAILY_REWARD = 4;
}
