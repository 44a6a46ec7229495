/*
 * Plays a one-shot Spine death effect at a given position and sorting order, then deactivates
 * itself once the configured clip completes. Callers place and activate it with OnSetData, then
 * start the clip with OnPlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using AnimationState = Spine.AnimationState;

public class MonsterDeadEffect : MonoBehaviour
{
    [SpineAnimation] public string spineAnimationName;
    private SkeletonAnimation skeletonAnimation;
    private MeshRenderer meshRenderer;
    private string startAnimationName;

    private void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        meshRenderer = GetComponent<MeshRenderer>();
    }

    private void Start()
    {
        // The completion handler is subscribed once, and the starting clip name is remembered so
        // OnDisable can restore it.
        skeletonAnimation.state.Complete += onCompleteEvent;
        startAnimationName = skeletonAnimation.AnimationName;
        skeletonAnimation.clearStateOnDisable = true;
    }

    private void OnDisable()
    {
        skeletonAnimation.AnimationName = startAnimationName;
    }

    public void OnSetData(Vector3 startPos, int orderInLayer)
    {
        transform.position = startPos;
        meshRenderer.sortingOrder = orderInLayer;
        gameObject.SetActive(true);
    }

    public void OnPlay(bool isRight)
    {
        skeletonAnimation.state.SetAnimation(0, spineAnimationName, false);
        skeletonAnimation.skeleton.FlipX = isRight;
    }

    private void onCompleteEvent(TrackEntry trackEntry)
    {
        if (trackEntry.Animation.Name == spineAnimationName)
        {
            // Deactivation waits for the end of the frame instead of happening inside the Spine
            // callback.
            StartCoroutine(onAutoDisable());
        }
    }

    private IEnumerator onAutoDisable()
    {
        yield return new WaitForEndOfFrame();
        gameObject.SetActive(false);
    }
}
