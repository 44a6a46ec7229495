/*
 * Forwards an animation event to the map pop-up handler's hide-finish step.
 */
using UnityEngine;
using GameSupport;

public class UIAnimator : MonoBehaviour {

    void OnAnimationHideFinish(){
        UIMapPopUpHandle.Instance.OnAnimationHideFinish();
    }

}
