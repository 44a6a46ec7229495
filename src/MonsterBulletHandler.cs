/*
 * Moves and resolves one monster projectile. ShootingBullet sets a horizontal velocity, and each
 * frame Update deactivates the bullet once it leaves the camera's x range or when a circle cast
 * finds a collider on layerCast. The bullet type chooses the cast radius and any extra behaviour:
 * spears spin, and spiders flip their sprite and also call OnHitBySpider. A hit damages the player
 * when the collider is tagged Player, otherwise it passes the hit transform to
 * EnergyContainerManager, and then the bullet deactivates itself.
 */
using Spine;
using UnityEngine;
using Spine.Unity;

public class MonsterBulletHandler : BaseBulletHandler
{
    /// <summary>
    /// Current z rotation in degrees for spears; it builds up each frame and is reset to zero on
    /// disable.
    /// </summary>
    private float speedRotation;
    /// <summary>
    /// Direction from the last ShootingBullet call; spears spin with a decreasing angle when moving
    /// right.
    /// </summary>
    private bool isAttackRight;
    private RaycastHit2D hitObject;
    /// <summary>
    /// Cast radii are 0.15 for stone and spider and 0.3 for spear; every type uses 0.15 as the cast
    /// distance.
    /// </summary>
    private float sizeBulletStone = 0.15f;
    private float sizeBulletSpear = 0.3f;
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        speedRotation = 0f;
    }

    private void Update()
    {
        // Leaving the horizontal camera bounds deactivates the bullet before any hit test.
        if (transform.position.x < CameraHandle.Instance.minCameraX ||
            transform.position.x > CameraHandle.Instance.maxCameraX)
        {
            gameObject.SetActive(false);
            return;
        }

        switch (type)
        {
            case GameSupport.BULLET_TYPE.STONE:
                var raycastHitStone = Physics2D.CircleCast(transform.position, sizeBulletStone, Vector2.right,
                    sizeBulletStone, layerCast);
                if (raycastHitStone.collider)
                {
                    if (raycastHitStone.transform.tag == "Player")
                    {
                        PlayerController.Instance.OnHit(modelBullet.damage);
                    }
                    else
                    {
                        EnergyContainerManager.Instance.OnHit(raycastHitStone.transform, modelBullet.damage);
                    }

                    gameObject.SetActive(false);
                }

                break;
            case GameSupport.BULLET_TYPE.SPEAR:
                if (isAttackRight)
                {
                    // Spins at 2000 degrees per second, which is about 33 degrees per frame at 60
                    // fps.
                    speedRotation -= Time.deltaTime * 2000;
                }
                else
                {
                    speedRotation += Time.deltaTime * 2000;
                }

                transform.localEulerAngles = new Vector3(0, 0, speedRotation);
                var raycastHitSpear = Physics2D.CircleCast(transform.position, sizeBulletSpear, Vector2.right,
                    sizeBulletStone, layerCast);
                if (raycastHitSpear.collider)
                {
                    if (raycastHitSpear.transform.tag == "Player")
                    {
                        PlayerController.Instance.OnHit(modelBullet.damage);
                    }
                    else
                    {
                        EnergyContainerManager.Instance.OnHit(raycastHitSpear.transform, modelBullet.damage);
                    }

                    gameObject.SetActive(false);
                }

                break;

            case GameSupport.BULLET_TYPE.SPIDER:
                var raycastHitSpider = Physics2D.CircleCast(transform.position, sizeBulletStone, Vector2.right,
                    sizeBulletStone, layerCast);
                if (raycastHitSpider.collider)
                {
                    if (raycastHitSpider.transform.tag == "Player")
                    {
                        PlayerController.Instance.OnHit(modelBullet.damage);
                        PlayerController.Instance.OnHitBySpider();
                    }
                    else
                    {
                        EnergyContainerManager.Instance.OnHit(raycastHitSpider.transform, modelBullet.damage);
                    }

                    gameObject.SetActive(false);
                }

                break;
        }
    }

    public override void OnSetBullet(Vector3 startPos, ModelBullet model, GameSupport.BULLET_TYPE type,
        GameSupport.PLAYER_ARMS playerArm, float eulerAngles = 0)
    {
        base.OnSetBullet(startPos, model, type, playerArm, eulerAngles);
        transform.position = startPos;
        // Relayering happens only when heightPositonY is positive.
        if (heightPositonY > 0)
        {
            onReLayerBullet(startPos);
        }
    }

    public override void ShootingBullet(bool isRight)
    {
        base.ShootingBullet(isRight);
        switch (type)
        {
            case GameSupport.BULLET_TYPE.SPIDER:
                if (isRight == true)
                {
                    spriteRenderer.flipX = false;
                }
                else
                {
                    spriteRenderer.flipX = true;
                }

                break;
        }

        //  if true
        if (isRight)
        {
            // Velocity is purely horizontal at modelBullet.speed, and the direction is also kept
            // for the spear spin.
            rig.velocity = Vector2.right * modelBullet.speed;
        }
        else
        {
            rig.velocity = Vector2.left * modelBullet.speed;
        }

        isAttackRight = isRight;
    }
}
