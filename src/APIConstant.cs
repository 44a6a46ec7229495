/// <summary>
/// Names of the tracking web API calls; the server never sees these values.
/// </summary>
public class APIConstant
{
	public enum API
	{
		Win_Lose_Tracking,
		Weapon_Used_Tracking,
		Goldpack_Bought_Tracking,
		Weapon_Bought_Tracking
	}
}
