using System;
using System.Collections.Generic;
using System.Linq;

namespace Host
{
    /// <summary>The placeholder Spine data: skeleton data is art, so every animation is only a duration
    /// and the events the game's code listens for, found by the animation's name in a small table of
    /// patterns (the first match wins). Names are shared across skeletons, so an entry holds for every
    /// skeleton that plays that name: "atk" is the monsters', bosses' and the iron suit's attack.</summary>
    public static class SpineData
    {
        /// <summary>Unlisted animations (idle, walk, run without steps, income, use, drop, …) last one second.</summary>
        public const float DefaultDuration = 1f;

        struct Entry
        {
            public Func<string, bool> Match;
            public float Duration;
            public (string name, float time)[] Events;
        }

        static readonly List<Entry> table = new List<Entry>();

        static void Add(Func<string, bool> match, float duration, params (string, float)[] events)
        {
            table.Add(new Entry { Match = match, Duration = duration, Events = events });
        }

        static void Names(string names, float duration, params (string, float)[] events)
        {
            var set = new HashSet<string>(names.Split(' '));
            Add(set.Contains, duration, events);
        }

        static SpineData()
        {
            // The player's attacks (PlayerAnimation): the weapon fires on "onatk".
            Names("hit1 hit2 hit3", 0.4f, ("onatk", 0.15f));
            Names("atk_bow", 0.5f, ("onatk", 0.25f));
            Names("atk1 atk_2pistol_up atk_2pistol_down", 0.3f, ("onatk", 0.1f));
            Names("atk_ak47 atk_gatling", 0.15f, ("onatk", 0.05f));
            Names("atk_shotgun", 0.6f, ("onatk", 0.2f));
            Names("atk_awp atk_bazoka", 0.8f, ("onatk", 0.3f));
            Names("atk_firegun", 0.3f, ("onatk", 0.1f));
            Names("atk_thundergun atk_laser", 0.5f, ("onatk", 0.2f));
            Names("aim_awp", 0.4f);
            Names("incom", 1f);
            Names("win", 1.5f, ("onwin", 0.5f));
            Names("stun", 0.5f);
            // Walking legs: the player's and the iron suit's footsteps.
            Names("run", 0.5f, ("footstep", 0.25f));
            // Monsters, bosses and the iron suit's gatling: the blow lands on "onatk"; the brave
            // monster charges first ("oncharge"); the dog fish bites, the saliva monster spits, and
            // each ranged monster throws on "onatk" of its own attack clip.
            Names("atk", 0.8f, ("oncharge", 0.1f), ("onatk", 0.4f));
            Names("attack split atk_spear atk_stone", 0.8f, ("onatk", 0.4f));
            // Deaths: the gold drops on "ondie" (and the player's death sound plays).
            Add(n => n == "die" || n.StartsWith("die_"), 0.8f, ("ondie", 0.4f));
            Add(n => n == "hit" || n.StartsWith("hit_"), 0.3f);
            // Boss skills: the Butcher's hook ends on "onhook"; Moria's bats, King Kong's charge and
            // the Hulk's smash start on "onskill".
            Names("skill", 1.2f, ("onskill", 0.5f), ("onhook", 1.0f));
            Names("skill_on", 0.5f);
            Names("skill_off", 0.5f);
            Names("quit quit1", 1f);
            // Spent cartridges ring when they land.
            Names("rot_1 rot_2 rot_3 land", 0.4f, ("onsound", 0.3f));
            // The saliva puddle slows the player from its "onatk" on.
            Names("saliva", 1f, ("onatk", 0.2f));
            // Effects and pickups.
            Names("blood dead explosion_bullet", 0.3f);
            Names("explosion_bazoka", 0.5f);
            Names("appear", 0.3f);
            Names("collect", 0.3f);
            Names("use_hp use_bullet use_speed use_strong", 0.5f);
            Names("huge_wave", 2f);
            Names("double_kill triple_kill multi_kill", 1.5f);
        }

        /// <summary>The placeholder data of an animation: its duration and events.</summary>
        public static (float duration, (string name, float time)[] events) Find(string animationName)
        {
            string name = animationName ?? string.Empty;
            foreach (Entry e in table)
                if (e.Match(name)) return (e.Duration, e.Events);
            return (DefaultDuration, Array.Empty<(string, float)>());
        }

        /// <summary>Makes this table the skeleton data of every Spine skeleton.</summary>
        public static void Install()
        {
            Spine.Unity.SkeletonDataAsset.Placeholder = Find;
        }
    }
}
