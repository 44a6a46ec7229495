/*
 * Plays a kill-streak banner when several monsters are killed together, and hides the object when
 * its Spine animation completes.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;
using Spine.Unity.Examples;
using GameSupport;

public class UIMultipleKillHandle : MonoBehaviour
{

    [Spine.Unity.SpineAnimation]
    public string doubleKill;
    [Spine.Unity.SpineAnimation]
    public string tripleKill;
    [Spine.Unity.SpineAnimation]
    public string multipleKill;

    public Animator[] imgArr;

    SkeletonGraphic skeletonGraphics;

    void Awake()
    {
        skeletonGraphics = GetComponent<SkeletonGraphic>();
    }

    void Start()
    {
        // Subscribed in Start because the skeleton graphic is fetched in Awake. Any completed
        // track hides the whole object.
        skeletonGraphics.AnimationState.Complete += onCompleteAnimation;
    }

    public void OnPlayAnimation(int numberMonster)
    {
        // Counts below 2 show nothing. 2 uses banner 0, 3 uses banner 1, and 4 or more use banner
        // 2.
        if (numberMonster < 2)
            return;
        switch (numberMonster)
        {
            case 2:
                imgArr[0].Play(1);
                imgArr[0].gameObject.SetActive(true);
                break;
            case 3:
                imgArr[1].Play(1);
                imgArr[1].gameObject.SetActive(true);
                break;
            default:
                imgArr[2].Play(1);
                imgArr[2].gameObject.SetActive(true);
                break;
        }
    }

    void onCompleteAnimation(TrackEntry trackEntry)
    {
        this.gameObject.SetActive(false);
    }
}
