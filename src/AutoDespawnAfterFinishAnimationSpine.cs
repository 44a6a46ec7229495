/*
 * Plays a named Spine animation once each time the object is enabled, then deactivates the object
 * after that animation's duration plus the delay, so the object can be reused.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
public class AutoDespawnAfterFinishAnimationSpine : MonoBehaviour {
    public float delay;
    SkeletonAnimation sa;
    public string AnimationName;

	void Awake () {
        sa = gameObject.GetComponent<SkeletonAnimation>();
    }
    void OnEnable()
    {
        sa.state.SetAnimation(0, AnimationName,false);
        DOVirtual.DelayedCall((sa.state.GetCurrent(0).Animation.Duration) + delay, () =>
        {
            gameObject.SetActive(false);
        });
    }
}
