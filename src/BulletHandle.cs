using System.Collections.Generic;
using GameSupport;
using UnityEngine;

/// <summary>
/// The player's projectile (arrow, pistol, rifle, shotgun pellet, sniper and bazooka round). It
/// flies straight, turned by its spread angle, and each frame casts along the stretch it is about
/// to cover; every live monster or boss on layerCast it crosses takes the bullet's damage, until
/// countHit targets are hit, the range is used up or it leaves the view.
/// </summary>
public class BulletHandle : BaseBulletHandler
{
    private PLAYER_ARMS playerArm;
    private bool isAttackRight;
    private Vector3 direction;
    private float distanceMoved;
    private int countHit;
    /// <summary>
    /// A target is hit once per shot even if the bullet overlaps it for several frames.
    /// </summary>
    private readonly List<Transform> listTargetHit = new List<Transform>();

    public override void OnSetBullet(Vector3 startPos, ModelBullet model, BULLET_TYPE type, PLAYER_ARMS playerArm, float eulerAngles = 0f)
    {
        base.OnSetBullet(startPos, model, type, playerArm, eulerAngles);
        this.playerArm = playerArm;
        if (heightPositonY > 0)
        {
            onReLayerBullet(startPos);
        }
    }

    public override void ShootingBullet(bool isRight)
    {
        base.ShootingBullet(isRight);
        isAttackRight = isRight;
        // The spread angle tilts the shot up or down the same way on both sides.
        float angle = isRight ? eulerAngles : -eulerAngles;
        direction = Quaternion.Euler(0, 0, angle) * (isRight ? Vector3.right : Vector3.left);
        transform.localEulerAngles = new Vector3(0, 0, angle);
        spriteRenderer.flipX = !isRight;
        distanceMoved = 0;
        countHit = modelBullet.countHit;
        listTargetHit.Clear();
    }

    private void Update()
    {
        float step = modelBullet.speed * Time.deltaTime;
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, direction, step, layerCast);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider == null || listTargetHit.Contains(hits[i].transform))
                continue;
            if (onHitTarget(hits[i].transform))
            {
                listTargetHit.Add(hits[i].transform);
                countHit--;
                if (countHit <= 0)
                {
                    gameObject.SetActive(false);
                    return;
                }
            }
        }

        transform.position += direction * step;
        distanceMoved += step;
        if (distanceMoved >= modelBullet.distance
            || transform.position.x < CameraHandle.Instance.minCameraX
            || transform.position.x > CameraHandle.Instance.maxCameraX)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A monster component is tried first, then a boss; dead targets let the bullet pass.
    /// </summary>
    private bool onHitTarget(Transform target)
    {
        MonsterHandle monster = target.GetComponent<MonsterHandle>();
        if (monster != null)
        {
            if (monster.modelMonster.hp.get() <= 0)
                return false;
            monster.OnHit(modelBullet.damage, isAttackRight, playerArm);
            onExplosion();
            return true;
        }

        BossHandle boss = target.GetComponent<BossHandle>();
        if (boss != null)
        {
            if (boss.modelMonster.hp.get() <= 0)
                return false;
            boss.OnHit(modelBullet.damage, isAttackRight, playerArm);
            onExplosion();
            return true;
        }
        return false;
    }

    private void onExplosion()
    {
        EffectManager.Instance.OnExplosion(type, transform.position, spriteRenderer.sortingOrder);
    }
}
