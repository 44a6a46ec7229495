using UnityEngine;
using Spine;

/// <summary>
/// Plays the set animation once on track 0 when A is pressed.
/// </summary>
public class TestSpine : MonoBehaviour {


    public Spine.Unity.SkeletonGraphic skeletonGraphicsGameWin;
    public string animationName;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.A))
        {
            skeletonGraphicsGameWin.AnimationState.SetAnimation(0, animationName, false);
        }

    }
}
