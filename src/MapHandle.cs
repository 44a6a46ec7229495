/*
 * Drives the level-selection world map: five map panels sit side by side 22 units apart, and each
 * has its own list of level colliders. Awake blocks level clicks. Start builds a fixed pool of
 * achievement markers, picks the map and level to focus (stepping forward one level when auto-next
 * is set), slides the container to that map and shows it through OnZoomInMap. Showing a map
 * enables colliders up to the furthest reachable level, fills markers for earlier levels, and
 * places the flag and the zombie icon. When auto-next is set, the level is also selected through
 * UIMapHandle. A level click stores the level model in GameManager and opens the level UI once the
 * icon arrives, with enableSelectLevel turned off while that runs.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shares selection state with the GameAnalys, GameManager and UIMapHandle singletons: GameAnalys
/// holds the chosen map and level, GameManager holds the per-map models, and this component holds
/// only the map currently shown.
/// </summary>
public class MapHandle : MonoBehaviour
{

    [HeaderAttribute("Model Map")]
    public ModelMap modelMap;

    [HeaderAttribute("Map Achievement List")]
    public Transform transformAchievement;
    /// <summary>
    /// Pool of 20 markers created in Start. onShowMapLevel indexes it by level index, so no map's
    /// collider list may hold more than 20 entries.
    /// </summary>
    private List<LevelAchievement> ListLevelAchievement;

    [HeaderAttribute("Flag")]
    public Transform transformFlag;
    /// <summary>
    /// Only one of FlagDefault and FlagBossMap is active at a time; onShowFlagLevel turns both off
    /// and then enables the one for the level type.
    /// </summary>
    public GameObject FlagDefault;
    public GameObject FlagBossMap;

    /// <summary>
    /// Shows the level number on the default flag, taken from ResourceMapHandle numbers by level
    /// index.
    /// </summary>
    public SpriteRenderer numberFlagRenderer;
    /// <summary>
    /// Three slots, lit left to right by the star count of the flag's level.
    /// </summary>
    public SpriteRenderer[] starRenderer = new SpriteRenderer[3];

    [HeaderAttribute("Icon Zombie")]
    public Transform transformIconZombie;

    [HeaderAttribute("Maps")]
    public List<Transform> listMapLevel;
    [HeaderAttribute("Map Levels")]
    public List<Collider2D> listLevelMap1;
    public List<Collider2D> listLevelMap2;
    public List<Collider2D> listLevelMap3;
    public List<Collider2D> listLevelMap4;
    public List<Collider2D> listLevelMap5;

    /// <summary>
    /// Base tween length in seconds; the zombie icon moves take twice this (1 s), and the
    /// flag-level icon move also waits this long before starting.
    /// </summary>
    private float timeTween = 0.5f;
    /// <summary>
    /// False while the zombie icon is travelling or the map is hidden, and true once
    /// onShowFlagLevel finishes or a clicked level's icon arrives.
    /// </summary>
    public bool enableSelectLevel;
    /// <summary>
    /// The zombie icon rests 1.5 units above the level position it marks.
    /// </summary>
    private Vector3 offsetFlagIconZombie = new Vector3(0, 1.5f, 0);

    [HeaderAttribute("InfoChestController")]
    public InfoChestController[] listInfoChestController;

    // Use this for initialization
    void Awake()
    {
        // OnUnlockMap and onSetEnableMap only log the GameManager map type here.
        OnUnlockMap();
        // Level clicks stay blocked until onShowFlagLevel re-enables them at the end of the
        // OnZoomInMap call in Start.
        OnLockSelectLevel();
        onSetEnableMap(GameManager.Instance.modelGameMap.type);
    }

    private void Start()
    {
        //request quang cao cho phan he thong to le
        AdsManager.Instance.RequestInterstitial();
        // Ads are requested in advance so they can be shown later, such as the interstitial on a
        // level click.
        AdsManager.Instance.RequestRewardBasedVideo();
        // The pool must exist before OnZoomInMap, because onShowMapLevel indexes it.
        ListLevelAchievement = new List<LevelAchievement>();
        // Twenty inactive markers at the origin; the pool is not grown later.
        for (int i = 0; i < 20; i++)
        {
            // rank and number are not applied by onCreateLevelAchievement; only the position and
            // the active flag take effect.
            onCreateLevelAchievement(Vector3.zero, 0, 0, false);
        }

        // The first map of a run has no level chosen yet (GameAnalys starts at NONE): the furthest one.
        if (GameAnalys.Instance.mapType == GameSupport.MAP_TYPES.NONE) GameManager.Instance.OnSetupCurrentLevelSelected();
        // Load Next Level
        if (GameAnalys.Instance.isAutoLoadNextLevel)
        {
            // RED_5 has no next map, so it only steps forward within itself, and only while
            // levelID is not its furthest level.
            if (GameAnalys.Instance.mapType == GameSupport.MAP_TYPES.RED_5)
            {
                // listMap[(int)mapType - 1].idLevel is the furthest level GameManager holds for
                // that map.
                if (GameAnalys.Instance.levelID != GameManager.Instance.modelGameMap.listMap[(int)GameAnalys.Instance.mapType - 1].idLevel)
                {
                    // For example, levelID 6 on RED_5 with idLevel 8 becomes level 7.
                    GameAnalys.Instance.OnSetData(GameSupport.MAP_TYPES.RED_5, GameAnalys.Instance.levelID + 1);
                }
            }
            else
            {
                // On other maps, reaching the map's idLevel moves to level 0 of the next enum
                // value, and any other levelID advances by one. For example, levelID 2 with
                // idLevel 4 becomes level 3.
                if (GameAnalys.Instance.levelID == GameManager.Instance.modelGameMap.listMap[(int)GameAnalys.Instance.mapType - 1].idLevel)
                {
                    GameAnalys.Instance.OnSetData(GameAnalys.Instance.mapType + 1, 0);
                }
                else
                {
                    GameAnalys.Instance.OnSetData(GameAnalys.Instance.mapType, GameAnalys.Instance.levelID + 1);
                }
            }
        }

        // Show Current Map
        onMove2SelectedMap(GameAnalys.Instance.mapType);
        // Called after the container is moved, so the shown panel is the one in view.
        OnZoomInMap(GameAnalys.Instance.mapType);
        // The next/previous buttons are set up last, once the shown map is known.
        UIMapHandle.Instance.SetupBtnNextPre();
    }

    public void OnMoveLeft(UnityAction callBack = null)
    {
        // Shifting by one panel width (22) to the left brings the next map into view, since
        // onMove2SelectedMap places map n at x = -(n - 1) * 22.
        float nextPosX = transform.position.x - 22;
        if (transform.position.x != nextPosX)
        {
            // The completion handler sets the world x to nextPosX so the container ends exactly on
            // a panel slot before callBack runs.
            transform.DOLocalMoveX(nextPosX, timeTween).OnComplete(() =>
            {
                transform.position = new Vector3(nextPosX, transform.position.y);
                if (callBack != null) callBack();
            });
        }

    }

    public void OnMoveRight(UnityAction callBack = null)
    {
        // Shifting right by one panel width brings the previous map into view.
        float nextPosX = transform.position.x + 22;
        if (transform.position.x != nextPosX)
        {
            transform.DOLocalMoveX(nextPosX, timeTween).OnComplete(() =>
            {
                transform.position = new Vector3(nextPosX, transform.position.y);
                if (callBack != null) callBack();
            });
        }

    }

    public void OnShowMap(UnityAction callBack = null)
    {
        // Starts 10 units above its rest position and slides down to 0; callBack runs only after
        // the slide ends.
        transform.localPosition = new Vector3(0, 10, 0);
        transform.gameObject.SetActive(true);
        OnLockMap();
        transform.DOLocalMoveY(0, timeTween).OnComplete(() =>
        {
            OnUnlockMap();
            if (callBack != null) callBack();
        });
    }

    public void OnHideMaps()
    {
        OnLockMap();
        // The object stays active during the upward slide and is deactivated only when the tween
        // completes.
        transform.DOLocalMoveY(10, timeTween).OnComplete(() =>
        {
            OnUnlockMap();
            gameObject.SetActive(false);
        });
    }

    public void OnClickLevel(Collider2D level)
    {
        // Further clicks are blocked until the zombie icon has reached the clicked level.
        OnLockSelectLevel();
        // With no map shown, it returns here and selection stays locked until another call unlocks
        // it.
        if (modelMap == null) return;
        GameSupport.MAP_TYPES mapType = modelMap.type;
        // UIMapHandle reads this map type when it opens the level UI.
        UIMapHandle.Instance.mapSelected = mapType;
        Vector3 posFlagLevelSelected = Vector3.zero;
        // The collider must belong to the shown map's list, because IndexOf returns -1 for any
        // other collider and the list indexing would then throw.
        switch (mapType)
        {
            //Create data model map
            case GameSupport.MAP_TYPES.GRAY_1:
                // GameManager builds the level model for this map and level index before the level
                // UI opens.
                onCreateLevel(mapType, listLevelMap1.IndexOf(level));
                posFlagLevelSelected = listLevelMap1[listLevelMap1.IndexOf(level)].transform.position;
                break;
            case GameSupport.MAP_TYPES.YELLOW_2:
                posFlagLevelSelected = listLevelMap2[listLevelMap2.IndexOf(level)].transform.position;
                onCreateLevel(mapType, listLevelMap2.IndexOf(level));
                break;
            case GameSupport.MAP_TYPES.GREEN_3:
                posFlagLevelSelected = listLevelMap3[listLevelMap3.IndexOf(level)].transform.position;
                onCreateLevel(mapType, listLevelMap3.IndexOf(level));
                break;
            case GameSupport.MAP_TYPES.WHILE_4:
                posFlagLevelSelected = listLevelMap4[listLevelMap4.IndexOf(level)].transform.position;
                onCreateLevel(mapType, listLevelMap4.IndexOf(level));
                break;
            case GameSupport.MAP_TYPES.RED_5:
                posFlagLevelSelected = listLevelMap5[listLevelMap5.IndexOf(level)].transform.position;
                onCreateLevel(mapType, listLevelMap5.IndexOf(level));
                break;
        }
        
        // Them quang cao chen nho khi bam vao map
        if (UnityEngine.Random.Range(0, 100) <= FindObjectOfType<SDKManager>().clickLevelRandom)
        {
            FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, EventTypeCode._eventCodeIndex, "点击关卡弹出");
        }

        // Show UI select level
        if (transformIconZombie.position != posFlagLevelSelected + offsetFlagIconZombie)
        {
            transformIconZombie.DOMove(posFlagLevelSelected + offsetFlagIconZombie, timeTween * 2).SetDelay(0).OnComplete(() =>
           {
               StartCoroutine(UIMapHandle.Instance.OnShowUILevel());
               UIMapHandle.Instance.OnUnlockButtons();
               OnUnlockSelectLevel();
           });
        }
        else
        {
            StartCoroutine(UIMapHandle.Instance.OnShowUILevel());
            UIMapHandle.Instance.OnUnlockButtons();
            OnUnlockSelectLevel();
        }
    }

    public int OnCheckMapSelect(Collider2D collider)
    {
        return 0;
    }

    public Vector3 OnSelectMap(GameSupport.MAP_TYPES type)
    {
        Vector3 mapPos = Vector3.zero;
        if (type == GameSupport.MAP_TYPES.NONE)
        {
            return mapPos;
        }
        return mapPos;
    }

    public void OnZoomOutMap()
    {
        // The type is read before modelMap is cleared, because onHideMapLevel needs it.
        GameSupport.MAP_TYPES mapType = modelMap.type;
        modelMap = null;
        GameManager.Instance.OnResetLevel();
        // Hides this map's colliders, the flag, the icon and every marker, and locks selection.
        onHideMapLevel(mapType);
        OnUnlockMap();
    }

    public void OnZoomInMap(GameSupport.MAP_TYPES type)
    {
        // GameManager's model for this type becomes the shown map and is used for the checks
        // below.
        modelMap = GameManager.Instance.OnGetModelMap(type);
        // Both branches pass the same level index, since the first branch runs only when levelID
        // equals modelMap.idLevel.
        if (type == GameManager.Instance.modelGameMap.type && GameAnalys.Instance.levelID == modelMap.idLevel)
        {
            Debug.Log("GameAnalys.Instance.levelID : " + GameAnalys.Instance.levelID + " modelMap.idLevel: " + modelMap.idLevel + " MAP_TYPES type: " + type);
            onShowMapLevel(type, modelMap.idLevel);
        }
        else
            onShowMapLevel(type, GameAnalys.Instance.levelID);
        // Cleared only after onShowMapLevel, which reads the flag to choose where the icon starts
        // and whether to select a level.
        GameAnalys.Instance.OnDisableAutoNextLevel();
        // Rewards
        listInfoChestController[0].SetupData(GameManager.Instance.gameStarReward.GameReward[(int)GameAnalys.Instance.mapType - 1].Reward1, GameAnalys.Instance.mapType);
        listInfoChestController[1].SetupData(GameManager.Instance.gameStarReward.GameReward[(int)GameAnalys.Instance.mapType - 1].Reward2, GameAnalys.Instance.mapType);
        listInfoChestController[2].SetupData(GameManager.Instance.gameStarReward.GameReward[(int)GameAnalys.Instance.mapType - 1].Reward3, GameAnalys.Instance.mapType);
        // The header star counts come from the model for GameAnalys.Instance.mapType: stars earned
        // and stars available.
        UIMapHandle.Instance.SetCurrentStar(GameManager.Instance.OnGetModelMap(GameAnalys.Instance.mapType).OnGetMapStar(), GameManager.Instance.OnGetModelMap(GameAnalys.Instance.mapType).OnGetMapTotalStar());
        OnLockMap();
        Debug.Log(" FINISH OnZoomInMap");
    }

    public void OnClickMap(GameSupport.MAP_TYPES _type)
    {
    }
    public void OnBackFromMap(GameSupport.MAP_TYPES _type)
    {
    }

    public void OnLockMap()
    {
    }

    public void OnUnlockMap()
    {
        // onSetEnableMap only logs the GameManager map type.
        onSetEnableMap(GameManager.Instance.modelGameMap.type);

    }

    public void OnLockSelectLevel()
    {
        enableSelectLevel = false;
    }

    public void OnUnlockSelectLevel()
    {
        enableSelectLevel = true;
    }

    // Private methods
    /// <summary>
    ///  Move to the selected map
    /// </summary>
    /// <param name="type">Map Type</param>
    private void onMove2SelectedMap(GameSupport.MAP_TYPES type)
    {
        // Puts map n at container x = -(n - 1) * 22; a type with value 3 gives x = -44, matching
        // the 22-unit steps of OnMoveLeft and OnMoveRight.
        transform.position = new Vector3((((int)type - 1) * -22), transform.position.y);
    }

    private void onSetEnableMap(GameSupport.MAP_TYPES type)
    {
        Debug.Log("Current Map: " + type);
    }

    // Level
    /// <summary>
    /// Create level model
    /// </summary>
    /// <param name="type">Map Type</param>
    /// <param name="idLevel">Id level</param>
    private void onCreateLevel(GameSupport.MAP_TYPES type, int idLevel)
    {
        // Passes the clicked collider's list index as the level id.
        GameManager.Instance.OnCreateModelLevel(type, idLevel);
    }

    /// <summary>
    /// Show Map in game
    /// </summary>
    /// <param name="type">Map Type</param>
    /// <param name="indexMap">Level index to show</param>
    private void onShowMapLevel(GameSupport.MAP_TYPES type, int indexMap)
    {
        // Fetched again because callers other than OnZoomInMap may reach here with a different map
        // shown.
        modelMap = GameManager.Instance.OnGetModelMap(type);

        // One boss flag per level, read by collider index and by indexMap, so it must be at least
        // as long as the map's collider list.
        bool[] bossMaps = GameManager.Instance.OnGetBossMap(type);
        // Panels are only activated here; onHideMapLevel deactivates the colliders but not the
        // panel.
        listMapLevel[(int)type - 1].gameObject.SetActive(true);
        switch (type)
        {
            case GameSupport.MAP_TYPES.GRAY_1:
                // With idLevel 3, colliders 0 to 3 are shown, markers 0 to 2 are set with true,
                // and colliders from 4 up are hidden with their markers set with false. Level 3
                // itself gets no OnSetData call, so its marker keeps its last state.
                for (int i = 0; i < listLevelMap1.Count; i++)
                {
                    if (i <= modelMap.idLevel)
                    {
                        listLevelMap1[i].gameObject.SetActive(true);
                        if(i< modelMap.idLevel)
                            this.ListLevelAchievement[i].OnSetData(listLevelMap1[i].transform.position, modelMap, i, bossMaps[i], true);
                    }
                    else
                    {
                        listLevelMap1[i].gameObject.SetActive(false);
                        this.ListLevelAchievement[i].OnSetData(listLevelMap1[i].transform.position, modelMap, i, bossMaps[i], false);
                    }
                }
                break;
            case GameSupport.MAP_TYPES.YELLOW_2:
                for (int i = 0; i < listLevelMap2.Count; i++)
                {
                    if (i <= modelMap.idLevel)
                    {
                        listLevelMap2[i].gameObject.SetActive(true);
                        if (i < modelMap.idLevel)
                            this.ListLevelAchievement[i].OnSetData(listLevelMap2[i].transform.position, modelMap, i, bossMaps[i], true);
                    }
                    else
                    {
                        listLevelMap2[i].gameObject.SetActive(false);
                        this.ListLevelAchievement[i].OnSetData(listLevelMap2[i].transform.position, modelMap, i, bossMaps[i], false);
                    }
                }
                break;
            case GameSupport.MAP_TYPES.GREEN_3:
                for (int i = 0; i < listLevelMap3.Count; i++)
                {
                    if (i <= modelMap.idLevel)
                    {
                        listLevelMap3[i].gameObject.SetActive(true);
                        if (i < modelMap.idLevel)
                            this.ListLevelAchievement[i].OnSetData(listLevelMap3[i].transform.position, modelMap, i, bossMaps[i], true);
                    }
                    else
                    {
                        listLevelMap3[i].gameObject.SetActive(false);
                        this.ListLevelAchievement[i].OnSetData(listLevelMap3[i].transform.position, modelMap, i, bossMaps[i], false);
                    }
                }
                break;
            case GameSupport.MAP_TYPES.WHILE_4:
                for (int i = 0; i < listLevelMap4.Count; i++)
                {
                    if (i <= modelMap.idLevel)
                    {
                        listLevelMap4[i].gameObject.SetActive(true);
                        if (i < modelMap.idLevel)
                            this.ListLevelAchievement[i].OnSetData(listLevelMap4[i].transform.position, modelMap, i, bossMaps[i], true);
                    }
                    else
                    {
                        listLevelMap4[i].gameObject.SetActive(false);
                        this.ListLevelAchievement[i].OnSetData(listLevelMap4[i].transform.position, modelMap, i, bossMaps[i], false);
                    }
                }
                break;
            case GameSupport.MAP_TYPES.RED_5:
                for (int i = 0; i < listLevelMap5.Count; i++)
                {
                    if (i <= modelMap.idLevel)
                    {
                        listLevelMap5[i].gameObject.SetActive(true);
                        if (i < modelMap.idLevel)
                            this.ListLevelAchievement[i].OnSetData(listLevelMap5[i].transform.position, modelMap, i, bossMaps[i], true);
                    }
                    else
                    {
                        listLevelMap5[i].gameObject.SetActive(false);
                        this.ListLevelAchievement[i].OnSetData(listLevelMap5[i].transform.position, modelMap, i, bossMaps[i], false);
                    }
                }
                break;
        }

        // An index one past the last level is pulled back to the last one; for example, 10 levels
        // and indexMap 10 give 9. Larger values are not clamped.
        if (indexMap == bossMaps.Length)
        {
            indexMap = bossMaps.Length - 1;
        }
        Debug.LogError(indexMap + "aaaaaaaaaaa");
        // The flag goes on modelMap.idLevel, while indexMap decides which level the UI selects.
        onShowFlagLevel(type, modelMap.idLevel, indexMap, bossMaps[indexMap]);
    }

    /// <summary>
    /// Show Flag of map
    /// </summary>
    /// <param name="_mapType">Map type</param>
    /// <param name="_indexLevel">Level index</param>
    /// <param name="_indexLevelShowUiSelectLevel">Level index to select</param>
    /// <param name="isBossMap">Is boss level</param>
    private void onShowFlagLevel(GameSupport.MAP_TYPES _mapType, int _indexLevel, int _indexLevelShowUiSelectLevel, bool isBossMap)
    {
        // When idLevel equals the level count, every level is done and nothing is placed: the flag
        // and icon keep their previous state, and only selection is re-enabled.
        if (_indexLevel == modelMap.levels.Count)
        {
            Debug.Log("Map clear");
        }
        else
        {
            Vector3 posFlagLevel = Vector3.zero;
            Vector3 posFlagLevelSelected = Vector3.zero;
            // levels holds the stars earned per level; the value picks the flag's star sprites
            // below.
            int numRankStars = modelMap.levels[_indexLevel];
            switch (_mapType)
            {
                case GameSupport.MAP_TYPES.GRAY_1:
                    posFlagLevel = listLevelMap1[_indexLevel].transform.position;

                    // Picks where the zombie icon starts. With auto-next set and levelID one below
                    // the flag level, it starts on the previous level and travels to the flag; for
                    // example, flag level 5 with levelID 4 starts at level 4. In every other case
                    // it starts on the flag.
                    if (GameAnalys.Instance.isAutoLoadNextLevel)
                    {
                        if (_indexLevel >= 1)
                        {
                            if (GameAnalys.Instance.levelID == _indexLevel - 1)
                            {
                                posFlagLevelSelected = listLevelMap1[_indexLevel - 1].transform.position;
                            }
                            else
                                posFlagLevelSelected = listLevelMap1[_indexLevel].transform.position;
                        }
                        else
                        {
                            posFlagLevelSelected = listLevelMap1[0].transform.position;
                        }
                    }
                    else
                        posFlagLevelSelected = listLevelMap1[_indexLevel].transform.position;
                    break;
                case GameSupport.MAP_TYPES.YELLOW_2:
                    posFlagLevel = listLevelMap2[_indexLevel].transform.position;

                    if (GameAnalys.Instance.isAutoLoadNextLevel)
                    {
                        if (_indexLevel >= 1)
                        {
                            if (GameAnalys.Instance.levelID == _indexLevel - 1)
                            {
                                posFlagLevelSelected = listLevelMap2[_indexLevel - 1].transform.position;
                            }
                            else
                                posFlagLevelSelected = listLevelMap2[_indexLevel].transform.position;
                        }
                        else
                        {
                            posFlagLevelSelected = listLevelMap2[0].transform.position;
                        }
                    }
                    else
                        posFlagLevelSelected = listLevelMap2[_indexLevel].transform.position;
                    break;
                case GameSupport.MAP_TYPES.GREEN_3:
                    posFlagLevel = listLevelMap3[_indexLevel].transform.position;

                    if (GameAnalys.Instance.isAutoLoadNextLevel)
                    {
                        if (_indexLevel >= 1)
                        {
                            if (GameAnalys.Instance.levelID == _indexLevel - 1)
                            {
                                posFlagLevelSelected = listLevelMap3[_indexLevel - 1].transform.position;
                            }
                            else
                                posFlagLevelSelected = listLevelMap3[_indexLevel].transform.position;

                        }
                        else
                        {
                            posFlagLevelSelected = listLevelMap3[0].transform.position;
                        }
                    }
                    else
                        posFlagLevelSelected = listLevelMap3[_indexLevel].transform.position;
                    break;
                case GameSupport.MAP_TYPES.WHILE_4:
                    posFlagLevel = listLevelMap4[_indexLevel].transform.position;

                    if (GameAnalys.Instance.isAutoLoadNextLevel)
                    {
                        if (_indexLevel >= 1)
                        {
                            if (GameAnalys.Instance.levelID == _indexLevel - 1)
                            {
                                posFlagLevelSelected = listLevelMap4[_indexLevel - 1].transform.position;
                            }
                            else
                                posFlagLevelSelected = listLevelMap4[_indexLevel].transform.position;

                        }
                        else
                        {
                            posFlagLevelSelected = listLevelMap4[0].transform.position;
                        }
                    }
                    else
                        posFlagLevelSelected = listLevelMap4[_indexLevel].transform.position;
                    break;
                case GameSupport.MAP_TYPES.RED_5:
                    posFlagLevel = listLevelMap5[_indexLevel].transform.position;

                    if (GameAnalys.Instance.isAutoLoadNextLevel)
                    {
                        if (_indexLevel >= 1)
                        {
                            if (GameAnalys.Instance.levelID == _indexLevel - 1)
                            {
                                posFlagLevelSelected = listLevelMap5[_indexLevel - 1].transform.position;
                            }
                            else
                                posFlagLevelSelected = listLevelMap5[_indexLevel].transform.position;

                        }
                        else
                        {
                            posFlagLevelSelected = listLevelMap5[0].transform.position;
                        }
                    }
                    else
                        posFlagLevelSelected = listLevelMap5[_indexLevel].transform.position;
                    break;
            }

            // Both flags are cleared first so that switching between a boss level and a normal
            // level never leaves both shown.
            FlagBossMap.SetActive(false);
            FlagDefault.SetActive(false);
            // Set Flag
            if (!isBossMap)
            {
                FlagDefault.SetActive(true);
                // The numbers array needs an entry for every level index that can hold the flag.
                numberFlagRenderer.sprite = ResourceMapHandle.Instance.numbers[_indexLevel];
            }
            else
            {
                FlagBossMap.SetActive(true);
            }

            // Flag Star
            switch (numRankStars)
            {
                case 1:
                    starRenderer[0].sprite = ResourceMapHandle.Instance.spriteStar;
                    starRenderer[1].sprite = ResourceMapHandle.Instance.spriteStarDisable;
                    starRenderer[2].sprite = ResourceMapHandle.Instance.spriteStarDisable;
                    break;
                case 2:
                    starRenderer[0].sprite = ResourceMapHandle.Instance.spriteStar;
                    starRenderer[1].sprite = ResourceMapHandle.Instance.spriteStar;
                    starRenderer[2].sprite = ResourceMapHandle.Instance.spriteStarDisable;
                    break;
                case 3:
                    starRenderer[0].sprite = ResourceMapHandle.Instance.spriteStar;
                    starRenderer[1].sprite = ResourceMapHandle.Instance.spriteStar;
                    starRenderer[2].sprite = ResourceMapHandle.Instance.spriteStar;
                    break;
                default:
                    starRenderer[0].sprite = ResourceMapHandle.Instance.spriteStarDisable;
                    starRenderer[1].sprite = ResourceMapHandle.Instance.spriteStarDisable;
                    starRenderer[2].sprite = ResourceMapHandle.Instance.spriteStarDisable;
                    break;
            }

            // The flag always marks the furthest level, whatever level is being selected.
            transformFlag.gameObject.SetActive(true);
            transformFlag.position = posFlagLevel;

            transformIconZombie.gameObject.SetActive(true);

            // Three cases: the selected level is the flag level and the icon must travel, so the
            // move is tweened; it is the flag level and the icon is already there; or it is
            // another level, so the icon is placed directly. In each case the level is selected
            // only while auto-next is set.
            if (_indexLevelShowUiSelectLevel == _indexLevel)
            {
                if (posFlagLevel != posFlagLevelSelected)
                {
                    transformIconZombie.position = posFlagLevelSelected + offsetFlagIconZombie;
                    // Waits timeTween (0.5 s) and then moves for 1 s; the auto-next flag is read
                    // when the move completes, not when it starts.
                    transformIconZombie.DOMove(posFlagLevel + offsetFlagIconZombie, timeTween * 2).SetDelay(timeTween).OnComplete(() =>
                    {
                        if (GameAnalys.Instance.isAutoLoadNextLevel)
                        {
                            Debug.Log("0000000000000000000");
                            switch (_mapType)
                            {
                                case GameSupport.MAP_TYPES.GRAY_1:
                                    UIMapHandle.Instance.OnSelectLevel(listLevelMap1[_indexLevelShowUiSelectLevel]);
                                    break;
                                case GameSupport.MAP_TYPES.YELLOW_2:
                                    UIMapHandle.Instance.OnSelectLevel(listLevelMap2[_indexLevelShowUiSelectLevel]);
                                    break;
                                case GameSupport.MAP_TYPES.GREEN_3:
                                    UIMapHandle.Instance.OnSelectLevel(listLevelMap3[_indexLevelShowUiSelectLevel]);
                                    break;
                                case GameSupport.MAP_TYPES.WHILE_4:
                                    UIMapHandle.Instance.OnSelectLevel(listLevelMap4[_indexLevelShowUiSelectLevel]);
                                    break;
                                case GameSupport.MAP_TYPES.RED_5:
                                    UIMapHandle.Instance.OnSelectLevel(listLevelMap5[_indexLevelShowUiSelectLevel]);
                                    break;
                            }
                        }
                    });
                }
                else
                {
                    transformIconZombie.position = posFlagLevelSelected + offsetFlagIconZombie;

                    if (GameAnalys.Instance.isAutoLoadNextLevel)
                    {
                        Debug.Log("elseelseelseelseelseelse");
                        switch (_mapType)
                        {
                            case GameSupport.MAP_TYPES.GRAY_1:
                                UIMapHandle.Instance.OnSelectLevel(listLevelMap1[_indexLevelShowUiSelectLevel]);
                                break;
                            case GameSupport.MAP_TYPES.YELLOW_2:
                                UIMapHandle.Instance.OnSelectLevel(listLevelMap2[_indexLevelShowUiSelectLevel]);
                                break;
                            case GameSupport.MAP_TYPES.GREEN_3:
                                UIMapHandle.Instance.OnSelectLevel(listLevelMap3[_indexLevelShowUiSelectLevel]);
                                break;
                            case GameSupport.MAP_TYPES.WHILE_4:
                                UIMapHandle.Instance.OnSelectLevel(listLevelMap4[_indexLevelShowUiSelectLevel]);
                                break;
                            case GameSupport.MAP_TYPES.RED_5:
                                UIMapHandle.Instance.OnSelectLevel(listLevelMap5[_indexLevelShowUiSelectLevel]);
                                break;
                        }
                    }
                }

            }
            else
            {
                // posFlagLevelSelected was derived from the flag level, not from
                // _indexLevelShowUiSelectLevel, so the icon is placed relative to the flag level
                // here.
                transformIconZombie.position = posFlagLevelSelected + offsetFlagIconZombie;
                if (GameAnalys.Instance.isAutoLoadNextLevel)
                {
                    switch (_mapType)
                    {
                        case GameSupport.MAP_TYPES.GRAY_1:
                            UIMapHandle.Instance.OnSelectLevel(listLevelMap1[_indexLevelShowUiSelectLevel]);
                            break;
                        case GameSupport.MAP_TYPES.YELLOW_2:
                            UIMapHandle.Instance.OnSelectLevel(listLevelMap2[_indexLevelShowUiSelectLevel]);
                            break;
                        case GameSupport.MAP_TYPES.GREEN_3:
                            UIMapHandle.Instance.OnSelectLevel(listLevelMap3[_indexLevelShowUiSelectLevel]);
                            break;
                        case GameSupport.MAP_TYPES.WHILE_4:
                            UIMapHandle.Instance.OnSelectLevel(listLevelMap4[_indexLevelShowUiSelectLevel]);
                            break;
                        case GameSupport.MAP_TYPES.RED_5:
                            UIMapHandle.Instance.OnSelectLevel(listLevelMap5[_indexLevelShowUiSelectLevel]);
                            break;
                    }
                }

            }
        }
        // Runs on every path, including the all-cleared case, so level clicks are always
        // re-enabled after a map is shown.
        OnUnlockSelectLevel();
    }

    private void onHideMapLevel(GameSupport.MAP_TYPES type)
    {
        // Hides only the colliders of the given map; the marker loop below hides the whole pool
        // whatever the map.
        switch (type)
        {
            case GameSupport.MAP_TYPES.GRAY_1:
                for (int i = 0; i < listLevelMap1.Count; i++)
                {
                    listLevelMap1[i].gameObject.SetActive(false);
                }
                break;
            case GameSupport.MAP_TYPES.YELLOW_2:
                for (int i = 0; i < listLevelMap2.Count; i++)
                {
                    listLevelMap2[i].gameObject.SetActive(false);
                }
                break;
            case GameSupport.MAP_TYPES.GREEN_3:
                for (int i = 0; i < listLevelMap3.Count; i++)
                {
                    listLevelMap3[i].gameObject.SetActive(false);
                }
                break;
            case GameSupport.MAP_TYPES.WHILE_4:
                for (int i = 0; i < listLevelMap4.Count; i++)
                {
                    listLevelMap4[i].gameObject.SetActive(false);
                }
                break;
            case GameSupport.MAP_TYPES.RED_5:
                for (int i = 0; i < listLevelMap5.Count; i++)
                {
                    listLevelMap5[i].gameObject.SetActive(false);
                }
                break;
        }
        transformFlag.gameObject.SetActive(false);
        transformIconZombie.gameObject.SetActive(false);
        OnLockSelectLevel();
        for (int i = 0; i < this.ListLevelAchievement.Count; i++)
        {
            this.ListLevelAchievement[i].OnHide();
        }
    }


    // Level Achievement
    private void onCreateLevelAchievement(Vector3 startPos, int rank, int number, bool active = false)
    {
        // Markers are parented under transformAchievement, so the whole pool moves with the map
        // container.
        GameObject levelAchievementObj = Instantiate(ResourceMapHandle.Instance.prefabLevelAchievement, Vector3.zero, Quaternion.identity, transformAchievement);
        // The position is set in world space after parenting.
        levelAchievementObj.transform.position = startPos;
        levelAchievementObj.name = "level_achievement";
        levelAchievementObj.transform.localScale = Vector3.one;

        LevelAchievement levelAchievement = levelAchievementObj.GetComponent<LevelAchievement>();
        // Added in creation order, so pool index i is the marker for level index i on whichever
        // map is shown.
        ListLevelAchievement.Add(levelAchievement);
        levelAchievement.gameObject.SetActive(active);
    }
}
