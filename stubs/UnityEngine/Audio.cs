// Stand-in for UnityEngine.AudioSource and AudioClip: no sound; each source keeps its clip and loop
// setting, and every Play/PlayOneShot/Stop is recorded in AudioSource.Played for the host's tests.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank sound asset, known by its name.</summary>
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Stand-in only: "Play name", "PlayOneShot name volume" and "Stop name" lines since the last Engine.Reset.</summary>
        public static readonly List<string> Played = new List<string>();
        static AudioSource() { Engine.OnReset += () => Played.Clear(); }

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public void Play() { Record("Play " + ClipName(clip)); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { Record("PlayOneShot " + ClipName(clip) + " " + volumeScale.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public void Stop() { Record("Stop " + ClipName(clip)); }

        static string ClipName(AudioClip c) { return c == null ? "(none)" : c.name; }
        static void Record(string line) { lock (Played) Played.Add(line); }
    }
}
