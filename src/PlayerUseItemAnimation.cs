using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// One-shot effect on the player when an item is used (heal, ammo, speed, strength). It shows
/// itself for the clip, drawn just in front of the body, and hides when the clip completes.
/// </summary>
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

	private void Awake()
	{
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		meshRenderer = GetComponent<MeshRenderer>();
	}

	private void Start()
	{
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
		gameObject.SetActive(true);
		skeletonAnimation.state.SetAnimation(0, animationName, false);
	}

	private void onCompleteEvent(TrackEntry trackEntry)
	{
		gameObject.SetActive(false);
	}
}
