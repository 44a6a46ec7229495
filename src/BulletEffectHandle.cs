/*
 * Plays a pooled hit effect chosen by bullet type. OnSetData places the object, activates it and
 * draws it one sorting layer above the given order. OnPlay starts the bullet or bazooka clip, and
 * the clip's completion deactivates the object. OnDisable restores the starting animation name so
 * the next reuse starts clean.
 */
using GameSupport;
using Spine;
using Spine.Unity;
using UnityEngine;

public class BulletEffectHandle : MonoBehaviour
{
    private SkeletonAnimation skeletonAnimation;

    private MeshRenderer meshRenderer;

    private string startAnimationName;

    [SpineAnimation("", "", true)]
    public string animationNameBullet;

    [SpineAnimation("", "", true)]
    public string animationNameBazoka;

    public BulletEffectHandle()
    {
    }

    private void Awake()
    {
        this.skeletonAnimation = base.GetComponent<SkeletonAnimation>();
        this.meshRenderer = base.GetComponent<MeshRenderer>();
    }

    private void onCompleteEvent(TrackEntry trackEntry)
    {
        base.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        this.skeletonAnimation.AnimationName = this.startAnimationName;
    }

    public void OnPlay(BULLET_TYPE type)
    {
        switch (type)
        {
            // Gun, AWM and bow share the plain bullet clip. Bazooka adds the explosion sound. Any
            // other type shows nothing and deactivates at once.
            case BULLET_TYPE.GUN:
            case BULLET_TYPE.AWM_GUN:
            case BULLET_TYPE.BOW:
                {
                    this.skeletonAnimation.state.SetAnimation(0, this.animationNameBullet, false);
                    break;
                }
            case BULLET_TYPE.BAZOOKA_GUN:
                {
                    this.skeletonAnimation.state.SetAnimation(0, this.animationNameBazoka, false);
                    SoundManager.Instance.OnPlaySFX("explosion", 1f);
                    break;
                }
            default:
                {
                    base.gameObject.SetActive(false);
                    break;
                }
        }
    }

    public void OnSetData(Vector3 startPos, int orderInLayer)
    {
        base.transform.position = startPos;
        this.meshRenderer.sortingOrder = orderInLayer + 1;
        base.gameObject.SetActive(true);
    }

    private void Start()
    {
        this.skeletonAnimation.state.Complete += new AnimationState.TrackEntryDelegate(this.onCompleteEvent);
        // The starting clip name is captured here, before any OnPlay, and OnDisable uses it to
        // reset the skeleton.
        this.startAnimationName = this.skeletonAnimation.AnimationName;
        this.skeletonAnimation.clearStateOnDisable = true;
    }
}
