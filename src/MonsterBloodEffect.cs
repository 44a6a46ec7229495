/*
 * Plays a one-shot Spine blood animation at a given position and sorting order, then deactivates
 * its GameObject. OnSetData places and activates the object, OnPlay starts the clip, and the
 * completion handler subscribed in Start hides the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
public class MonsterBloodEffect : MonoBehaviour
{
	[SpineAnimation]
	public string spineAnimationName;
	private SkeletonAnimation skeletonAnimation;
	private MeshRenderer meshRenderer;
	private void Awake()
	{
		this.meshRenderer = this.GetComponent<MeshRenderer> ();
		this.skeletonAnimation = this.GetComponent<SkeletonAnimation> ();
	}
	private void Start()
	{
		this.skeletonAnimation.state.Complete += this.onCompleteEvent;
	}
	public void OnSetData(Vector3 startPos,int orderInLayer)
	{
		this.transform.position = startPos;
		this.meshRenderer.sortingOrder = orderInLayer;
		this.gameObject.SetActive (true);
	}
	public void OnPlay(bool isRight)
	{
		// Starts the configured clip on track 0 without looping, so it completes once.
		this.skeletonAnimation.state.SetAnimation (0,spineAnimationName,false);
		this.skeletonAnimation.skeleton.FlipX = isRight;
	}
	private IEnumerator onAutoDisable()
	{
		// Deactivation waits until the end of the frame instead of happening inside the Spine
		// callback.
		yield return new WaitForEndOfFrame ();
		this.gameObject.SetActive (false);
	}
	private void onCompleteEvent(TrackEntry trackEntry)
	{
		// Only completion of the configured clip triggers deactivation.
		if (trackEntry.Animation.Name == spineAnimationName)
		{
			this.StartCoroutine (this.onAutoDisable ());
		}
	}
}
