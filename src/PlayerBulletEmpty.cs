/*
 * Shows and hides a looping Spine effect on its own GameObject. Showing activates the object and
 * loops the chosen animation on track 0, and disabling clears that track.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class PlayerBulletEmpty : MonoBehaviour
{
    [SpineAnimation()]
    public string spineAnimation;

    private SkeletonAnimation skeletonAnimation;
    private MeshRenderer meshRenderer;
    #region Unity lifecycle

    void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        meshRenderer = GetComponent<MeshRenderer>();
    }

    void OnDisable()
    {
        // Runs whenever the object is deactivated, so each later show starts the loop from its
        // beginning.
        skeletonAnimation.state.ClearTrack(0);
    }

    #endregion

    #region Public methods
    public void OnRescale(int orderLayer)
    {
        if (gameObject.activeSelf)
        {
            // One above orderLayer draws it over that layer; an inactive object keeps its old
            // order.
            meshRenderer.sortingOrder = orderLayer + 1;
        }
    }

    public void OnShowEffectEmptyBullet()
    {
        gameObject.SetActive(true);
        skeletonAnimation.state.SetAnimation(0, spineAnimation, true);
    }

    public void OnHideEffectAnimation()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
