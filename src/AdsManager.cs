/*
 * Keeps one persistent ads object across scenes and grants in-game rewards after a video is
 * reported as watched. Awake keeps the first instance as Instance and destroys later copies.
 * ShowVideosAds records a reward type and goes straight to the reward path. That path starts a
 * coroutine which waits one frame and then gives the reward matching the stored type. For type 1,
 * GetRandomCoin must have set AddRandomCoin first; until then it holds the 0 that Start assigns.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

using GoogleMobileAds.Api;
public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance that wakes, and other scripts reach the manager through it.
    /// </summary>
    public static AdsManager Instance { get; private set; }

    /// <summary>
    /// Stores the type passed to ShowVideosAds; RewardAfterWatchVideo switches on it one frame
    /// later.
    /// </summary>
    private int VideosAdsType = 0;
    public bool IsForceShowInterstialAtSelectLevel = false;
    private int countShowAd = 0;
    public string AdmobAndroidInterstitialID = "";
    public string AdmobIOSInterstitialID = "";
    public string AndroidUnityID, IOSUnityID;
    public int timer;
    public int lastTimeShowBtnWatchVideos;
    public bool canShowShowBtnWatchVideos;
    public bool canShowWatchVideosLose;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            gameObject.name = "AdsManager";
            // Keeps the surviving instance alive through scene loads, so the stored reward type
            // and coin amount persist between scenes.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A second copy arriving with a new scene removes itself, leaving Instance pointing at
            // the original.
            Destroy(gameObject);
        }
    }

    private RewardBasedVideoAd rewardBasedVideo;
    private bool rewardBasedEventHandlersSet = false;
    public bool ForceShowMoreGame = false;
    public bool IsRecentlyShowFulAtSelectLevel = false;
    public bool IsLoadedRewardBasedVideo = false;

    // Use this for initialization
    void Start()
    {
        InitializeUnityAds();
        // Calls TickTime once per second, starting one second after Start.
        InvokeRepeating("TickTime", 1, 1);
        canShowShowBtnWatchVideos = false;
        lastTimeShowBtnWatchVideos = 0;
        canShowWatchVideosLose = false;
        // Created here rather than in the field declaration, so GetRandomCoin or a type 1 reward
        // used before Start would find it null.
        AddRandomCoin = new ProtectedInteger(0);
    }

    #region -----------------------Admob-----------------------
    //==================admob================
    private InterstitialAd interstitial;

    public void RequestInterstitial()
    {

    }

    public void ShowMoreGameIcon()
    {
    }


    void ShowInterstitial()
    {
    }

    public void ShowInterstitialAtSelectlevel()
    {


    }
    public void ShowInterstitialAtPause()
    {
    }
    public void ShowInterstitialAtOpenReward()
    {
        // The interstitial is shown only when the remote config value showAdmobAtOpenReward reads
        // true.
        if (FirebaseRemoteConfig.GetValue("showAdmobAtOpenReward", null).BooleanValue)
        {
            ShowInterstitial();
        }
    }


    public void HandleInterstitialOnAdClosed(object sender, EventArgs args)
    {
        // Asks for a new interstitial as soon as the current one closes.
        RequestInterstitial();
    }


    #endregion

    #region -----------------Unity Ads ---------------------
    private void InitializeUnityAds()
    {
        string gameId = string.Empty;
        gameId = AndroidUnityID;
    }
    #endregion

    //==================Reward Video================
    public void RequestRewardBasedVideo()
    {
    }

    #region ----------------In Game Video--------------
    /// <summary>
    /// type = 1: thuong loss game, type = 2: thuong win game
    /// </summary>
    /// <param name="type"></param>

    public void ShowVideosAds(int type)
    {
        ShowUnityVideoAds(type);
    }

    #region ----------------Unity Video Ads----------------
    private void ShowUnityVideoAds(int type)
    {
        VideosAdsType = type;
        // Calls the parameterless reward method directly, so the reward is granted without waiting
        // for any ad event.
        HandleRewardBasedVideoRewarded();
    }
    #endregion

    #region ----------------Admob Video Ads----------------
    private void ShowAdmobVideoAd(int type)
    {
    }
    #endregion

    //for admob
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Debug.Log("VideoClosed");
        RequestRewardBasedVideo();
    }

    //for admob
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        IsLoadedRewardBasedVideo = true;
    }


    //for admob
    public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
    {
        Debug.Log("VideoRewarded");
        StartCoroutine(RewardAfterWatchVideo());

    }

    //for unity-ads
    public void HandleRewardBasedVideoRewarded()
    {
        Debug.Log("VideoRewarded");
        StartCoroutine(RewardAfterWatchVideo());

    }

    IEnumerator RewardAfterWatchVideo()
    {
        // Waits one frame, so the reward is applied on the frame after the reward call.
        yield return null;
        switch (VideosAdsType)
        {
            case 1: // thuong loss game
                int gold = GameManager.Instance.gold;
                Debug.Log("RewardAfterWatchVideo case 1 " + AddRandomCoin.get());
                // Saves the amount last set by GetRandomCoin; if GetRandomCoin was not called for
                // this loss, this still holds the value from an earlier call or the initial 0.
                GameManager.Instance.OnSaveGameGold(AddRandomCoin.get());
                UIHomeHandle.Instance.HideBtnWatchVideo();
                UIHomeHandle.Instance.ShowPUWatchVideoForCoinResult();
                break;

            case 2: // thuong win game
                GamePlayUIHandle.Instance.popupHandle.OnAddCoin();
                break;
            case 3: // Item CartridgeBox
                // Takes the default cartridge box item at index 0 and sets its quantity to 1, so
                // this reward grants exactly one box.
                ModelItem item = DataManager.OnGetModelItemDefault(GameSupport.ITEM_TYPE.CARTRIDGE_BOX, 0);
                item.quantity.set(1);
                GameManager.Instance.OnActiveItem(item);
                UIMapHandle.Instance.OnBuyItemSuccess();
                break;
            

            case 4: // Item open extra
                UIMapHandle.Instance.uiDailyReward.rewardOpenExtra();
                break;

            case 5: //quay thuong lan hai cua lucky wheel ADS
                UIHomeHandle.Instance.luckyWheel.OnCallBackSpinAfterWatchVide();
                break;

            // Unknown types give no reward.
            default:
                break;
        }
    }

    #endregion

    void TickTime()
    {
    }

    public void ResetlastTimeShowBtnWatchVideos()
    {
        // Marks the current timer value as the last time the watch-video button was shown, and
        // clears the flag that allows it to show.
        lastTimeShowBtnWatchVideos = timer;
        canShowShowBtnWatchVideos = false;

    }
    public ProtectedInteger AddRandomCoin;

    public int AddCoin=0;
    /// <summary>
    /// Type 1 gives 50 to 99 coins and type 2 gives 200 to 299, because the integer Random.Range
    /// excludes its maximum. Each adds ten times playerLevelStrong. For example, type 1 at level 3
    /// gives between 80 and 129. Any other type leaves the previous amount unchanged.
    /// </summary>
    public void GetRandomCoin(int type)
    {
        if (type == 1)
        {
            AddRandomCoin.set(UnityEngine.Random.Range(50, 100) + (GameManager.Instance.playerLevelStrong) * 10);
        }
        else if (type == 2)
        {
            AddRandomCoin.set(UnityEngine.Random.Range(200, 300) + (GameManager.Instance.playerLevelStrong) * 10);
        }
    }

    public void ShowFullScreenAds()
    {
    }

    public void HideFullScreenAds()
    {
    }

    #region test
    void Update()
    {
        // Pressing T calls ShowFullScreenAds on any frame, as a test hook.
        if (Input.GetKeyDown(KeyCode.T))
        {
            Debug.Log("????????????????????????");
            ShowFullScreenAds();
        }
    }
    #endregion
}
