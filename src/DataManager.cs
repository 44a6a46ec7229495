using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using GameSupport;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// The save layer and the game's table of default data. Each saved model is one JSON file in
/// persistentDataPath/Data. A load that finds no file, or one it cannot read, returns the
/// first-start default and saves it. Every default returned here is a new object, since callers
/// change what they get.
/// </summary>
public static class DataManager
{
    #region SAVE_FILES
    const string FILE_PLAYER = "player.json";
    const string FILE_GAME = "game.json";
    const string FILE_SWORD = "sword.json";
    const string FILE_ITEM = "item.json";
    const string FILE_MAP = "map.json";
    const string FILE_GUN = "gun.json";
    const string FILE_SPELL = "spell.json";
    const string FILE_EVENT = "event.json";
    const string FILE_LUCKY_WHEEL = "luckywheel.json";

    /// <summary>
    /// Same layout as GameManager.onGetGameStarReward reads: a JSON bool[], entry (map-1)*3 + index.
    /// </summary>
    const string PREF_STAR_REWARD = "GameStarReward";

    const int MAP_COUNT = 5;
    const int CHECKIN_DAYS = 30;
    /// <summary>
    /// Level count of a map whose JSON cannot be read.
    /// </summary>
    const int DEFAULT_LEVEL_COUNT = 10;

    /// <summary>
    /// Read on every call, so a changed persistentDataPath is followed.
    /// </summary>
    static string dataFolder => Path.Combine(Application.persistentDataPath, "Data");

    /// <summary>
    /// Replace, so lists made by a constructor are swapped for the saved ones instead of being
    /// appended to. A field missing from an older file keeps its constructor value.
    /// </summary>
    static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
    {
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        Converters = { new ProtectedIntegerConverter(), new ProtectedFloatConverter() }
    };

    /// <summary>
    /// ProtectedInteger derives from JsonSerializer and keeps a masked value, so it is written as
    /// its plain number and read back through its constructor.
    /// </summary>
    class ProtectedIntegerConverter : JsonConverter<ProtectedInteger>
    {
        public override void WriteJson(JsonWriter writer, ProtectedInteger value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
                writer.WriteValue(value.get());
        }

        public override ProtectedInteger ReadJson(JsonReader reader, Type objectType, ProtectedInteger existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            return new ProtectedInteger(Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture));
        }
    }

    class ProtectedFloatConverter : JsonConverter<ProtectedFloat>
    {
        public override void WriteJson(JsonWriter writer, ProtectedFloat value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
                writer.WriteValue(value.get());
        }

        public override ProtectedFloat ReadJson(JsonReader reader, Type objectType, ProtectedFloat existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            return new ProtectedFloat(Convert.ToSingle(reader.Value, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Null when the file is missing, cannot be parsed, or fails isUsable.
    /// </summary>
    static T onLoad<T>(string fileName, Func<T, bool> isUsable) where T : class
    {
        string path = Path.Combine(dataFolder, fileName);
        if (!File.Exists(path))
        {
            return null;
        }

        try
        {
            T model = JsonConvert.DeserializeObject<T>(File.ReadAllText(path), jsonSettings);
            if (model != null && isUsable(model))
            {
                return model;
            }
            Debug.Log("DataManager: " + fileName + " holds no usable data, the default is used");
        }
        catch (Exception e)
        {
            Debug.Log("DataManager: cannot read " + fileName + ", the default is used: " + e.Message);
        }
        return null;
    }

    /// <summary>
    /// A null model is skipped: ModelLuckyWheel.CheckResetAll saves GameManager's wheel, which is
    /// null until it is loaded.
    /// </summary>
    static void onSave(string fileName, object model)
    {
        if (model == null)
        {
            return;
        }

        try
        {
            Directory.CreateDirectory(dataFolder);
            File.WriteAllText(Path.Combine(dataFolder, fileName), JsonConvert.SerializeObject(model, jsonSettings));
        }
        catch (Exception e)
        {
            Debug.LogError("DataManager: cannot save " + fileName + ": " + e.Message);
        }
    }

    static T onLoadOrDefault<T>(string fileName, Func<T, bool> isUsable, Func<T> createDefault) where T : class
    {
        T model = onLoad(fileName, isUsable);
        if (model == null)
        {
            model = createDefault();
            onSave(fileName, model);
        }
        return model;
    }
    #endregion

    #region LOAD_SAVE
    public static ModelPlayer OnLoadDataPlayer()
    {
        return onLoadOrDefault<ModelPlayer>(FILE_PLAYER,
            m => m.hp != null && m.speed != null && m.strong != null && m.levelHP != null && m.levelSpeed != null && m.levelStrong != null,
            onCreateDefaultPlayer);
    }

    /// <summary>
    /// Level 0 of GameManager's upgrade formulas: hp 100 + 25×level, speed 2.5 + 0.1×level,
    /// strength 10 + 10×level.
    /// </summary>
    static ModelPlayer onCreateDefaultPlayer()
    {
        ModelPlayer model = new ModelPlayer();
        model.name = "Stickman";
        model.hp.set(100);
        model.speed.set(2.5f);
        model.strong.set(10);
        return model;
    }

    public static void OnSaveDataPlayer(ModelPlayer model)
    {
        onSave(FILE_PLAYER, model);
    }

    /// <summary>
    /// A saved check-in list shorter than 30 days is padded with open days.
    /// </summary>
    public static ModelGameData OnLoadDataGame()
    {
        ModelGameData model = onLoadOrDefault<ModelGameData>(FILE_GAME,
            m => m.gold != null && m.diamond != null && m.ListMission != null && m.ListMissionID != null && m.statusCheckin != null && m.RateModel != null,
            () =>
            {
                ModelGameData data = new ModelGameData();
                for (int i = 0; i < CHECKIN_DAYS; i++)
                {
                    data.statusCheckin.Add(0);
                }
                data.OnCreateMission();
                return data;
            });
        while (model.statusCheckin.Count < CHECKIN_DAYS)
        {
            model.statusCheckin.Add(0);
        }
        return model;
    }

    public static void OnSaveDataGame(ModelGameData model)
    {
        onSave(FILE_GAME, model);
    }

    public static ModelSword OnLoadDataSword()
    {
        return onLoadOrDefault<ModelSword>(FILE_SWORD, m => true, () =>
        {
            ModelSword model = new ModelSword();
            model.name = GameSupportUI.OnGetArmName(PLAYER_ARMS.SWORD);
            model.description = "近战武器，无需弹药";
            model.damage = OnGetBaseDamage(PLAYER_ARMS.SWORD);
            return model;
        });
    }

    public static void OnSaveDataSword(ModelSword model)
    {
        onSave(FILE_SWORD, model);
    }

    public static ModelPlayerItem OnLoadDataPlayerItem()
    {
        return onLoadOrDefault<ModelPlayerItem>(FILE_ITEM,
            m => m.ListItemBoughtID != null && m.ListItemBoughtModel != null && m.ListItemBoughtID.Count == m.ListItemBoughtModel.Count,
            () => new ModelPlayerItem());
    }

    public static void OnSaveDataPlayerItem(ModelPlayerItem model)
    {
        onSave(FILE_ITEM, model);
    }

    /// <summary>
    /// Five maps, each with one star entry per level of its JSON file. A saved map with fewer
    /// levels than its file, from a save made before levels were added, gets 0-star levels
    /// appended.
    /// </summary>
    public static ModelGameMap OnLoadDataGameMap()
    {
        ModelGameMap model = onLoadOrDefault<ModelGameMap>(FILE_MAP,
            m => m.listMap != null && m.listMap.Count == MAP_COUNT && m.listMap.TrueForAll(map => map != null && map.levels != null),
            () =>
            {
                ModelGameMap gameMap = new ModelGameMap(MAP_TYPES.GRAY_1, 0, 0, null);
                for (int i = 1; i <= MAP_COUNT; i++)
                {
                    gameMap.listMap.Add(new ModelMap((MAP_TYPES)i, GameSupportUI.OnGetMapName((MAP_TYPES)i), onGetLevelCount(i)));
                }
                return gameMap;
            });
        for (int i = 0; i < MAP_COUNT; i++)
        {
            int levelCount = onGetLevelCount(i + 1);
            while (model.listMap[i].levels.Count < levelCount)
            {
                model.listMap[i].levels.Add(0);
            }
        }
        return model;
    }

    static int onGetLevelCount(int mapNumber)
    {
        TextAsset text = Resources.Load<TextAsset>("JSON/map" + mapNumber);
        if (text != null)
        {
            try
            {
                JArray levels = JObject.Parse(text.text)["ModelLevel"] as JArray;
                if (levels != null)
                {
                    return levels.Count;
                }
            }
            catch (JsonException e)
            {
                Debug.Log("DataManager: cannot read JSON/map" + mapNumber + ": " + e.Message);
            }
        }
        return DEFAULT_LEVEL_COUNT;
    }

    public static void OnSaveDataMap(ModelGameMap model)
    {
        onSave(FILE_MAP, model);
    }

    /// <summary>
    /// The default owns the bow, equipped, with the slots {0, 1, -1}.
    /// </summary>
    public static ModelPlayerArm OnLoadDataPlayerGun()
    {
        return onLoadOrDefault<ModelPlayerArm>(FILE_GUN,
            m => m.ListModelGun != null && m.ListGunType != null && m.ListModelGun.Count == m.ListGunType.Count && m.IDArmEquiped != null && m.IDArmEquiped.Length == 3,
            () => new ModelPlayerArm("default"));
    }

    public static void OnSaveDataPlayerGun(ModelPlayerArm model)
    {
        onSave(FILE_GUN, model);
    }

    /// <summary>
    /// The default owns and equips FLASH and ROCKET_DROP.
    /// </summary>
    public static ModelPlayerSpell OnLoadDataPlayerSpell()
    {
        return onLoadOrDefault<ModelPlayerSpell>(FILE_SPELL,
            m => m.ListSpellBoughtID != null && m.ListSpellBoughtModel != null && m.ListSpellBoughtID.Count == m.ListSpellBoughtModel.Count,
            () => new ModelPlayerSpell("default"));
    }

    public static void OnSaveDataPlayerSpell(ModelPlayerSpell model)
    {
        onSave(FILE_SPELL, model);
    }

    /// <summary>
    /// The default event offers DUAL_PISTOL from now.
    /// </summary>
    public static ModelEvent OnLoadDataEvent()
    {
        return onLoadOrDefault<ModelEvent>(FILE_EVENT, m => true, () => new ModelEvent(false));
    }

    public static void OnSaveDataEvent(ModelEvent model)
    {
        onSave(FILE_EVENT, model);
    }

    /// <summary>
    /// The default has its pools filled, its three wheels mixed, 10 swaps and 5 free spins, and
    /// the free spin ready at once.
    /// </summary>
    public static ModelLuckyWheel OnLoadDataLuckyWheel()
    {
        return onLoadOrDefault<ModelLuckyWheel>(FILE_LUCKY_WHEEL,
            m => m.listItemFreeWheel != null && m.listItemNormalWheel != null && m.listItemAdvanceWheel != null
                && m.ItemShowingFreeWheel != null && m.ItemShowingFreeWheel.Count == 12
                && m.ItemShowingNormalWheel != null && m.ItemShowingNormalWheel.Count == 12
                && m.ItemShowingAdvanceWheel != null && m.ItemShowingAdvanceWheel.Count == 12,
            onCreateDefaultLuckyWheel);
    }

    public static void OnSaveDataLuckyWheel(ModelLuckyWheel model)
    {
        onSave(FILE_LUCKY_WHEEL, model);
    }

    /// <summary>
    /// Mix*Wheel takes its twelve slots from these tiers: free 9 of tier 0 and 3 of tier 1;
    /// normal 3, 6, 2 and 1 of tiers 0-3; advance 2, 4, 4 of tiers 0-2 and 2 of tiers 3-4 together.
    /// Every tier holds more items than it gives slots, so the slots of a tier are all different.
    /// GOLD11 is left out: neither prize switch grants it.
    /// </summary>
    static ModelLuckyWheel onCreateDefaultLuckyWheel()
    {
        ModelLuckyWheel model = new ModelLuckyWheel();

        onAddItemsLuckyWheel(model.listItemFreeWheel, 0, ITEM_LUCKY_WHEEL.GOLD1, ITEM_LUCKY_WHEEL.GOLD2, ITEM_LUCKY_WHEEL.GOLD3, ITEM_LUCKY_WHEEL.GOLD4,
            ITEM_LUCKY_WHEEL.SHOE_SPEED1, ITEM_LUCKY_WHEEL.SHOE_SPEED2, ITEM_LUCKY_WHEEL.POWER_DRINK1, ITEM_LUCKY_WHEEL.POWER_DRINK2,
            ITEM_LUCKY_WHEEL.BLOOD_BOX1, ITEM_LUCKY_WHEEL.BLOOD_BOX2);
        onAddItemsLuckyWheel(model.listItemFreeWheel, 1, ITEM_LUCKY_WHEEL.GOLD5, ITEM_LUCKY_WHEEL.DIAMON1, ITEM_LUCKY_WHEEL.DIAMON2, ITEM_LUCKY_WHEEL.IRON1);

        onAddItemsLuckyWheel(model.listItemNormalWheel, 0, ITEM_LUCKY_WHEEL.GOLD3, ITEM_LUCKY_WHEEL.GOLD4, ITEM_LUCKY_WHEEL.SHOE_SPEED2,
            ITEM_LUCKY_WHEEL.POWER_DRINK2, ITEM_LUCKY_WHEEL.BLOOD_BOX2);
        onAddItemsLuckyWheel(model.listItemNormalWheel, 1, ITEM_LUCKY_WHEEL.GOLD5, ITEM_LUCKY_WHEEL.GOLD6, ITEM_LUCKY_WHEEL.SHOE_SPEED3,
            ITEM_LUCKY_WHEEL.SHOE_SPEED4, ITEM_LUCKY_WHEEL.POWER_DRINK3, ITEM_LUCKY_WHEEL.POWER_DRINK4, ITEM_LUCKY_WHEEL.BLOOD_BOX3,
            ITEM_LUCKY_WHEEL.BLOOD_BOX4);
        onAddItemsLuckyWheel(model.listItemNormalWheel, 2, ITEM_LUCKY_WHEEL.GOLD7, ITEM_LUCKY_WHEEL.GOLD8, ITEM_LUCKY_WHEEL.DIAMON2,
            ITEM_LUCKY_WHEEL.DIAMON3, ITEM_LUCKY_WHEEL.IRON1, ITEM_LUCKY_WHEEL.IRON2);
        onAddItemsLuckyWheel(model.listItemNormalWheel, 3, ITEM_LUCKY_WHEEL.GOLD10, ITEM_LUCKY_WHEEL.AK47, ITEM_LUCKY_WHEEL.SHOTGUN);

        onAddItemsLuckyWheel(model.listItemAdvanceWheel, 0, ITEM_LUCKY_WHEEL.GOLD6, ITEM_LUCKY_WHEEL.GOLD7, ITEM_LUCKY_WHEEL.SHOE_SPEED5,
            ITEM_LUCKY_WHEEL.POWER_DRINK5, ITEM_LUCKY_WHEEL.BLOOD_BOX5);
        onAddItemsLuckyWheel(model.listItemAdvanceWheel, 1, ITEM_LUCKY_WHEEL.GOLD8, ITEM_LUCKY_WHEEL.GOLD9, ITEM_LUCKY_WHEEL.SHOE_SPEED10,
            ITEM_LUCKY_WHEEL.POWER_DRINK10, ITEM_LUCKY_WHEEL.BLOOD_BOX10, ITEM_LUCKY_WHEEL.IRON2);
        onAddItemsLuckyWheel(model.listItemAdvanceWheel, 2, ITEM_LUCKY_WHEEL.GOLD10, ITEM_LUCKY_WHEEL.DIAMON4, ITEM_LUCKY_WHEEL.DIAMON5,
            ITEM_LUCKY_WHEEL.DIAMON6, ITEM_LUCKY_WHEEL.IRON5);
        onAddItemsLuckyWheel(model.listItemAdvanceWheel, 3, ITEM_LUCKY_WHEEL.GATLING_GUN, ITEM_LUCKY_WHEEL.AWM_GUN, ITEM_LUCKY_WHEEL.BAZOOKA);
        onAddItemsLuckyWheel(model.listItemAdvanceWheel, 4, ITEM_LUCKY_WHEEL.FIRE_GUN, ITEM_LUCKY_WHEEL.THUNDER_GUN, ITEM_LUCKY_WHEEL.NUCLEAR_GUN);

        model.MixFreeWheel();
        model.MixNormalWheel();
        model.MixAdvanceWheel();
        model.ResetCurrentSwap();
        model.ResetCurrentSpin();
        model.DateTime = 0;
        model.DateTimeReset = DateTime.Now.ToBinary();
        return model;
    }

    static void onAddItemsLuckyWheel(List<ModelItemLuckyWheel> pool, int tier, params ITEM_LUCKY_WHEEL[] types)
    {
        foreach (ITEM_LUCKY_WHEEL type in types)
        {
            ModelItemLuckyWheel item = onGetDefaultModelItemLuckyWheel(type);
            item.rate = tier;
            pool.Add(item);
        }
    }

    /// <summary>
    /// Writes the star-chest claim flag into the "GameStarReward" pref, padding a missing or short
    /// array with false, and on a claim also marks GameManager's star reward so the chest cannot
    /// be claimed again this session.
    /// </summary>
    public static void OnSaveClaimGameMapStarReward(MAP_TYPES map, int index, bool claimed)
    {
        if (map == MAP_TYPES.NONE || index < 0 || index > 2)
        {
            return;
        }

        int flagIndex = ((int)map - 1) * 3 + index;
        bool[] flags = null;
        if (PlayerPrefs.HasKey(PREF_STAR_REWARD))
        {
            try
            {
                flags = JsonConvert.DeserializeObject<bool[]>(PlayerPrefs.GetString(PREF_STAR_REWARD));
            }
            catch (JsonException e)
            {
                Debug.Log("DataManager: the GameStarReward pref is unreadable and starts again: " + e.Message);
            }
        }
        if (flags == null)
        {
            flags = new bool[0];
        }
        if (flags.Length <= flagIndex)
        {
            Array.Resize(ref flags, Math.Max(flagIndex + 1, MAP_COUNT * 3));
        }

        flags[flagIndex] = claimed;
        PlayerPrefs.SetString(PREF_STAR_REWARD, JsonConvert.SerializeObject(flags));
        PlayerPrefs.Save();

        if (claimed && GameManager.Instance != null && GameManager.Instance.gameStarReward != null)
        {
            GameManager.Instance.SetStarRewardClaim(map, index);
        }
    }
    #endregion

    #region WEAPON
    /// <summary>
    /// A new gun at level 0: full ammo, not owned (equipState -1), with its unlock requirement.
    /// Past BOW and PISTOL every gun needs a level cleared (levelRequire is 0-based); the strength
    /// requirement is GameManager.OnStrongRequire. SWORD gets a gun model too, with no ammo. NONE
    /// gives null.
    /// </summary>
    public static ModelGun OnGetModelGunDefault(PLAYER_ARMS arm)
    {
        ModelGun model = new ModelGun();
        switch (arm)
        {
            case PLAYER_ARMS.SWORD:
                model.modelBullet = new ModelBullet(2, OnGetBaseDamage(arm), 0, 1);
                model.description = "近战武器，无需弹药";
                break;
            case PLAYER_ARMS.BOW:
                model.modelBullet = new ModelBullet(15, OnGetBaseDamage(arm), 20, 1);
                model.description = "安静而可靠的远程武器";
                break;
            case PLAYER_ARMS.PISTOL:
                model.modelBullet = new ModelBullet(15, OnGetBaseDamage(arm), 25, 1);
                model.description = "轻便的手枪";
                break;
            case PLAYER_ARMS.DUAL_PISTOL:
                model.modelBullet = new ModelBullet(15, OnGetBaseDamage(arm), 25, 1);
                model.description = "双手各持一把手枪";
                model.mapRequire = MAP_TYPES.GRAY_1;
                model.levelRequire = 2;
                break;
            case PLAYER_ARMS.AK47:
                model.modelBullet = new ModelBullet(18, OnGetBaseDamage(arm), 30, 1);
                model.description = "射速快的突击步枪";
                model.mapRequire = MAP_TYPES.GRAY_1;
                model.levelRequire = 6;
                break;
            case PLAYER_ARMS.SHOTGUN:
                model.modelBullet = new ModelBullet(8, OnGetBaseDamage(arm), 25, 1);
                model.description = "近距离一次射出三发子弹";
                model.mapRequire = MAP_TYPES.YELLOW_2;
                model.levelRequire = 2;
                break;
            case PLAYER_ARMS.GATLING_GUN:
                model.modelBullet = new ModelBullet(18, OnGetBaseDamage(arm), 30, 1);
                model.description = "连续扫射的机关枪";
                model.mapRequire = MAP_TYPES.YELLOW_2;
                model.levelRequire = 7;
                break;
            case PLAYER_ARMS.AWM_GUN:
                model.modelBullet = new ModelBullet(30, OnGetBaseDamage(arm), 40, 3);
                model.description = "远距离穿透射击";
                model.mapRequire = MAP_TYPES.GREEN_3;
                model.levelRequire = 2;
                break;
            case PLAYER_ARMS.BAZOOKA:
                model.modelBullet = new ModelBullet(20, OnGetBaseDamage(arm), 15, 1);
                model.description = "火箭弹造成爆炸伤害";
                model.mapRequire = MAP_TYPES.GREEN_3;
                model.levelRequire = 7;
                break;
            case PLAYER_ARMS.FIRE_GUN:
                model.modelBullet = new ModelBullet(3, OnGetBaseDamage(arm), 10, 1);
                model.description = "点燃敌人，持续造成伤害";
                model.mapRequire = MAP_TYPES.WHILE_4;
                model.levelRequire = 2;
                break;
            case PLAYER_ARMS.THUNDER_GUN:
                model.modelBullet = new ModelBullet(12, OnGetBaseDamage(arm), 30, 1);
                model.description = "闪电击中屏幕上所有敌人";
                model.mapRequire = MAP_TYPES.WHILE_4;
                model.levelRequire = 7;
                break;
            case PLAYER_ARMS.NUCLEAR_GUN:
                model.modelBullet = new ModelBullet(20, OnGetBaseDamage(arm), 20, 1);
                model.description = "威力最强的辐射武器";
                model.mapRequire = MAP_TYPES.RED_5;
                model.levelRequire = 4;
                break;
            default:
                return null;
        }

        model.name = GameSupportUI.OnGetArmName(arm);
        model.numberBullet = OnGetBaseAmmo(arm);
        model.numberBulletFullAmmo = model.numberBullet;
        return model;
    }

    /// <summary>
    /// Level-0 damage. GameManager adds step × (level+1) per upgrade, up to level 9; NUCLEAR_GUN's
    /// 1500 + 150×9 = 2850 is the full damage bar of UIUpgradeWeaponPopup. The sword deals 10× this
    /// in play (PlayerSword).
    /// </summary>
    public static int OnGetBaseDamage(PLAYER_ARMS arm)
    {
        switch (arm)
        {
            case PLAYER_ARMS.SWORD:
                return 30;
            case PLAYER_ARMS.BOW:
                return 40;
            case PLAYER_ARMS.PISTOL:
                return 50;
            case PLAYER_ARMS.DUAL_PISTOL:
                return 60;
            case PLAYER_ARMS.AK47:
                return 70;
            case PLAYER_ARMS.SHOTGUN:
                return 90;
            case PLAYER_ARMS.GATLING_GUN:
                return 60;
            case PLAYER_ARMS.AWM_GUN:
                return 400;
            case PLAYER_ARMS.BAZOOKA:
                return 500;
            case PLAYER_ARMS.FIRE_GUN:
                return 30;
            case PLAYER_ARMS.THUNDER_GUN:
                return 150;
            case PLAYER_ARMS.NUCLEAR_GUN:
                return 1500;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Level-0 magazine; GameManager adds 10-20 rounds per capacity level.
    /// </summary>
    public static int OnGetBaseAmmo(PLAYER_ARMS arm)
    {
        switch (arm)
        {
            case PLAYER_ARMS.BOW:
                return 30;
            case PLAYER_ARMS.PISTOL:
                return 30;
            case PLAYER_ARMS.DUAL_PISTOL:
                return 40;
            case PLAYER_ARMS.AK47:
                return 60;
            case PLAYER_ARMS.SHOTGUN:
                return 20;
            case PLAYER_ARMS.GATLING_GUN:
                return 100;
            case PLAYER_ARMS.AWM_GUN:
                return 10;
            case PLAYER_ARMS.BAZOOKA:
                return 8;
            case PLAYER_ARMS.FIRE_GUN:
                return 50;
            case PLAYER_ARMS.THUNDER_GUN:
                return 20;
            case PLAYER_ARMS.NUCLEAR_GUN:
                return 5;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Rounds in one ammo pack. Never 0, since UILevelHandle divides the price by it.
    /// </summary>
    public static int OnGetBoughtAmmo(PLAYER_ARMS arm)
    {
        switch (arm)
        {
            case PLAYER_ARMS.BOW:
                return 20;
            case PLAYER_ARMS.PISTOL:
                return 20;
            case PLAYER_ARMS.DUAL_PISTOL:
                return 20;
            case PLAYER_ARMS.AK47:
                return 30;
            case PLAYER_ARMS.SHOTGUN:
                return 10;
            case PLAYER_ARMS.GATLING_GUN:
                return 50;
            case PLAYER_ARMS.AWM_GUN:
                return 5;
            case PLAYER_ARMS.BAZOOKA:
                return 5;
            case PLAYER_ARMS.FIRE_GUN:
                return 25;
            case PLAYER_ARMS.THUNDER_GUN:
                return 10;
            case PLAYER_ARMS.NUCLEAR_GUN:
                return 2;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Gold for one pack: a whole multiple of the pack size (1 to 100 gold a round), so
    /// UILevelHandle's integer price / pack rate is exact and above 0.
    /// </summary>
    public static int OnPriceBoughtAmmo(PLAYER_ARMS arm)
    {
        switch (arm)
        {
            case PLAYER_ARMS.BOW:
                return 20;
            case PLAYER_ARMS.PISTOL:
                return 40;
            case PLAYER_ARMS.DUAL_PISTOL:
                return 40;
            case PLAYER_ARMS.AK47:
                return 90;
            case PLAYER_ARMS.SHOTGUN:
                return 50;
            case PLAYER_ARMS.GATLING_GUN:
                return 150;
            case PLAYER_ARMS.AWM_GUN:
                return 50;
            case PLAYER_ARMS.BAZOOKA:
                return 75;
            case PLAYER_ARMS.FIRE_GUN:
                return 100;
            case PLAYER_ARMS.THUNDER_GUN:
                return 100;
            case PLAYER_ARMS.NUCLEAR_GUN:
                return 200;
            default:
                return 1;
        }
    }
    #endregion

    #region ITEM_SPELL_MISSION
    /// <summary>
    /// Quantity 1 (the shop prices one unit from it), gold price 100 × the diamond price of
    /// GameManager.OnPriceDiamondNewItem. NONE gives an empty item.
    /// </summary>
    public static ModelItem OnGetModelItemDefault(ITEM_TYPE type, int state = -1)
    {
        switch (type)
        {
            case ITEM_TYPE.CARTRIDGE_BOX:
                return new ModelItem(type, "弹药箱", 1800, "装满所有武器的弹药", state);
            case ITEM_TYPE.SHOE_SPEED:
                return new ModelItem(type, "加速鞋", 200, "60秒内移动速度提高50%", state);
            case ITEM_TYPE.POWER_DRINK:
                return new ModelItem(type, "能量饮料", 300, "60秒内攻击力大幅提高", state);
            case ITEM_TYPE.BLOOD_BOX:
                return new ModelItem(type, "急救包", 700, "立即恢复全部生命", state);
            case ITEM_TYPE.IRON:
                return new ModelItem(type, "钢铁盔甲", 900, "穿上盔甲，生命加倍并使用机关枪", state);
            default:
                ModelItem none = new ModelItem();
                none.state = state;
                return none;
        }
    }

    /// <summary>
    /// A spell starts at level 1 (GameManager's flash distance and rocket damage tables begin
    /// there). Mana is out of the player's pool of 100, refilled at 1 a second.
    /// </summary>
    public static ModelSpell OnGetModelSpellDefault(SPELL_TYPE type, int state)
    {
        switch (type)
        {
            case SPELL_TYPE.FLASH:
                return new ModelSpell(type, "闪现", 1000, "瞬间移动到摇杆指向的位置", 1, 20, 5, state);
            case SPELL_TYPE.ROCKET_DROP:
                return new ModelSpell(type, "火箭雨", 2000, "火箭攻击屏幕上所有敌人", 1, 50, 15, state);
            case SPELL_TYPE.SUPER_STRENGH:
                return new ModelSpell(type, "超级力量", 1500, "短时间内力量大增", 1, 30, 10, state);
            default:
                ModelSpell none = new ModelSpell();
                none.state = state;
                return none;
        }
    }

    /// <summary>
    /// A new daily mission, state -1, starting now.
    /// </summary>
    public static ModelMission OnGetModelMission(MISSION_TYPE type)
    {
        ModelMission model = new ModelMission();
        model.type = type;
        switch (type)
        {
            case MISSION_TYPE.KILL_ZOMBIE:
                model.description = "消灭100个僵尸";
                model.maxMission = 100;
                model.goldReward.set(500);
                break;
            case MISSION_TYPE.KILL_ZOMBIE_KATANA:
                model.description = "用武士刀消灭30个僵尸";
                model.maxMission = 30;
                model.goldReward.set(400);
                break;
            case MISSION_TYPE.PASS_LEVEL:
                model.description = "通过5个关卡";
                model.maxMission = 5;
                model.goldReward.set(600);
                break;
            case MISSION_TYPE.KILL_ZOMBIE_GUN:
                model.description = "用枪消灭80个僵尸";
                model.maxMission = 80;
                model.goldReward.set(500);
                break;
        }
        return model;
    }
    #endregion

    #region MONSTER
    // Monster ids, as the level files use them (idMonster, master, ListMonster, boss waves). The
    // strings are written once, in GameSupport.MonsterID.OnConvertMonsterTypeToName; the table:
    //
    //   TK1-4  HAND      ND1-4  STONE     NK1-4  SPEAR     NB1-4  SALIVA
    //   BR1-4  BRAVE     DG1-4  DOG       BT1-4  BAT       DF1-4  DOGFISH    SP1-4  SPIDER
    //   BOSS_BUTCHER  BUTCHER   BOSS_MORIA  MORIA   BOSS_KINGKONG  KINGKONG   BOSS_HULK  HULK
    //
    // TK, ND, NK and NB are the four families with a hat on their prefab and a row in
    // MonsterHandle's gold and vaccine tables (2-8); every other id drops 8. The digit is the tier:
    // the skin z1-z4 (BRAVE always "default"), hp ×1, ×1.6, ×2.2, ×2.8 and +0.1 speed a tier, and
    // a blue (tier 3) or brown (tier 4) hat for the hat families. Bosses have no tier. The maps use
    // tiers 1, 2, 3, 3-4 and 4; Moria summons BT1. An unknown id is a tier-1 HAND keeping its id
    // as its name.

    /// <summary>
    /// A new monster named by its id (kill counts, drops and the target colour compare the
    /// name). isSideMonster is true for side monsters: boss waves, and those that are not the
    /// level's target; they have 70% hp and no hat.
    /// </summary>
    public static ModelMonster OnGetModelMonster(string monsterId, bool isSideMonster)
    {
        ModelMonster model = new ModelMonster();
        model.type = OnConvertMonsterTypeFromName(monsterId);
        model.name = monsterId;
        int tier = onGetMonsterTier(monsterId);
        model.skinName = model.type == MONSTER_TYPE.BRAVE ? "default" : "z" + tier;

        float hpMin, hpMax;
        bool canWearHat = false;
        switch (model.type)
        {
            case MONSTER_TYPE.HAND:
                hpMin = 100; hpMax = 300;
                model.speed.set(UnityEngine.Random.Range(0.5f, 1.7f));
                model.distance = UnityEngine.Random.Range(0.2f, 0.35f);
                model.deltaX = UnityEngine.Random.Range(0.1f, 0.15f);
                model.deltaY = UnityEngine.Random.Range(0.1f, 0.15f);
                model.timeBeginFind = UnityEngine.Random.Range(3, 15);
                model.timeDelayAttack = UnityEngine.Random.Range(1f, 2f);
                canWearHat = true;
                break;
            case MONSTER_TYPE.STONE:
                hpMin = 50; hpMax = 300;
                model.speed.set(UnityEngine.Random.Range(0.5f, 1.5f));
                model.distance = 4;
                model.deltaX = 4;
                model.deltaY = 0.2f;
                model.timeBeginFind = UnityEngine.Random.Range(5, 10);
                model.timeDelayAttack = UnityEngine.Random.Range(3, 7);
                canWearHat = true;
                break;
            case MONSTER_TYPE.SPEAR:
                hpMin = 50; hpMax = 300;
                model.speed.set(UnityEngine.Random.Range(1f, 1.5f));
                model.distance = 4;
                model.deltaX = 4;
                model.deltaY = 0.2f;
                model.timeBeginFind = UnityEngine.Random.Range(10, 15);
                model.timeDelayAttack = UnityEngine.Random.Range(3, 7);
                canWearHat = true;
                break;
            case MONSTER_TYPE.SALIVA:
                hpMin = 50; hpMax = 300;
                model.speed.set(UnityEngine.Random.Range(0.5f, 1.5f));
                model.distance = UnityEngine.Random.Range(3f, 4f);
                model.deltaX = model.distance;
                model.deltaY = UnityEngine.Random.Range(0.1f, 0.3f);
                model.timeBeginFind = UnityEngine.Random.Range(5, 10);
                model.timeDelayAttack = UnityEngine.Random.Range(0.5f, 1f);
                canWearHat = true;
                break;
            case MONSTER_TYPE.BRAVE:
                hpMin = 150; hpMax = 300;
                model.speed.set(UnityEngine.Random.Range(1.5f, 2f));
                model.distance = 1.0f;
                model.deltaX = 0.75f;
                model.deltaY = 0.25f;
                model.timeBeginFind = UnityEngine.Random.Range(2, 5);
                model.timeDelayAttack = UnityEngine.Random.Range(1f, 3f);
                break;
            case MONSTER_TYPE.DOG:
                hpMin = 50; hpMax = 300;
                model.speed.set(UnityEngine.Random.Range(0.5f, 1.5f));
                model.distance = 4;
                model.deltaX = 4;
                model.deltaY = 0.2f;
                model.timeBeginFind = UnityEngine.Random.Range(5, 10);
                model.timeDelayAttack = UnityEngine.Random.Range(3, 7);
                break;
            case MONSTER_TYPE.BAT:
                hpMin = 50; hpMax = 300;
                model.speed.set(UnityEngine.Random.Range(2f, 3.5f));
                model.distance = 10;
                model.deltaX = 4;
                model.deltaY = 0.2f;
                model.timeBeginFind = UnityEngine.Random.Range(10, 15);
                model.timeDelayAttack = UnityEngine.Random.Range(3, 7);
                break;
            case MONSTER_TYPE.DOGFISH:
                hpMin = 80; hpMax = 300;
                model.speed.set(UnityEngine.Random.Range(1.5f, 2.5f));
                model.distance = 1.0f;
                model.deltaX = 0.8f;
                model.deltaY = 0.3f;
                model.timeBeginFind = UnityEngine.Random.Range(5, 10);
                model.timeDelayAttack = UnityEngine.Random.Range(1f, 2f);
                break;
            case MONSTER_TYPE.SPIDER:
                hpMin = 80; hpMax = 300;
                model.speed.set(UnityEngine.Random.Range(0.8f, 1.5f));
                model.distance = 4;
                model.deltaX = 4;
                model.deltaY = 0.2f;
                model.timeBeginFind = UnityEngine.Random.Range(5, 10);
                model.timeDelayAttack = UnityEngine.Random.Range(3, 6);
                break;
            default:
                // A boss id asked for as a monster: there is no monster prefab for it, so the
                // spawner creates nothing; the numbers only keep the model sane.
                hpMin = 100; hpMax = 300;
                model.speed.set(1);
                model.distance = 1.5f;
                model.deltaX = 1;
                model.deltaY = 0.3f;
                model.timeBeginFind = 5;
                model.timeDelayAttack = 2;
                break;
        }

        float hp = UnityEngine.Random.Range(hpMin, hpMax) * (1 + 0.6f * (tier - 1));
        if (isSideMonster)
        {
            hp *= 0.7f;
        }
        model.hp.set(Mathf.RoundToInt(hp));
        model.speed.add(0.1f * (tier - 1));

        if (canWearHat && !isSideMonster && tier >= 3)
        {
            model.hat = tier == 3 ? MONSTER_HAT.BLUE : MONSTER_HAT.BROWN;
            model.hpHat = Mathf.RoundToInt(model.hp.get() * (tier == 3 ? 0.5f : 0.8f));
        }
        return model;
    }

    /// <summary>
    /// A new boss named by its id. An id that is not a boss gives the Butcher's numbers.
    /// </summary>
    public static BossModel OnGetModelBoss(string bossId)
    {
        BossModel model = new BossModel();
        model.type = OnConvertMonsterTypeFromName(bossId);
        model.name = bossId;
        model.skinName = "default";
        model.deltaY = 0.4f;
        model.timeBeginFind = 4;
        switch (model.type)
        {
            case MONSTER_TYPE.MORIA:
                // Summons bats with its skill.
                model.hp.set(5000);
                model.speed.set(1.2f);
                model.distance = 1.8f;
                model.deltaX = 1.5f;
                model.timeDelayAttack = 2f;
                model.skillDistance = 8;
                model.skillCoolDown = 10;
                model.skillDamage = 0;
                model.percentDohitAnimation = 0.3f;
                break;
            case MONSTER_TYPE.KINGKONG:
                model.hp.set(8000);
                model.speed.set(1.3f);
                model.distance = 2f;
                model.deltaX = 1.6f;
                model.timeDelayAttack = 2f;
                model.skillDistance = 6;
                model.skillCoolDown = 8;
                model.skillDamage = 250;
                model.percentDohitAnimation = 0.25f;
                break;
            case MONSTER_TYPE.HULK:
                model.hp.set(12000);
                model.speed.set(1.4f);
                model.distance = 2f;
                model.deltaX = 1.6f;
                model.timeDelayAttack = 1.8f;
                model.skillDistance = 6;
                model.skillCoolDown = 8;
                model.skillDamage = 300;
                model.percentDohitAnimation = 0.2f;
                break;
            default:
                // BUTCHER: its hook fires between skillDistance - 0.5 and skillDistance.
                model.hp.set(3000);
                model.speed.set(1.0f);
                model.distance = 1.6f;
                model.deltaX = 1.4f;
                model.timeDelayAttack = 2.5f;
                model.skillDistance = 6;
                model.skillCoolDown = 8;
                model.skillDamage = 100;
                model.percentDohitAnimation = 0.3f;
                break;
        }
        return model;
    }

    /// <summary>
    /// The type whose MonsterID id has the same family as monsterId (the id without its tier
    /// digit). An unknown, empty or "-1" id gives HAND.
    /// </summary>
    public static MONSTER_TYPE OnConvertMonsterTypeFromName(string monsterId)
    {
        string family = onGetMonsterFamily(monsterId);
        foreach (MONSTER_TYPE type in Enum.GetValues(typeof(MONSTER_TYPE)))
        {
            if (onGetMonsterFamily(MonsterID.OnConvertMonsterTypeToName(type)) == family)
            {
                return type;
            }
        }
        return MONSTER_TYPE.HAND;
    }

    static string onGetMonsterFamily(string monsterId)
    {
        return monsterId == null ? string.Empty : onTrimDigits(monsterId);
    }

    static string onTrimDigits(string text)
    {
        return text.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
    }

    /// <summary>
    /// The id's last digit, 1 to 4; 1 when there is none.
    /// </summary>
    static int onGetMonsterTier(string monsterId)
    {
        if (string.IsNullOrEmpty(monsterId))
        {
            return 1;
        }
        int tier = monsterId[monsterId.Length - 1] - '0';
        return tier >= 1 && tier <= 4 ? tier : 1;
    }
    #endregion

    #region REWARD
    /// <summary>
    /// One chest of the daily reward for a weekday 0-6: gold (item NONE) or an item (gold 0), never
    /// both, and item is never null. Later days give more.
    /// </summary>
    public static void OnRandomDailyReward(int day, out float gold, out ModelItem item)
    {
        int dayIndex = Math.Min(Math.Max(day, 0), 6);
        if (UnityEngine.Random.Range(0, 100) < 50)
        {
            gold = 100 * (dayIndex + 1) + 50 * UnityEngine.Random.Range(0, 5);
            item = new ModelItem();
            return;
        }

        gold = 0;
        int roll = UnityEngine.Random.Range(0, 100);
        ITEM_TYPE type;
        if (roll < 30)
            type = ITEM_TYPE.SHOE_SPEED;
        else if (roll < 60)
            type = ITEM_TYPE.POWER_DRINK;
        else if (roll < 85)
            type = ITEM_TYPE.BLOOD_BOX;
        else if (roll < 95)
            type = ITEM_TYPE.CARTRIDGE_BOX;
        else
            type = ITEM_TYPE.IRON;
        item = OnGetModelItemDefault(type, 0);
        item.quantity.set(1 + dayIndex / 3);
    }

    /// <summary>
    /// Gold for claiming an achievement (the ids SocialManager keeps); others give 500.
    /// </summary>
    public static int OnGetGoldAchievement(string id)
    {
        switch (id)
        {
            case AchievementID.FIRST_ASSAULTER:
            case AchievementID.FIRST_SNIPER:
                return 300;
            case AchievementID.KILL_USING_SWORD:
            case AchievementID.KILL_BY_WEAPONS:
                return 2000;
            default:
                return 500;
        }
    }

    /// <summary>
    /// A wheel prize with the amount ResourceHomeHandle.OnGetNumberOfItemLuckyWheel shows (a gun
    /// counts 1), and as rate the rarity of its background there: 0 normal, 1 rare, 2 unique. The
    /// wheel pools set their own tier.
    /// </summary>
    public static ModelItemLuckyWheel onGetDefaultModelItemLuckyWheel(ITEM_LUCKY_WHEEL type)
    {
        int quantity;
        int rate;
        switch (type)
        {
            case ITEM_LUCKY_WHEEL.NONE:
                quantity = 0; rate = 0;
                break;
            case ITEM_LUCKY_WHEEL.GOLD1: quantity = 100; rate = 0; break;
            case ITEM_LUCKY_WHEEL.GOLD2: quantity = 200; rate = 0; break;
            case ITEM_LUCKY_WHEEL.GOLD3: quantity = 300; rate = 0; break;
            case ITEM_LUCKY_WHEEL.GOLD4: quantity = 500; rate = 0; break;
            case ITEM_LUCKY_WHEEL.GOLD5: quantity = 1000; rate = 1; break;
            case ITEM_LUCKY_WHEEL.GOLD6: quantity = 1500; rate = 1; break;
            case ITEM_LUCKY_WHEEL.GOLD7: quantity = 2000; rate = 1; break;
            case ITEM_LUCKY_WHEEL.GOLD8: quantity = 3000; rate = 1; break;
            case ITEM_LUCKY_WHEEL.GOLD9: quantity = 5000; rate = 1; break;
            case ITEM_LUCKY_WHEEL.GOLD10: quantity = 10000; rate = 2; break;
            case ITEM_LUCKY_WHEEL.GOLD11: quantity = 20000; rate = 2; break;
            case ITEM_LUCKY_WHEEL.DIAMON1: quantity = 5; rate = 1; break;
            case ITEM_LUCKY_WHEEL.DIAMON2: quantity = 10; rate = 1; break;
            case ITEM_LUCKY_WHEEL.DIAMON3: quantity = 15; rate = 1; break;
            case ITEM_LUCKY_WHEEL.DIAMON4: quantity = 20; rate = 1; break;
            case ITEM_LUCKY_WHEEL.DIAMON5: quantity = 25; rate = 1; break;
            case ITEM_LUCKY_WHEEL.DIAMON6: quantity = 30; rate = 1; break;
            case ITEM_LUCKY_WHEEL.IRON1: quantity = 1; rate = 1; break;
            case ITEM_LUCKY_WHEEL.IRON2: quantity = 2; rate = 1; break;
            case ITEM_LUCKY_WHEEL.IRON5: quantity = 5; rate = 1; break;
            case ITEM_LUCKY_WHEEL.AK47:
            case ITEM_LUCKY_WHEEL.SHOTGUN:
            case ITEM_LUCKY_WHEEL.GATLING_GUN:
            case ITEM_LUCKY_WHEEL.AWM_GUN:
            case ITEM_LUCKY_WHEEL.BAZOOKA:
            case ITEM_LUCKY_WHEEL.FIRE_GUN:
            case ITEM_LUCKY_WHEEL.THUNDER_GUN:
            case ITEM_LUCKY_WHEEL.NUCLEAR_GUN:
                quantity = 1; rate = 2;
                break;
            default:
                // SHOE_SPEED, POWER_DRINK and BLOOD_BOX 1-5 and 10: the number is the amount.
                string name = type.ToString();
                string amount = name.Substring(onTrimDigits(name).Length);
                quantity = amount.Length > 0 ? int.Parse(amount, CultureInfo.InvariantCulture) : 0;
                rate = 0;
                break;
        }
        return new ModelItemLuckyWheel(type, type.ToString(), rate, quantity);
    }
    #endregion
}
