/*
 * Plays a lightning projectile effect on top of BulletEffect using five particle systems and their
 * matching renderers. Start prepares the systems once. On each attack the effect is turned to face
 * left or right, all five systems are started together, and their sorting orders are set from the
 * current height.
 */
using UnityEngine;

public class ThunderBulletEffect : BulletEffect
{
    [Header("Particle System")]
    [SerializeField]
    public ParticleSystem particleElectricBolt;
    [SerializeField]
    public ParticleSystem particleHit;
    [SerializeField]
    public ParticleSystem particleElectricity;
    [SerializeField]
    public ParticleSystem particleElectricitySmall;
    [SerializeField]
    public ParticleSystem particleSparkles;

    [Header("Renderer")]
    [SerializeField]
    public Renderer renderElectricBolt;
    [SerializeField]
    public Renderer renderHit;
    [SerializeField]
    public Renderer renderElectricity;
    [SerializeField]
    public Renderer renderElectricitySmall;
    [SerializeField]
    public Renderer renderSparkles;

    /// <summary>
    /// Reads only the bolt particle system; the other four are not checked.
    /// </summary>
    public bool isDischarging
    {
        get { return this.particleElectricBolt.isPlaying; }
    }

    protected override void Start()
    {
        base.Start();
        onSetParticlePlayOnAwake(false,
            this.particleHit, this.particleSparkles,
            this.particleElectricitySmall, this.particleElectricity,
            this.particleElectricBolt);
        onSetParticlePlayLoop(true,
            this.particleElectricBolt,
            this.particleElectricity, this.particleElectricitySmall,
            this.particleHit, this.particleSparkles);
    }

    public override void OnAttack(bool isLeft, Vector3 startPos)
    {
        base.OnAttack(isLeft, startPos);
        // Turns the effect 90 degrees one way or the other around the vertical axis to face the
        // attack side. It then plays every system and sets their draw order for the current
        // height.
        if (isLeft)
            this.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
        else
            this.transform.localEulerAngles = new Vector3(0f, -90f, 0f);

        this.onPlay();
        this.onRelayerParticle();
    }

    protected override void onPlay()
    {
        this.particleHit.Play();
        this.particleSparkles.Play();
        this.particleElectricitySmall.Play();
        this.particleElectricity.Play();
        this.particleElectricBolt.Play();
    }

    protected override void onRelayerParticle()
    {
        float from01;
        Vector3 positionNow = this.transform.position;
        // from01 is the height above minVertical as a fraction of heightPositonY. For example, 0.5
        // gives MAX_RENDER - 450, and the int cast drops any fraction. Higher positions get lower
        // orders and so draw behind lower ones. The bolt sits one below the other four renderers,
        // so they draw over it.
        from01 = (Mathf.Abs(positionNow.y - minVertical) / this.heightPositonY);

        int sortingOrder = MAX_RENDER - (int)(from01 * 900);
        this.renderElectricBolt.sortingOrder = sortingOrder;
        this.renderElectricity.sortingOrder = sortingOrder + 1;
        this.renderElectricitySmall.sortingOrder = sortingOrder + 1;
        this.renderHit.sortingOrder = sortingOrder + 1;
        this.renderSparkles.sortingOrder = sortingOrder + 1;
    }
}
