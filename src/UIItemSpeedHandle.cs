using GameSupport;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Free speed-shoe pickup that EffectManager shows on the first map. It lands with an intro clip and
/// then idles; the first time the player overlaps it in play, the speed-shoe takes effect as if the
/// item had been used, and the pickup hides.
/// </summary>
[RequireComponent(typeof(SkeletonAnimation))]
public class UIItemSpeedHandle : MonoBehaviour
{
    [SpineAnimation]
    public string animationIncome = "income";
    [SpineAnimation]
    public string animationIdle = "idle";

    public LayerMask layerCast;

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
            PlayerController.Instance.OnUseItem(ITEM_TYPE.SHOE_SPEED);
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
