using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sound clips by name, for SoundManager (on the same object). Each known name is the
/// clip Resources/Sounds/&lt;name&gt;; an unknown name gives null, which SoundManager skips.
/// </summary>
public class AudioResource : MonoBehaviour
{
    /// <summary>
    /// Every clip name the game plays: UI, music, pickups, monsters, weapons, player and items.
    /// "footstep" is the player's Spine footstep event, played under its own name.
    /// </summary>
    static readonly string[] clipNames =
    {
        "click_button", "bgm_home", "bgm_ingame", "coin", "drop_coin", "pick_coin", "pick_vacxin1",
        "z_die1", "z_die2", "z_hit1", "z_hit2", "z_atk_melee", "z_atk_ranger",
        "z_speak1", "z_speak2", "z_speak3", "z_speak4", "z_incom", "z_burn", "z_split", "z_charge",
        "katana", "change_wp", "change_katana", "pistol", "gatling_gun", "shot_gun", "ak47", "awp",
        "bazooka", "bow", "thunder_gun", "laser_gun", "explosion", "blow", "cartouche_drop",
        "hit", "die", "footstep", "iron_footstep", "ig_victory", "ig_fail", "time_countdown",
        "use_strong", "use_speed", "use_ironman", "use_heal", "use_bullet",
    };

    Dictionary<string, AudioClip> dictionaryAudioClip;

    /// <summary>
    /// The clip of that name, or null when the game has no such clip. Clips load on first use.
    /// </summary>
    public AudioClip OnGetAudioClip(string clipName)
    {
        if (dictionaryAudioClip == null)
        {
            dictionaryAudioClip = new Dictionary<string, AudioClip>();
            foreach (string key in clipNames)
            {
                dictionaryAudioClip[key] = Resources.Load<AudioClip>("Sounds/" + key);
            }
        }

        AudioClip clip;
        if (clipName != null && dictionaryAudioClip.TryGetValue(clipName, out clip))
        {
            return clip;
        }
        return null;
    }
}
