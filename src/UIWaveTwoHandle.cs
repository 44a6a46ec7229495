/*
 * Shows a wave banner: OnPlayAnimation plays killAnim with state value 1 and activates its object,
 * and this object hides itself when any Spine track completes.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class UIWaveTwoHandle : MonoBehaviour
{
    [SpineAnimation]
    public string hugeWave;
    public Animator killAnim;

    private SkeletonGraphic skeletonGraphics;
    // Use this for initialization
    void Awake()
    {
        skeletonGraphics = GetComponent<SkeletonGraphic>();
    }

    void Start()
    {
        skeletonGraphics.AnimationState.Complete += onCompleteAnimation;
    }

    public void OnPlayAnimation()
    {
        killAnim.Play(1);
        killAnim.gameObject.SetActive(true);
    }

    void onCompleteAnimation(TrackEntry trackEntry)
    {
        this.gameObject.SetActive(false);
    }

}
