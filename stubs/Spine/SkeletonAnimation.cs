// Stand-in for spine-unity 3.6's components and assets: SkeletonRenderer (the skeleton of a
// MonoBehaviour; clearStateOnDisable), SkeletonAnimation (its AnimationState, advanced each Update
// by Time.deltaTime; AnimationName), SkeletonDataAsset (with the host's placeholder skeleton data),
// SkeletonExtensions.GetWorldPosition, and the inspector attributes SpineAnimation and SpineEvent.
// The skeleton and state are made by Awake (Initialize(false)), or on first use if that is earlier.
using System;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>Skeleton data is art. Its stand-in is a table that the host supplies: animation name →
    /// (duration in seconds, events (name, time)). Unset, every animation lasts 1 s with no events.</summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        public static Func<string, (float duration, (string name, float time)[] events)> Placeholder;
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        /// <summary>When set, disabling the component clears its animation tracks and pose.</summary>
        public bool clearStateOnDisable;

        [NonSerialized] Skeleton skeletonField;
        [NonSerialized] internal bool valid;

        public Skeleton skeleton { get { Initialize(false); return skeletonField; } }
        public Skeleton Skeleton { get { return skeleton; } }

        /// <summary>Builds the skeleton (anew when overwrite, e.g. after skeletonDataAsset changed).</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            skeletonField = new Skeleton();
            valid = true;
        }

        public virtual void Awake() { Initialize(false); }

        void OnDisable()
        {
            if (clearStateOnDisable && valid) ClearState();
        }

        internal virtual void ClearState() { skeletonField.SetToSetupPose(); }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [SerializeField] string _animationName;
        [NonSerialized] AnimationState stateField;

        public AnimationState state { get { Initialize(false); return stateField; } }
        public AnimationState AnimationState { get { return state; } }

        /// <summary>Builds the skeleton and a new AnimationState (listeners of the old one are left behind),
        /// then plays AnimationName again.</summary>
        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            stateField = new AnimationState();
            if (!string.IsNullOrEmpty(_animationName)) stateField.SetAnimation(0, _animationName, true);
        }

        /// <summary>The animation current on track 0. Setting it plays that animation looping on track 0,
        /// unless it is already current there; null or "" clears track 0.</summary>
        public string AnimationName
        {
            get
            {
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                _animationName = value;
                AnimationState s = state;
                TrackEntry entry = s.GetCurrent(0);
                if (string.IsNullOrEmpty(value)) { s.ClearTrack(0); return; }
                if (entry != null && entry.Animation.Name == value) return;
                s.SetAnimation(0, value, true);
            }
        }

        void Update()
        {
            if (valid) stateField.Update(Time.deltaTime);
        }

        internal override void ClearState()
        {
            base.ClearState();
            stateField.ClearTracks();
        }
    }

    public static class SkeletonExtensions
    {
        /// <summary>The bone's position in world space, its skeleton being drawn by that transform.</summary>
        public static Vector3 GetWorldPosition(this Bone bone, Transform spineGameObjectTransform)
        {
            return spineGameObjectTransform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY));
        }
    }

    /// <summary>Inspector pickers for names in the skeleton data; they change nothing at run time.</summary>
    public abstract class SpineAttributeBase : PropertyAttribute { }

    public class SpineAnimation : SpineAttributeBase
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false) { }
    }

    public class SpineEvent : SpineAttributeBase
    {
        public SpineEvent(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false) { }
    }
}
