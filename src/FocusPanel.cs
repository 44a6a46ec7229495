/// <summary>
/// Panel to focus on; WeaponPanel's shop button passes OTHER.
/// </summary>
public enum FocusPanel
{
    UNKNOW = 0,
    WEAPON = 1,
    STICKMAN = 2,
    SKILL = 3,
    OTHER = 4,
    ACHIEVEMENT = 5,
    DAILY = 6
}
