using System;

/// <summary>
/// Rate prompt state saved inside ModelGameData: how often and when it was last shown, whether the
/// player has rated, and whether it may show now. All start at their defaults.
/// </summary>
[Serializable]
public class RateModel
{
    public int countShowTime;

    public DateTime timeShowing;

    public bool finishRate;

    public bool canShowRatePopUp;
}
