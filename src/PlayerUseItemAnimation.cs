using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// One-shot effect on the player when an item is used (heal, ammo, speed, strength). It shows
/// itself for the clip, drawn just in front of the body, and hides when the clip completes.
/// </summary>
[RequireComponent(typeof(SkeletonAnimation))]
[RequireComponent(typeof(MeshRenderer))]
public class PlayerUseItemAnimation : MonoBehaviour
{
	[SpineAnimation]
	public string animationUseHP = "use_hp";
	[SpineAnimation]
	public string animationUseBullet = "use_bullet";
	[SpineAnimation]
	public string animationUseSpeed = "use_speed";
	[SpineAnimation]
	public string animationUseStrong = "use_strong";

	private SkeletonAnimation skeletonAnimation;
	private MeshRenderer meshRenderer;

	/// <summary>
	/// The object is hidden between effects and may not have woken yet when it is first given a
	/// layer, so the components are looked up on first use rather than in Awake.
	/// </summary>
	private void onGetComponents()
	{
		if (skeletonAnimation == null)
		{
			skeletonAnimation = GetComponent<SkeletonAnimation>();
			meshRenderer = GetComponent<MeshRenderer>();
		}
	}

	private void Start()
	{
		onGetComponents();
		skeletonAnimation.state.Complete += onCompleteEvent;
	}

	private void OnDestroy()
	{
		skeletonAnimation.state.Complete -= onCompleteEvent;
	}

	/// <summary>
	/// Takes the body's sorting order and draws one order above it.
	/// </summary>
	public void OnSetLayer(int sortingOrder)
	{
		onGetComponents();
		meshRenderer.sortingOrder = sortingOrder + 1;
	}

	public void OnPlayUseHP()
	{
		onPlayAnimation(animationUseHP);
	}

	public void OnPlayUseBullet()
	{
		onPlayAnimation(animationUseBullet);
	}

	public void OnPlayUseSpeed()
	{
		onPlayAnimation(animationUseSpeed);
	}

	public void OnPlayUseStrong()
	{
		onPlayAnimation(animationUseStrong);
	}

	/// <summary>
	/// A new item restarts the effect even while another one is still playing.
	/// </summary>
	private void onPlayAnimation(string animationName)
	{
		onGetComponents();
		gameObject.SetActive(true);
		skeletonAnimation.state.SetAnimation(0, animationName, false);
	}

	private void onCompleteEvent(TrackEntry trackEntry)
	{
		gameObject.SetActive(false);
	}
}
