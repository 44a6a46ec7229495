/*
 * Animates a gold pickup that pays out automatically about a second after it is shown. OnSetData
 * activates it, stores the rounded amount and plays the appear animation followed by a looping
 * rotate. Update then credits the gold once and plays the collect animation with a coin sound.
 * When the collect animation completes the object deactivates itself, and OnDisable resets the
 * timer, flag and animation so the object can be shown again.
 */
using UnityEngine;
using DG.Tweening;
using MoreMountains.Tools;
using Pathfinding;
using Spine.Unity;
using Spine;
using Utils.MyExtentions;

public class UIGoldItemHandle : MonoBehaviour
{
    [SpineAnimation] public string animationNameRotate;
    [SpineAnimation] public string animationNameAppear;
    [SpineAnimation] public string animationNameCollect;
    public LayerMask layerCast;
    private SkeletonAnimation skeletonAnimation;
    private MeshRenderer meshRenderer;
    /// <summary>
    /// Amount credited on collection, rounded from the float passed to OnSetData.
    /// </summary>
    private int gold;
    private bool isCollected;
    private float timeCount;
    private float radius = .25f;
    private Vector3 originCast = new Vector3(0, -0.8f, 0);
    
    void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        meshRenderer = GetComponent<MeshRenderer>();
    }

    private void OnDisable()
    {
        timeCount = 0;
        isCollected = false;
        skeletonAnimation.AnimationName = animationNameAppear;
    }
    // Update is called once per frame
    void Update()
    {
        // The timer keeps counting after collection, but isCollected blocks a second payout.
        timeCount += Time.deltaTime;
        if (isCollected)
            return;
        if (timeCount > 1f && !isCollected)
        {
            GamePlayUIHandle.Instance.OnRewardGold(gold);
            skeletonAnimation.state.SetAnimation(0, animationNameCollect, false);
            SoundManager.Instance.OnPlaySFX("pick_coin",1f);
            isCollected = true;
        }
      
    }

    #region Spine Event
    private void Start()
    {
        // The Complete handler is attached once here and removed in OnDestroy, so it stays
        // attached across repeated enable/disable cycles.
        skeletonAnimation.state.Complete += onCompleteSpineAnimation;
    }
    private void OnDestroy()
    {
        skeletonAnimation.state.Complete -= onCompleteSpineAnimation;
    }
    #endregion

    public void OnSetData(float gold,int orderInLayer)
    {
        gameObject.SetActive(true);
        // Mathf.RoundToInt rounds halves to the even integer: 2.5 gives 2, 3.5 gives 4, and 3.7
        // gives 4.
        this.gold = Mathf.RoundToInt(gold);
        meshRenderer.sortingOrder = orderInLayer;
        skeletonAnimation.state.SetAnimation(0, animationNameAppear, false);
        skeletonAnimation.state.AddAnimation(0, animationNameRotate, true, 0);
    }
    private void onCompleteSpineAnimation(TrackEntry trackEntry)
    {
        // Only completion of the collect animation hides the coin; the appear animation completing
        // does not.
        if (trackEntry.Animation.Name == animationNameCollect)
        {
            gameObject.SetActive(false);
        }
    }
    private void onMoveToTarget(Transform target)
    {
    }
}
