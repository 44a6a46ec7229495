using GameSupport;
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// One energy container of a DEFENSE level, a child of EnergyContainerManager. Monsters and their
/// bullets hit it through the manager; at 0 hp it breaks and reports itself destroyed, once.
/// </summary>
public class EnergyContainerHandle : MonoBehaviour
{
    [SpineAnimation]
    public string animationStart = "income";
    [SpineAnimation]
    public string animationIdle = "idle_100";
    [SpineAnimation]
    public string animationBreak = "die";

    public ModelEnergyContainer modelEnergyContainer;

    private SkeletonAnimation skeletonAnimation;

    void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    void Start()
    {
        if (skeletonAnimation != null)
            skeletonAnimation.state.Complete += onCompleteEvent;
    }

    void OnDestroy()
    {
        if (skeletonAnimation != null && skeletonAnimation.state != null)
            skeletonAnimation.state.Complete -= onCompleteEvent;
    }

    /// <summary>
    /// A fresh container with the given hp, shown again if it was broken.
    /// </summary>
    public void OnSetData(float hp)
    {
        modelEnergyContainer = new ModelEnergyContainer();
        modelEnergyContainer.hp = hp;
        gameObject.SetActive(true);
    }

    public void OnPlayAnimationStart()
    {
        modelEnergyContainer.state = ENERGY_CONTAINER_STATE.IDLE_100;
        if (skeletonAnimation != null)
        {
            skeletonAnimation.state.SetAnimation(0, animationStart, false);
            skeletonAnimation.state.AddAnimation(0, animationIdle, true, 0);
        }
    }

    /// <summary>
    /// Hits on a broken container are ignored, so it is reported destroyed only once.
    /// </summary>
    public void OnHit(float damage)
    {
        if (modelEnergyContainer == null || modelEnergyContainer.hp <= 0)
            return;
        modelEnergyContainer.hp -= damage;
        if (modelEnergyContainer.hp <= 0)
        {
            modelEnergyContainer.hp = 0;
            EnergyContainerManager.Instance.OnDestroyEnergy(this);
            if (skeletonAnimation != null)
                skeletonAnimation.state.SetAnimation(0, animationBreak, false);
            else
                gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The broken container disappears when its break clip ends.
    /// </summary>
    void onCompleteEvent(TrackEntry trackEntry)
    {
        if (trackEntry.Animation.Name == animationBreak)
        {
            gameObject.SetActive(false);
        }
    }
}
