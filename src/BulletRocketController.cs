using GameSupport;
using UnityEngine;

/// <summary>
/// One rocket of the ROCKET_DROP spell, on GamePlayResources.RoketEffectPrefab. It is created on
/// its target (a monster or a boss) at the impact point, falls onto it, deals the spell's rocket
/// damage through the target's OnHitByRocket, explodes and destroys itself.
/// </summary>
public class BulletRocketController : MonoBehaviour
{
    private const float HEIGHT_FALL = 6f;
    private const float TIME_FALL = 0.5f;

    private MonsterHandle monster;
    private BossHandle boss;
    private int spellLevel;
    private Vector3 startLocalPosition;
    private Vector3 impactLocalPosition;
    private float timeCount;
    private bool isFalling;

    public void SetUpData(MonsterHandle monster, int spellLevel)
    {
        this.monster = monster;
        onSetUp(spellLevel);
    }

    public void SetUpData(BossHandle boss, int spellLevel)
    {
        this.boss = boss;
        onSetUp(spellLevel);
    }

    /// <summary>
    /// The rocket is parented to its target, so it falls in the target's local space and lands on
    /// it even if the target walks meanwhile.
    /// </summary>
    void onSetUp(int spellLevel)
    {
        this.spellLevel = spellLevel;
        impactLocalPosition = transform.localPosition;
        startLocalPosition = impactLocalPosition + Vector3.up * HEIGHT_FALL;
        transform.localPosition = startLocalPosition;
        timeCount = 0;
        isFalling = true;
    }

    void Update()
    {
        if (!isFalling)
            return;
        timeCount += Time.deltaTime;
        transform.localPosition = Vector3.Lerp(startLocalPosition, impactLocalPosition, timeCount / TIME_FALL);
        if (timeCount >= TIME_FALL)
        {
            onExplode();
        }
    }

    /// <summary>
    /// A target that died while the rocket fell takes no hit; the explosion still plays.
    /// </summary>
    void onExplode()
    {
        isFalling = false;
        if (monster != null && monster.modelMonster.hp.get() > 0)
        {
            monster.OnHitByRocket(spellLevel);
        }
        if (boss != null && boss.modelMonster.hp.get() > 0)
        {
            boss.OnHitByRocket(spellLevel);
        }
        Renderer render = GetComponent<Renderer>();
        EffectManager.Instance.OnExplosion(BULLET_TYPE.BAZOOKA_GUN, transform.position, render != null ? render.sortingOrder : 1000);
        Destroy(gameObject);
    }
}
