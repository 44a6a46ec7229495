/*
 * Destroys its object once the current state on Animator layer 0 has played, plus an extra delay.
 */
using UnityEngine;
using DG.Tweening;
public class AutoDespawnAfterFinishAnimation : MonoBehaviour {

    public float delay;
    void OnEnable()
    {
        DOVirtual.DelayedCall(gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length + delay, () =>
        {
            Destroy(gameObject);
        });
    }

}
