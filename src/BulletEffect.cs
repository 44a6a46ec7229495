/*
 * Base class for bullet visuals. Subclasses override the virtual hooks, and the shared Start
 * computes a vertical band from the camera's limits. The two helpers set loop or play-on-awake on
 * many particle systems at once.
 */
using UnityEngine;

public class BulletEffect : MonoBehaviour
{
    protected const int MAX_RENDER = 1000;

    protected float maxVertical;

    protected float minVertical;

    protected float heightPositonY;

    public BulletEffect()
    {
    }

    public virtual void OnAttack(bool isLeft, Vector3 startPos)
    {
        base.transform.position = startPos;
    }

    public virtual void OnCancelAttack()
    {
    }

    public virtual void OnSetData(ModelBullet model)
    {
    }

    protected virtual void onPlay()
    {
    }

    protected virtual void onRelayerParticle()
    {
    }

    protected void onSetParticlePlayLoop(bool isLooping, params ParticleSystem[] listParticles)
    {
        for (int i = 0; i < listParticles.Length; i++)
        {
            // MainModule is a struct, but assigning its properties still writes through to the
            // particle system, so the local copy is enough.
            ParticleSystem.MainModule main = listParticles[i].main;
            main.loop = isLooping;
        }
    }

    protected void onSetParticlePlayOnAwake(bool isPlayOnAwake, params ParticleSystem[] listParticle)
    {
        for (int i = 0; i < listParticle.Length; i++)
        {
            ParticleSystem.MainModule main = listParticle[i].main;
            main.playOnAwake = isPlayOnAwake;
        }
    }

    protected virtual void Start()
    {
        // The band is the camera range shrunk by 2.8 at the top and 2.5 at the bottom. With minY
        // -5 and maxY 5 it runs from -2.5 to 2.2, giving a height of 4.7.
        this.maxVertical = CameraHandle.Instance.maxY - 2.8f;
        this.minVertical = CameraHandle.Instance.minY + 2.5f;
        this.heightPositonY = Mathf.Abs(this.minVertical - this.maxVertical);
    }
}
