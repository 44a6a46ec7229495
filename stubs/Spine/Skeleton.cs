// Stand-in for the spine-csharp 3.6 skeleton: Skeleton (FlipX and the lower-case flipX that the game
// also touches are one value; the skin by name; SetToSetupPose) with its Skin and Bone. The
// placeholder skeleton has every skin and every bone; a bone sits at the skeleton's origin, so its
// world position is the position of the skeleton's transform.
namespace Spine
{
    public class Skeleton
    {
        /// <summary>Public here (internal in spine-csharp, which the game builds into its own assembly).</summary>
        public bool flipX;

        internal Skeleton() { Skin = new Skin("default"); }

        public bool FlipX { get { return flipX; } set { flipX = value; } }

        public Skin Skin { get; private set; }

        /// <summary>Any skin name is accepted: the placeholder data has every skin.</summary>
        public void SetSkin(string skinName) { Skin = new Skin(skinName); }

        /// <summary>Nothing is posed here: the placeholder has no bones to reset.</summary>
        public void SetToSetupPose() { }

        /// <summary>Any bone name is found, at the skeleton's origin.</summary>
        public Bone FindBone(string boneName) { return new Bone(); }
    }

    public class Skin
    {
        internal Skin(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>A bone; WorldX/WorldY are in the skeleton's space (relative to its transform).</summary>
    public class Bone
    {
        internal Bone() { }
        public float WorldX { get { return 0f; } }
        public float WorldY { get { return 0f; } }
    }
}
