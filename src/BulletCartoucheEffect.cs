/*
 * Plays a pooled shell-casing Spine effect. OnSetData places and activates the object, and OnPlay
 * then picks one of the clips at random and flips it to the shot's side. A keyed "onsound" event
 * plays the drop sound, and the object deactivates itself when the clip ends.
 */
using Spine;
using Spine.Unity;
using System;
using UnityEngine;

public class BulletCartoucheEffect : MonoBehaviour
{
    private MeshRenderer meshRenderer;

    private SkeletonAnimation skeletonAnimation;

    private const string SpineEventOnSound = "onsound";

    [SpineAnimation("", "", true)]
    public string[] animationName;

    public BulletCartoucheEffect()
    {
        this.animationName = new string[] { "rot_1", "rot_2", "rot_3", "land" };
    }

    private void Awake()
    {
        this.meshRenderer = base.GetComponent<MeshRenderer>();
        this.skeletonAnimation = base.GetComponent<SkeletonAnimation>();
    }

    private void onCompleteEvent(TrackEntry trackEntry)
    {
        // Each clip is played without looping, so its completion deactivates the casing and
        // returns it to the pool.
        if (trackEntry.Animation.Name != string.Empty)
        {
            base.gameObject.SetActive(false);
        }
    }

    private void onHandleEvent(TrackEntry trackEntry, global::Spine.Event evt)
    {
        if (evt.Data.Name == SpineEventOnSound)
        {
            SoundManager.Instance.OnPlaySFX("cartouche_drop", 1f);
        }
    }

    public void OnPlay(bool isRight)
    {
        // Random.Range with integers excludes the upper bound, so the index is always in
        // 0..Length-1; with the four default clips that is 0 to 3.
        int index = UnityEngine.Random.Range(0, this.animationName.Length);
        this.skeletonAnimation.state.SetAnimation(0, this.animationName[index], false);
        this.skeletonAnimation.skeleton.FlipX = isRight;
    }

    public void OnSetData(Vector3 startPos, int orderInLayer)
    {
        base.transform.position = startPos;
        this.meshRenderer.sortingOrder = orderInLayer;
        base.gameObject.SetActive(true);
    }

    /// <summary>
    /// Callbacks are subscribed once in Start and stay subscribed while the object is reused.
    /// </summary>
    private void Start()
    {
        this.skeletonAnimation.state.Complete += new AnimationState.TrackEntryDelegate(this.onCompleteEvent);
        this.skeletonAnimation.AnimationState.Event += new AnimationState.TrackEntryEventDelegate(this.onHandleEvent);
    }
}
