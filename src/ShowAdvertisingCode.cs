/// <summary>
/// Ad display codes numbered from 1, so 0 matches none.
/// </summary>
public enum ShowAdvertisingCode
{
    _BANNER = 1,
    _CHAPING = 2,
    _SHIPIN = 3
}
