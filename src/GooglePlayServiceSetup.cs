/*
 * Achievement identifiers gathered in one static class so callers refer to named members instead
 * of repeating raw strings. Each member is a const string, so its value is compiled into every
 * place that reads it, and changing a value means rebuilding those users. Constants with a
 * trailing label carry the achievement's display title beside it.
 */
using UnityEngine;

#region Contants
public static class GooglePlayServiceSetup
{

    #region Application
    /// <summary>
    /// Every constant follows one pattern: achievement_x holds "ACHIEVEMENT_ID_X", the same suffix
    /// in upper case, which makes a missing or mistyped pair easy to spot.
    /// </summary>
    public  const string achievement_invincible = "ACHIEVEMENT_ID_INVINCIBLE";// Invincible
    public  const string achievement_boss = "ACHIEVEMENT_ID_BOSS";
    public  const string achievement_warrior = "ACHIEVEMENT_ID_WARRIOR";//Warrior
    public  const string achievement_immediate_kill = "ACHIEVEMENT_ID_IMMEDIATE_KILL"; //Immediate kill
    public const string achievement_survive = "ACHIEVEMENT_ID_SURVIVE";//Survive

    public  const string achievement_captain = "ACHIEVEMENT_ID_CAPTAIN";


    public  const string achievement_colonel = "ACHIEVEMENT_ID_COLONEL";//Colonel
    public  const string achievement_hunter = "ACHIEVEMENT_ID_HUNTER";//hunter

    public  const string achievement_iron_amor = "ACHIEVEMENT_ID_IRON_AMOR";
    public  const string achievement_athlete = "ACHIEVEMENT_ID_ATHLETE";//Athlete

    public  const string achievement_liberation_hero = "ACHIEVEMENT_ID_LIBERATION_HERO";
    public  const string achievement_machine_gun_expert = "ACHIEVEMENT_ID_MACHINE_GUN_EXPERT";//Machinegun expert


    public  const string achievement_weapons_dealer = "ACHIEVEMENT_ID_WEAPONS_DEALER";
    public  const string achievement_pistol_expert = "ACHIEVEMENT_ID_PISTOL_EXPERT";
    public  const string achievement_bazooka_expert = "ACHIEVEMENT_ID_BAZOOKA_EXPERT";

    public  const string achievement_general = "ACHIEVEMENT_ID_GENERAL";
    public 	const string achievement_mass_murderer = "ACHIEVEMENT_ID_MASS_MURDERER";
    public   const string achievement_thunder_gun_expert = "ACHIEVEMENT_ID_THUNDER_GUN_EXPERT";
    public const string achievement_gatling_gun_expert = "ACHIEVEMENT_ID_GATLING_GUN_EXPERT";
    public  const string achievement_senior = "ACHIEVEMENT_ID_SENIOR";
    public  const string achievement_weapons_expert = "ACHIEVEMENT_ID_WEAPONS_EXPERT";
    public  const string achievement_slaughter  = "ACHIEVEMENT_ID_SLAUGHTER";
    public    const string achievement_fire = "ACHIEVEMENT_ID_FIRE";
    public    const string achievement_shooter = "ACHIEVEMENT_ID_SHOOTER";
    public const string achievement_inviolable="ACHIEVEMENT_ID_INVIOLABLE";
    #endregion
}
#endregion
