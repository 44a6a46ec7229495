/*
 * Holds sprites assigned in the Inspector for the home screen, and maps game enums and achievement
 * ID strings to them, so UI code can ask one shared component for the right icon. Awake registers
 * the first instance as the static Instance, which callers use to reach the lookup methods. Each
 * lookup is a plain switch that reads only the assigned fields. On unmatched input each falls back
 * to a fixed sprite, or to null for achievements. The lucky wheel has three parallel lookups
 * (icon, background tier and reward amount) that take the same enum value, so a new wheel member
 * must be added to all three or it falls to their defaults.
 */
using GameSupport;
using UnityEngine;

/// <summary>
/// Being a MonoBehaviour lets the sprites be set on a scene object; any field left unassigned stays
/// null, and every lookup case that returns it then yields null.
/// </summary>
public class ResourceHomeHandle : MonoBehaviour
{
    /// <summary>
    /// The shoe, drink, blood box and iron sprites serve both OnGetIconItem and
    /// OnGetIconItemLuckyWheel, so replacing one changes the icon in both lookups.
    /// </summary>
    [Header("Icon Item")] public Sprite spriteItemShoeSpeed;
    public Sprite spriteItemPowerDrink;
    public Sprite spriteItemBloodBox;
    public Sprite spriteItemIron;
    /// <summary>
    /// Gold and diamond icons are returned only by the wheel lookup here; every GOLD or DIAMON size
    /// shares one sprite, and sizes differ only through OnGetNumberOfItemLuckyWheel.
    /// </summary>
    public Sprite spriteGold;
    public Sprite spriteDiamond;
    public Sprite spriteWheelNormal;
    public Sprite spriteWheelAdvance;
    /// <summary>
    /// These are two distinct fallbacks: spriteItemNone is the default of both wheel lookups, while
    /// spriteItemNull is the default of OnGetIconItem, so they can carry different art.
    /// </summary>
    public Sprite spriteItemNone;
    public Sprite spriteItemNull;
    /// <summary>
    /// No lookup in this class returns spriteWeaponNull; OnGetIconWeaponArm falls back to the bow
    /// sprite instead.
    /// </summary>
    public Sprite spriteWeaponNull;

    /// <summary>
    /// These weapon icons are returned by OnGetIconWeaponArm, and eight of them also by the wheel
    /// lookup; the sword, bow, pistol and two-pistol sprites are reached only through
    /// OnGetIconWeaponArm.
    /// </summary>
    public Sprite spriteItemArmFireGun;
    public Sprite spriteItemArmThunderGun;
    public Sprite spriteItemArmShotGun;
    public Sprite spriteItemArmGaltingGun;
    public Sprite spriteItemArmBazoka;
    public Sprite spriteItemAwmGun;
    public Sprite spriteItemTwoPistol;
    public Sprite spriteItemPistol;
    public Sprite spriteItemAK47;
    public Sprite spriteItemNuclearGun;
    public Sprite spriteItemSword;
    public Sprite spriteItemBow;

    /// <summary>
    /// These three are slot backgrounds chosen by OnGetItemBGLuckyWheel, one per tier; despite
    /// their names, spriteItemRare and spriteItemUnique are never returned as item icons.
    /// </summary>
    public Sprite spriteBgItemNormal;
    public Sprite spriteItemRare;
    public Sprite spriteItemUnique;

    /// <summary>
    /// OnGetIconSpell returns spriteSpellSplash for FLASH, and spriteSpellNone for every spell
    /// other than FLASH and ROCKET_DROP.
    /// </summary>
    [Header("Spell")] public Sprite spriteSpellSplash;
    public Sprite spriteSpellRocketDrop;
    public Sprite spriteSpellNone;


    /// <summary>
    /// No method here returns the button, label or claim sprites; they are reachable only as public
    /// fields, for example through Instance.
    /// </summary>
    [Header("Button")] public Sprite spriteButtonGreen;
    public Sprite spriteTextBuyBig;
    public Sprite spriteButtonGray;
    public Sprite spriteTextBuyDisable;
    public Sprite spriteButtonBlue;
    public Sprite spriteTextUpgradeDisable;
    public Sprite spriteTextUpgradeEnable;
    public Sprite spriteTextUnUse;
    public Sprite spriteTextUse;
    public Sprite spriteTextUseDisable;
    
    /// <summary>
    /// OnGetIconAchievement selects these by string ID; field spellings do not always match the IDs
    /// (spriteAchievementInvincibe serves INVINCIBLE), so follow the switch rather than the names
    /// when adding one.
    /// </summary>
    [Header("Icon Achievement")]
    public Sprite spriteAchievementSenior;
    public Sprite spriteAchievementCaptain;
    public Sprite spriteAchievementColoner;
    public Sprite spriteAchievementGeneral;
    public Sprite spriteAchievementBoss;
    public Sprite spriteAchievementHunter;
    public Sprite spriteAchievementImmediateKill;
    public Sprite spriteAchievementLiberationHero;
    public Sprite spriteAchievementSlaughter;
    public Sprite spriteAchievementFire;
    public Sprite spriteAchievementWeaponsExpert;
    public Sprite spriteAchievementWeaponDealer;
    public Sprite spriteAchievementWarrior;
    public Sprite spriteAchievementAthlete;
    public Sprite spriteAchievementSurvive;
    public Sprite spriteAchievementPistolExpert;
    public Sprite spriteAchievementShooter;
    public Sprite spriteAchievementMachineGunExpert;
    public Sprite spriteAchievementGatlingGunExpert;
    public Sprite spriteAchievementBazookaExpert;
    public Sprite spriteAchievementThunderGunExpert;
    public Sprite spriteAchievementIronAmor;
    public Sprite spriteAchievementInviolable;
    public Sprite spriteAchievementInvincibe;
    public Sprite spriteAchievementMassMurderer;
    public Sprite spriteClaimEnable;
    public Sprite spriteClaimDisable;

    /// <summary>
    /// Set only in Awake and never cleared here; it reads null until the first instance has woken,
    /// so code that reads it during its own Awake may get null depending on script execution order.
    /// </summary>
    public static ResourceHomeHandle Instance { get; private set; }

    private void Awake()
    {
        // Only the first instance registers; a later copy keeps its own fields, but Instance still
        // points to the first. Unity's overloaded == treats a destroyed object as null, so once
        // the registered one is destroyed, the next instance to run Awake takes over.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// The four consumable types each have an icon; any other ITEM_TYPE value gets spriteItemNull
    /// rather than null.
    /// </summary>
    public Sprite OnGetIconItem(ITEM_TYPE type)
    {
        switch (type)
        {
            case ITEM_TYPE.SHOE_SPEED:
                return spriteItemShoeSpeed;
            case ITEM_TYPE.POWER_DRINK:
                return spriteItemPowerDrink;
            case ITEM_TYPE.BLOOD_BOX:
                return spriteItemBloodBox;
            case ITEM_TYPE.IRON:
                return spriteItemIron;
            default:
                return spriteItemNull;
        }
    }

    /// <summary>
    /// Each listed arm has its own icon, but an arm outside the list gets the bow icon, the same
    /// sprite as BOW, so the two look alike on screen.
    /// </summary>
    public Sprite OnGetIconWeaponArm(PLAYER_ARMS arm)
    {
        switch (arm)
        {
            case PLAYER_ARMS.SWORD:
                return spriteItemSword;
            case PLAYER_ARMS.BOW:
                return spriteItemBow;
            case PLAYER_ARMS.PISTOL:
                return spriteItemPistol;
            case PLAYER_ARMS.DUAL_PISTOL:
                return spriteItemTwoPistol;
            case PLAYER_ARMS.AK47:
                return spriteItemAK47;
            case PLAYER_ARMS.SHOTGUN:
                return spriteItemArmShotGun;
            case PLAYER_ARMS.GATLING_GUN:
                return spriteItemArmGaltingGun;
            case PLAYER_ARMS.AWM_GUN:
                return spriteItemAwmGun;
            case PLAYER_ARMS.BAZOOKA:
                return spriteItemArmBazoka;
            case PLAYER_ARMS.FIRE_GUN:
                return spriteItemArmFireGun;
            case PLAYER_ARMS.THUNDER_GUN:
                return spriteItemArmThunderGun;
            case PLAYER_ARMS.NUCLEAR_GUN:
                return spriteItemNuclearGun;
            default:
                return spriteItemBow;
        }
    }

    /// <summary>
    /// The icon depends only on the reward kind, not its size: GOLD1 (100 gold) and GOLD11 (20000)
    /// both show spriteGold, and SHOE_SPEED1 and SHOE_SPEED10 both show the shoe.
    /// </summary>
    public Sprite OnGetIconItemLuckyWheel(ITEM_LUCKY_WHEEL type)
    {
        switch (type)
        {
            case ITEM_LUCKY_WHEEL.GOLD1:
            case ITEM_LUCKY_WHEEL.GOLD2:
            case ITEM_LUCKY_WHEEL.GOLD3:
            case ITEM_LUCKY_WHEEL.GOLD4:
            case ITEM_LUCKY_WHEEL.GOLD5:
            case ITEM_LUCKY_WHEEL.GOLD6:
            case ITEM_LUCKY_WHEEL.GOLD7:
            case ITEM_LUCKY_WHEEL.GOLD8:
            case ITEM_LUCKY_WHEEL.GOLD9:
            case ITEM_LUCKY_WHEEL.GOLD10:
            case ITEM_LUCKY_WHEEL.GOLD11:
                return spriteGold;
            case ITEM_LUCKY_WHEEL.DIAMON1:
            case ITEM_LUCKY_WHEEL.DIAMON2:
            case ITEM_LUCKY_WHEEL.DIAMON3:
            case ITEM_LUCKY_WHEEL.DIAMON4:
            case ITEM_LUCKY_WHEEL.DIAMON5:
            case ITEM_LUCKY_WHEEL.DIAMON6:
                return spriteDiamond;
            case ITEM_LUCKY_WHEEL.SHOE_SPEED1:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED2:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED3:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED4:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED5:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED10:
                return spriteItemShoeSpeed;
            case ITEM_LUCKY_WHEEL.POWER_DRINK1:
            case ITEM_LUCKY_WHEEL.POWER_DRINK2:
            case ITEM_LUCKY_WHEEL.POWER_DRINK3:
            case ITEM_LUCKY_WHEEL.POWER_DRINK4:
            case ITEM_LUCKY_WHEEL.POWER_DRINK5:
            case ITEM_LUCKY_WHEEL.POWER_DRINK10:
                return spriteItemPowerDrink;
            case ITEM_LUCKY_WHEEL.BLOOD_BOX1:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX2:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX3:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX4:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX5:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX10:
                return spriteItemBloodBox;
            case ITEM_LUCKY_WHEEL.IRON1:
            case ITEM_LUCKY_WHEEL.IRON2:
            case ITEM_LUCKY_WHEEL.IRON5:
                return spriteItemIron;
            // Weapon slots reuse the same sprites as OnGetIconWeaponArm, so a change there also
            // shows up on the wheel.
            case ITEM_LUCKY_WHEEL.AK47:
                return spriteItemAK47;
            case ITEM_LUCKY_WHEEL.SHOTGUN:
                return spriteItemArmShotGun;
            case ITEM_LUCKY_WHEEL.GATLING_GUN:
                return spriteItemArmGaltingGun;
            case ITEM_LUCKY_WHEEL.AWM_GUN:
                return spriteItemAwmGun;
            case ITEM_LUCKY_WHEEL.BAZOOKA:
                return spriteItemArmBazoka;
            case ITEM_LUCKY_WHEEL.FIRE_GUN:
                return spriteItemArmFireGun;
            case ITEM_LUCKY_WHEEL.THUNDER_GUN:
                return spriteItemArmThunderGun;
            case ITEM_LUCKY_WHEEL.NUCLEAR_GUN:
                return spriteItemNuclearGun;
            // Any ITEM_LUCKY_WHEEL value not listed above, including a member added later, gets
            // spriteItemNone.
            default:
                return spriteItemNone;
        }
    }

    /// <summary>
    /// The tier follows reward value. GOLD1 to GOLD4 (100 to 500) and all shoe, drink and blood box
    /// slots are normal. GOLD5 to GOLD9 (1000 to 5000), all diamonds and all iron are rare. GOLD10,
    /// GOLD11 (10000, 20000) and every weapon are unique.
    /// </summary>
    public Sprite OnGetItemBGLuckyWheel(ITEM_LUCKY_WHEEL type)
    {
        switch (type)
        {
            case ITEM_LUCKY_WHEEL.GOLD1:
            case ITEM_LUCKY_WHEEL.GOLD2:
            case ITEM_LUCKY_WHEEL.GOLD3:
            case ITEM_LUCKY_WHEEL.GOLD4:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED1:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED2:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED3:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED4:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED5:
            case ITEM_LUCKY_WHEEL.SHOE_SPEED10:
            case ITEM_LUCKY_WHEEL.POWER_DRINK1:
            case ITEM_LUCKY_WHEEL.POWER_DRINK2:
            case ITEM_LUCKY_WHEEL.POWER_DRINK3:
            case ITEM_LUCKY_WHEEL.POWER_DRINK4:
            case ITEM_LUCKY_WHEEL.POWER_DRINK5:
            case ITEM_LUCKY_WHEEL.POWER_DRINK10:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX1:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX2:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX3:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX4:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX5:
            case ITEM_LUCKY_WHEEL.BLOOD_BOX10:
                return spriteBgItemNormal;
            case ITEM_LUCKY_WHEEL.GOLD5:
            case ITEM_LUCKY_WHEEL.GOLD6:
            case ITEM_LUCKY_WHEEL.GOLD7:
            case ITEM_LUCKY_WHEEL.GOLD8:
            case ITEM_LUCKY_WHEEL.GOLD9:
            case ITEM_LUCKY_WHEEL.DIAMON1:
            case ITEM_LUCKY_WHEEL.DIAMON2:
            case ITEM_LUCKY_WHEEL.DIAMON3:
            case ITEM_LUCKY_WHEEL.DIAMON4:
            case ITEM_LUCKY_WHEEL.DIAMON5:
            case ITEM_LUCKY_WHEEL.DIAMON6:
            // Iron is rare at every size, unlike the other counted consumables, which are always
            // normal, so IRON1 gets a richer background than BLOOD_BOX10.
            case ITEM_LUCKY_WHEEL.IRON1:
            case ITEM_LUCKY_WHEEL.IRON2:
            case ITEM_LUCKY_WHEEL.IRON5:
                return spriteItemRare;
            case ITEM_LUCKY_WHEEL.GOLD10:
            case ITEM_LUCKY_WHEEL.GOLD11:
            case ITEM_LUCKY_WHEEL.AK47:
            case ITEM_LUCKY_WHEEL.SHOTGUN:
            case ITEM_LUCKY_WHEEL.GATLING_GUN:
            case ITEM_LUCKY_WHEEL.AWM_GUN:
            case ITEM_LUCKY_WHEEL.BAZOOKA:
            case ITEM_LUCKY_WHEEL.FIRE_GUN:
            case ITEM_LUCKY_WHEEL.THUNDER_GUN:
            case ITEM_LUCKY_WHEEL.NUCLEAR_GUN:
                return spriteItemUnique;
            // Unlisted values fall back to spriteItemNone here too, the same sprite the icon
            // lookup uses, so an unknown slot shows that sprite as both icon and background.
            default:
                return spriteItemNone;
        }
    }

    /// <summary>
    /// Returns the amount a wheel slot carries. For counted items the enum suffix equals the count
    /// (SHOE_SPEED10 gives 10, IRON5 gives 5). GOLD and DIAMON suffixes are only ranks: GOLD4 gives
    /// 500, GOLD9 gives 5000, and DIAMON1 to DIAMON6 step by 5 from 5 to 30.
    /// </summary>
    public int OnGetNumberOfItemLuckyWheel(ITEM_LUCKY_WHEEL type)
    {
        switch (type)
        {
            // The gold amounts rise with the rank but unevenly, 100, 200, 300, 500 and then 1000
            // up to 20000, so no amount can be worked out from the rank.
            case ITEM_LUCKY_WHEEL.GOLD1:
                return 100;
            case ITEM_LUCKY_WHEEL.GOLD2:
                return 200;
            case ITEM_LUCKY_WHEEL.GOLD3:
                return 300;
            case ITEM_LUCKY_WHEEL.GOLD4:
                return 500;
            case ITEM_LUCKY_WHEEL.GOLD5:
                return 1000;
            case ITEM_LUCKY_WHEEL.GOLD6:
                return 1500;
            case ITEM_LUCKY_WHEEL.GOLD7:
                return 2000;
            case ITEM_LUCKY_WHEEL.GOLD8:
                return 3000;
            case ITEM_LUCKY_WHEEL.GOLD9:
                return 5000;
            case ITEM_LUCKY_WHEEL.GOLD10:
                return 10000;
            case ITEM_LUCKY_WHEEL.GOLD11:
                return 20000;
            case ITEM_LUCKY_WHEEL.DIAMON1:
                return 5;
            case ITEM_LUCKY_WHEEL.DIAMON2:
                return 10;
            case ITEM_LUCKY_WHEEL.DIAMON3:
                return 15;
            case ITEM_LUCKY_WHEEL.DIAMON4:
                return 20;
            case ITEM_LUCKY_WHEEL.DIAMON5:
                return 25;
            case ITEM_LUCKY_WHEEL.DIAMON6:
                return 30;
            case ITEM_LUCKY_WHEEL.SHOE_SPEED1:
                return 1;
            case ITEM_LUCKY_WHEEL.SHOE_SPEED2:
                return 2;
            case ITEM_LUCKY_WHEEL.SHOE_SPEED3:
                return 3;
            case ITEM_LUCKY_WHEEL.SHOE_SPEED4:
                return 4;
            case ITEM_LUCKY_WHEEL.SHOE_SPEED5:
                return 5;
            case ITEM_LUCKY_WHEEL.SHOE_SPEED10:
                return 10;
            case ITEM_LUCKY_WHEEL.POWER_DRINK1:
                return 1;
            case ITEM_LUCKY_WHEEL.POWER_DRINK2:
                return 2;
            case ITEM_LUCKY_WHEEL.POWER_DRINK3:
                return 3;
            case ITEM_LUCKY_WHEEL.POWER_DRINK4:
                return 4;
            case ITEM_LUCKY_WHEEL.POWER_DRINK5:
                return 5;
            case ITEM_LUCKY_WHEEL.POWER_DRINK10:
                return 10;
            case ITEM_LUCKY_WHEEL.BLOOD_BOX1:
                return 1;
            case ITEM_LUCKY_WHEEL.BLOOD_BOX2:
                return 2;
            case ITEM_LUCKY_WHEEL.BLOOD_BOX3:
                return 3;
            case ITEM_LUCKY_WHEEL.BLOOD_BOX4:
                return 4;
            case ITEM_LUCKY_WHEEL.BLOOD_BOX5:
                return 5;
            case ITEM_LUCKY_WHEEL.BLOOD_BOX10:
                return 10;
            case ITEM_LUCKY_WHEEL.IRON1:
                return 1;
            case ITEM_LUCKY_WHEEL.IRON2:
                return 2;
            case ITEM_LUCKY_WHEEL.IRON5:
                return 5;
            // Weapon slots have no case here, so they land on this default and yield 0 rather than
            // 1, as does any unlisted value.
            default:
                return 0;
        }
    }

    /// <summary>
    /// Only FLASH and ROCKET_DROP have their own icons; because the method checks with an
    /// if/else-if chain and then a final return, every other SPELL_TYPE value reaches
    /// spriteSpellNone.
    /// </summary>
    public Sprite OnGetIconSpell(SPELL_TYPE type)
    {
        if (type == SPELL_TYPE.FLASH)
        {
            return spriteSpellSplash;
        }
        else if (type == SPELL_TYPE.ROCKET_DROP)
        {
            return spriteSpellRocketDrop;
        }

        return spriteSpellNone;
    }

    /// <summary>
    /// The string switch compares ordinally and is case-sensitive, so an ID that differs in case or
    /// has extra spaces finds no icon. A null ID matches no case and ends at the null return below
    /// without throwing.
    /// </summary>
    public Sprite OnGetIconAchievement(string achievementID)
    {
        switch (achievementID)
        {
            case "YOUR_ACHIEVEMENT_ID_ATHLETE":
                return spriteAchievementAthlete;
            case "YOUR_ACHIEVEMENT_ID_BAZOOKA_EXPERT":
                return spriteAchievementBazookaExpert;
            case "YOUR_ACHIEVEMENT_ID_BOSS":
                return spriteAchievementBoss;
            case "YOUR_ACHIEVEMENT_ID_CAPTAIN":
                return spriteAchievementCaptain;
            case "YOUR_ACHIEVEMENT_ID_COLONER":
                return spriteAchievementColoner;
            case "YOUR_ACHIEVEMENT_ID_FIRE":
                return spriteAchievementFire;
            case "YOUR_ACHIEVEMENT_ID_GATLING_GUN_EXPERT":
                return spriteAchievementGatlingGunExpert;
            case "YOUR_ACHIEVEMENT_ID_GENERAL":
                return spriteAchievementGeneral;
            case "YOUR_ACHIEVEMENT_ID_HUNTER":
                return spriteAchievementHunter;
            case "YOUR_ACHIEVEMENT_ID_IMMEDIATE_KILL":
                return spriteAchievementImmediateKill;
            case "YOUR_ACHIEVEMENT_ID_INVINCIBLE":
                return spriteAchievementInvincibe;
            case "YOUR_ACHIEVEMENT_ID_INVIOLABLE":
                return spriteAchievementInviolable;
            case "YOUR_ACHIEVEMENT_ID_IRON_AMOR":
                return spriteAchievementIronAmor;
            case "YOUR_ACHIEVEMENT_ID_LIBERATION_HERO":
                return spriteAchievementLiberationHero;
            case "YOUR_ACHIEVEMENT_ID_MACHINE_GUN_EXPERT":
                return spriteAchievementMachineGunExpert;
            case "YOUR_ACHIEVEMENT_ID_MASS_MURDERER":
                return spriteAchievementMassMurderer;
            case "YOUR_ACHIEVEMENT_ID_PISTOL_EXPERT":
                return spriteAchievementPistolExpert;
            case "YOUR_ACHIEVEMENT_ID_SENIOR":
                return spriteAchievementSenior;
            case "YOUR_ACHIEVEMENT_ID_SHOOTER":
                return spriteAchievementShooter;
            case "YOUR_ACHIEVEMENT_ID_SLAUGHTER":
                return spriteAchievementSlaughter;
            case "YOUR_ACHIEVEMENT_ID_SURVIVE":
                return spriteAchievementSurvive;
            case "YOUR_ACHIEVEMENT_ID_THUNDER_GUN_EXPERT":
                return spriteAchievementThunderGunExpert;
            case "YOUR_ACHIEVEMENT_ID_WARRIOR":
                return spriteAchievementWarrior;
            case "YOUR_ACHIEVEMENT_ID_WEAPON_DEALER":
                return spriteAchievementWeaponDealer;
            case "YOUR_ACHIEVEMENT_ID_WEAPONS_EXPERT":
                return spriteAchievementWeaponsExpert;
        }

        // Unlike the enum lookups, which always return a fallback sprite, an unknown achievement
        // ID returns null, so the caller must handle a missing icon itself.
        return null;
    }
}
