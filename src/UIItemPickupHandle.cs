using GameSupport;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// A free item pickup that EffectManager shows on the first map. It lands with an intro clip and
/// then idles; the first time the player overlaps it in play, its item takes effect as if it had
/// been used, and the pickup hides.
/// </summary>
[RequireComponent(typeof(SkeletonAnimation))]
public abstract class UIItemPickupHandle : MonoBehaviour
{
    [SpineAnimation]
    public string animationIncome = "income";
    [SpineAnimation]
    public string animationIdle = "idle";

    public LayerMask layerCast;

    protected abstract ITEM_TYPE itemType { get; }

    private SkeletonAnimation skeletonAnimation;
    private bool isCollect;
    private Vector2 sizeBoxCast = new Vector2(0.5f, 1f);

    void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    void Update()
    {
        if (isCollect || GameManager.Instance.gameState != GAME_STATE.PLAYING)
            return;

        // A zero-distance box cast is an overlap test at the pickup.
        RaycastHit2D hitCast = Physics2D.BoxCast(transform.position, sizeBoxCast, 0f, Vector2.zero, 0f, layerCast);
        if (hitCast.collider != null)
        {
            isCollect = true;
            PlayerController.Instance.OnUseItem(itemType);
            gameObject.SetActive(false);
        }
    }

    public void OnPlay()
    {
        isCollect = false;
        skeletonAnimation.state.SetAnimation(0, animationIncome, false);
        skeletonAnimation.state.AddAnimation(0, animationIdle, true, 0);
    }
}
