/*
 * Plays a fire bullet effect with a flame and a smoke particle system, both set to loop. An attack
 * turns the effect to face left or right, starts both systems and reorders their draw order by
 * height. OnCancelAttack stops both systems, and isBurning reports whether the flame is still
 * playing.
 */
using UnityEngine;
using DG.Tweening;

public class FireBulletEffect : BulletEffect
{
	public bool isBurning { get { return particleFire.isPlaying; }}

	public ParticleSystem particleFire;
    public ParticleSystem particleSmoke;
    public ModelBullet modelBullet;

    Renderer renderFire;
    Renderer renderSmoke;

    void Awake()
    {
        // The fire renderer is taken from this object and not from particleFire.
        renderFire = GetComponent<Renderer>();
        renderSmoke = particleSmoke.GetComponent<Renderer>();
    }

    protected override void Start()
    {
        base.Start();

        onSetParticlePlayOnAwake(false, particleFire, particleSmoke);
        onSetParticlePlayLoop(true, particleFire, particleSmoke);
    }

    //Models
    public override void OnSetData(ModelBullet model)
    {
        modelBullet = model;
    }

    //Effects
    public override void OnAttack(bool isLeft, Vector3 startPos)
    {
        base.OnAttack(isLeft, startPos);

        if (isLeft)
        {
            // Yaw of -90 faces the effect left and 90 faces it right.
            transform.localEulerAngles = new Vector3(0f, -90f, 0f);
        }
        else
        {
            transform.localEulerAngles = new Vector3(0f, 90f, 0f);
        }

		onPlay ();
        onRelayerParticle();
    }

	public override void OnCancelAttack()
	{
		particleFire.Stop ();
		particleSmoke.Stop ();
	}

    //viruals
    protected override void onPlay()
    {
		particleFire.Play();
		particleSmoke.Play();
    }
    protected override void onRelayerParticle()
    {
        // This is the share of the height range above minVertical. With 0.5 the order is
        // MAX_RENDER minus 450, so higher effects draw further back.
        float distan = Mathf.Abs(transform.position.y - minVertical) / heightPositonY;
        {
            int order = MAX_RENDER - (int)(distan * 900);
            renderFire.sortingOrder = order;
            // Smoke sits one order below the fire, so it draws behind the flames.
            renderSmoke.sortingOrder = order - 1;
        }
    }
}
