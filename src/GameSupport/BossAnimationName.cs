/*
 * Holds boss animation clip names as compile-time string constants, grouped by boss: butcher,
 * moria, hulk and kingkong. Each group maps the same roles to identical strings, so butcher_attack
 * and kingkong_attack both equal "atk". Only hulk adds skill_on and skill_off. Because these are
 * const, their values are copied into calling code at compile time, so callers in other assemblies
 * must be recompiled after a change.
 */
namespace GameSupport
{
    /// <summary>
    /// Every member is const and so static; callers read them through the type name, as
    /// BossAnimationName.hulk_idle.
    /// </summary>
    public class BossAnimationName
    {
        //屠夫
        public const string butcher_idle = "idle";
        public const string butcher_run = "run";
        public const string butcher_attack = "atk";
        public const string butcherg_appear = "income";
        public const string butcher_dead = "die";
        /// <summary>
        /// The _fire and _thunder entries are the plain clip name plus a suffix, so die becomes
        /// die_fire and die_thunder; hit follows the same pattern.
        /// </summary>
        public const string butcher_dead_fire = "die_fire";
        public const string butcher_dead_thunder = "die_thunder";
        public const string butcher_hit = "hit";
        public const string butcher_hit_fire = "hit_fire";
        public const string butcher_hit_thunder = "hit_thunder";
        public const string butcher_skill = "skill";
        /// <summary>
        /// quit and quit1 are two separate clip names.
        /// </summary>
        public const string butcher_quit = "quit";
        public const string butcher_quit1 = "quit1";
        //莫利亚
        public const string moria_idle = "idle";
        public const string moria_run = "run";
        public const string moria_attack = "atk";
        public const string moria_appear = "income";
        public const string moria_dead = "die";
        public const string moria_dead_fire = "die_fire";
        public const string moria_dead_thunder = "die_thunder";
        public const string moria_hit = "hit";
        public const string moria_hit_fire = "hit_fire";
        public const string moria_hit_thunder = "hit_thunder";
        public const string moria_skill = "skill";
        public const string moria_quit = "quit";
        public const string moria_quit1 = "quit1";
        /// <summary>
        /// The hulk group has no label comment but uses the same values as the groups above.
        /// </summary>
        public const string hulk_idle = "idle";
        public const string hulk_run = "run";
        public const string hulk_attack = "atk";
        public const string hulk_appear = "income";
        public const string hulk_dead = "die";
        public const string hulk_dead_fire = "die_fire";
        public const string hulk_dead_thunder = "die_thunder";
        public const string hulk_hit = "hit";
        public const string hulk_hit_fire = "hit_fire";
        public const string hulk_hit_thunder = "hit_thunder";
        public const string hulk_skill = "skill";
        /// <summary>
        /// These two names appear in no other group.
        /// </summary>
        public const string hulk_skill_on = "skill_on";
        public const string hulk_skill_off = "skill_off";
        public const string hulk_quit = "quit";
        public const string hulk_quit1 = "quit1";
        /// <summary>
        /// The order of the constants has no effect on their values.
        /// </summary>
        public const string kingkong_idle = "idle";
        public const string kingkong_run = "run";
        public const string kingkong_attack = "atk";
        public const string kingkong_appear = "income";
        public const string kingkong_quit = "quit";
        public const string kingkong_quit1 = "quit1";
        public const string kingkong_dead = "die";
        public const string kingkong_dead_fire = "die_fire";
        public const string kingkong_dead_thunder = "die_thunder";
        public const string kingkong_hit = "hit";
        public const string kingkong_hit_fire = "hit_fire";
        public const string kingkong_hit_thunder = "hit_thunder";
        public const string kingkong_skill = "skill";
    }
}
