/*
 * Spawns, pools and tracks the enemies of one level, and decides from their deaths whether the
 * mission is won or lost. Each frame while the game is PLAYING, Update ticks the combo window and,
 * unless spawning is paused, runs onGenerateMonsterWithType, which picks a routine by level type.
 * Timed and kill levels use the burst timer in onWaitingSpawMonster; boss levels keep each wave
 * topped up to a cap. New monsters come from onCreateMonster, which reuses an inactive pooled
 * MonsterHandle of the same type before instantiating one as a child of this object; bosses go
 * under GamePlayResources and into ListBoss. Monsters report back through OnMonsterDead and
 * OnCheckCombo, and the counters these move feed the spawn caps and the win checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListMonsterHandle : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance that wakes; a later instance does not replace it.
    /// </summary>
    public static ListMonsterHandle Instance { get; private set; }

    [Header("Prefab Monster")]
    public GameObject prefabMonsterHand;
    public GameObject prefabMonsterStone;
    public GameObject prefabMonsterSaliva;
    public GameObject prefabMonsterSpear;
    public GameObject prefabMonsterBrave;
    public GameObject prefabMonsterDog;
    public GameObject prefabMonsterDogFish;
    public GameObject prefabMonsterBat;
    public GameObject prefabMonsterSpider;

    [Header("Prefab Boss")]
    public GameObject prefabBossButcher;
    public GameObject prefabBossMoria;
    public GameObject prefabBossKingKong;
    public GameObject prefabBossHulk;

    /// <summary>
    /// Selects which boss-level monster list and cap onGenerateMonsterWithType uses; within this
    /// class it is only ever set to false, in OnRestartGame.
    /// </summary>
    public bool isWave2;
    /// <summary>
    /// Starts at 1 and rises to 2 once per level when the two-thirds mark is passed; from wave 2
    /// every finished spawn burst also adds a master monster.
    /// </summary>
    private int wave;
    /// <summary>
    /// Set by OnCheckCombo: true once two or more kills land inside one combo window.
    /// </summary>
    public bool isCombo;

    /// <summary>
    /// Monsters currently counted as alive, raised per regular spawn and lowered in OnMonsterDead.
    /// Timed and kill levels stop spawning while it is at MAX_MONSTER, and boss levels compare it
    /// with the wave cap.
    /// </summary>
    private int countMonster;
    /// <summary>
    /// Kills that count toward the mission; auto deaths never count, and in KILL_MONSTER only the
    /// target id counts.
    /// </summary>
    private int monsterDead;
    private const int MAX_MONSTER = 10;
    /// <summary>
    /// Seconds since the last burst ended; a new burst starts once it passes TIME_SPAW.
    /// </summary>
    private float countTimeSpawZombie;
    /// <summary>
    /// Elapsed level time for COUNT_TIME and DEFENSE, compared with modelLevel.timePass.
    /// </summary>
    private float countTimePass;
    /// <summary>
    /// Guard so the time-out result fires only once; it is cleared in onGameWin and onGameOver.
    /// </summary>
    private bool isGameWin;
    private bool isGameOver;
    /// <summary>
    /// Kills inside the current combo window; Update sets it back to zero when the window runs out.
    /// </summary>
    private int countNumberCombo;
    public bool canSpawnMonster = true;
    /// <summary>
    /// Cached from GameManager in OnRestartGame and set to null when the game ends.
    /// </summary>
    private ModelLevel modelLevel;

    /// <summary>
    /// Pause between bursts in seconds; despite the capital name, it is rerolled at the end of
    /// every burst.
    /// </summary>
    private float TIME_SPAW = 4;
    /// <summary>
    /// Remaining seconds of the combo window, counted down in Update.
    /// </summary>
    private float timeCombo = 0.3f;
    private float countTimeDelay;
    /// <summary>
    /// Gap between monsters within one burst, rerolled after each spawn.
    /// </summary>
    private float TIME_DELAY = 0.3f;
    private int countMonsterTurn;
    /// <summary>
    /// Monsters per burst. At -1 the first spawn after a restart already ends a burst, so the
    /// map-based values are rolled right after it.
    /// </summary>
    private int numberMonsterTurn = -1;
    /// <summary>
    /// Keeps the countdown sound to one play per level.
    /// </summary>
    private bool isPlaySoundCountDown;

    /// <summary>
    /// Pool of regular monsters keyed by type; entries are never removed, only deactivated and
    /// reused.
    /// </summary>
    Dictionary<GameSupport.MONSTER_TYPE, List<MonsterHandle>> ListMonster = new Dictionary<GameSupport.MONSTER_TYPE, List<MonsterHandle>>();
    /// <summary>
    /// Bosses made by onCreateBoss. They are children of GamePlayResources, not of this object, so
    /// loops over this object's children never reach them.
    /// </summary>
    List<BossHandle> ListBoss = new List<BossHandle>();

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        // Needs GameManager.Instance.modelLevel to be set already, because the list of prefabs to
        // load is read from it.
        onLoadPrefabs();
    }

    void Start()
    {
        // Subscribed here and removed in OnDestroy, so the player's events stop calling into this
        // handler once it is destroyed.
        PlayerController.Instance.playerGameOver += this.onGameOver;
        PlayerController.Instance.playerGameWin += this.onGameWin;
        // Sets the counters for the current level before the first Update can spawn anything.
        OnRestartGame();
    }

    private void OnDestroy()
    {
        PlayerController.Instance.playerGameOver -= this.onGameOver;
        PlayerController.Instance.playerGameWin -= this.onGameWin;
    }

    private void Update()
    {
        if (GameManager.Instance.gameState == GameSupport.GAME_STATE.PLAYING &&
            GameManager.Instance.modelLevel != null)
        {
            // The window closes when the timer reaches zero; the count restarts so that the next
            // kill opens a fresh window in OnCheckCombo.
            if (timeCombo > 0)
                timeCombo -= Time.deltaTime;
            else
            {
                timeCombo = 0;
                countNumberCombo = 0;
            }

            // OnRootAllMonster clears this flag, which halts spawning and also the level timers
            // inside onGenerateMonsterWithType while monsters are rooted.
            if (canSpawnMonster)
                onGenerateMonsterWithType();
        }
    }


    /// <summary>
    /// True if any boss is immortal; with no bosses the result is false.
    /// </summary>
    public bool onGetBossIsImortal()
    {
        if (ListBoss.Count == 0)
            return false;

        foreach (BossHandle it in ListBoss)
        {
            if (it.isImortal)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Each active child is a monster made by onCreateMonster; OnGetTarget is called once per
    /// monster, and each monster gets that result as its new target.
    /// </summary>
    public void OnRefreshTaget()
    {
        if (transform.childCount > 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf == true)
                {
                    MonsterHandle monster = transform.GetChild(i).GetComponent<MonsterHandle>();
                    monster.OnRefeshTarget(EnergyContainerManager.Instance.OnGetTarget());
                }
            }
        }
    }

    /// <summary>
    /// Resets spawn counters, timers and wave state for the level now held by GameManager, and
    /// destroys every boss. Monsters already in the pool are kept, and isGameWin and isGameOver are
    /// left to onGameWin and onGameOver.
    /// </summary>
    public void OnRestartGame()
    {
        modelLevel = GameManager.Instance.modelLevel;
        countNumberCombo = 0;
        countMonster = 0;
        monsterDead = 0;
        countMonsterTurn = 0;
        countTimeDelay = 0;
        countTimePass = 0;
        // Starting the burst timer at TIME_SPAW means the very first Update already passes the
        // threshold, so the first monster appears after only TIME_DELAY.
        countTimeSpawZombie = TIME_SPAW;
        numberMonsterTurn = -1;
        isPlaySoundCountDown = false;
        wave = 1;
        isWave2 = false;
        canSpawnMonster = true;
        if (ListBoss.Count > 0)
        {
            foreach (BossHandle it in ListBoss)
            {
                Destroy(it.gameObject);
            }
            ListBoss.Clear();
        }
    }

    /// <summary>
    /// Hides every pooled monster and boss without killing it, so the pool can reuse it. A child
    /// named Rocket(Clone), Unity's default name for an instantiated Rocket prefab, is destroyed
    /// first so it does not reappear when the monster is reused.
    /// </summary>
    public void RemoveAllZombies()
    {
        foreach (List<MonsterHandle> item in ListMonster.Values)
        {
            for (int i = 0; i < item.Count; i++)
            {
                var rocket = item[i].gameObject.transform.Find("Rocket(Clone)");
                if (rocket != null)
                    Destroy(rocket.gameObject, 0);
                item[i].gameObject.SetActive(false);
            }
        }

        foreach (BossHandle item in ListBoss)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Calls OnKillMonster on every pooled monster, active or not; bosses are not included.
    /// </summary>
    public void KillAllZombies()
    {
        foreach (List<MonsterHandle> item in ListMonster.Values)
        {
            for (int i = 0; i < item.Count; i++)
            {
                item[i].OnKillMonster();
            }
        }
    }

    /// <summary>
    /// Counts active pooled monsters only; bosses are not counted.
    /// </summary>
    public int GetNumberOfActiveMonster()
    {
        var numberOfMonster = 0;
        foreach (List<MonsterHandle> item in ListMonster.Values)
        {
            for (int i = 0; i < item.Count; i++)
            {
                if(item[i].gameObject.activeSelf)
                    numberOfMonster++;
            }
        }

        return numberOfMonster;
    }

    /// <summary>
    /// Kills active monsters with staggered delays so the rockets land one after another. The count
    /// restarts for each type: with two active HAND monsters and one active DOG, the HANDs get 0.1
    /// and 0.2 seconds and the DOG gets 0.1.
    /// </summary>
    public void KillAllZombiesByRocketRain(int spellLevel)
    { 
        foreach (List<MonsterHandle> item in ListMonster.Values)
        {
            int number = 0;
            for (int i = 0; i < item.Count; i++)
            {
                if(item[i].gameObject.activeSelf)
                {
                    number++;   
                    item[i].OnKillMonsterByRocket(spellLevel, number * 0.1f);
                }
            }
        }
        foreach (BossHandle item in ListBoss)
        {
            for (int i = 0; i < ListBoss.Count; i++)
            {
                if (ListBoss[i].gameObject.activeSelf)
                {
                    // Boss delays come from the list index, so the first boss gets 0 seconds and
                    // the second 0.1.
                    ListBoss[i].OnKillMonsterByRocket(spellLevel, i * 0.1f);
                }
            }
        }
    }   

    /// <summary>
    /// Called once per kill. The first kill opens a 0.3 second window; later kills do not extend
    /// it, and any kill before Update closes it raises the multi-kill UI. Example: kills at 0, 0.1
    /// and 0.2 seconds give counts 1, 2 and 3, show the multi-kill for 2 and 3, and leave isCombo
    /// true; a kill at 0.5 seconds starts over at 1.
    /// </summary>
    public void OnCheckCombo()
    {
        countNumberCombo++;
        if (timeCombo == 0)
            timeCombo = 0.3f;
        else
            GamePlayUIHandle.Instance.OnMultipeKill(countNumberCombo);
        if (countNumberCombo < 2)
            isCombo = false;
        else
            isCombo = true;
    }

    /// <summary>
    /// Forwards the weapon type to GameAnalys for monster-mission tracking.
    /// </summary>
    public void OnAnalysMission(GameSupport.PLAYER_ARMS playerArm)
    {
        GameAnalys.Instance.OnAnalysMissionMonster(playerArm);
    }

    /// <summary>
    /// Same walk over active children as OnRefreshTaget, but children without a MonsterHandle are
    /// skipped.
    /// </summary>
    public void OnPlayAnimationDead()
    {
        if (transform.childCount > 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf == true)
                {
                    var monster = transform.GetChild(i).GetComponent<MonsterHandle>();
                    if (monster != null)
                    {
                        monster.OnKillMonster();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ignored unless the game is PLAYING. Deaths with isAutoDead free a spawn slot without
    /// counting as a kill.
    /// </summary>
    public void OnMonsterDead(string monsterName, bool isAutoDead)
    {
        if (GameManager.Instance.gameState != GameSupport.GAME_STATE.PLAYING)
            return;

        switch (GameManager.Instance.modelLevel.type)
        {
            case GameSupport.LEVEL_TYPE.COUNT_TIME:
                countMonster--;
                // Master monsters are spawned without raising countMonster, so without this clamp
                // their deaths would push it below zero and allow more than MAX_MONSTER regular
                // monsters.
                if (countMonster < 0)
                    countMonster = 0;
                if (isAutoDead == false)
                    monsterDead++;
                break;
            case GameSupport.LEVEL_TYPE.DEFENSE:
                countMonster--;
                if (countMonster < 0)
                    countMonster = 0;
                if (isAutoDead == false)
                    monsterDead++;
                break;
            case GameSupport.LEVEL_TYPE.KILL_MONSTER:
                countMonster--;
                if (countMonster < 0)
                    countMonster = 0;
                if (isAutoDead == false)
                {
                    // Only kills of the level's target id count toward KILL_MONSTER.
                    if (monsterName == modelLevel.idMonster)
                        monsterDead++;
                }
                // Example: with countMonster 20 and 15 target kills, the UI shows 15 of 20 at
                // progress 0.75; the 20th kill wins the level.
                if (monsterDead >= modelLevel.countMonster)
                    PlayerController.Instance.OnSetStateGameWin();

                GamePlayUIHandle.Instance.OnUpdateMissison(monsterDead, modelLevel.countMonster, monsterDead / (float)modelLevel.countMonster, false, true);
                break;
            case GameSupport.LEVEL_TYPE.KILL_BOSS:
                countMonster--;
                if (isAutoDead == false)
                {
                    monsterDead++;
                }
                // In KILL_BOSS the level is won by the death of a boss, whatever the other
                // counters say.
                if (GameSupport.MonsterID.CheckIsBoss(monsterName))
                    PlayerController.Instance.OnSetStateGameWin();
                break;
        }
    }

    /// <summary>
    /// Shows the boss warning only on KILL_BOSS levels.
    /// </summary>
    public void OnInitZombiesOnBossMode()
    {
        if (modelLevel.type == GameSupport.LEVEL_TYPE.KILL_BOSS)
            GamePlayUIHandle.Instance.OnWarningBossComing(2);
    }

    /// <summary>
    /// Only on KILL_BOSS levels, creates the given number of monsters of one type aimed at the
    /// player. They do not raise countMonster, so they sit outside the wave caps.
    /// </summary>
    public void OnSpawnMonsterByType(int number, GameSupport.MONSTER_TYPE type)
    { 
        if(modelLevel.type == GameSupport.LEVEL_TYPE.KILL_BOSS)
        {
            for (int i = 0; i < number; i++)
            {
                var modelMonster = DataManager.OnGetModelMonster(GameSupport.MonsterID.OnConvertMonsterTypeToName(type), true);
                Transform target = PlayerController.Instance.transform;
                onCreateMonster(onGetStartPosition(modelMonster.type), modelMonster, target, true);
            }
        }
    }

    /// <summary>
    /// Creates the level's boss at a start position chosen by its type.
    /// </summary>
    public void OnInitBoss()
    {
        var modelBoss = modelLevel.OnGetBossModel();
        onCreateBoss(onGetBossStartPosition(modelBoss.type), modelBoss);
    }

    public void OnRootAllMonster()
    {
        // Spawning stays off until OnUnRootAllMonster or OnRestartGame turns it back on.
        canSpawnMonster = false;
        foreach (List<MonsterHandle> item in ListMonster.Values)
        {
            for (int i = 0; i < item.Count; i++)
            {
                if (item[i].gameObject.activeSelf)
                    item[i].OnRoot(true);
            }
        }
    }

    /// <summary>
    /// Reverses OnRootAllMonster for the monsters that are active at this moment and lets spawning
    /// resume.
    /// </summary>
    public void OnUnRootAllMonster()
    {
        canSpawnMonster = true;
        foreach (List<MonsterHandle> item in ListMonster.Values)
        {
            for (int i = 0; i < item.Count; i++)
            {
                if (item[i].gameObject.activeSelf)
                    item[i].OnRoot(false);
            }
        }
    }

    /// <summary>
    /// Loads a prefab for every type the level can spawn: BAT always, then the regular list, the
    /// target id, the master, and both boss waves when the level has boss data.
    /// </summary>
    void onLoadPrefabs()
    {
        onLoadPrefabsByType(GameSupport.MONSTER_TYPE.BAT);
        foreach (var item in GameManager.Instance.modelLevel.ListMonsterName)
        {
            var type = DataManager.OnConvertMonsterTypeFromName(item);
            onLoadPrefabsByType(type);
        }
        onLoadPrefabsByType(DataManager.OnConvertMonsterTypeFromName(GameManager.Instance.modelLevel.idMonster));
        onLoadPrefabsByType(DataManager.OnConvertMonsterTypeFromName(GameManager.Instance.modelLevel.master));

        if (GameManager.Instance.modelLevel.levelBossData != null)
        {
            foreach (var item in GameManager.Instance.modelLevel.levelBossData.ListMonsterNameWave1)
            {
                var type = DataManager.OnConvertMonsterTypeFromName(item);
                onLoadPrefabsByType(type);
            }
            foreach (var item in GameManager.Instance.modelLevel.levelBossData.ListMonsterNameWave2)
            {
                var type = DataManager.OnConvertMonsterTypeFromName(item);
                onLoadPrefabsByType(type);
            }
        }
    }

    /// <summary>
    /// Loads one prefab from Resources into its slot unless the slot already holds one; types with
    /// no case load nothing.
    /// </summary>
    void onLoadPrefabsByType(GameSupport.MONSTER_TYPE type)
    {
        switch (type)
        {
            case GameSupport.MONSTER_TYPE.HAND:
                if (prefabMonsterHand != null)
                    return;
                prefabMonsterHand = Resources.Load<GameObject>("Prefabs/GamePlay/Monster/monster_hand");
                break;
            case GameSupport.MONSTER_TYPE.STONE:
                if (prefabMonsterStone != null)
                    return;
                prefabMonsterStone = Resources.Load<GameObject>("Prefabs/GamePlay/Monster/monster_stone");
                break;
            case GameSupport.MONSTER_TYPE.SPEAR:
                if (prefabMonsterSpear != null)
                    return;
                prefabMonsterSpear = Resources.Load<GameObject>("Prefabs/GamePlay/Monster/monster_spear");
                break;
            case GameSupport.MONSTER_TYPE.SALIVA:
                if (prefabMonsterSaliva != null)
                    return;
                prefabMonsterSaliva = Resources.Load<GameObject>("Prefabs/GamePlay/Monster/monster_saliva");
                break;
            case GameSupport.MONSTER_TYPE.BRAVE:
                if (prefabMonsterBrave != null)
                    return;
                prefabMonsterBrave = Resources.Load<GameObject>("Prefabs/GamePlay/Monster/monster_brave");
                break;
            case GameSupport.MONSTER_TYPE.DOG:
                if (prefabMonsterDog != null)
                    return;
                prefabMonsterDog = Resources.Load<GameObject>("Prefabs/GamePlay/Monster/monster_dog");
                break;
            case GameSupport.MONSTER_TYPE.BAT:
                if (prefabMonsterBat != null)
                    return;
                prefabMonsterBat = Resources.Load<GameObject>("Prefabs/GamePlay/Monster/monster_bat");
                break;
            case GameSupport.MONSTER_TYPE.DOGFISH:
                if (prefabMonsterDogFish != null)
                    return;
                prefabMonsterDogFish = Resources.Load<GameObject>("Prefabs/GamePlay/Monster/monster_dogfish");
                break;

            case GameSupport.MONSTER_TYPE.BUTCHER:
                if (prefabBossButcher != null)
                    return;
                prefabBossButcher = Resources.Load<GameObject>("Prefabs/GamePlay/Boss/boss_butcher");
                break;
            case GameSupport.MONSTER_TYPE.MORIA:
                if (prefabBossMoria != null)
                    return;
                prefabBossMoria = Resources.Load<GameObject>("Prefabs/GamePlay/Boss/boss_moria");
                break;
            case GameSupport.MONSTER_TYPE.KINGKONG:
                if (prefabBossKingKong != null)
                    return;
                prefabBossKingKong = Resources.Load<GameObject>("Prefabs/GamePlay/Boss/boss_kingkong");
                break;
            case GameSupport.MONSTER_TYPE.HULK:
                if (prefabBossHulk != null)
                    return;
                prefabBossHulk = Resources.Load<GameObject>("Prefabs/GamePlay/Boss/boss_hulk");
                break;
            case GameSupport.MONSTER_TYPE.SPIDER:
                if (prefabMonsterSpider != null)
                    return;
                prefabMonsterSpider = Resources.Load<GameObject>("Prefabs/GamePlay/Monster/monster_spider");
                break;
        }
    }

    /// <summary>
    /// Burst spawner. Once the pause has passed, one monster spawns each time the gap timer passes
    /// TIME_DELAY; after numberMonsterTurn spawns the burst ends and the pause starts over. Example
    /// on GRAY_1 with two per burst: wait TIME_SPAW, spawn, wait TIME_DELAY, spawn, then reset.
    /// </summary>
    private void onWaitingSpawMonster(GameSupport.LEVEL_TYPE type)
    {
        countTimeSpawZombie += Time.deltaTime;
        // The gap timer only runs while both conditions hold, so at the cap spawning just waits
        // without building up delay.
        if (countTimeSpawZombie > TIME_SPAW && countMonster < MAX_MONSTER)
        {
            countTimeDelay += Time.deltaTime;
            if (countTimeDelay > TIME_DELAY)
            {
                onSpawMonster(type);

                countMonsterTurn++;
                countTimeDelay = 0;
                if (countMonsterTurn >= numberMonsterTurn)
                {
                    countTimeSpawZombie = 0;
                    countMonsterTurn = 0;
                    // Integer Random.Range excludes its maximum: GRAY_1 gives 1 or 2 monsters per
                    // burst and a 4 or 5 second pause, and RED_5 gives 3 to 5 monsters and a 1 or
                    // 2 second pause. A map type with no case keeps the previous values.
                    switch (GameManager.Instance.modelGameMap.type)
                    {
                        case GameSupport.MAP_TYPES.GRAY_1:
                            numberMonsterTurn = Random.Range(1, 3);
                            TIME_SPAW = Random.Range(4, 6);
                            break;
                        case GameSupport.MAP_TYPES.YELLOW_2:
                            numberMonsterTurn = Random.Range(2, 4);
                            TIME_SPAW = Random.Range(3, 5);
                            break;
                        case GameSupport.MAP_TYPES.GREEN_3:
                            numberMonsterTurn = Random.Range(2, 5);
                            TIME_SPAW = Random.Range(3, 5);
                            break;
                        case GameSupport.MAP_TYPES.WHILE_4:
                            numberMonsterTurn = Random.Range(3, 5);
                            TIME_SPAW = Random.Range(2, 4);
                            break;
                        case GameSupport.MAP_TYPES.RED_5:
                            numberMonsterTurn = Random.Range(3, 6);
                            TIME_SPAW = Random.Range(1, 3);
                            break;
                    }

                    // From wave 2, a master monster joins each finished burst without counting
                    // against MAX_MONSTER.
                    if (wave > 1)
                        onSpawMonsterMaster(type);

                    // Timed levels get one extra monster in every burst after this one.
                    if (type == GameSupport.LEVEL_TYPE.COUNT_TIME)
                        numberMonsterTurn++;
                }
                // Float Random.Range includes both ends, so the gap lies between 0.1 and 0.5
                // seconds.
                TIME_DELAY = Random.Range(0.1f, 0.5f);
            }
           
        }
    }

    /// <summary>
    /// Per-frame spawn and mission-end logic, chosen by level type.
    /// </summary>
    private void onGenerateMonsterWithType()
    {
        switch (GameManager.Instance.modelLevel.type)
        {
            case GameSupport.LEVEL_TYPE.COUNT_TIME:
                countTimePass += Time.deltaTime;
                if (countTimePass < modelLevel.timePass)
                {
                    // Example: with timePass 60, wave 2 starts at 40 seconds and the countdown
                    // sound starts after 57.
                    if(countTimePass >= modelLevel.timePass * 2 / 3 && wave < 2)
                    {
                        GamePlayUIHandle.Instance.OnShowWaveTwo();
                        wave++;
                    }    
                    onWaitingSpawMonster(GameSupport.LEVEL_TYPE.COUNT_TIME);
                    // Shows kills, whole seconds left and the elapsed fraction; at 45.5 of 60
                    // seconds it shows 14 left and about 0.758.
                    GamePlayUIHandle.Instance.OnUpdateMissison(monsterDead, (int)(modelLevel.timePass - countTimePass), countTimePass / modelLevel.timePass, true, false);
                    if (countTimePass > modelLevel.timePass - 3 && !isPlaySoundCountDown)
                    {
                        SoundManager.Instance.OnPlaySFX("time_countdown", 1f);
                        isPlaySoundCountDown = true;
                    }
                }
                else
                {
                    // When time runs out, the level is won only if enough kills were made.
                    // isGameWin and isGameOver stop the result from firing again on the frames
                    // before the state leaves PLAYING.
                    if (monsterDead >= modelLevel.countMonster)
                    {
                        if (!isGameWin)
                        {
                            GamePlayUIHandle.Instance.OnUpdateMissison(monsterDead, 0, 0, true, false);
                            PlayerController.Instance.OnSetStateGameWin();
                            isGameWin = true;
                        }
                    }
                    else
                    {
                        if (!isGameOver)
                        {
                            GamePlayUIHandle.Instance.OnUpdateMissison(monsterDead, (int)(modelLevel.timePass - countTimePass), countTimePass / modelLevel.timePass, true, false);
                            PlayerController.Instance.OnSetStateGameOver();
                            isGameOver = true;
                        }
                    }
                }
                break;
            // Same flow as COUNT_TIME, but without the countdown sound or the extra monster per
            // burst; onSpawMonster aims these monsters at the energy container.
            case GameSupport.LEVEL_TYPE.DEFENSE:
                countTimePass += Time.deltaTime;
                if (countTimePass < modelLevel.timePass)
                {
                    if (countTimePass >= modelLevel.timePass * 2 / 3 && wave < 2)
                    {
                        GamePlayUIHandle.Instance.OnShowWaveTwo();
                        wave++;
                    }
                    onWaitingSpawMonster(GameSupport.LEVEL_TYPE.DEFENSE);
                    GamePlayUIHandle.Instance.OnUpdateMissison(monsterDead, (int)(modelLevel.timePass - countTimePass), countTimePass / modelLevel.timePass, true, false);
                }
                else
                {
                    if (monsterDead >= modelLevel.countMonster)
                    {
                        if (!isGameWin)
                        {
                            GamePlayUIHandle.Instance.OnUpdateMissison(monsterDead, 0, 0, true, false);
                            PlayerController.Instance.OnSetStateGameWin();
                            isGameWin = true;
                        }
                    }
                    else
                    {
                        if (!isGameOver)
                        {
                            GamePlayUIHandle.Instance.OnUpdateMissison(monsterDead, (int)(modelLevel.timePass - countTimePass), countTimePass / modelLevel.timePass, true, false);
                            PlayerController.Instance.OnSetStateGameOver();
                            isGameOver = true;
                        }
                    }
                }

                break;
            case GameSupport.LEVEL_TYPE.KILL_MONSTER:
                // KILL_MONSTER has no timer: wave 2 starts once kills pass two thirds of the
                // target, and the win is decided in OnMonsterDead.
                if (monsterDead > modelLevel.countMonster * 2 / 3 && wave < 2)
                {
                    GamePlayUIHandle.Instance.OnShowWaveTwo();
                    wave++;
                }
                onWaitingSpawMonster(GameSupport.LEVEL_TYPE.KILL_MONSTER);
                break;
            case GameSupport.LEVEL_TYPE.KILL_BOSS:
                // Boss levels skip the burst timer: while the live count is under the wave's cap,
                // one random monster from that wave's list is created per frame. Example: a cap of
                // 6 with 4 alive spawns one on each of the next two frames.
                if (!isWave2)
                {
                    if (countMonster < modelLevel.levelBossData.MaxMonsterWave1)
                    {
                        var modelMonster = DataManager.OnGetModelMonster(modelLevel.levelBossData.ListMonsterNameWave1[Random.Range(0, modelLevel.levelBossData.ListMonsterNameWave1.Count)], true);
                        Transform target = PlayerController.Instance.transform;
                        onCreateMonster(onGetStartPosition(modelMonster.type), modelMonster, target, true);
                        countMonster++;
                    }
                }
                else
                {
                    if (countMonster < modelLevel.levelBossData.MaxMonsterWave2)
                    {
                        var modelMonster = DataManager.OnGetModelMonster(modelLevel.levelBossData.ListMonsterNameWave2[Random.Range(0, modelLevel.levelBossData.ListMonsterNameWave2.Count)], true);
                        Transform target = PlayerController.Instance.transform;
                        onCreateMonster(onGetStartPosition(modelMonster.type), modelMonster, target, true);
                        countMonster++;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Fills the pool with five monsters of each of seven hand-built types, placed at the origin,
    /// passed active false and aimed at the player.
    /// </summary>
    void onInitMonster()
    {
        for (int i = 0; i < 5; i++)
        {
            ModelMonster model = onGetModelMonsterHand();
            onCreateMonster(Vector3.zero, model, PlayerController.Instance.transform, false);
        }
        for (int i = 0; i < 5; i++)
        {
            ModelMonster model = onGetModelMonsterBrave();
            onCreateMonster(Vector3.zero, model, PlayerController.Instance.transform, false);
        }
        for (int i = 0; i < 5; i++)
        {
            ModelMonster model = onGetModelMonsterSaliva();
            onCreateMonster(Vector3.zero, model, PlayerController.Instance.transform, false);
        }
        for (int i = 0; i < 5; i++)
        {
            ModelMonster model = onGetModelMonsterSpear();
            onCreateMonster(Vector3.zero, model, PlayerController.Instance.transform, false);
        }
        for (int i = 0; i < 5; i++)
        {
            ModelMonster model = onGetModelMonsterStone();
            onCreateMonster(Vector3.zero, model, PlayerController.Instance.transform, false);
        }
        for (int i = 0; i < 5; i++)
        {
            ModelMonster model = onGetModelMonsterDog();
            onCreateMonster(Vector3.zero, model, PlayerController.Instance.transform, false);
        }
        for (int i = 0; i < 5; i++)
        {
            ModelMonster model = onGetModelMonsterBat();
            onCreateMonster(Vector3.zero, model, PlayerController.Instance.transform, false);
        }
    }

    /// <summary>
    /// Clears per-level state, asks GameManager to reset the level and hides every child monster so
    /// the pool is ready. Bosses are not children, so they stay as they are until OnRestartGame
    /// destroys them.
    /// </summary>
    void onGameWin()
    {
        modelLevel = null;
        countTimePass = 0;
        isGameWin = false;
        isGameOver = false;
        GameManager.Instance.OnResetLevel();
        foreach (Transform item in transform)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same cleanup as onGameWin.
    /// </summary>
    void onGameOver()
    {
        modelLevel = null;
        countTimePass = 0;
        isGameWin = false;
        isGameOver = false;
        GameManager.Instance.OnResetLevel();
        foreach (Transform item in transform)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks the type through the level's own table, using a uniform value from 0 to 1.
    /// </summary>
    ModelMonster onGetModelMonster()
    {
        float typMonster = Random.Range(0f, 1f);
        return modelLevel.OnCreateModelMonster(typMonster);
    }

    /// <summary>
    /// Hand-built SALIVA model. Integer ranges exclude their maximum, so hp lies in 50 to 299 and
    /// timeBeginFind in 5 to 9, because MAX_MONSTER is 10.
    /// </summary>
    ModelMonster onGetModelMonsterSaliva()
    {
        ModelMonster model = new ModelMonster();

        model.type = GameSupport.MONSTER_TYPE.SALIVA;
        model.deltaY = Random.Range(0.1f, 0.3f);
        model.distance = Random.Range(3f, 4f);
        model.deltaX = model.distance;
        model.hp.set(Random.Range(50, 300));
        // The name is built after hp is set so that it carries the rolled value.
        model.name = "Zombie_HP: " + model.hp + " " + model.type;
        model.speed.set(Random.Range(0.5f, 1.5f));
        model.timeBeginFind = Random.Range(5, MAX_MONSTER);
        model.timeDelayAttack = Random.Range(0.5f, 1f);
        model.skinName = onGetSkin();

        return model;

        
    }

    /// <summary>
    /// Close-range model: attack distance only 0.2 to 0.35, and hp from 100 to 299.
    /// </summary>
    ModelMonster onGetModelMonsterHand()
    {
        ModelMonster model = new ModelMonster();
        model.type = GameSupport.MONSTER_TYPE.HAND;
        model.distance = Random.Range(0.2f, 0.35f);
        model.deltaY = Random.Range(0.1f, 0.15f);
        model.deltaX = Random.Range(0.1f, 0.15f);
        model.hp.set(Random.Range(100, 300));
        model.name = "Zombie_HP: " + model.hp + " " + model.type;
        model.speed.set(Random.Range(0.5f, 1.7f));
        model.timeBeginFind = Random.Range(3, 15);
        model.timeDelayAttack = Random.Range(1f, 2f);
        model.skinName = onGetSkin();

        return model;
    }

    /// <summary>
    /// The STONE, DOG, SPEAR and BAT models share fixed deltaY and deltaX values and roll hp, speed
    /// and attack delay.
    /// </summary>
    ModelMonster onGetModelMonsterStone()
    {
        ModelMonster model = new ModelMonster();
        model.type = GameSupport.MONSTER_TYPE.STONE;
        model.deltaY = 0.2f;
        model.distance = 4;
        model.deltaX = 4;
        model.hp.set(Random.Range(50, 300));
        model.name = "Zombie_HP: " + model.hp + " " + model.type;
        model.speed.set(Random.Range(0.5f, 1.5f));
        model.timeBeginFind = Random.Range(5, MAX_MONSTER);
        // Integer range, so the attack delay is 3, 4, 5 or 6 seconds.
        model.timeDelayAttack = Random.Range(3, 7);
        model.skinName = onGetSkin();

        return model;
        
    }

    ModelMonster onGetModelMonsterDog()
    {
        ModelMonster model = new ModelMonster();
        model.type = GameSupport.MONSTER_TYPE.DOG;
        model.deltaY = 0.2f;
        model.distance = 4;
        model.deltaX = 4;
        model.hp.set(Random.Range(50, 300));
        model.name = "Zombie_HP: " + model.hp + " " + model.type;
        model.speed.set(Random.Range(0.5f, 1.5f));
        model.timeBeginFind = Random.Range(5, MAX_MONSTER);
        model.timeDelayAttack = Random.Range(3, 7);
        model.skinName = onGetSkin();

        return model;

    }

    /// <summary>
    /// BAT has the longest distance, 10, and the fastest speed, 2 to 3.5; timeBeginFind uses
    /// MAX_MONSTER as its lower bound, giving 10 to 14.
    /// </summary>
    ModelMonster onGetModelMonsterBat()
    {
        ModelMonster model = new ModelMonster();
        model.type = GameSupport.MONSTER_TYPE.BAT;
        model.deltaY = 0.2f;
        model.distance = 10;
        model.deltaX = 4;
        model.hp.set(Random.Range(50, 300));
        model.name = "Zombie_HP: " + model.hp + " " + model.type;
        model.speed.set(Random.Range(2f, 3.5f));
        model.timeBeginFind = Random.Range(MAX_MONSTER, 15);
        model.timeDelayAttack = Random.Range(3, 7);
        model.skinName = onGetSkin();

        return model;
    }

    ModelMonster onGetModelMonsterSpear()
    {
        ModelMonster model = new ModelMonster();
        model.type = GameSupport.MONSTER_TYPE.SPEAR;
        model.deltaY = 0.2f;
        model.distance = 4;
        model.deltaX = 4;
        model.hp.set(Random.Range(50, 300));
        model.name = "Zombie_HP: " + model.hp + " " + model.type;
        model.speed.set(Random.Range(1f, 1.5f));
        model.timeBeginFind = Random.Range(MAX_MONSTER, 15);
        model.timeDelayAttack = Random.Range(3, 7);
        model.skinName = onGetSkin();

        return model;
    }

    /// <summary>
    /// BRAVE always uses the default skin instead of a random one.
    /// </summary>
    ModelMonster onGetModelMonsterBrave()
    {
        ModelMonster model = new ModelMonster();
        model.type = GameSupport.MONSTER_TYPE.BRAVE;
        model.deltaY = 0.25f;
        model.distance = 1.0f;
        model.deltaX = 0.75f;
        model.hp.set(Random.Range(150, 300));
        model.name = "Zombie_HP: " + model.hp + " " + model.type;
        model.speed.set(Random.Range(1.5f, 2f));
        model.timeBeginFind = Random.Range(2, 5);
        model.timeDelayAttack = Random.Range(1f, 3f);
        model.skinName = "default";

        return model;
    }

    /// <summary>
    /// Spawns one master monster from the level model; in DEFENSE it targets the energy container,
    /// otherwise the player. countMonster is not raised.
    /// </summary>
    private void onSpawMonsterMaster(GameSupport.LEVEL_TYPE type)
    {
        Transform target = PlayerController.Instance.transform;
        if (type == GameSupport.LEVEL_TYPE.DEFENSE)
            target = EnergyContainerManager.Instance.OnGetTarget();

        var model = modelLevel.OnCreareModelMonsterMaster();
        onCreateMonster(onGetStartPosition(model.type), model, target, true);
    }

    /// <summary>
    /// Spawns one regular monster and counts it as alive at once. It first looks for an inactive
    /// pooled monster of the rolled type and refits it with OnSetData and OnAppearMonster. A new
    /// one is created only if none is free or the type has no pool yet.
    /// </summary>
    private void onSpawMonster(GameSupport.LEVEL_TYPE type)
    {
        Transform target = PlayerController.Instance.transform;
        if (type == GameSupport.LEVEL_TYPE.DEFENSE)
            target = EnergyContainerManager.Instance.OnGetTarget();

        countMonster++;
        if (ListMonster.Count == 0)
        {
            ModelMonster model = onGetModelMonster();
            onCreateMonster(onGetStartPosition(model.type), model, target, true);
            return;
        }

        ModelMonster model1 = onGetModelMonster();
        Vector3 startPos = onGetStartPosition(model1.type);
        if (ListMonster.ContainsKey(model1.type))
        {
            if (ListMonster[model1.type].Count == 0)
            {
                onCreateMonster(startPos, model1, target, true);
                return;
            }

            for (int i = 0; i < ListMonster[model1.type].Count; i++)
            {
                if (ListMonster[model1.type][i].gameObject.activeSelf == false)
                {
                    if (startPos.x < PlayerController.Instance.transform.position.x)
                    {
                        ListMonster[model1.type][i].OnSetData(model1, startPos, target);
                    }
                    else
                    {
                        ListMonster[model1.type][i].OnSetData(model1, startPos, target);
                    }
                    ListMonster[model1.type][i].OnAppearMonster();
                    return;
                }
            }
            onCreateMonster(startPos, model1, target, true);
        }
        else
        {
            onCreateMonster(startPos, model1, target, true);
        }
    }

    /// <summary>
    /// Reuses the first inactive pooled monster of the type, moved to startPos, before
    /// instantiating a new one. New monsters become children of this object, which the child loops
    /// rely on, and are added to the pool under their type. With no prefab for the type, nothing is
    /// created.
    /// </summary>
    void onCreateMonster(Vector3 startPos, ModelMonster model, Transform target, bool active = true)
    {
        if (ListMonster.ContainsKey(model.type))
        {
            if (ListMonster[model.type].Count > 0)
            {
                foreach (MonsterHandle item in ListMonster[model.type])
                {
                    if (item.gameObject.activeSelf == false)
                    {
                        item.gameObject.transform.position = startPos;
                        item.OnSetData(model, startPos, target);
                        item.OnAppearMonster();
                        return;
                    }
                }
            }
        }


        GameObject prefab = onGetPrefabMonster(model.type);
        if (prefab != null)
        {
            GameObject go = Instantiate(prefab, startPos, Quaternion.identity, transform);
            var monser = go.GetComponent<MonsterHandle>();
            // A new monster created inactive gets no data until it is reused.
            go.SetActive(active);
            if (active)
            {
                monser.OnSetData(model, startPos, target);
                monser.OnAppearMonster();
            }

            if (ListMonster.ContainsKey(model.type))
            {
                ListMonster[model.type].Add(monser);
            }
            else
            {
                var list = new List<MonsterHandle>();
                list.Add(monser);
                ListMonster.Add(model.type, list);
            }
        }
    }

    /// <summary>
    /// Bosses are parented to GamePlayResources and always target the player; each boss created is
    /// added to ListBoss.
    /// </summary>
    void onCreateBoss(Vector3 startPos, BossModel model, bool active = true)
    {
        GameObject prefab = onGetPrefabBoss(model.type);
        if (prefab != null)
        {
            GameObject go = Instantiate(prefab, startPos, Quaternion.identity, GamePlayResources.Instance.gameObject.transform);
            var boss = go.GetComponent<BossHandle>();
            go.SetActive(active);
            if (active)
            {
                boss.OnSetData(model, startPos, PlayerController.Instance.gameObject.transform);
                boss.OnAppearMonster();
            }

            ListBoss.Add(boss);
        }
    }

    /// <summary>
    /// Picks one of four skins with equal chance; the integer range gives 0 to 3.
    /// </summary>
    string onGetSkin()
    {
        switch (Random.Range(0, 4))
        {
            case 0:
                return "z1";

            case 1:
                return "z2";

            case 2:
                return "z3";

            case 3:
                return "z4";

            default:
                return "z1";
        }
    }

    /// <summary>
    /// Boss types fall to the default case and return null, so onCreateMonster creates nothing for
    /// them.
    /// </summary>
    GameObject onGetPrefabMonster(GameSupport.MONSTER_TYPE type)
    {
        switch (type)
        {
            case GameSupport.MONSTER_TYPE.HAND:
                return prefabMonsterHand;

            case GameSupport.MONSTER_TYPE.STONE:
                return prefabMonsterStone;

            case GameSupport.MONSTER_TYPE.SPEAR:
                return prefabMonsterSpear;

            case GameSupport.MONSTER_TYPE.SALIVA:
                return prefabMonsterSaliva;

            case GameSupport.MONSTER_TYPE.BRAVE:
                return prefabMonsterBrave;

            case GameSupport.MONSTER_TYPE.DOG:
                return prefabMonsterDog;

            case GameSupport.MONSTER_TYPE.BAT:
                return prefabMonsterBat;
            case GameSupport.MONSTER_TYPE.DOGFISH:
                return prefabMonsterDogFish;
            case GameSupport.MONSTER_TYPE.SPIDER:
                return prefabMonsterSpider;
            default:
                return null;
        }
    }

    GameObject onGetPrefabBoss(GameSupport.MONSTER_TYPE type)
    {
        switch (type)
        {
            case GameSupport.MONSTER_TYPE.BUTCHER:
                return prefabBossButcher;

            case GameSupport.MONSTER_TYPE.MORIA:
                return prefabBossMoria;

            case GameSupport.MONSTER_TYPE.KINGKONG:
                return prefabBossKingKong;

            case GameSupport.MONSTER_TYPE.HULK:
                return prefabBossHulk;
            default:
                return null;
        }
    }

    /// <summary>
    /// Start position for regular monsters, with y kept 2.5 above the bottom and 2.8 below the top
    /// of the camera range.
    /// </summary>
    Vector3 onGetStartPosition(GameSupport.MONSTER_TYPE type)
    {
        float x;
        float y;
        if (type != GameSupport.MONSTER_TYPE.BAT && type != GameSupport.MONSTER_TYPE.DOGFISH)
        {
            // Outside DEFENSE, ground monsters appear inside the view with one unit of margin; in
            // DEFENSE they start two units beyond the left or right edge, each side equally
            // likely.
            if (GameManager.Instance.modelLevel.type != GameSupport.LEVEL_TYPE.DEFENSE)
                x = Random.Range(CameraHandle.Instance.minCameraX + 1, CameraHandle.Instance.maxCameraX - 1);
            else
            {
                if (Random.Range(0, 2) == 0)
                    x = CameraHandle.Instance.minCameraX - 2;
                else
                    x = CameraHandle.Instance.maxCameraX + 2;
            }
            y = Random.Range(CameraHandle.Instance.minY + 2.5f, CameraHandle.Instance.maxY - 2.8f);
        }
        else
        {
            // BAT and DOGFISH enter from the sides. A negative offset puts them up to 2 units left
            // of the left edge; a non-negative one puts them up to 2 units right of the right
            // edge. Example: minCameraX -8 with offset -1.5 gives x -9.5.
            float deltaX = Random.Range(-2f, 2f);
            if (deltaX < 0)
            {
                x = CameraHandle.Instance.minCameraX + deltaX;
            }
            else
            {
                x = CameraHandle.Instance.maxCameraX + deltaX;
            }
            y = Random.Range(CameraHandle.Instance.minY + 2.5f, CameraHandle.Instance.maxY - 2.8f);

        }
        return new Vector3(x, y, 0);
    }

    Vector3 onGetBossStartPosition(GameSupport.MONSTER_TYPE type)
    {
        float x;
        float y;
        // KINGKONG and HULK start at the origin; other bosses start up to 4 units beyond a side
        // edge, chosen the same way as for flying monsters.
        if (type == GameSupport.MONSTER_TYPE.KINGKONG || type == GameSupport.MONSTER_TYPE.HULK)
        {
            x = 0;
            y = 0;
        }
        else
        {
            float deltaX = Random.Range(-4f, 4f);
            if (deltaX < 0)
            {
                x = CameraHandle.Instance.minCameraX + deltaX;
            }
            else
            {
                x = CameraHandle.Instance.maxCameraX + deltaX;
            }
            y = Random.Range(CameraHandle.Instance.minY + 2.5f, CameraHandle.Instance.maxY - 2.8f);
        }

        return new Vector3(x, y, 0);
    }
}
