using System.Collections.Generic;

/// <summary>
/// Ad placements of the channel SDK, looked up by their key. Chaping (插屏) placements are
/// interstitials, Shipin (视频) placements are rewarded videos.
/// </summary>
public static class ConstantsSDKManager
{
    /// <summary>
    /// Interstitials in the game scene: "7" after a win, "8" on the sound toggle, "9" on the music
    /// toggle (GamePlayUIPopupHandle).
    /// </summary>
    public static Dictionary<string, AdPlacement> ChapingXuyi = new Dictionary<string, AdPlacement>
    {
        { "7", new AdPlacement("游戏胜利弹出广告") },
        { "8", new AdPlacement("点击音效按钮弹出广告") },
        { "9", new AdPlacement("点击音乐按钮弹出广告") },
    };

    /// <summary>
    /// Rewarded videos: "4" doubles the coins on the win screen.
    /// </summary>
    public static Dictionary<string, AdPlacement> ShipinXuyi = new Dictionary<string, AdPlacement>
    {
        { "4", new AdPlacement("游戏胜利双倍金币视频") },
    };
}
