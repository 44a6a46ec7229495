/*
 * Holds UI sprites assigned in the Inspector for maps, stars, items, buttons, weapons,
 * achievements and spells, and exposes them through a static Instance that Awake sets. The lookup
 * methods turn GameSupport enums, or achievement ID strings, into the matching sprite with a
 * switch. Unlisted enum values fall back to a default sprite, while unknown achievement IDs give
 * null. Achievement lookups take two steps: the static dictionary turns the ID string into an
 * index, and a switch turns that index into a field. Callers must wait until Awake has run before
 * reading Instance, and no method checks the sprite fields for null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSupport;

public class ResourceMapHandle : MonoBehaviour
{
	/// <summary>
	/// Only Awake assigns this, and only while it is still null, so the first ResourceMapHandle to
	/// wake stays the instance. It is null until then, and no code here clears it.
	/// </summary>
	public static ResourceMapHandle Instance { private set; get; }

	public GameObject prefabLevelAchievement;
	public Sprite[] numbers;
	[Header("Map name")]
	public Sprite[] spriteTitleMapName = new Sprite[6];
	[Header("Map Background")]
	public Sprite[] spriteMapBackground;

	[Header("Star")]
	public Sprite spriteStar;
	public Sprite spriteStarDisable;
	public Sprite spriteStarLarger;
	public Sprite spriteStarDisableLarger;

	[Header("Icon Item")]
	public Sprite spriteItemCartridgeBox;
	public Sprite spriteItemShoeSpeed;
	public Sprite spriteItemPowerDrink;
	public Sprite spriteItemBloodBox;
	public Sprite spriteItemIron;
	public Sprite spriteItemNone;

	[Header("Button Sprite")]
	public Sprite spriteButtonBlue;
	public Sprite spriteButtonGray;
	public Sprite spriteButtonGreen;

	[Header("Text Buttons")]
	public Sprite spriteTextBuyDisable;
	public Sprite spriteTextBuyEnable;
	public Sprite spriteTextBuyBig;
	public Sprite spriteTextUseDisable;
	public Sprite spriteTextUse;
	public Sprite spriteTextUnUse;
	public Sprite spriteTextUpgradeDisable;
	public Sprite spriteTextUpgradeEnable;
	public Sprite spriteTextEquip;
	public Sprite spriteTextEquipDisable;
	public Sprite spriteTextUnEquip;
	public Sprite spriteTextUnEquipDis;
	public Sprite spriteTextUpgradeBig;

	[Header("Icon Weapon")]
	public Sprite spriteIconSword;
	public Sprite spriteIconBow;
	public Sprite spriteIconPistol;
	public Sprite spriteIconDualPistol;
	public Sprite spriteIconAK47;
	public Sprite spriteIconShotgun;
	public Sprite spriteIconGatlingGun;
	public Sprite spriteIconAwmGun;
	public Sprite spriteIconBazoka;
	public Sprite spriteIconFireGun;
	public Sprite spriteIconThunderGun;
	public Sprite spriteIconNuclearGun;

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

    [Header("Icon Weapon Item")]
	public Sprite spriteIconWeaponSword;
	public Sprite spriteIconWeaponBow;
	public Sprite spriteIconWeaponPistol;
	public Sprite spriteIconWeaponDualPistol;
	public Sprite spriteIconWeaponAK47;
	public Sprite spriteItemSword;
	public Sprite spriteIconWeaponShotgun;
	public Sprite spriteIconWeaponGatlingGun;
	public Sprite spriteIconWeaponAwmGun;
	public Sprite spriteIconWeaponBazoka;
	public Sprite spriteIconWeaponFireGun;
	public Sprite spriteIconWeaponThunderGun;
	public Sprite spriteIconWeaponNuclearGun;

	[Header("Title State")]
	public Sprite spriteTitleWorld;
	public Sprite spriteTitleWUpgradeWeapon;
	public Sprite spriteTitleUpgradeStcikMan;

	[Header("Spell")]
	public Sprite spriteSpellSplash;
	public Sprite spriteSpellRocketDrop;
	public Sprite spriteSpellNone;

	[Header("Upgrade Weapon")]
	public Sprite spriteIconLock;
	public Sprite spriteIconTick;
	public Sprite spriteWeaponItemDisable;
	public Sprite spriteWeapinItemEnable;
	[Space(10)]
	public Sprite spriteClaimDisable;
	public Sprite spriteClaimEnable;
	public Sprite spriteIconArrowDown;
	public Sprite spriteIconArrowUp;
	public Sprite spriteWeaponNull;
	public Sprite spriteItemNull;

	/// <summary>
	/// Translates achievement ID strings into the indices 0 to 24 that OnGetIconAchievement
	/// switches on. Each index must match the case that returns the intended sprite, so a new
	/// achievement needs both a key here and a case there. The capacity of 25 equals the entry
	/// count. The field is static, so every instance shares it and it is built once, when the class
	/// is first used.
	/// </summary>
	static Dictionary<string,int> _dictionaryAchievement = new Dictionary<string,int>(25){ 
		{"<ACHIEVEMENT_ID_ATHLETE>" , 0},
		{"<ACHIEVEMENT_ID_BAZOOKA_EXPERT>" , 1},
		{"<ACHIEVEMENT_ID_BOSS>" , 2},
		{"<ACHIEVEMENT_ID_CAPTAIN>" , 3},
		{"<ACHIEVEMENT_ID_COLONEL>" , 4},
		{"<ACHIEVEMENT_ID_FIRE>" , 5},
		{"<ACHIEVEMENT_ID_GATLING_GUN_EXPERT>" , 6},
		{"<ACHIEVEMENT_ID_GENERAL>" , 7},
		{"<ACHIEVEMENT_ID_HUNTER>" , 8},
		{"<ACHIEVEMENT_ID_IMMEDIATE_KILL>" , 9},
		{"<ACHIEVEMENT_ID_INVINCIBLE>" , 10},
		{"<ACHIEVEMENT_ID_INVIOLABLE>" , 11},
		{"<ACHIEVEMENT_ID_IRON_ARMOR>" , 12},
		{"<ACHIEVEMENT_ID_LIBERATION_HERO>" , 13},
		{"<ACHIEVEMENT_ID_MACHINE_GUN_EXPERT>" , 14},
		{"<ACHIEVEMENT_ID_MASS_MURDERER>" , 15},
		{"<ACHIEVEMENT_ID_PISTOL_EXPERT>" , 16},
		{"<ACHIEVEMENT_ID_SENIOR>" , 17},
		{"<ACHIEVEMENT_ID_SHOOTER>" , 18},
		{"<ACHIEVEMENT_ID_SLAUGHTER>" , 19},
		{"<ACHIEVEMENT_ID_SURVIVE>" , 20},
		{"<ACHIEVEMENT_ID_THUNDER_GUN_EXPERT>" , 21},
		{"<ACHIEVEMENT_ID_WARRIOR>" , 22},
		{"<ACHIEVEMENT_ID_WEAPON_DEALER>" , 23},
		{"<ACHIEVEMENT_ID_WEAPONS_EXPERT>" , 24}
	};

	void Awake()
	{
		// A second copy in the scene neither replaces nor destroys the first; it is simply never
		// reached through Instance.
		if (Instance == null) {
			Instance = this;
		}
	}

	#region Icon Weapon

	/// <summary>
	/// Maps a weapon type to its small icon. SWORD has no case here, so it falls to default like
	/// any unlisted value and gets spriteIconSword.
	/// </summary>
	public Sprite OnGetIconArm (PLAYER_ARMS arm) 
	{
		switch (arm) {
		default:
			return spriteIconSword;
		case GameSupport.PLAYER_ARMS.BOW:
			return spriteIconBow;
		case GameSupport.PLAYER_ARMS.PISTOL:
			return spriteIconPistol;
		case GameSupport.PLAYER_ARMS.DUAL_PISTOL:
			return spriteIconDualPistol;
		case GameSupport.PLAYER_ARMS.AK47:
			return spriteIconAK47;
		case GameSupport.PLAYER_ARMS.SHOTGUN:
			return spriteIconShotgun;
		case GameSupport.PLAYER_ARMS.GATLING_GUN:
			return spriteIconGatlingGun;
		case GameSupport.PLAYER_ARMS.AWM_GUN:
			return spriteIconAwmGun;
		case GameSupport.PLAYER_ARMS.BAZOOKA:
			return spriteIconBazoka;
		case GameSupport.PLAYER_ARMS.FIRE_GUN:
			return spriteIconFireGun;
		case GameSupport.PLAYER_ARMS.THUNDER_GUN:
			return spriteIconThunderGun;
		case GameSupport.PLAYER_ARMS.NUCLEAR_GUN:
			return spriteIconNuclearGun;
		}
	}

	/// <summary>
	/// Maps a weapon type to its icon from the Icon Weapon Item set. SWORD has its own case
	/// returning spriteItemSword, and values without a case fall to default, which returns
	/// spriteIconSword.
	/// </summary>
	public Sprite OnGetIconWeaponArm (PLAYER_ARMS arm) 
	{
		switch (arm) {
		default:
			return spriteIconSword;
		case GameSupport.PLAYER_ARMS.SWORD:
			return spriteItemSword;
		case GameSupport.PLAYER_ARMS.BOW:
			return spriteIconWeaponBow;
		case GameSupport.PLAYER_ARMS.PISTOL:
			return spriteIconWeaponPistol;
		case GameSupport.PLAYER_ARMS.DUAL_PISTOL:
			return spriteIconWeaponDualPistol;
		case GameSupport.PLAYER_ARMS.AK47:
			return spriteIconWeaponAK47;
		case GameSupport.PLAYER_ARMS.SHOTGUN:
			return spriteIconWeaponShotgun;
		case GameSupport.PLAYER_ARMS.GATLING_GUN:
			return spriteIconWeaponGatlingGun;
		case GameSupport.PLAYER_ARMS.AWM_GUN:
			return spriteIconWeaponAwmGun;
		case GameSupport.PLAYER_ARMS.BAZOOKA:
			return spriteIconWeaponBazoka;
		case GameSupport.PLAYER_ARMS.FIRE_GUN:
			return spriteIconWeaponFireGun;
		case GameSupport.PLAYER_ARMS.THUNDER_GUN:
			return spriteIconWeaponThunderGun;
		case GameSupport.PLAYER_ARMS.NUCLEAR_GUN:
			return spriteIconWeaponNuclearGun;
		}
	}

	#endregion

	#region Icon Spell

	/// <summary>
	/// FLASH returns spriteSpellSplash and ROCKET_DROP returns spriteSpellRocketDrop. Any other
	/// value returns spriteSpellNone, so the result is non-null whenever that field is assigned.
	/// </summary>
	public Sprite OnGetIconSpell (SPELL_TYPE type) 
	{
		switch (type) {
		default:
			return spriteSpellNone;
		case SPELL_TYPE.FLASH:
			return spriteSpellSplash;
		case SPELL_TYPE.ROCKET_DROP:
			return spriteSpellRocketDrop;
		}
	}

	#endregion

	#region Title name map

	public Sprite OnGetTitleMap (MAP_TYPES type)
	{
		// There is no bounds check. For example, a MAP_TYPES value of 6 against a six-element
		// array throws IndexOutOfRangeException, and so does a negative cast value.
		return spriteTitleMapName[(int)type];
	}

	#endregion

	#region Icon Achievement Receive

	/// <summary>
	/// Returns null rather than a placeholder when the ID is null or is not a dictionary key, so
	/// callers must handle a null sprite. Matching is exact and case-sensitive because the
	/// dictionary uses the default string comparer. Example: "&lt;ACHIEVEMENT_ID_FIRE&gt;" looks up
	/// 5, and case 5 returns spriteAchievementFire.
	/// </summary>
	public Sprite OnGetIconAchievement (string achievementID)
	{
		int num;
		// The null test comes first because Dictionary.TryGetValue throws ArgumentNullException on
		// a null key.
		if (achievementID != null && _dictionaryAchievement.TryGetValue(achievementID, out num)) {
			switch (num) {
				case 0:
					return spriteAchievementAthlete;
				case 1:
					return spriteAchievementBazookaExpert;
				case 2:
					return spriteAchievementBoss;
				case 3:
					return spriteAchievementCaptain;
				case 4:
					return spriteAchievementColoner;
				case 5:
					return spriteAchievementFire;
				case 6:
					return spriteAchievementGatlingGunExpert;
				case 7:
					return spriteAchievementGeneral;
				case 8:
					return spriteAchievementHunter;
				case 9:
					return spriteAchievementImmediateKill;
				case 10:
					return spriteAchievementInvincibe;
				case 11:
					return spriteAchievementInviolable;
				case 12:
					return spriteAchievementIronAmor;
				case 13:
					return spriteAchievementLiberationHero;
				case 14:
					return spriteAchievementMachineGunExpert;
				case 15:
					return spriteAchievementMassMurderer;
				case 16:
					return spriteAchievementPistolExpert;
				case 17:
					return spriteAchievementSenior;
				case 18:
					return spriteAchievementShooter;
				case 19:
					return spriteAchievementSlaughter;
				case 20:
					return spriteAchievementSurvive;
				case 21:
					return spriteAchievementThunderGunExpert;
				case 22:
					return spriteAchievementWarrior;
				case 23:
					return spriteAchievementWeaponDealer;
				case 24:
					return spriteAchievementWeaponsExpert;
			}
		}
		// Reached for null or unknown IDs. It would also be reached for an index without a case,
		// but every value in the dictionary has one.
		return null;
	}

	#endregion

	#region Icon Item

	/// <summary>
	/// Any item type without a case returns spriteItemNone.
	/// </summary>
	public Sprite OnGetIconItem (ITEM_TYPE type)
	{
		switch (type) {
		default:
			return spriteItemNone;
		case GameSupport.ITEM_TYPE.CARTRIDGE_BOX:
			return spriteItemCartridgeBox;
		case GameSupport.ITEM_TYPE.SHOE_SPEED:
			return spriteItemShoeSpeed;
		case GameSupport.ITEM_TYPE.POWER_DRINK:
			return spriteItemPowerDrink;
		case GameSupport.ITEM_TYPE.BLOOD_BOX:
			return spriteItemBloodBox;
		case GameSupport.ITEM_TYPE.IRON:
			return spriteItemIron;
		}
	}

	#endregion
}
