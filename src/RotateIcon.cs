/*
 * Spins the object about Z in steps. Every 0.05 s a DOTween delayed call sets the rotation to
 * speed × i degrees, increments i and restarts the coroutine to schedule the next step. Disabling
 * the object stops the chain, and i keeps its value, so the angle resumes on re-enable.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class RotateIcon : MonoBehaviour {
    int i;
    public float speed;
    Tween t;
	// Use this for initialization
	void OnEnable () {
        StartCoroutine("IERotateIcon");
	}

    public void RotateLoading()
    {
        // Starts another chain beside any chain already running, and each chain advances i.
        StartCoroutine("IERotateIcon");
    }

    IEnumerator IERotateIcon()
    {
        
        yield return null;
        
           t = DOVirtual.DelayedCall(0.05f,()=> {
               if (gameObject.activeSelf)
               {
                   gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, speed * i));
                   i++;
                   StartCoroutine("IERotateIcon");
               }
            });
       
        yield break;
    }

   

    void OnDisable()
    {
        StopAllCoroutines();
        t.Kill();
    }

}
