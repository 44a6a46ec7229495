/*
 * Wraps four analytics tracking posts (game result, weapon used, gold pack bought, weapon bought).
 * Each post hands this component to NetworkManager as the handler, together with an APIConstant
 * endpoint and the event values. Each post has a matching Ok and Fail method that only writes the
 * data it receives to the Unity log.
 */
using UnityEngine;

public class APIController : MonoBehaviour, INetworkHandler
{
    /// <summary>
    /// Cached after the first successful scene lookup. While it is still null, the getter searches
    /// the scene again on every access; if no APIController exists, Instance returns null.
    /// </summary>
    private static APIController instance;
    public static APIController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(APIController)) as APIController;
            }
            return instance;
        }
    }

    /// <summary>
    /// map, level and isWin are forwarded as they are, with no validation here.
    /// </summary>
    public void PostGameResult(int map, int level, bool isWin)
    {
        NetworkManager.Instance.PostWinLoseTracking(this, APIConstant.API.Win_Lose_Tracking, map, level, isWin);
    }
    public void OnWinLoseTrackingOk(object data)
    {
        Debug.Log("OnWinLoseTrackingOk" + data.ToString());
    }
    public void OnWinLoseTrackingFail(object data)
    {
        Debug.Log("OnWinLoseTrackingFail" + data.ToString());
    }

    public void PostWeaponUsedTracking(int map, int level, string weapon)
    {
        NetworkManager.Instance.PostWeaponUsedTracking(this, APIConstant.API.Weapon_Used_Tracking, map, level, weapon);
    }
    public void OnWeaponUsedTrackingOk(object data)
    {
        Debug.Log("OnWeaponUsedTrackingOk" + data.ToString());
    }
    public void OnWeaponUsedTrackingFail(object data)
    {
        Debug.Log("OnWeaponUsedTrackingFail" + data.ToString());
    }

    public void PostGoldpackBoughtTracking(string pack)
    {
        NetworkManager.Instance.PostGoldpackBoughtTraking(this, APIConstant.API.Goldpack_Bought_Tracking, pack);
    }
    public void OnGoldpackBoughtTrackingOk(object data)
    {
        Debug.Log("OnGoldpackBoughtTrakingOk" + data.ToString());
    }
    public void OnGoldpackBoughtTrackingFail(object data)
    {
        Debug.Log("OnGoldpackBoughtTrakingFail" + data.ToString());
    }

    public void PostWeaponBoughtTracking(bool isSale, int weapon)
    {
        NetworkManager.Instance.PostWeaponBoughtTracking(this, APIConstant.API.Weapon_Bought_Tracking, isSale, weapon);
    }
    public void OnWeaponBoughtTrackingOk(object data)
    {
        Debug.Log("OnWeaponBoughtTrackingOk" + data.ToString());
    }
    public void OnWeaponBoughtTrackingFail(object data)
    {
        Debug.Log("OnWeaponBoughtTrackingFail" + data.ToString());
    }
}
