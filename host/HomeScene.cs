using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>The objects of the scene, with their real components (jobs.md §1.2).</summary>
    public static class HomeScene
    {
        public static void Build()
        {
        }

        /// <summary>This scene's entries in the asset table.</summary>
        public static void Assets()
        {
        }
    }
}
