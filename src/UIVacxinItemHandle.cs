/*
 * Runs a pickup that plays an entry animation, then loops idle, and each frame box-casts for a
 * collider on layerCast. On contact it gives the player its stored blood amount, plays a sound and
 * deactivates. It also deactivates after more than 10 seconds active. OnDisable resets its state
 * so OnSetData can reuse the object.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class UIVacxinItemHandle : MonoBehaviour
{
    [SpineAnimation]
    public string animationIncome;
    [SpineAnimation]
    public string animationIdle;

    public LayerMask layerCast;

    private SkeletonAnimation skeletonAnimation;
    private MeshRenderer meshRenderer;


    /// <summary>
    /// Set on the first hit so no further casts or grants happen before the object is disabled.
    /// </summary>
    private bool isCollect;
    private int blood;

    private Vector2 sizeBoxCast = new Vector2(0.5f, 1f);
    private Vector2 originCast = new Vector2(0.1f, -0.3f);

    private float timeCount;
    // Use this for initialization
    void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        meshRenderer = GetComponent<MeshRenderer>();
    }

    void Start()
    {
        skeletonAnimation.state.Complete += OnCompleteEvent;
    }

    void OnDestroy()
    {
        skeletonAnimation.state.Complete -= OnCompleteEvent;
    }

    // Update is called once per frame
    void Update()
    {
        timeCount += Time.deltaTime;
        if (timeCount > 10f)
        {
            this.gameObject.SetActive(false);
        }

        if (isCollect)
            return;

        // With a cast distance of 0, the box is tested only where it sits, at originCast converted
        // from local to world space.
        RaycastHit2D hitCast = Physics2D.BoxCast(this.transform.TransformPoint(originCast), sizeBoxCast, 0f, sizeBoxCast, 0f, layerCast);
        if (hitCast.collider != null)
        {
            PlayerController.Instance.OnGetBloodItem(blood);
            isCollect = true;
            SoundManager.Instance.OnPlaySFX("pick_vacxin1", 1f);

            this.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        // Resetting here means a reused pickup starts with a fresh timer, no blood and no
        // collected flag.
        timeCount = 0f;
        this.blood = 0;
        this.isCollect = false;
        skeletonAnimation.AnimationName = animationIncome;
    }

    public void OnSetData(float blood, int sortingOrder)
    {
        this.gameObject.SetActive(true);
        // The amount is truncated, so 12.7 grants 12.
        this.blood = (int)blood;
        this.meshRenderer.sortingOrder = sortingOrder;
        onPlayAnimation(animationIncome, false);
    }

    /// <summary>
    /// When the entry animation completes, the idle animation takes over and loops.
    /// </summary>
    void OnCompleteEvent(TrackEntry trackEntry)
    {
        if (trackEntry.Animation.Name == animationIncome)
        {
            onPlayAnimation(animationIdle, true);
        }
    }

    void onPlayAnimation(string animationName, bool loop)
    {
        // Skips the call when that animation name is already set, so it does not restart.
        if (skeletonAnimation.AnimationName != animationName)
        {
            skeletonAnimation.state.SetAnimation(0, animationName, loop);
        }
    }
}
