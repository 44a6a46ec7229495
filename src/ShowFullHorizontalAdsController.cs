using UnityEngine;

/// <summary>
/// The full-screen panel of horizontal house ads (FullHorizontalAdsItemController items). The first
/// instance registers itself.
/// </summary>
public class ShowFullHorizontalAdsController : MonoBehaviour
{
    public static ShowFullHorizontalAdsController Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Closes the panel, as its X button does.
    /// </summary>
    public void HideAds()
    {
        gameObject.SetActive(false);
    }
}
