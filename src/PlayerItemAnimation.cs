/*
 * Shows two looping Spine effects around the player, one for speed and one for strength, hidden
 * from Start until they are requested. Each is drawn one sorting step away from a given layer,
 * speed behind and strength in front, and OnSetLayer keeps the active ones in step when the
 * player's layer moves.
 */
using UnityEngine;
using Spine.Unity;

public class PlayerItemAnimation : MonoBehaviour
{
	public SkeletonAnimation skeletonAnimationStrong;
	public SkeletonAnimation skeletonAnimationSpeed;
	public MeshRenderer meshRendererStrong;
	public MeshRenderer meshRendererSpeed;
	private string animationSpeed = "effect_speed";
	private string animationStrong = "effect_strong";
	
	private void Awake()
	{
		skeletonAnimationStrong = transform.Find ("PlayerStrongAnimation").GetComponent<SkeletonAnimation>();
		meshRendererStrong = transform.Find ("PlayerStrongAnimation").GetComponent<MeshRenderer>();
		skeletonAnimationSpeed = transform.Find ("PlayerSpeedAnimation").GetComponent<SkeletonAnimation>();
		meshRendererSpeed = transform.Find ("PlayerSpeedAnimation").GetComponent<MeshRenderer>();
	}
	
	private void Start()
	{
		skeletonAnimationSpeed.gameObject.SetActive (false);
		skeletonAnimationStrong.gameObject.SetActive (false);
	}
	
	public void OnPlayAnimationSpeed(int orderLayer)
	{
		skeletonAnimationSpeed.gameObject.SetActive (true);
		// Example: orderLayer 10 puts the speed effect at 9, under the player, while
		// OnPlayAnimationStrong would put the strength effect at 11.
		meshRendererSpeed.sortingOrder = orderLayer - 1;
		skeletonAnimationSpeed.state.SetAnimation (0, animationSpeed, true);
	}
	
	public void OnCancelAnimationSpeed()
	{
		// Tracks are cleared before hiding, so the next play starts from the beginning through
		// SetAnimation.
		skeletonAnimationSpeed.state.ClearTracks ();
		skeletonAnimationSpeed.gameObject.SetActive (false);
	}
	
	public void OnPlayAnimationStrong(int orderLayer)
	{
		skeletonAnimationStrong.gameObject.SetActive (true);
		meshRendererStrong.sortingOrder = orderLayer + 1;
		skeletonAnimationStrong.state.SetAnimation (0, animationStrong, true);
	}
	
	public void OnCancelAnimationStrong()
	{
		skeletonAnimationStrong.state.ClearTracks ();
		skeletonAnimationStrong.gameObject.SetActive (false);
	}
	
	public void OnSetLayer(int legSortingOrder)
	{
		// Hidden effects are skipped; their order is set again when they are next played.
		if(skeletonAnimationSpeed.gameObject.activeSelf)
		{
			meshRendererSpeed.sortingOrder = legSortingOrder - 1;
		}
		if(skeletonAnimationStrong.gameObject.activeSelf)
		{
			meshRendererStrong.sortingOrder = legSortingOrder + 1;
		}
	}
}
