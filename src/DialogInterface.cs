/// <summary>
/// Dialog button choices mapped to fixed negative integers.
/// </summary>
public enum DialogInterface
{
    Positive = -1,
    Negative = -2,
    Neutral = -3
}
