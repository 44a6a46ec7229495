using UnityEngine;

/// <summary>
/// Bridge to the channel SDK for ads and payments. Home, Map and GamePlay find it with
/// FindObjectOfType, so the first instance survives scene loads and later copies destroy
/// themselves. Rewards are handed out through Messenger: a watched rewarded video broadcasts its
/// reward code, a paid payment its event id, each as a number string ("101", "1001").
/// </summary>
public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// Percent chance of an interstitial on a level tap or level start; callers compare it with
    /// Random.Range(0, 100) using &lt;=, so 30 passes for 0 to 30.
    /// </summary>
    public int clickLevelRandom = 30;

    static SDKManager instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Shows an ad: an interstitial (_CHAPING), a rewarded video (_SHIPIN) or a banner. Only a
    /// rewarded video that was watched to the end gives a reward, and only when rewardCode is not
    /// NONE; eventCode is the channel's statistics code and is only logged.
    /// </summary>
    public void ShowAdvertising(ShowAdvertisingCode code, string eventCode, string placementName, EventTypeCodeRewardADSCode rewardCode = EventTypeCodeRewardADSCode.NONE)
    {
        Debug.Log("ShowAdvertising " + code + " event " + eventCode + " placement \"" + placementName + "\" reward " + rewardCode);
        ChannelSDK.Ads.Show(code.ToString(), placementName, (watched) =>
        {
            if (watched && code == ShowAdvertisingCode._SHIPIN && rewardCode != EventTypeCodeRewardADSCode.NONE)
            {
                // Listeners wait on the number, e.g. OnlineReward on "101".
                Messenger.Broadcast(((int)rewardCode).ToString(), MessengerMode.DONT_REQUIRE_LISTENER);
            }
        });
    }

    /// <summary>
    /// Starts a payment of priceInFen fen (600 = 6.00 元). Only a paid answer broadcasts eventId,
    /// which the product's listener turns into the goods; an unpaid answer changes nothing.
    /// </summary>
    public void UPay(string productName, string description, int priceInFen, int eventId)
    {
        Debug.Log("UPay " + productName + " " + priceInFen + " fen event " + eventId);
        ChannelSDK.Billing.Pay(productName, description, priceInFen, (paid) =>
        {
            Debug.Log("UPay " + productName + (paid ? " paid" : " unpaid"));
            if (paid)
            {
                Messenger.Broadcast(eventId.ToString(), MessengerMode.DONT_REQUIRE_LISTENER);
            }
        });
    }
}
