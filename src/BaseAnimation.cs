using UnityEngine;

/// <summary>
/// Base of the looping UI animations. A subclass starts itself in OnEnable when PlayOnAwake is set,
/// and keeps looping while active is true; Stop clears it. Play is left to each subclass.
/// </summary>
public class BaseAnimation : MonoBehaviour
{
    public bool PlayOnAwake = true;

    /// <summary>
    /// True while the animation runs; each loop step checks it before starting the next.
    /// </summary>
    protected bool active;

    public void Stop()
    {
        active = false;
    }
}
