/*
 * Acts as the game's central store, kept as one object across scene loads. Awake restores today's
 * online-reward countdown from player prefs, and Start runs onLoadData, which loads the player,
 * game, gun, event, map JSON, spell, star-reward and check-in data one step per frame. After that,
 * the loaded models are shared state for every other method. Shop and upgrade methods check gold
 * or diamonds, change a model, save it through DataManager and notify the subscribed gold or
 * diamond text objects. Methods that touch a model field fail while it is still null, so they need
 * the loading coroutine to have reached that model's step.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSupport;
using Newtonsoft.Json;

using DG.Tweening;
public class GameManager : MonoBehaviour {


    /// <summary>
    /// Set by the first instance to run Awake. A later copy destroys its own GameObject, so callers
    /// reach the object kept by DontDestroyOnLoad.
    /// </summary>
    public static GameManager Instance { get; private set; }

    /// <summary>
    /// Filled from the Resources text asset "JSON/DailyGift" in the last step of onLoadData, so it
    /// stays null for the first frames after Start.
    /// </summary>
    public CheckinGiftModel checkinGiftData;
    /// <summary>
    /// Set to true by StartCountOnlineReward once all six online-reward tiers for the day have been
    /// reached.
    /// </summary>
    public bool HideOnlineReward = false;
    /// <summary>
    /// Read in Awake from the "FirstPurchase" key. Unity's PlayerPrefs is used when it has the key;
    /// otherwise GameSupportUI's own int reader is asked for the same key.
    /// </summary>
    public int _gotFirstCharge = 0;

    /// <summary>
    /// Changes only through OnSetGameState. onLoadData sets START after the map JSON has been
    /// loaded.
    /// </summary>
    public GAME_STATE gameState { get; private set; }
    #region MODEL_PARAMETERS
    /// <summary>
    /// Loaded by onGetDataEventLocal, which also decides from the event's timestamp whether the
    /// event is shown this session.
    /// </summary>
    ModelEvent _modelEvent;
    public ModelEvent modelEvent => _modelEvent;

    /// <summary>
    /// The level being played, parsed from map JSON by onGetDataMap. Start and OnResetLevel set it
    /// to null, so it exists only after OnCreateModelLevel succeeds.
    /// </summary>
    ModelLevel _modelLevel;
    public ModelLevel modelLevel => _modelLevel;

    /// <summary>
    /// Holds the star rank of every level per map plus the current progress map and level.
    /// OnGameWin updates and saves it.
    /// </summary>
    ModelGameMap _modelGameMap;
    public ModelGameMap modelGameMap => _modelGameMap;

    ModelSword _modelSword;
    public ModelSword modelSword => _modelSword;

    /// <summary>
    /// Reward definitions come from a Resources JSON file. Their claimed flags are merged in from
    /// the "GameStarReward" pref by onGetGameStarReward.
    /// </summary>
    [HideInInspector] GameStarRewardModel _gameStarReward;
    public GameStarRewardModel gameStarReward => _gameStarReward;

    ModelLuckyWheel _modelLuckyWheel;
    public ModelLuckyWheel modelLuckyWheel => _modelLuckyWheel;
    #endregion

    /// <summary>
    /// Seconds counted by tickTime toward the next online-reward tier. Awake starts it at the
    /// threshold of the restored tier, not at zero.
    /// </summary>
    int elapsedTime = 0;
    /// <summary>
    /// True while a reached tier is waiting to be claimed. tickTime does nothing while it is set,
    /// and StartCountOnlineReward clears it.
    /// </summary>
    bool forceGetOnlineReward = false;
    public bool ForceGetOnlineReward
    {
        get
        {
            return forceGetOnlineReward;
        }
        set
        {
            forceGetOnlineReward = value;
        }
    }
    /// <summary>
    /// Number of tiers reached today, from 0 to 6. tickTime and OnAddLevelOnlineReward raise it,
    /// and 6 means no tier is left for the day.
    /// </summary>
    int levelOnlineReward = 0;
    /// <summary>
    /// Cumulative tier thresholds in seconds: 60, 300, 600, 1200, 1800 and 3600. Tier n is reached
    /// once elapsedTime passes the n-th value.
    /// </summary>
    int timeLevel1 = 1 * 60;
    int timeLevel2 = 5 * 60;
    int timeLevel3 = 10 * 60;
    int timeLevel4 = 20 * 60;
    int timeLevel5 = 30 * 60;
    int timeLevel6 = 60 * 60;

    public int LevelOnlineReward
    {
        get
        {
            return levelOnlineReward;
        }
    }

    /// <summary>
    /// Exposes the loaded per-day check-in flags. The check-in methods near the end treat an entry
    /// of 1 as a claimed day and 0 as an open one.
    /// </summary>
    public List<int> StatusCheckin => modelGameData.statusCheckin;

    /// <summary>
    /// Runs once per second through InvokeRepeating. Each call adds one to elapsedTime and checks
    /// whether the next tier's threshold has been passed. When it has, the tier goes up by one,
    /// ForceGetOnlineReward is set and the repeating call is cancelled, so counting resumes only
    /// through StartCountOnlineReward. Example: from tier 0 with elapsedTime 0, the first branch
    /// fires on the call that makes elapsedTime 61, and levelOnlineReward becomes 1.
    /// </summary>
    void tickTime()
    {
        // While a tier waits to be claimed, the count does not advance.
        if (!ForceGetOnlineReward)
        {
            elapsedTime++;
            // Each branch needs both the right time window and the previous tier. That allows at
            // most one tier per call and means no tier can be skipped.
            if (elapsedTime > timeLevel1 && elapsedTime < timeLevel2 && levelOnlineReward == 0)
            {
                ForceGetOnlineReward = true;
                levelOnlineReward = 1;
                CancelInvoke("tickTime");
            }
            else if (elapsedTime > timeLevel2 && elapsedTime < timeLevel3 && levelOnlineReward == 1)
            {
                ForceGetOnlineReward = true;
                levelOnlineReward = 2;
                CancelInvoke("tickTime");
            }
            else if (elapsedTime > timeLevel3 && elapsedTime < timeLevel4 && levelOnlineReward == 2)
            {
                ForceGetOnlineReward = true;
                levelOnlineReward = 3;
                CancelInvoke("tickTime");
            }
            else if (elapsedTime > timeLevel4 && elapsedTime < timeLevel5 && levelOnlineReward == 3)
            {
                ForceGetOnlineReward = true;
                levelOnlineReward = 4;
                CancelInvoke("tickTime");
            }
            else if (elapsedTime > timeLevel5 && elapsedTime < timeLevel6 && levelOnlineReward == 4)
            {
                ForceGetOnlineReward = true;
                levelOnlineReward = 5;
                CancelInvoke("tickTime");
            }
            else if (elapsedTime > timeLevel6 && levelOnlineReward == 5)
            {
                // The last tier has no upper time bound. Past 3600 seconds at tier 5 it moves to
                // 6, and after that no branch matches again.
                ForceGetOnlineReward = true;
                levelOnlineReward = 6;
                CancelInvoke("tickTime");
            }

            // Keeps remainTime, which GetRemainTimeString displays, as the seconds left to the
            // next threshold. Example: tier 1 at elapsedTime 200 gives 300 - 200 = 100. At tier 6
            // no case matches, so remainTime keeps its last value.
            if (!ForceGetOnlineReward)
            {
                switch (levelOnlineReward)
                {
                    case 0:
                        remainTime = timeLevel1 - elapsedTime;
                        break;
                    case 1:
                        remainTime = timeLevel2 - elapsedTime;
                        break;
                    case 2:
                        remainTime = timeLevel3 - elapsedTime;
                        break;
                    case 3:
                        remainTime = timeLevel4 - elapsedTime;
                        break;
                    case 4:
                        remainTime = timeLevel5 - elapsedTime;
                        break;
                    case 5:
                        remainTime = timeLevel6 - elapsedTime;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Runs before any Start. It caps the frame rate, settles the singleton and restores today's
    /// reward tier from the "DateTimeGetOnlineReward" pref, so the countdown runs before any data
    /// has loaded.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 40;
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            name = "Game Manager";
            Debug.Log(Application.persistentDataPath + Path.DirectorySeparatorChar + "Data");
        }
        else
        {
            Destroy(gameObject);
        }

        // The pref stores "date-tier", for example a date string, then "-", then "3". It is split
        // at the last '-', so the stored date may contain '-' of its own and saveData[1] is the
        // tier.
        string date = GameSupportUI.OnGetStringPlayerPrefs("DateTimeGetOnlineReward");
        // Cleared before restoring, so the restored tier counts toward the next one instead of
        // waiting for a claim.
        ForceGetOnlineReward = false;
        // An empty pref means no tier has been stored yet. The else branch then starts ticking
        // from the field defaults, elapsedTime 0 and tier 0.
        if (date != string.Empty)
        {
            int separatorIndex = date.LastIndexOf('-');
            string[] saveData = new string[] { date.Substring(0, separatorIndex), date.Substring(separatorIndex + 1) };
            // Midnight of today. A saved time from any earlier day compares below it, while any
            // time from today does not.
            DateTime now = DateTime.Today.Date;
            Debug.Log(now.ToString());
            // Parsed with the current culture, the same culture DateTime.ToString uses when this
            // pref is written below.
            DateTime timeDate = Convert.ToDateTime(saveData[0]);
            Debug.Log("Last timne " + timeDate.ToString());
            // On a new day, progress drops back to tier 0. The pref is rewritten with the current
            // time and tier, so the switch below restarts from the first threshold.
            if (DateTime.Compare(timeDate, now) < 0)
            {
                Debug.Log(saveData[0]);
                levelOnlineReward = 0;
                saveData[1] = "0";
                GameSupportUI.OnSetStringPlayerPrefs("DateTimeGetOnlineReward", DateTime.Now.ToString() + "-" + Instance.LevelOnlineReward);
            }

            // Resumes the count at the start of the saved tier. For example, a saved "2" sets
            // elapsedTime to 300 and remainTime to 600 - 300 = 300. After the last tier (a saved 6)
            // no ticking starts and StartCountOnlineReward hides the reward until the next day.
            switch (saveData[1])
            {
                case "0":
                    elapsedTime = 0;
                    remainTime = timeLevel1 - elapsedTime;
                    levelOnlineReward = 0;
                    InvokeRepeating("tickTime", 0f, 1f);
                    break;
                case "1":
                    elapsedTime = timeLevel1;
                    remainTime = timeLevel2 - elapsedTime;
                    levelOnlineReward = 1;
                    InvokeRepeating("tickTime", 0f, 1f);
                    break;
                case "2":
                    elapsedTime = timeLevel2;
                    remainTime = timeLevel3 - elapsedTime;
                    levelOnlineReward = 2;
                    InvokeRepeating("tickTime", 0f, 1f);
                    break;
                case "3":
                    elapsedTime = timeLevel3;
                    remainTime = timeLevel4 - elapsedTime;
                    levelOnlineReward = 3;
                    InvokeRepeating("tickTime", 0f, 1f);
                    break;
                case "4":
                    elapsedTime = timeLevel4;
                    remainTime = timeLevel5 - elapsedTime;
                    levelOnlineReward = 4;
                    InvokeRepeating("tickTime", 0f, 1f);
                    break;
                case "5":
                    elapsedTime = timeLevel5;
                    remainTime = timeLevel6 - elapsedTime;
                    levelOnlineReward = 5;
                    InvokeRepeating("tickTime", 0f, 1f);
                    break;
                // Any stored tier text other than "0" through "5" lands here and is treated as
                // tier 6.
                default:
                    levelOnlineReward = 6;
                    StartCountOnlineReward();
                    break;
            }
        }
        else
        {
            // With no saved pref the countdown starts at tier 0 with remainTime still at its
            // default. The first tick, which runs at once, sets remainTime to 60 - 1 = 59.
            InvokeRepeating("tickTime", 0f, 1f);
        }


        // Prefers Unity's own stored value. Otherwise it falls back to the GameSupportUI reader
        // for the same key.
        if (PlayerPrefs.HasKey("FirstPurchase"))
        {
            _gotFirstCharge = PlayerPrefs.GetInt("FirstPurchase");
        }
        else
        {
            _gotFirstCharge = GameSupportUI.OnGetIntPlayerPrefs("FirstPurchase");
        }
    }

    // Use this for initialization
    void Start()
    {
        // Cleared so no level is read before OnCreateModelLevel builds one. Start then only keeps
        // the screen awake and starts the frame-spaced loading.
        _modelLevel = null;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Loading runs over several frames, so models such as modelGameData stay null until their
        // step has run.
        StartCoroutine(onLoadData());
    }

    /// <summary>
    /// Raises the tier without touching the timer or ForceGetOnlineReward. StartCountOnlineReward
    /// is what resumes counting.
    /// </summary>
    public void OnAddLevelOnlineReward()
    {
        levelOnlineReward++;
    }

    #region TEXT_CHANGE_SUPCRIBE
    /// <summary>
    /// GameObjects that receive an "OnUpdateGoldText" message whenever gold changes through this
    /// class. Subscribing the same object twice has no effect.
    /// </summary>
    List<GameObject> listSupcribeGoldText = new List<GameObject>();
    public void OnSubcribeGoldText(GameObject go)
    {
        if (!listSupcribeGoldText.Contains(go))
        {
            listSupcribeGoldText.Add(go);
        }
    }
    public void OnUnSubcribeGoldText(GameObject go)
    {
        if (listSupcribeGoldText.Contains(go))
        {
            listSupcribeGoldText.Remove(go);
        }
    }

    /// <summary>
    /// Same subscription scheme as the gold list, for objects that show the diamond count.
    /// </summary>
    List<GameObject> listSupcribeDiamondText = new List<GameObject>();
    public void OnSubcribeDiamondText(GameObject go)
    {
        if (!listSupcribeDiamondText.Contains(go))
        {
            listSupcribeDiamondText.Add(go);
        }
    }
    public void OnUnSubcribeDiamondText(GameObject go)
    {
        if (listSupcribeDiamondText.Contains(go))
        {
            listSupcribeDiamondText.Remove(go);
        }
    }
    /// <summary>
    /// SendMessage calls the named method on every component of each subscriber. Destroyed objects
    /// compare equal to null in Unity and are skipped, but they stay in the list. The default
    /// SendMessageOptions require a receiver, so Unity logs an error for an object that has none.
    /// </summary>
    public void OnUpdateGoldText()
    {
        foreach (var go in listSupcribeGoldText)
        {
            if (go != null)
            {
                go.SendMessage("OnUpdateGoldText");
            }
        }
    }
    public void OnUpdateDiamondText()
    {
        foreach (var go in listSupcribeDiamondText)
        {
            if (go != null)
            {
                go.SendMessage("OnUpdateDiamondText");
            }
        }
    }
    #endregion

    /// <summary>
    /// Scratch values reused by GetRemainTimeString. They are fields, so they keep their values
    /// between calls.
    /// </summary>
    int hours = 0;
    int minutes = 0;
    int seconds = 0;
    string strHour;
    string strMinute;
    string strSecond;
    /// <summary>
    /// Seconds left to the next online-reward tier, written by Awake and tickTime.
    /// </summary>
    public int remainTime;

    /// <summary>
    /// Formats remainTime as HH:MM:SS above one hour, MM:SS above one minute, and 00:SS otherwise.
    /// Each part is padded with a leading zero below 10. Example: 3725 gives hours 1 and a
    /// remainder of 125, which splits into minutes 2 and seconds 5, so the result is "01:02:05".
    /// Example: 95 gives "01:35".
    /// </summary>
    public string GetRemainTimeString()
    {
        if (remainTime > 3600)
        {
            hours = remainTime / 3600;
            seconds = remainTime % 3600;
            if (seconds > 60)
            {
                minutes = seconds / 60;
                seconds = seconds % 60;
            }

            if (hours < 10)
            {
                strHour = "0" + hours;
            }
            else
            {
                strHour = hours.ToString();
            }

            if (minutes < 10)
            {
                strMinute = "0" + minutes;
            }
            else
            {
                strMinute = minutes.ToString();
            }

            if (seconds < 10)
            {
                strSecond = "0" + seconds;
            }
            else
            {
                strSecond = seconds.ToString();
            }
            return strHour + ":" + strMinute + ":" + strSecond;
        }
        else if (remainTime > 60)
        {
            minutes = remainTime / 60;
            seconds = remainTime % 60;

            if (minutes < 10)
            {
                strMinute = "0" + minutes;
            }
            else
            {
                strMinute = minutes.ToString();
            }

            if (seconds < 10)
            {
                strSecond = "0" + seconds;
            }
            else
            {
                strSecond = seconds.ToString();
            }

            return strMinute + ":" + strSecond;
        }
        else
        {

            if (remainTime < 10)
            {
                strSecond = "0" + remainTime;
            }
            else
            {
                strSecond = remainTime.ToString();
            }

            return "00:" + strSecond;
        }
    }

    public bool GetShowRatePopUp()
    {
        return modelGameData.RateModel.canShowRatePopUp;
    }

    /// <summary>
    /// Allows the rate popup only when b is true, it has been shown fewer than 4 times, and rating
    /// is not finished. It must also never have been shown, or have been shown more than 86400
    /// seconds (one day) ago. Example: countShowTime 2 and a last showing 30 hours ago give 108000
    /// seconds, so the flag becomes true. Every call saves game data.
    /// </summary>
    public void SetShowRatePopUp(bool b)
    {
        if (b == true && modelGameData.RateModel.countShowTime < 4 && !modelGameData.RateModel.finishRate)
        {
            if (modelGameData.RateModel.countShowTime == 0 || TimeSpan.FromTicks(DateTime.Now.Ticks - modelGameData.RateModel.timeShowing.Ticks).TotalSeconds > 86400)
                modelGameData.RateModel.canShowRatePopUp = true;
            else
                modelGameData.RateModel.canShowRatePopUp = false;
        }
        else
        {
            modelGameData.RateModel.canShowRatePopUp = false;
        }

        DataManager.OnSaveDataGame(modelGameData);
    }
    /// <summary>
    /// Counts one more showing and stamps its time. SetShowRatePopUp uses both for the one-day gap
    /// and the limit of 4.
    /// </summary>
    public void SetDataRateModel()
    {
        modelGameData.RateModel.countShowTime += 1;
        modelGameData.RateModel.timeShowing = DateTime.Now;
        DataManager.OnSaveDataGame(modelGameData);
    }

    /// <summary>
    /// Only changes the model in memory. The flag is written with the next
    /// DataManager.OnSaveDataGame call.
    /// </summary>
    public void SetFinishRate()
    {
        modelGameData.RateModel.finishRate = true;
    }

    /// <summary>
    /// Replaces the arm model with one built by ModelPlayerArm's constructor from mpa. Nothing is
    /// saved here.
    /// </summary>
    public void OnSetMODELPLAYERARM(ModelPlayerArm mpa)
    {
        modelPlayerArm = new ModelPlayerArm(mpa);
    }

    /// <summary>
    /// If the player does not own the event's gun, only the event's time is reset. Otherwise
    /// _modelEvent.OnResetEvent is called up to 20 times, stopping as soon as its playerArm is a
    /// gun the player does not own. The event is saved either way.
    /// </summary>
    public void OnResetEvent()
    {
        if (OnGetPlayerGun(_modelEvent.playerArm) == null)
        {
            _modelEvent.OnResetTime();
        }
        else
        {
            var maxLoop = 20;
            for (int i = 0; i < maxLoop; i++)
            {
                _modelEvent.OnResetEvent();
                if (OnGetPlayerGun(_modelEvent.playerArm) == null)
                {
                    break;
                }
            }
        }

        DataManager.OnSaveDataEvent(modelEvent);
    }

    public void OnActiveProduct(string idProduct)
    {

    }

    #region MODEL_PLAYER
    #region HP
    /// <summary>
    /// The player stats model, loaded first in onLoadData. The properties below read through it and
    /// fail before it loads.
    /// </summary>
    ModelPlayer modelPlayer;

    public float playerHP => modelPlayer.hp.get();
    #endregion

    #region Speed
    /// <summary>
    /// Derived from the speed level, not from the stored speed value: 2.5 plus 0.1 per level.
    /// Example: level 5 gives 3.0.
    /// </summary>
    public float playerSpeed => 2.5f + modelPlayer.levelSpeed.get() * 0.1f;
    #endregion

    #region Strong
    public float playerStrong => modelPlayer.strong.get();

    public int playerLevelStrong => modelPlayer.levelStrong.get();

    public int playerLevelHP => modelPlayer.levelHP.get();

    public int playerLevelSpeed => modelPlayer.levelSpeed.get();

    public float playerManaPool => modelPlayer.manaPool.get();

    public float playerGainManaPerSec => modelPlayer.gainManaPerSec.get();
    #endregion
    #endregion

    /// <summary>
    /// The getter reads the "CONTROLLER_TYPE" pref. The first time the key is missing, it stores 2
    /// and returns TYPE2. The setter writes and saves the pref at once.
    /// </summary>
    public CONTROLLER_TYPE controllerType
    {
        get
        {
            if (PlayerPrefs.HasKey("CONTROLLER_TYPE"))
            {
                return (CONTROLLER_TYPE)PlayerPrefs.GetInt("CONTROLLER_TYPE", 2);
            }

            PlayerPrefs.SetInt("CONTROLLER_TYPE", 2);
            PlayerPrefs.Save();
            return CONTROLLER_TYPE.TYPE2;
        }
        set
        {
            PlayerPrefs.SetInt("CONTROLLER_TYPE", (int)value);
            PlayerPrefs.Save();
        }
    }

    #region MODEL_GAME

    /// <summary>
    /// Holds gold, diamonds, missions, rate-popup data and check-in flags. It is loaded by
    /// onGetDataGameLocal and saved whole by DataManager.OnSaveDataGame.
    /// </summary>
    ModelGameData modelGameData;

    /// <summary>
    /// Finds the mission with List.IndexOf, using the type's equality. A mission not in the list is
    /// ignored. A found one gets missionState 1, its gold reward is added, and the game data is
    /// saved before gold subscribers are refreshed.
    /// </summary>
    public void OnClaimMission(ModelMission model)
    {
        var index = modelGameData.ListMission.IndexOf(model);
        if (index >= 0)
        {
            modelGameData.ListMission[index].missionState = 1;
            modelGameData.gold.add(modelGameData.ListMission[index].goldReward.get());
            DataManager.OnSaveDataGame(modelGameData);
            Instance.OnUpdateGoldText();
        }
    }

    /// <summary>
    /// Replaces the mission list as given and saves. ListMissionID is left as it is.
    /// </summary>
    public void OnUpdateMission(List<ModelMission> model)
    {
        modelGameData.ListMission = model;
        DataManager.OnSaveDataGame(modelGameData);
    }

    /// <summary>
    /// With fewer than 3 missions, OnCreateMission runs straight away. Otherwise every mission
    /// begun 24 or more hours ago is removed before OnCreateMission runs. The returned list is the
    /// stored one, so a caller's changes to it affect the model.
    /// </summary>
    public List<ModelMission> OnGetListModelMission()
    {
        if (modelGameData.ListMission.Count < 3)
        {
            modelGameData.OnCreateMission();
        }
        else
        {
            var now = DateTime.Now;
            for (int i = 0; i < modelGameData.ListMission.Count; i++)
            {
                double hours = (now - modelGameData.ListMission[i].timeBegin).TotalHours;
                if (hours >= 24)
                {
                    // The mission and its ID are removed at the same index from both lists. The
                    // i-- then revisits the index now holding the next entry.
                    modelGameData.ListMission.RemoveAt(i);
                    modelGameData.ListMissionID.RemoveAt(i);
                    i--;
                }
            }

            modelGameData.OnCreateMission();
        }

        return modelGameData.ListMission;

    }
    public int gold
    {
        get
        {
            return modelGameData.gold.get();
        }
    }
    public int diamond
    {
        get
        {
            return modelGameData.diamond.get();
        }
    }

    /// <summary>
    /// The map and level last built into _modelLevel. NONE and -1 match no real request, so the
    /// next OnCreateModelLevel always parses the level.
    /// </summary>
    MAP_TYPES mapSelect = MAP_TYPES.NONE;
    int idLevelSelect = -1;

    /// <summary>
    /// Parses the level only when the map or level differs from the last request, so repeated calls
    /// for the same level reuse the current _modelLevel.
    /// </summary>
    public void OnCreateModelLevel(MAP_TYPES map, int idLevel)

    {
        if (mapSelect != map || idLevel != idLevelSelect)
        {
            onGetDataMap(map, idLevel);

            mapSelect = map;
            idLevelSelect = idLevel;
        }

    }
    /// <summary>
    /// Handles a won level using the current _modelLevel, so OnCreateModelLevel must have run
    /// first. It picks the boss item reward, records the best rank, works out base and bonus gold,
    /// unlocks the next level or map, and saves the map data. Ranks 1 to 3 earn bonus gold, while
    /// other values only get recorded.
    /// </summary>
    public void OnGameWin(int _rankLevel)
    {

        // listMap is indexed by the map type's value minus one, here and throughout the class.
        int mapIndex = (int)_modelLevel.map - 1;
        int _gold = 0;
        int _goldPlus = 0;
        // Flags AdsManager to force an interstitial at level select after any win.
        AdsManager.Instance.IsForceShowInterstialAtSelectLevel = true;
        if (modelLevel.type == LEVEL_TYPE.KILL_BOSS)
        {
            // The boss item is given only for rank 3 when the stored rank is not already 3, so
            // only the first three-star clear earns it. The item name from the level's boss data
            // is parsed into ITEM_LUCKY_WHEEL, and Enum.Parse throws if no member has that name.
            if (_modelGameMap.listMap[mapIndex].levels[_modelLevel.id] != _rankLevel && _rankLevel == 3)
            {
                GamePlayUIHandle.Instance.OnSetRewardItem((ITEM_LUCKY_WHEEL)System.Enum.Parse(typeof(ITEM_LUCKY_WHEEL), modelLevel.levelBossData.ItemReward));
            }
            else
            {
                GamePlayUIHandle.Instance.OnSetRewardItem(ITEM_LUCKY_WHEEL.NONE);
            }
        }
        else
        {
            GamePlayUIHandle.Instance.OnSetRewardItem(ITEM_LUCKY_WHEEL.NONE);
        }

        // First clear, where the stored rank is 0: the rank is stored, analytics records the pass,
        // and base gold is paid plus a bonus. Boss levels add goldReward times the rank. Other
        // levels add nothing, half, or the full reward for ranks 1, 2 and 3. Example: goldReward
        // 100 on a normal level at rank 2 gives _gold 100 and _goldPlus 50.
        if (_modelGameMap.listMap[mapIndex].levels[_modelLevel.id] == 0)
        {
            _modelGameMap.listMap[mapIndex].levels[_modelLevel.id] = _rankLevel;


            GameAnalys.Instance.OnPassLevel();
            _gold = _modelLevel.goldReward;
            if (modelLevel.type == LEVEL_TYPE.KILL_BOSS)
            {
                switch (_rankLevel)
                {
                    case 1:
                        _goldPlus += _modelLevel.goldReward * 1;
                        break;
                    case 2:
                        _goldPlus += _modelLevel.goldReward * 2;
                        break;
                    case 3:
                        _goldPlus += _modelLevel.goldReward * 3;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (_rankLevel)
                {
                    case 1:
                        _goldPlus += _modelLevel.goldReward * 0;
                        break;
                    case 2:
                        _goldPlus += _modelLevel.goldReward / 2;
                        break;
                    case 3:
                        _goldPlus += _modelLevel.goldReward * 1;
                        break;
                    default:
                        break;
                }
            }
        }
        else if (_modelGameMap.listMap[mapIndex].levels[_modelLevel.id] < _rankLevel)
        {
            // A replay that beats the stored rank pays only the bonus for the new rank, with _gold
            // left at 0. An equal or lower rank pays nothing and changes nothing. Example: a boss
            // level with stored rank 1 and new rank 3 at goldReward 100 gives _goldPlus 300.
            _modelGameMap.listMap[mapIndex].levels[_modelLevel.id] = _rankLevel;

            if (modelLevel.type == LEVEL_TYPE.KILL_BOSS)
            {
                switch (_rankLevel)
                {
                    case 1:
                        _goldPlus += _modelLevel.goldReward * 1;
                        break;
                    case 2:
                        _goldPlus += _modelLevel.goldReward * 2;
                        break;
                    case 3:
                        _goldPlus += _modelLevel.goldReward * 3;
                        break;
                    default:
                        break;
                }

            }
            else
            {
                switch (_rankLevel)
                {
                    case 1:
                        _goldPlus += _modelLevel.goldReward * 0;
                        break;
                    case 2:
                        _goldPlus += _modelLevel.goldReward / 2;
                        break;
                    case 3:
                        _goldPlus += _modelLevel.goldReward * 1;
                        break;
                    default:
                        break;
                }
            }
        }

        // The next level unlocks only when the level was on the current progress map, at or past
        // the stored progress level, and not the map's last level. Example: with 10 levels,
        // winning id 8 sets progress to 9, while winning id 9 changes nothing.
        _modelGameMap.OnUpdateTotalStar();
        if (_modelLevel.map == _modelGameMap.type && _modelGameMap.level <= _modelLevel.id && _modelLevel.id < _modelGameMap.listMap[mapIndex].levels.Count - 1)
        {
            _modelGameMap.listMap[mapIndex].idLevel = _modelLevel.id + 1;
            _modelGameMap.level = _modelLevel.id + 1;
        }

        // Before the last map type, a cleared progress map moves progress to the next map type at
        // level 0. The check uses the progress map, not the map just played.
        if (_modelGameMap.type < MAP_TYPES.RED_5)
        {
            int mapIndex2 = (int)_modelGameMap.type - 1;
            bool clearMap = _modelGameMap.listMap[mapIndex2].OnCheckClearMap();
            if (clearMap)
            {
                _modelGameMap.type = (MAP_TYPES)((int)_modelGameMap.type + 1);
                _modelGameMap.level = 0;
            }
        }

        // The gold is only passed to the gameplay UI here. This method adds nothing to
        // modelGameData.gold.
        GamePlayUIHandle.Instance.OnSetGold(_gold, _goldPlus);
        DataManager.OnSaveDataMap(_modelGameMap);
    }
    /// <summary>
    /// Adds the amount to gold, and a negative amount subtracts with no balance check here. It then
    /// saves and refreshes gold subscribers.
    /// </summary>
    public void OnSaveGameGold(int addGold)
    {
        modelGameData.gold.add(addGold);
        DataManager.OnSaveDataGame(modelGameData);
        Instance.OnUpdateGoldText();
    }

    public void OnSaveGameDiamond(int addDiamond)
    {
        modelGameData.diamond.add(addDiamond);
        DataManager.OnSaveDataGame(modelGameData);
        Instance.OnUpdateDiamondText();
    }
    /// <summary>
    /// Drops the current level and the remembered selection, so the next OnCreateModelLevel always
    /// rebuilds.
    /// </summary>
    public void OnResetLevel()
    {
        _modelLevel = null;


        mapSelect = MAP_TYPES.NONE;
        idLevelSelect = -1;
    }

    /// <summary>
    /// Returns null when no maps are loaded, and for NONE or any type not listed. RED_5 reads index
    /// 4, so listMap must then hold at least five maps.
    /// </summary>
    public ModelMap OnGetModelMap(MAP_TYPES type)
    {
        if (_modelGameMap.listMap.Count == 0)
        {
            return null;
        }

        switch (type)
        {
            case MAP_TYPES.GRAY_1:
                return _modelGameMap.listMap[0];
            case MAP_TYPES.YELLOW_2:
                return _modelGameMap.listMap[1];
            case MAP_TYPES.GREEN_3:
                return _modelGameMap.listMap[2];
            case MAP_TYPES.WHILE_4:
                return _modelGameMap.listMap[3];
            case MAP_TYPES.RED_5:
                return _modelGameMap.listMap[4];
            default:
                return null;
        }
    }

    #endregion

    #region MODEL_PLAYER_ITEM

    /// <summary>
    /// Owned items are kept in two parallel lists, ListItemBoughtID and ListItemBoughtModel. Every
    /// method here adds to or removes from both at the same position. itemEquip and itemEquip2 are
    /// the two equip slots.
    /// </summary>
    ModelPlayerItem modelPlayerItem;
    public ModelPlayerItem MODELPLAYERITEM { get { return modelPlayerItem; } }
    /// <summary>
    /// Does not change any quantity itself. If the item sits in one of the two slots and its
    /// quantity is 0 or less, the slot is emptied and the item is removed from both lists. The item
    /// data is saved in every case.
    /// </summary>
    public void OnUseItem(ITEM_TYPE type)
    {
        if (type == modelPlayerItem.itemEquip)
        {
            if (OnCheckItemExist(modelPlayerItem.itemEquip).quantity.get() <= 0)
            {
                var index = modelPlayerItem.ListItemBoughtID.IndexOf(type);
                modelPlayerItem.itemEquip = ITEM_TYPE.NONE;
                modelPlayerItem.ListItemBoughtID.RemoveAt(index);
                modelPlayerItem.ListItemBoughtModel.RemoveAt(index);
            }
        }
        else if (type == modelPlayerItem.itemEquip2)
        {
            if (OnCheckItemExist(modelPlayerItem.itemEquip2).quantity.get() <= 0)
            {
                var index = modelPlayerItem.ListItemBoughtID.IndexOf(type);
                modelPlayerItem.itemEquip2 = ITEM_TYPE.NONE;
                modelPlayerItem.ListItemBoughtID.RemoveAt(index);
                modelPlayerItem.ListItemBoughtModel.RemoveAt(index);
            }
        }

        DataManager.OnSaveDataPlayerItem(modelPlayerItem);
    }
    #endregion

    #region MODEL_PLAYER_SPELL
    /// <summary>
    /// Owned spells use the same scheme: parallel ID and model lists, with spellEquip1 and
    /// spellEquip2 as the two slots.
    /// </summary>
    ModelPlayerSpell modelPlayerSpell;

    public ModelPlayerSpell MODELPLAYERSPELL { get { return modelPlayerSpell; } }

    /// <summary>
    /// PlayerController handles the spell first, then its effect runs. FLASH hides the player and
    /// spawns an effect at the old spot. After 0.2 seconds, through a DOTween delayed call, it
    /// spawns another effect at the target, moves the player there and shows them. ROCKET_DROP
    /// passes the spell level to the monster list handler.
    /// </summary>
    public void OnUseSpell(ModelSpell spell)
    {

        Debug.Log("OnUseSpell " + spell.type);
        PlayerController.Instance.OnUseSpell(spell);
        switch (spell.type)
        {
            case SPELL_TYPE.FLASH:
                PlayerController.Instance.gameObject.SetActive(false);
                Instantiate(GamePlayResources.Instance.FlashEffectPrefab, PlayerController.Instance.gameObject.transform.position, Quaternion.identity);
                // The target is computed before the delay, so joystick movement during the 0.2
                // seconds does not change where the player lands.
                var Pos = GetFlashPosition(spell.spellLevel.get());
                DOVirtual.DelayedCall(0.2f, delegate ()
                {
                    Instantiate(GamePlayResources.Instance.FlashEffectPrefab, Pos, Quaternion.identity);
                    PlayerController.Instance.gameObject.transform.position = Pos;
                    PlayerController.Instance.gameObject.SetActive(true);
                });
                break;
            case SPELL_TYPE.ROCKET_DROP:
                ListMonsterHandle.Instance.KillAllZombiesByRocketRain(spell.spellLevel.get());
                break;
        }
    }
    #endregion

    #region MODEL_PLAYER_ARM
    /// <summary>
    /// ListGunType and ListModelGun are parallel lists of owned guns. IDArmEquiped holds an arm's
    /// int value per slot, with -1 as empty; the equip methods below use only slots 1 and 2.
    /// </summary>
    ModelPlayerArm modelPlayerArm;

    public ModelPlayerArm MODELPLAYERARM { get { return modelPlayerArm; } }
    #endregion

    /// <summary>
    /// Returns the bullet model of an owned gun, or null when the arm is not owned.
    /// </summary>
    public ModelBullet OnGetModelBullet(PLAYER_ARMS arm)
    {
        if (modelPlayerArm.ListGunType.Contains(arm))
        {
            return modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)].modelBullet;
        }
        return null;
    }

    /// <summary>
    /// Fails when no spells are owned, both slots are full, the spell is not owned, or its state is
    /// not 0. Otherwise the spell gets state 1 and goes into slot 1 if that is empty, else slot 2,
    /// and is saved.
    /// </summary>
    public bool OnEquipSpell(SPELL_TYPE type)
    {
        if (modelPlayerSpell.ListSpellBoughtID.Count == 0)
        {
            return false;
        }

        if (modelPlayerSpell.spellEquip1 != SPELL_TYPE.NONE && modelPlayerSpell.spellEquip2 != SPELL_TYPE.NONE)
        {
            return false;
        }

        if (!modelPlayerSpell.ListSpellBoughtID.Contains(type))
        {
            return false;
        }

        if (modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(type)].state != 0)
        {
            return false;
        }


        modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(type)].state = 1;
        if (modelPlayerSpell.spellEquip1 == SPELL_TYPE.NONE)
        {
            modelPlayerSpell.spellEquip1 = modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(type)].type;
            DataManager.OnSaveDataPlayerSpell(modelPlayerSpell);
            return true;
        }
        else if (modelPlayerSpell.spellEquip2 == SPELL_TYPE.NONE)
        {
            modelPlayerSpell.spellEquip2 = modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(type)].type;
            DataManager.OnSaveDataPlayerSpell(modelPlayerSpell);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only a spell in state 1 is unequipped. Its state returns to 0 and whichever slot holds it is
    /// cleared, with slot 1 checked first, before saving.
    /// </summary>
    public bool OnUnEquipedSpell(SPELL_TYPE type)
    {
        if (modelPlayerSpell.ListSpellBoughtID.Count == 0)
        {
            return false;
        }

        if (!modelPlayerSpell.ListSpellBoughtID.Contains(type))
        {
            return false;
        }
        if (modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(type)].state == 1)
        {
            modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(type)].state = 0;

            if (modelPlayerSpell.spellEquip1 == type)
            {
                modelPlayerSpell.spellEquip1 = SPELL_TYPE.NONE;
            }
            else if (modelPlayerSpell.spellEquip2 == type)
            {
                modelPlayerSpell.spellEquip2 = SPELL_TYPE.NONE;
            }

            DataManager.OnSaveDataPlayerSpell(modelPlayerSpell);
            return true;
        }

        return false;

    }

    /// <summary>
    /// Same rules as OnEquipSpell, applied to items: the item must be owned and in state 0, gets
    /// state 1 and fills itemEquip before itemEquip2.
    /// </summary>
    public bool OnEquipItem(ITEM_TYPE type)
    {
        if (modelPlayerItem.ListItemBoughtID.Count == 0)
        {
            return false;
        }

        if (modelPlayerItem.itemEquip != ITEM_TYPE.NONE && modelPlayerItem.itemEquip2 != ITEM_TYPE.NONE)
        {
            return false;
        }

        if (!modelPlayerItem.ListItemBoughtID.Contains(type))
        {
            return false;
        }

        if (modelPlayerItem.ListItemBoughtModel[modelPlayerItem.ListItemBoughtID.IndexOf(type)].state != 0)
        {
            return false;
        }

        modelPlayerItem.ListItemBoughtModel[modelPlayerItem.ListItemBoughtID.IndexOf(type)].state = 1;
        if (modelPlayerItem.itemEquip == ITEM_TYPE.NONE)
        {
            modelPlayerItem.itemEquip = modelPlayerItem.ListItemBoughtModel[modelPlayerItem.ListItemBoughtID.IndexOf(type)].type;
            DataManager.OnSaveDataPlayerItem(modelPlayerItem);
            return true;
        }
        else if (modelPlayerItem.itemEquip2 == ITEM_TYPE.NONE)
        {
            modelPlayerItem.itemEquip2 = modelPlayerItem.ListItemBoughtModel[modelPlayerItem.ListItemBoughtID.IndexOf(type)].type;
            DataManager.OnSaveDataPlayerItem(modelPlayerItem);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Mirrors OnUnEquipedSpell for items: state 1 goes back to 0 and the slot holding the type is
    /// cleared.
    /// </summary>
    public bool OnUnEquipedItem(ITEM_TYPE type)
    {
        if (modelPlayerItem.ListItemBoughtID.Count == 0)
        {
            return false;
        }
        if (!modelPlayerItem.ListItemBoughtID.Contains(type))
        {
            return false;
        }
        if (modelPlayerItem.ListItemBoughtModel[modelPlayerItem.ListItemBoughtID.IndexOf(type)].state == 1)
        {
            modelPlayerItem.ListItemBoughtModel[modelPlayerItem.ListItemBoughtID.IndexOf(type)].state = 0;

            if (modelPlayerItem.itemEquip == type)
            {
                modelPlayerItem.itemEquip = ITEM_TYPE.NONE;
            }
            else if (modelPlayerItem.itemEquip2 == type)
            {
                modelPlayerItem.itemEquip2 = ITEM_TYPE.NONE;
            }

            DataManager.OnSaveDataPlayerItem(modelPlayerItem);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the owned model, or a new ModelItem that is stored nowhere. Callers in this class
    /// compare the result's type with ITEM_TYPE.NONE to tell the two apart, so changing the fresh
    /// object has no lasting effect.
    /// </summary>
    public ModelItem OnCheckItemExist(ITEM_TYPE type)
    {
        if (modelPlayerItem.ListItemBoughtModel.Count == 0)
        {
            return new ModelItem();
        }

        if (modelPlayerItem.ListItemBoughtID.Contains(type))
        {
            return modelPlayerItem.ListItemBoughtModel[modelPlayerItem.ListItemBoughtID.IndexOf(type)];
        }
        return new ModelItem();
    }

    /// <summary>
    /// For an owned item, the reward's quantity is added to the stored model. Otherwise the passed
    /// object itself is stored with state 0. OnEquipItem then tries to equip it and returns false
    /// quietly when both slots are full or the item is already equipped.
    /// </summary>
    public void OnRewardItem(ModelItem _item)
    {
        ModelItem model = OnCheckItemExist(_item.type);
        if (model.type != ITEM_TYPE.NONE)
        {
            OnCheckItemExist(_item.type).quantity.add(_item.quantity.get());
            DataManager.OnSaveDataPlayerItem(modelPlayerItem);
        }
        else
        {
            _item.state = 0;
            modelPlayerItem.ListItemBoughtModel.Add(_item);
            modelPlayerItem.ListItemBoughtID.Add(_item.type);
            DataManager.OnSaveDataPlayerItem(modelPlayerItem);
        }

        OnEquipItem(_item.type);
    }
    /// <summary>
    /// Needs gold of at least goldRequire. An owned item gains one unit; otherwise DataManager's
    /// default model is stored with quantity 1. Both models are saved and gold subscribers
    /// refreshed. Unlike OnRewardItem, nothing is equipped here.
    /// </summary>
    public bool OnBuyNewItem(ITEM_TYPE type, int goldRequire)
    {
        if (modelGameData.gold.get() < goldRequire)
        {
            return false;
        }

        ModelItem model = OnCheckItemExist(type);
        if (model.type != ITEM_TYPE.NONE)
        {
            model.quantity.increment();
            modelGameData.gold.add(-goldRequire);
            DataManager.OnSaveDataPlayerItem(modelPlayerItem);
            DataManager.OnSaveDataGame(modelGameData);
            Instance.OnUpdateGoldText();
            return true;
        }
        else
        {
            ModelItem newItem = DataManager.OnGetModelItemDefault(type);
            newItem.state = 0;
            newItem.quantity.set(1);
            modelGameData.gold.add(-goldRequire);
            modelPlayerItem.ListItemBoughtModel.Add(newItem);
            modelPlayerItem.ListItemBoughtID.Add(type);
            DataManager.OnSaveDataGame(modelGameData);
            DataManager.OnSaveDataPlayerItem(modelPlayerItem);
            Instance.OnUpdateGoldText();
            return true;
        }
    }
    /// <summary>
    /// Adds number units at no cost, creating the default model when the item is not owned. Gold
    /// does not change, so no gold text is refreshed.
    /// </summary>
    public void OnAddItem(ITEM_TYPE type, int number)
    {
        ModelItem model = OnCheckItemExist(type);
        if (model.type != ITEM_TYPE.NONE)
        {
            model.quantity.add(number);
            DataManager.OnSaveDataPlayerItem(modelPlayerItem);
            DataManager.OnSaveDataGame(modelGameData);
        }
        else
        {
            var newItem = DataManager.OnGetModelItemDefault(type);
            newItem.state = 0;
            newItem.quantity.set(number);
            modelPlayerItem.ListItemBoughtModel.Add(newItem);
            modelPlayerItem.ListItemBoughtID.Add(type);
            DataManager.OnSaveDataGame(modelGameData);
            DataManager.OnSaveDataPlayerItem(modelPlayerItem);
        }
    }
    /// <summary>
    /// Appends the item without checking for an entry of the same type. Lookups through IndexOf
    /// return the first matching entry.
    /// </summary>
    public void OnActiveItem(ModelItem item)
    {
        item.state = 0;
        modelPlayerItem.ListItemBoughtModel.Add(item);
        modelPlayerItem.ListItemBoughtID.Add(item.type);
        DataManager.OnSaveDataGame(modelGameData);
        DataManager.OnSaveDataPlayerItem(modelPlayerItem);
    }

    /// <summary>
    /// Returns the owned quantity, or 0 when the list is empty or the type is not owned.
    /// </summary>
    public int OnGetPlayerItemQuantity(ITEM_TYPE type)
    {
        if (modelPlayerItem.ListItemBoughtModel.Count == 0)
        {
            return 0;
        }

        if (modelPlayerItem.ListItemBoughtID.Contains(type))
        {
            return modelPlayerItem.ListItemBoughtModel[modelPlayerItem.ListItemBoughtID.IndexOf(type)].quantity.get();
        }
        return 0;
    }
    /// <summary>
    /// Index 0 reads itemEquip and any other index reads itemEquip2. An empty slot or a
    /// CARTRIDGE_BOX in the slot gives a fresh ModelItem.
    /// </summary>
    public ModelItem OnGetModelItems(int index)
    {
        if (index == 0)
        {
            if (modelPlayerItem.itemEquip != ITEM_TYPE.NONE && modelPlayerItem.itemEquip != ITEM_TYPE.CARTRIDGE_BOX)
            {
                return modelPlayerItem.ListItemBoughtModel[modelPlayerItem.ListItemBoughtID.IndexOf(modelPlayerItem.itemEquip)];
            }
            return new ModelItem();
        }
        else
        {
            if (modelPlayerItem.itemEquip2 != ITEM_TYPE.NONE && modelPlayerItem.itemEquip2 != ITEM_TYPE.CARTRIDGE_BOX)
            {
                return modelPlayerItem.ListItemBoughtModel[modelPlayerItem.ListItemBoughtID.IndexOf(modelPlayerItem.itemEquip2)];
            }
            return new ModelItem();
        }

    }

    /// <summary>
    /// Searches the owned models by type in list order. NONE or a type not found gives a fresh
    /// ModelItem.
    /// </summary>
    public ModelItem OnGetModelItem(ITEM_TYPE type)
    {
        if (type != ITEM_TYPE.NONE)
        {
            foreach (var item in modelPlayerItem.ListItemBoughtModel)
            {
                if (item.type == type)
                    return item;
            }
            return new ModelItem();
        }
        else
        {
            return new ModelItem();
        }
    }

    /// <summary>
    /// Index 0 reads spellEquip1 and any other index spellEquip2. An empty slot gives a fresh
    /// ModelSpell.
    /// </summary>
    public ModelSpell OnGetModelSpell(int index)
    {
        if (index == 0)
        {
            if (modelPlayerSpell.spellEquip1 != SPELL_TYPE.NONE)
            {
                return modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(modelPlayerSpell.spellEquip1)];
            }
            return new ModelSpell();
        }
        else
        {
            if (modelPlayerSpell.spellEquip2 != SPELL_TYPE.NONE)
            {
                return modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(modelPlayerSpell.spellEquip2)];
            }
            return new ModelSpell();
        }
    }

    /// <summary>
    /// The spell must be owned. For an unowned type IndexOf returns -1, and the list indexer then
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public ModelSpell OnGetModelSpell(SPELL_TYPE type)
    {
        return modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(type)];
    }

    /// <summary>
    /// Returns the model's own array, so writes by the caller change the equipped slots.
    /// </summary>
    public int[] OnGetPlayerArmEquiped()
    {
        return modelPlayerArm.IDArmEquiped;
    }

    /// <summary>
    /// SWORD always comes first, followed by each gun with equipState 1 in list order, without
    /// duplicates.
    /// </summary>
    public List<PLAYER_ARMS> OnGetListArmEquiped()
    {
        List<PLAYER_ARMS> re = new List<PLAYER_ARMS>();
        re.Add(PLAYER_ARMS.SWORD);
        for (int i = 0; i < modelPlayerArm.ListModelGun.Count; i++)
        {
            if (modelPlayerArm.ListModelGun[i].equipState == 1)
            {
                if (!re.Contains(modelPlayerArm.ListGunType[i]))
                {
                    re.Add(modelPlayerArm.ListGunType[i]);
                }
            }
        }

        return re;
    }
    public void OnLoadingSceneAsync(string sceneName, Action actComplete = null)
    {
        SceneLoadingHandle.Instance.OnLoadingSceneAsync(sceneName, actComplete);
    }
    public void OnFadingSceneAsync(string sceneName, Action onComplete = null)
    {
        SceneLoadingHandle.Instance.OnFadingSceneAsync(sceneName, onComplete);
    }

    /// <summary>
    /// Only assigns the new state; nothing else reacts to the change here.
    /// </summary>
    public void OnSetGameState(GAME_STATE state)
    {
        if (state != gameState)
        {
            gameState = state;
        }
    }

    /// <summary>
    /// Strength level table used by both buy methods, which require levelStrong to be at least this
    /// value minus 1. Example: AK47 returns 4, so levelStrong 3 is enough.
    /// </summary>
    public int OnStrongRequire(PLAYER_ARMS arm)
    {
        switch (arm)
        {
            case PLAYER_ARMS.BOW:
                return 1;
            case PLAYER_ARMS.PISTOL:
                return 2;
            case PLAYER_ARMS.DUAL_PISTOL:
                return 3;
            case PLAYER_ARMS.AK47:
                return 4;
            case PLAYER_ARMS.SHOTGUN:
                return 5;
            case PLAYER_ARMS.GATLING_GUN:
                return 6;
            case PLAYER_ARMS.AWM_GUN:
                return 7;
            case PLAYER_ARMS.BAZOOKA:
                return 8;
            case PLAYER_ARMS.FIRE_GUN:
                return 10;
            case PLAYER_ARMS.THUNDER_GUN:
                return 12;
            case PLAYER_ARMS.NUCLEAR_GUN:
                return 14;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Returns the owned gun model, or null for an empty list or an unowned type.
    /// </summary>
    public ModelGun OnGetPlayerGun(PLAYER_ARMS type)
    {
        if (modelPlayerArm.ListGunType.Count == 0)
        {
            return null;
        }

        if (modelPlayerArm.ListGunType.Contains(type))
        {
            return modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(type)];
        }
        return null;
    }

    /// <summary>
    /// Unlike OnCheckItemExist, this returns null rather than a fresh model when the item is not
    /// owned.
    /// </summary>
    public ModelItem OnGetPlayerItem(ITEM_TYPE type)
    {
        if (modelPlayerItem.ListItemBoughtModel.Count == 0)
        {
            return null;
        }

        if (modelPlayerItem.ListItemBoughtID.Contains(type))
        {
            return modelPlayerItem.ListItemBoughtModel[modelPlayerItem.ListItemBoughtID.IndexOf(type)];
        }
        return null;
    }

    /// <summary>
    /// Clears slot 1 or slot 2 when it holds the arm's value, sets that gun's equip state to 0 and
    /// saves. A gun found in a slot is looked up by IndexOf, so it must also be in ListGunType.
    /// Slot 0 is never changed.
    /// </summary>
    public bool OnUnEquipArm(PLAYER_ARMS arm)
    {
        if (arm == PLAYER_ARMS.NONE)
        {
            return false;
        }

        if (modelPlayerArm.IDArmEquiped[1] == (int)arm)
        {
            modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)].OnSetEquipState(0);
            modelPlayerArm.IDArmEquiped[1] = -1;
            DataManager.OnSaveDataPlayerGun(modelPlayerArm);
            return true;
        }
        else if (modelPlayerArm.IDArmEquiped[2] == (int)arm)
        {
            modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)].OnSetEquipState(0);
            modelPlayerArm.IDArmEquiped[2] = -1;
            DataManager.OnSaveDataPlayerGun(modelPlayerArm);
            return true;
        }
        return false;
    }

    /// <summary>
    /// An owned arm goes into slot 1 if it is -1, else slot 2, with equip state 1 and a save. With
    /// both slots taken it returns false.
    /// </summary>
    public bool OnEquipArm(PLAYER_ARMS arm)
    {
        if (arm == PLAYER_ARMS.NONE)
        {
            return false;
        }

        if (!modelPlayerArm.ListGunType.Contains(arm))
        {
            return false;
        }

        if (modelPlayerArm.IDArmEquiped[1] == -1)
        {
            modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)].OnSetEquipState(1);
            modelPlayerArm.IDArmEquiped[1] = (int)arm;
            DataManager.OnSaveDataPlayerGun(modelPlayerArm);
            return true;
        }
        else if (modelPlayerArm.IDArmEquiped[2] == -1)
        {
            modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)].OnSetEquipState(1);
            modelPlayerArm.IDArmEquiped[2] = (int)arm;
            DataManager.OnSaveDataPlayerGun(modelPlayerArm);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gold price of each arm, or -1 for arms not listed.
    /// </summary>
    public int OnPriceNewArm(PLAYER_ARMS arm)
    {
        switch (arm)
        {
            case PLAYER_ARMS.BOW:
                return 500;
            case PLAYER_ARMS.PISTOL:
                return 2000;
            case PLAYER_ARMS.DUAL_PISTOL:
                return 4000;
            case PLAYER_ARMS.AK47:
                return 20000;
            case PLAYER_ARMS.SHOTGUN:
                return 25000;
            case PLAYER_ARMS.GATLING_GUN:
                return 50000;
            case PLAYER_ARMS.AWM_GUN:
                return 60000;
            case PLAYER_ARMS.BAZOOKA:
                return 80000;
            case PLAYER_ARMS.FIRE_GUN:
                return 100000;
            case PLAYER_ARMS.THUNDER_GUN:
                return 200000;
            case PLAYER_ARMS.NUCLEAR_GUN:
                return 300000;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Diamond price of each item type, or -1 for types not listed.
    /// </summary>
    public int OnPriceDiamondNewItem(ITEM_TYPE type)
    {
        switch (type)
        {
            case ITEM_TYPE.CARTRIDGE_BOX:
                return 18;
            case ITEM_TYPE.SHOE_SPEED:
                return 2;
            case ITEM_TYPE.POWER_DRINK:
                return 3;
            case ITEM_TYPE.BLOOD_BOX:
                return 7;
            case ITEM_TYPE.IRON:
                return 9;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Diamond price of each arm, or -1 for arms not listed.
    /// </summary>
    public int OnPriceDiamondNewArm(PLAYER_ARMS arm)
    {
        switch (arm)
        {
            case PLAYER_ARMS.BOW:
                return 500;
            case PLAYER_ARMS.PISTOL:
                return 18;
            case PLAYER_ARMS.DUAL_PISTOL:
                return 36;
            case PLAYER_ARMS.AK47:
                return 180;
            case PLAYER_ARMS.SHOTGUN:
                return 225;
            case PLAYER_ARMS.GATLING_GUN:
                return 450;
            case PLAYER_ARMS.AWM_GUN:
                return 540;
            case PLAYER_ARMS.BAZOOKA:
                return 720;
            case PLAYER_ARMS.FIRE_GUN:
                return 900;
            case PLAYER_ARMS.THUNDER_GUN:
                return 1800;
            case PLAYER_ARMS.NUCLEAR_GUN:
                return 2700;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Diamond version of OnBuyNewItem: same stacking and default-item logic, spending diamonds and
    /// refreshing diamond subscribers.
    /// </summary>
    public bool OnBuyNewItemDiamond(ITEM_TYPE type, int diamondRequire)
    {
        if (modelGameData.diamond.get() < diamondRequire)
        {
            return false;
        }

        ModelItem model = OnCheckItemExist(type);
        if (model.type != ITEM_TYPE.NONE)
        {
            model.quantity.increment();
            modelGameData.diamond.add(-diamondRequire);
            DataManager.OnSaveDataPlayerItem(modelPlayerItem);
            DataManager.OnSaveDataGame(modelGameData);
            Instance.OnUpdateDiamondText();
            return true;
        }
        else
        {
            ModelItem newItem = DataManager.OnGetModelItemDefault(type);
            newItem.state = 0;
            newItem.quantity.set(1);
            modelGameData.diamond.add(-diamondRequire);
            modelPlayerItem.ListItemBoughtModel.Add(newItem);
            modelPlayerItem.ListItemBoughtID.Add(type);
            DataManager.OnSaveDataGame(modelGameData);
            DataManager.OnSaveDataPlayerItem(modelPlayerItem);
            Instance.OnUpdateDiamondText();
            return true;
        }

    }

    /// <summary>
    /// Refuses an owned arm, too few diamonds, a failed GameSupportUI weapon level check, or a
    /// strength level below OnStrongRequire minus 1. Diamonds are spent only when DataManager has a
    /// default gun for the arm. The new gun is stored unequipped, and the purchase is reported with
    /// a false first flag, where onUnlockArm passes true.
    /// </summary>
    public bool OnBuyNewArmDiamond(PLAYER_ARMS arm, int diamondRequire)
    {
        if (modelPlayerArm.ListGunType.Contains(arm) || modelGameData.diamond.get() < diamondRequire || !GameSupportUI.OnCheckWeaponLevelRequire(arm))
        {
            return false;
        }

        if (modelPlayer.levelStrong.get() < (OnStrongRequire(arm) - 1))
        {
            return false;
        }
        else
        {
            ModelGun _gun = DataManager.OnGetModelGunDefault(arm);
            if (_gun != null)
            {
                modelGameData.diamond.add(-diamondRequire);
                modelPlayerArm.ListGunType.Add(arm);
                _gun.OnSetEquipState(0);
                modelPlayerArm.ListModelGun.Add(_gun);
                DataManager.OnSaveDataGame(modelGameData);
                DataManager.OnSaveDataPlayerGun(modelPlayerArm);
                APIController.Instance.PostWeaponBoughtTracking(false, (int)arm);
                Instance.OnUpdateDiamondText();
                return true;
            }
        }


        return false;

    }
    /// <summary>
    /// Gold version of OnBuyNewArmDiamond, with the same refusal checks and the same unequipped,
    /// reported new gun.
    /// </summary>
    public bool OnBuyNewArm(PLAYER_ARMS arm, int goldRequire)
    {
        if (modelPlayerArm.ListGunType.Contains(arm) || modelGameData.gold.get() < goldRequire || !GameSupportUI.OnCheckWeaponLevelRequire(arm))
        {
            return false;
        }

        if (modelPlayer.levelStrong.get() < (OnStrongRequire(arm) - 1))
        {
            return false;
        }
        else
        {
            ModelGun _gun = DataManager.OnGetModelGunDefault(arm);
            if (_gun != null)
            {
                modelGameData.gold.add(-goldRequire);
                modelPlayerArm.ListGunType.Add(arm);
                _gun.OnSetEquipState(0);
                modelPlayerArm.ListModelGun.Add(_gun);
                DataManager.OnSaveDataGame(modelGameData);
                DataManager.OnSaveDataPlayerGun(modelPlayerArm);
                APIController.Instance.PostWeaponBoughtTracking(false, (int)arm);
                Instance.OnUpdateGoldText();
                return true;
            }
        }


        return false;

    }

    /// <summary>
    /// Adds an arm at no cost and unequipped. DataManager must return a default gun for it, since
    /// _gun is used directly.
    /// </summary>
    public bool OnAddNewArm(PLAYER_ARMS arm)
    {
        if (modelPlayerArm.ListGunType.Contains(arm))
        {
            return false;
        }

        ModelGun _gun = DataManager.OnGetModelGunDefault(arm);
        modelPlayerArm.ListGunType.Add(arm);
        _gun.OnSetEquipState(0);
        modelPlayerArm.ListModelGun.Add(_gun);
        DataManager.OnSaveDataGame(modelGameData);
        DataManager.OnSaveDataPlayerGun(modelPlayerArm);
        return true;
    }

    /// <summary>
    /// The damage is stored as given, not computed here; OnCalculateUpgradeArmDamage gives the
    /// value for the next level. The gun's damage level is then raised by one and both models are
    /// saved.
    /// </summary>
    public bool OnUpgradeArmDamage(PLAYER_ARMS arm, int goldRequire, int damageBullet)
    {
        if (modelPlayerArm.ListGunType.Count == 0 || !modelPlayerArm.ListGunType.Contains(arm) || modelGameData.gold.get() < goldRequire)
        {
            return false;
        }

        modelGameData.gold.add(-goldRequire);
        modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)].modelBullet.damage = damageBullet;
        modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)].OnIncrementLevelDamage();

        DataManager.OnSaveDataGame(modelGameData);
        DataManager.OnSaveDataPlayerGun(modelPlayerArm);
        Instance.OnUpdateGoldText();

        return true;
    }

    /// <summary>
    /// Returns -1 for an unowned arm, so the private helper can index the gun lists without a
    /// check.
    /// </summary>
    public int OnPriceUpgradeArmDamage(PLAYER_ARMS arm)
    {
        if (modelPlayerArm.ListGunType.Count == 0 || !modelPlayerArm.ListGunType.Contains(arm))
        {
            return -1;
        }

        return onPriceUpgradeArmDamage(arm);
    }

    /// <summary>
    /// Same -1 guard in front of the private damage formula.
    /// </summary>
    public int OnCalculateUpgradeArmDamage(PLAYER_ARMS arm)
    {
        if (modelPlayerArm.ListGunType.Count == 0 || !modelPlayerArm.ListGunType.Contains(arm))
        {
            return -1;
        }

        return onCalculateUpgradeArmDamage(arm);
    }

    /// <summary>
    /// The gun's full-ammo capacity becomes numberBullet, and its current bullets grow by the
    /// capacity increase. Example: capacity 30, current 12 and new capacity 40 give 12 + 40 - 30 =
    /// 22 bullets and capacity 40.
    /// </summary>
    public bool OnUpgradeNumberBullet(PLAYER_ARMS arm, int goldRequire, int numberBullet)
    {
        if (modelPlayerArm.ListGunType.Count == 0 || !modelPlayerArm.ListGunType.Contains(arm) || modelGameData.gold.get() < goldRequire)
        {
            return false;
        }

        modelGameData.gold.add(-goldRequire);
        modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)].OnIncrementLevelAmmo();
        // Uses the old capacity, so this has to run before the next line overwrites it.
        modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)].numberBullet += numberBullet - modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)].numberBulletFullAmmo;
        modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)].numberBulletFullAmmo = numberBullet;

        DataManager.OnSaveDataGame(modelGameData);
        DataManager.OnSaveDataPlayerGun(modelPlayerArm);
        Instance.OnUpdateGoldText();
        return true;
    }

    /// <summary>
    /// Adds the bought bullets to the current count with no cap at the full-ammo capacity.
    /// </summary>
    public bool OnBuyBullet(PLAYER_ARMS arm, int goldRequire, int numberBullet)
    {
        if (modelPlayerArm.ListGunType.Count == 0 || !modelPlayerArm.ListGunType.Contains(arm) || modelGameData.gold.get() < goldRequire)
        {
            return false;
        }

        modelGameData.gold.add(-goldRequire);
        modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)].numberBullet += numberBullet;
        DataManager.OnSaveDataGame(modelGameData);
        DataManager.OnSaveDataPlayerGun(modelPlayerArm);
        Instance.OnUpdateGoldText();
        return true;
    }

    /// <summary>
    /// Same -1 guard in front of the private ammo formula.
    /// </summary>
    public int OnCalculateUpgradeNumberBullet(PLAYER_ARMS arm)
    {
        if (modelPlayerArm.ListGunType.Count == 0 || !modelPlayerArm.ListGunType.Contains(arm))
        {
            return -1;
        }

        return onCalculateUpgradeNumberBullet(arm);
    }

    public int OnPriceUpgradeNumberBullet(PLAYER_ARMS arm)
    {
        if (modelPlayerArm.ListGunType.Count == 0 || !modelPlayerArm.ListGunType.Contains(arm))
        {
            return -1;
        }

        return onPriceUpgradeNumberBullet(arm);
    }
    #region SPELL_UPGRADE

    /// <summary>
    /// Sets the FLASH spell's cooldown and mana cost to the given values and raises its level by
    /// one. FLASH must be in the owned spell list.
    /// </summary>
    public bool OnUpgradeSpellFlash(int goldRequire, int manaCost, int CoolDown)
    {
        if (modelGameData.gold.get() < goldRequire)
        {
            return false;
        }

        modelGameData.gold.add(-goldRequire);
        modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(SPELL_TYPE.FLASH)].coolDown.set(CoolDown);
        modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(SPELL_TYPE.FLASH)].manaCost.set(manaCost);
        modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(SPELL_TYPE.FLASH)].spellLevel.increment();

        DataManager.OnSaveDataGame(modelGameData);
        DataManager.OnSaveDataPlayerSpell(modelPlayerSpell);
        Instance.OnUpdateGoldText();
        return true;
    }

    /// <summary>
    /// Raises the ROCKET_DROP level by one and adds 5 to its mana cost. The spell must be owned.
    /// </summary>
    public bool OnUpgradeSpellRocketDrop(int goldRequire)
    {
        if (modelGameData.gold.get() < goldRequire)
        {
            return false;
        }

        modelGameData.gold.add(-goldRequire);
        modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(SPELL_TYPE.ROCKET_DROP)].spellLevel.increment();
        modelPlayerSpell.ListSpellBoughtModel[modelPlayerSpell.ListSpellBoughtID.IndexOf(SPELL_TYPE.ROCKET_DROP)].manaCost.add(5);

        DataManager.OnSaveDataGame(modelGameData);
        DataManager.OnSaveDataPlayerSpell(modelPlayerSpell);
        Instance.OnUpdateGoldText();
        return true;
    }
    #endregion

    #region SWORD_UPGRADE
    /// <summary>
    /// The sword damage is stored as given and its damage level raised by one.
    /// </summary>
    public bool OnUpgradeSwordDamage(int goldRequire, float damage)
    {
        if (modelGameData.gold.get() < goldRequire)
        {
            return false;
        }

        modelGameData.gold.add(-goldRequire);
        _modelSword.damage = damage;
        _modelSword.OnIncrementLevelDamage();
        DataManager.OnSaveDataGame(modelGameData);
        DataManager.OnSaveDataSword(_modelSword);
        Instance.OnUpdateGoldText();

        return true;
    }

    /// <summary>
    /// Price grows by 5 per level: level 0 costs 100 + 5 * 1 = 105.
    /// </summary>
    public int OnPriceUpgradeSwordDamage()
    {
        return 100 + 5 * (_modelSword.levelDamage + 1);
    }

    /// <summary>
    /// Returns 0 from damage level 9 on. Otherwise it returns the sword's base damage plus 30 per
    /// next level, so level 0 gives base + 30.
    /// </summary>
    public float OnCalculateUpgradeSwordDamage()
    {
        if (_modelSword.levelDamage >= 9)
        {
            return 0;
        }
        else
        {
            return DataManager.OnGetBaseDamage(PLAYER_ARMS.SWORD) + (_modelSword.levelDamage + 1) * 30;
        }
    }
    #endregion

    #region HP
    /// <summary>
    /// Next HP value: level 2 gives 100 + 3 * 25 = 175.
    /// </summary>
    public int OnCalculateUpgradePlayerHP()
    {
        return 100 + (modelPlayer.levelHP.get() + 1) * 25;
    }
    /// <summary>
    /// HP upgrade price: level 2 costs 100 + 1000 * 3 = 3100.
    /// </summary>
    public int OnPriceUpgradePlayerHP()
    {
        return 100 + 1000 * (modelPlayer.levelHP.get() + 1);
    }


    #endregion

    #region SPEED
    /// <summary>
    /// Matches what playerSpeed will return after one more speed level. Example: level 0 gives 2.6.
    /// </summary>
    public float OnCalculateUpgradePlayerSpeed()
    {
        return 2.5f + (modelPlayer.levelSpeed.get() + 1) * 0.1f;
    }

    /// <summary>
    /// Level 0 costs 100 + 500 = 600.
    /// </summary>
    public int OnPriceUpgradeSpeed()
    {
        return 100 + 500 * (modelPlayer.levelSpeed.get() + 1);
    }
    #endregion

    #region STRONG
    /// <summary>
    /// Next strength value: level 0 gives 10 + 10 = 20.
    /// </summary>
    public float OnCalculateUpgradePlayerStrong()
    {
        return 10 + (modelPlayer.levelStrong.get() + 1) * 10;

    }

    /// <summary>
    /// Level 0 costs 100 + 800 = 900.
    /// </summary>
    public int OnPriceUpgradeStrong()
    {
        return 100 + 800 * (modelPlayer.levelStrong.get() + 1);
    }

    #endregion

    /// <summary>
    /// Stores the given HP, raises the HP level, then spends gold and saves both models.
    /// </summary>
    public bool OnUpgradePlayerHP(int goldRequire, float playerHP)
    {
        if (modelGameData.gold.get() < goldRequire)
        {
            return false;
        }

        modelPlayer.hp.set(playerHP);
        modelPlayer.OnIncrementLevelHP();

        modelGameData.gold.add(-goldRequire);
        DataManager.OnSaveDataPlayer(modelPlayer);
        DataManager.OnSaveDataGame(modelGameData);
        Instance.OnUpdateGoldText();
        return true;
    }


    /// <summary>
    /// The stored speed is set, but playerSpeed reads only levelSpeed, so the level raise here is
    /// what changes it.
    /// </summary>
    public bool OnUpgradePlayerSpeed(int goldRequire, float playerSpeed)
    {
        if (modelGameData.gold.get() < goldRequire)
        {
            return false;
        }

        modelGameData.gold.add(-goldRequire);
        modelPlayer.speed.set(playerSpeed);
        modelPlayer.OnIncrementLevelSpeed();
        DataManager.OnSaveDataPlayer(modelPlayer);
        DataManager.OnSaveDataGame(modelGameData);
        Instance.OnUpdateGoldText();
        return true;
    }


    /// <summary>
    /// Stores the given strength and raises the strength level, which the arm purchase checks
    /// compare with OnStrongRequire.
    /// </summary>
    public bool OnUpgradePlayerStrong(int goldRequire, float playerStrong)
    {
        if (modelGameData.gold.get() < goldRequire)
        {
            return false;
        }

        modelGameData.gold.add(-goldRequire);
        modelPlayer.strong.set(playerStrong);
        modelPlayer.OnIncrementLevelStrong();
        DataManager.OnSaveDataPlayer(modelPlayer);
        DataManager.OnSaveDataGame(modelGameData);
        Instance.OnUpdateGoldText();
        return true;
    }

    /// <summary>
    /// Rocket damage per spell level, from 300 at level 1 to 800 at level 10. Any other level,
    /// including 0, gives 100.
    /// </summary>
    public float OnGetRocketDamage(int Level)
    {
        switch (Level)
        {
            case 1:
                return 300;
            case 2:
                return 400;
            case 3:
                return 450;
            case 4:
                return 500;
            case 5:
                return 550;
            case 6:
                return 600;
            case 7:
                return 650;
            case 8:
                return 700;
            case 9:
                return 750;
            case 10:
                return 800;
            default:
                return 100;
        }
    }

    /// <summary>
    /// Jump distance is 2 times a level factor: levels 1 to 4 give 4, levels 5 to 9 give 5, and
    /// level 10 gives 6. Other levels return 2 directly.
    /// </summary>
    public float OnGetFlashDistance(int Level)
    {
        const float baseDistance = 2f;
        float initDistance;
        switch (Level)
        {
            case 1:
            case 2:
            case 3:
            case 4:
                initDistance = 2.0f;
                break;
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                initDistance = 2.5f;
                break;
            case 10:
                initDistance = 3f;
                break;
            default:
                return baseDistance;
        }

        return baseDistance * initDistance;
    }
    #region MODEL_LEVEL

    /// <summary>
    /// One parsed JSON per map, indexed by the map type's value minus one. onGetJsonData fills it,
    /// and it is empty before that step.
    /// </summary>
    List<JSONObject> ListJsonDataMap = new List<JSONObject>();
    /// <summary>
    /// Builds a fresh ModelLevel without touching _modelLevel or applying the stored rank. An index
    /// at or past the level count returns null.
    /// </summary>
    public ModelLevel OnGetDataMap(MAP_TYPES type, int _indexLevel)
    {
        int indexMap = (int)type - 1;
        var jsonObject = ListJsonDataMap[indexMap];
        int countLevel = jsonObject.GetField("ModelLevel").Count;
        if (_indexLevel < countLevel)
        {
            var model = new ModelLevel();
            model.OnParseData(type, jsonObject.GetField("ModelLevel")[_indexLevel]);

            return model;
        }

        return null;
    }

    /// <summary>
    /// Gives each level of the map a flag that is true when its JSON has a "LevelBossData" field.
    /// </summary>
    public bool[] OnGetBossMap(MAP_TYPES type)
    {
        int indexMap = (int)type - 1;
        var jsonObject = ListJsonDataMap[indexMap];
        int countLevel = jsonObject.GetField("ModelLevel").Count;
        bool[] boss = new bool[countLevel];
        for (int i = 0; i < countLevel; i++)
        {
            boss[i] = jsonObject.GetField("ModelLevel")[i].HasField("LevelBossData");
        }

        return boss;
    }

    /// <summary>
    /// Passes the current progress map and level to analytics.
    /// </summary>
    public void OnSetupCurrentLevelSelected()
    {
        GameAnalys.Instance.OnSetData(modelGameMap.type, modelGameMap.level);
    }

    /// <summary>
    /// Returns the map's stored idLevel, which OnGameWin advances.
    /// </summary>
    public int GetCurrentLevelOfMap(MAP_TYPES type)
    {
        int mapIndex = (int)type - 1;
        return _modelGameMap.listMap[mapIndex].idLevel;
    }

    /// <summary>
    /// Marks the reward claimed in memory only; the "GameStarReward" pref is not written here. An
    /// index other than 0 to 2 changes nothing.
    /// </summary>
    public void SetStarRewardClaim(MAP_TYPES type, int index)
    {
        switch (index)
        {
            case 0:
                _gameStarReward.GameReward[(int)type - 1].Reward1.isClaimed = true;
                break;
            case 1:
                _gameStarReward.GameReward[(int)type - 1].Reward2.isClaimed = true;
                break;
            case 2:
                _gameStarReward.GameReward[(int)type - 1].Reward3.isClaimed = true;
                break;
        }
    }

    #endregion

    #region CHECKIN_GIFT
    /// <summary>
    /// Returns the index of the last claimed day at the end of the leading run of claimed days. It
    /// returns 0 when day 0 is unclaimed, and the last index when every day is claimed. Example:
    /// flags 1, 1, 0, ... give 1. The list must not be empty, since index 0 is read first.
    /// </summary>
    public int OnGetCurrentDayCheckIn()
    {
        if (modelGameData.statusCheckin[0] == 0)
        {
            return 0;
        }

        for (int i = 0; i < modelGameData.statusCheckin.Count; i++)
        {
            if (i < modelGameData.statusCheckin.Count - 1)
            {
                if (modelGameData.statusCheckin[i] == 1 && modelGameData.statusCheckin[i + 1] == 0)
                {
                    return i;
                }
            }
            else
            {
                if (modelGameData.statusCheckin[i] == 1)
                {
                    return modelGameData.statusCheckin.Count - 1;
                }
            }
        }

        return 29;
    }

    /// <summary>
    /// True while any day is still unclaimed.
    /// </summary>
    public bool OnGetCanRecieveCheckInReward()
    {
        for (int i = 0; i < modelGameData.statusCheckin.Count; i++)
        {
            if (modelGameData.statusCheckin[i] == 0)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Marks the given day claimed and saves. day must be a valid index into the flags.
    /// </summary>
    public void OnSaveCurrentDayCheckIn(int day)
    {
        modelGameData.statusCheckin[day] = 1;
        DataManager.OnSaveDataGame(modelGameData);
    }

    #endregion
    /// <summary>
    /// Below tier 6 it clears ForceGetOnlineReward and restarts the one-second tickTime, continuing
    /// from the current elapsedTime. At tier 6 it sets HideOnlineReward and tells the home UI when
    /// one exists.
    /// </summary>
    public void StartCountOnlineReward()
    {
        if (levelOnlineReward < 6)
        {
            ForceGetOnlineReward = false;
            InvokeRepeating("tickTime", 0f, 1f);
        }
        else
        {
            HideOnlineReward = true;
            if (UIHomeHandle.Instance != null)
            {
                UIHomeHandle.Instance.OnHideOnlineReward();
            }
        }
    }

    /// <summary>
    /// Works out where FLASH lands: the joystick direction scaled by the level's jump distance and
    /// added to the player's position. The result is clamped to camera bounds shrunk by fixed
    /// margins.
    /// </summary>
    private Vector3 GetFlashPosition(int Level)
    {

        float maxBoundVectX = CameraHandle.Instance.maxBGPositionX - 1.3f;
        float maxBoundVectY = CameraHandle.Instance.maxY - 2.8f;
        float minBoundVectY = CameraHandle.Instance.minY + 2.5f;
        float initFlashDistance = OnGetFlashDistance(Level);

        // With no joystick input, the jump goes one unit left or right along the way the body
        // faces. The joystick vector is used as read, so its length scales the jump.
        var dir = GamePlayUIHandle.Instance.joyStick.inputVector;
        if (dir.x == 0 && dir.y == 0)
        {
            if (PlayerController.Instance.isBodyLeft)
            {
                dir = new Vector3(-1, 0, 0);
            }
            else
            {
                dir = new Vector3(1, 0, 0);
            }
        }
        // Example: level 1 (distance 4) with input (1, 0) from x 2 gives x 6, clamped to
        // maxBGPositionX - 1.3 when beyond it.
        dir *= initFlashDistance;
        dir.x += PlayerController.Instance.gameObject.transform.position.x;
        dir.y += PlayerController.Instance.gameObject.transform.position.y;
        dir.z = PlayerController.Instance.gameObject.transform.position.z;

        if (dir.x > maxBoundVectX)
        {
            dir = new Vector3(maxBoundVectX, dir.y);
        }
        else if (dir.x < -maxBoundVectX)
        {
            dir = new Vector3(-maxBoundVectX, dir.y);
        }

        // Y is clamped to 0.01 inside the vertical bounds.
        if (dir.y > maxBoundVectY)
        {
            dir = new Vector3(dir.x, maxBoundVectY - 0.01f);
        }
        else if (dir.y < minBoundVectY)
        {
            dir = new Vector3(dir.x, minBoundVectY + 0.01f);
        }

        return dir;
    }

    #region LOCAL_DATA_PLAYER
    /// <summary>
    /// Each load step waits for the end of a frame, so loading spans several frames. The event step
    /// calls OnGetPlayerGun, so it must come after the gun step. The map JSON must be in place
    /// before OnCreateModelLevel or OnGetDataMap is used. GAME_STATE.START is set before spells,
    /// star rewards and check-in data load.
    /// </summary>
    IEnumerator onLoadData()
    {
        yield return new WaitForEndOfFrame();
        onGetDataPlayerLocal();

        yield return new WaitForEndOfFrame();
        onGetDataGameLocal();

        yield return new WaitForEndOfFrame();
        onGetDataGunLocal();

        yield return new WaitForEndOfFrame();
        onGetDataEventLocal();

        yield return new WaitForEndOfFrame();
        onGetJsonData();
        yield return new WaitForEndOfFrame();
        OnSetGameState(GAME_STATE.START);

        yield return new WaitForEndOfFrame();
        onGetDataSpellLocal();

        yield return new WaitForEndOfFrame();
        onGetGameStarReward();

        yield return new WaitForEndOfFrame();
        onGetGameCheckInGift();
    }

    /// <summary>
    /// Reads the daily gift definitions from Resources with Newtonsoft.Json into checkinGiftData.
    /// </summary>
    void onGetGameCheckInGift()
    {
        TextAsset dataGameJson2 = Resources.Load<TextAsset>("JSON/DailyGift");
        checkinGiftData = JsonConvert.DeserializeObject<CheckinGiftModel>(dataGameJson2.text);
    }

    /// <summary>
    /// Reward definitions come from JSON, and claimed flags from the "GameStarReward" pref as a
    /// flat bool array with three entries per map: Reward1, Reward2 and Reward3 at positions j * 3,
    /// j * 3 + 1 and j * 3 + 2. Example: the third map, j = 2, uses entries 6, 7 and 8.
    /// </summary>
    void onGetGameStarReward()
    {
        {
            TextAsset dataGameJson = Resources.Load<TextAsset>("JSON/GameStarReward");
            _gameStarReward = JsonConvert.DeserializeObject<GameStarRewardModel>(dataGameJson.text);

            if (PlayerPrefs.HasKey("GameStarReward"))
            {
                var data = PlayerPrefs.GetString("GameStarReward");
                bool[] claimedFlags = JsonConvert.DeserializeObject<bool[]>(data);

                // A saved array shorter than three per map is padded with false and written back.
                // A longer one is used as it is, and its extra entries are ignored.
                if (claimedFlags.Length < _gameStarReward.GameReward.Count * 3)
                {
                    bool[] newdata = new bool[_gameStarReward.GameReward.Count * 3];

                    for (int i = 0; i < newdata.Length; i++)
                    {
                        if (i < claimedFlags.Length)
                        {
                            newdata[i] = claimedFlags[i];
                        }
                        else
                        {
                            newdata[i] = false;
                        }
                    }

                    PlayerPrefs.SetString("GameStarReward", JsonConvert.SerializeObject(newdata));
                    PlayerPrefs.Save();

                    for (int j = 0; j < _gameStarReward.GameReward.Count; j++)
                    {
                        _gameStarReward.GameReward[j].Reward1.isClaimed = newdata[(j * 3) + 0];
                        _gameStarReward.GameReward[j].Reward2.isClaimed = newdata[(j * 3) + 1];
                        _gameStarReward.GameReward[j].Reward3.isClaimed = newdata[(j * 3) + 2];
                    }
                }
                else
                {
                    for (int j = 0; j < _gameStarReward.GameReward.Count; j++)
                    {
                        _gameStarReward.GameReward[j].Reward1.isClaimed = claimedFlags[(j * 3) + 0];
                        _gameStarReward.GameReward[j].Reward2.isClaimed = claimedFlags[(j * 3) + 1];
                        _gameStarReward.GameReward[j].Reward3.isClaimed = claimedFlags[(j * 3) + 2];
                    }
                }
            }
            else
            {
                // With no saved pref, every reward starts unclaimed and the all-false array is
                // saved.
                bool[] newdata = new bool[_gameStarReward.GameReward.Count * 3];

                for (int i = 0; i < newdata.Length; i++)
                {
                    newdata[i] = false;
                }

                PlayerPrefs.SetString("GameStarReward", JsonConvert.SerializeObject(newdata));
                PlayerPrefs.Save();

                for (int j = 0; j < _gameStarReward.GameReward.Count; j++)
                {
                    _gameStarReward.GameReward[j].Reward1.isClaimed = newdata[(j * 3) + 0];
                    _gameStarReward.GameReward[j].Reward2.isClaimed = newdata[(j * 3) + 1];
                    _gameStarReward.GameReward[j].Reward3.isClaimed = newdata[(j * 3) + 2];
                }
            }
        }
    }

    /// <summary>
    /// Loads "JSON/map1" through "JSON/map5" into five entries, replacing any earlier list.
    /// </summary>
    void onGetJsonData()
    {
        ListJsonDataMap = new List<JSONObject>();
        for (int i = 0; i < 5; i++)
        {
            TextAsset gameData = Resources.Load<TextAsset>("JSON/map" + (i + 1));
            JSONObject _object = new JSONObject(gameData.text, -2, false, false);
            ListJsonDataMap.Add(_object);
        }
    }

    void onGetDataPlayerLocal()
    {
        modelPlayer = DataManager.OnLoadDataPlayer();
    }

    /// <summary>
    /// Loads game data, sword, items, map progress and lucky wheel in one step, all before guns and
    /// events.
    /// </summary>
    void onGetDataGameLocal()
    {
        modelGameData = DataManager.OnLoadDataGame();
        _modelSword = DataManager.OnLoadDataSword();
        modelPlayerItem = DataManager.OnLoadDataPlayerItem();
        _modelGameMap = DataManager.OnLoadDataGameMap();
        _modelLuckyWheel = DataManager.OnLoadDataLuckyWheel();
    }
    #endregion

    /// <summary>
    /// Adds DataManager's default gun when one exists and the arm is not yet owned. It is stored
    /// unequipped at no cost and reported with a true first flag.
    /// </summary>
    void onUnlockArm(PLAYER_ARMS arm)
    {
        ModelGun newGun = DataManager.OnGetModelGunDefault(arm);
        if (newGun != null && !modelPlayerArm.ListGunType.Contains(arm))
        {
            APIController.Instance.PostWeaponBoughtTracking(true, (int)arm);
            modelPlayerArm.ListGunType.Add(arm);
            newGun.OnSetEquipState(0);
            modelPlayerArm.ListModelGun.Add(newGun);
            DataManager.OnSaveDataPlayerGun(modelPlayerArm);
        }
    }

    void onGetDataSpellLocal()
    {
        modelPlayerSpell = DataManager.OnLoadDataPlayerSpell();
    }
    #region LOCAL_DATA_GUN
    void onGetDataGunLocal()
    {
        modelPlayerArm = DataManager.OnLoadDataPlayerGun();
    }
    #endregion
    #region LOCAL_DATA_EVENT
    /// <summary>
    /// Decides whether the event shows this session from the age of its stored binary DateTime,
    /// then saves the event.
    /// </summary>
    void onGetDataEventLocal()
    {
        _modelEvent = DataManager.OnLoadDataEvent();
        _modelEvent.isShowEvent = true;
        if (Instance.OnGetPlayerGun(_modelEvent.playerArm) == null)
        {
            // Without the event's gun: more than 48 hours calls OnResetTime, between 24 and 48
            // hours hides the event, and less keeps it shown.
            TimeSpan interval = DateTime.Now - DateTime.FromBinary(_modelEvent.dateTime);
            if (interval.TotalSeconds > 48 * 60 * 60)
            {
                _modelEvent.OnResetTime();
            }
            else if (interval.TotalSeconds > 24 * 60 * 60)
            {
                _modelEvent.isShowEvent = false;
            }
        }
        else
        {
            // With the gun already owned: more than 48 hours calls OnResetEvent up to 20 times
            // until the gun is not owned; otherwise the event is hidden. Example: owned and 30
            // hours old means the event is hidden.
            TimeSpan interval = DateTime.Now - DateTime.FromBinary(_modelEvent.dateTime);
            if (interval.TotalSeconds > 48 * 60 * 60)
            {
                var maxLoop = 20;
                for (int i = 0; i < maxLoop; i++)
                {
                    _modelEvent.OnResetEvent();
                    if (OnGetPlayerGun(_modelEvent.playerArm) == null)
                    {
                        break;
                    }
                }
            }
            else
            {
                _modelEvent.isShowEvent = false;
            }
        }

        DataManager.OnSaveDataEvent(_modelEvent);
    }
    #endregion

    #region DATA_GUN_BASE_ON_EVENT
    /// <summary>
    /// Returns 0 from ammo level 9 on. Otherwise it returns the base ammo plus a per-arm step times
    /// the next level: 15 for AK47, 20 for GATLING_GUN and 10 for the rest. Example: AK47 at level
    /// 2 gives base + 45. The arm must be owned, which the public wrapper checks.
    /// </summary>
    int onCalculateUpgradeNumberBullet(PLAYER_ARMS _type)
    {
        ModelGun _Gun = modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(_type)];
        if (_Gun.levelAmmo >= 9)
        {
            return 0;
        }

        switch (_type)
        {
            case PLAYER_ARMS.BOW:
                return DataManager.OnGetBaseAmmo(_type) + (_Gun.levelAmmo + 1) * 10;
            case PLAYER_ARMS.PISTOL:
                return DataManager.OnGetBaseAmmo(_type) + (_Gun.levelAmmo + 1) * 10;
            case PLAYER_ARMS.DUAL_PISTOL:
                return DataManager.OnGetBaseAmmo(_type) + (_Gun.levelAmmo + 1) * 10;
            case PLAYER_ARMS.AK47:
                return DataManager.OnGetBaseAmmo(_type) + (_Gun.levelAmmo + 1) * 15;
            case PLAYER_ARMS.SHOTGUN:
                return DataManager.OnGetBaseAmmo(_type) + (_Gun.levelAmmo + 1) * 10;
            case PLAYER_ARMS.GATLING_GUN:
                return DataManager.OnGetBaseAmmo(_type) + (_Gun.levelAmmo + 1) * 20;
            case PLAYER_ARMS.AWM_GUN:
                return DataManager.OnGetBaseAmmo(_type) + (_Gun.levelAmmo + 1) * 10;
            case PLAYER_ARMS.BAZOOKA:
                return DataManager.OnGetBaseAmmo(_type) + (_Gun.levelAmmo + 1) * 10;
            case PLAYER_ARMS.FIRE_GUN:
                return DataManager.OnGetBaseAmmo(_type) + (_Gun.levelAmmo + 1) * 10;
            case PLAYER_ARMS.THUNDER_GUN:
                return DataManager.OnGetBaseAmmo(_type) + (_Gun.levelAmmo + 1) * 10;
            case PLAYER_ARMS.NUCLEAR_GUN:
                return DataManager.OnGetBaseAmmo(_type) + (_Gun.levelAmmo + 1) * 10;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Price starts at a per-arm base and adds a per-arm step for each next level. Example: BAZOOKA
    /// at level 0 costs 550 + 40 = 590.
    /// </summary>
    int onPriceUpgradeNumberBullet(PLAYER_ARMS arm)
    {
        ModelGun _Gun = modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)];
        switch (arm)
        {
            case PLAYER_ARMS.BOW:
                return 200 + 10 * (_Gun.levelAmmo + 1);
            case PLAYER_ARMS.PISTOL:
                return 250 + 10 * (_Gun.levelAmmo + 1);
            case PLAYER_ARMS.DUAL_PISTOL:
                return 300 + 10 * (_Gun.levelAmmo + 1);
            case PLAYER_ARMS.AK47:
                return 350 + 10 * (_Gun.levelAmmo + 1);
            case PLAYER_ARMS.SHOTGUN:
                return 400 + 10 * (_Gun.levelAmmo + 1);
            case PLAYER_ARMS.GATLING_GUN:
                return 450 + 20 * (_Gun.levelAmmo + 1);
            case PLAYER_ARMS.AWM_GUN:
                return 500 + 20 * (_Gun.levelAmmo + 1);
            case PLAYER_ARMS.BAZOOKA:
                return 550 + 40 * (_Gun.levelAmmo + 1);
            case PLAYER_ARMS.FIRE_GUN:
                return 600 + 40 * (_Gun.levelAmmo + 1);
            case PLAYER_ARMS.THUNDER_GUN:
                return 650 + 60 * (_Gun.levelAmmo + 1);
            case PLAYER_ARMS.NUCLEAR_GUN:
                return 700 + 60 * (_Gun.levelAmmo + 1);
            default:
                return -1;
        }
    }

    /// <summary>
    /// Parses the level into _modelLevel and applies its stored rank from map progress. An index
    /// past the level count leaves _modelLevel as it was.
    /// </summary>
    void onGetDataMap(MAP_TYPES type, int _indexLevel)
    {
        int indexMap = (int)type - 1;
        var jsonObject = ListJsonDataMap[indexMap];
        int countLevel = jsonObject.GetField("ModelLevel").Count;
        if (_indexLevel < countLevel)
        {
            var model = new ModelLevel();
            model.OnParseData(type, jsonObject.GetField("ModelLevel")[_indexLevel]);
            _modelLevel = model;
            _modelLevel.OnSetLevelRank(_modelGameMap.listMap[indexMap].levels[_indexLevel]);
        }
    }

    /// <summary>
    /// Returns 0 from damage level 9 on. Otherwise it returns the base damage plus a per-arm step
    /// times the next level. Example: BOW at level 0 gives base + 15.
    /// </summary>
    int onCalculateUpgradeArmDamage(PLAYER_ARMS _type)
    {
        ModelGun _Gun = modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(_type)];
        if (_Gun.levelDamage >= 9)
        {
            return 0;
        }

        switch (_type)
        {
            case PLAYER_ARMS.BOW:
                return DataManager.OnGetBaseDamage(_type) + 15 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.PISTOL:
                return DataManager.OnGetBaseDamage(_type) + 20 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.DUAL_PISTOL:
                return DataManager.OnGetBaseDamage(_type) + 20 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.AK47:
                return DataManager.OnGetBaseDamage(_type) + 25 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.SHOTGUN:
                return DataManager.OnGetBaseDamage(_type) + 35 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.GATLING_GUN:
                return DataManager.OnGetBaseDamage(_type) + 35 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.AWM_GUN:
                return DataManager.OnGetBaseDamage(_type) + 80 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.BAZOOKA:
                return DataManager.OnGetBaseDamage(_type) + 100 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.FIRE_GUN:
                return DataManager.OnGetBaseDamage(_type) + 40 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.THUNDER_GUN:
                return DataManager.OnGetBaseDamage(_type) + 40 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.NUCLEAR_GUN:
                return DataManager.OnGetBaseDamage(_type) + 150 * (_Gun.levelDamage + 1);
            default:
                return -1;
        }
    }

    /// <summary>
    /// Uses the same price table as onPriceUpgradeNumberBullet but follows the damage level.
    /// Example: NUCLEAR_GUN at level 1 costs 700 + 60 * 2 = 820.
    /// </summary>
    int onPriceUpgradeArmDamage(PLAYER_ARMS arm)
    {
        ModelGun _Gun = modelPlayerArm.ListModelGun[modelPlayerArm.ListGunType.IndexOf(arm)];
        switch (arm)
        {
            case PLAYER_ARMS.BOW:
                return 200 + 10 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.PISTOL:
                return 250 + 10 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.DUAL_PISTOL:
                return 300 + 10 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.AK47:
                return 350 + 10 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.SHOTGUN:
                return 400 + 10 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.GATLING_GUN:
                return 450 + 20 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.AWM_GUN:
                return 500 + 20 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.BAZOOKA:
                return 550 + 40 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.FIRE_GUN:
                return 600 + 40 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.THUNDER_GUN:
                return 650 + 60 * (_Gun.levelDamage + 1);
            case PLAYER_ARMS.NUCLEAR_GUN:
                return 700 + 60 * (_Gun.levelDamage + 1);
            default:
                return -1;
        }
    }
    #endregion
}
