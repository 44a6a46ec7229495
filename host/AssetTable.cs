using UnityEngine;

namespace Host
{
    /// <summary>The asset table: prefabs, array sizes, layer masks and numbers that a scene must not leave blank,
    /// and the placeholder Spine data.</summary>
    public static class AssetTable
    {
        public static void Install()
        {
            Resources.AssetTable = (path, type) => null;
        }
    }
}
