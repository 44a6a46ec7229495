using System.Collections.Generic;
using GameSupport;
using UnityEngine;

/// <summary>
/// Pools the player's and the monsters' bullets as children of this transform, one prefab per
/// bullet type; a pooled bullet counts as free while its GameObject is inactive.
/// </summary>
public class BulletManager : MonoBehaviour
{
    public static BulletManager Instance { get; private set; }

    [Header("Player Bullet")]
    public GameObject prefabBulletGun;
    public GameObject prefabBulletBow;
    public GameObject prefabBulletAwm;
    public GameObject prefabBulletBazooka;

    [Header("Monster Bullet")]
    public GameObject prefabBulletStone;
    public GameObject prefabBulletSpear;
    public GameObject prefabBulletSpider;

    Dictionary<BULLET_TYPE, List<BaseBulletHandler>> ListBullet = new Dictionary<BULLET_TYPE, List<BaseBulletHandler>>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Returns the bullet set up but still inactive; the caller's ShootingBullet fires it.
    /// </summary>
    public BulletHandle OnGetPlayerBulletHandle(Vector3 startPos, ModelBullet model, BULLET_TYPE type, PLAYER_ARMS arm, float angle)
    {
        BulletHandle bullet = (BulletHandle)onGetBullet(type);
        bullet.OnSetBullet(startPos, model, type, arm, angle);
        return bullet;
    }

    public MonsterBulletHandler OnGetMonsterStoneBullet(Vector3 startPos, ModelBullet model)
    {
        return onGetMonsterBullet(BULLET_TYPE.STONE, startPos, model);
    }

    public MonsterBulletHandler OnGetMonsterSpearBullet(Vector3 startPos, ModelBullet model)
    {
        return onGetMonsterBullet(BULLET_TYPE.SPEAR, startPos, model);
    }

    public MonsterBulletHandler OnGetMonsterSpiderBullet(Vector3 startPos, ModelBullet model)
    {
        return onGetMonsterBullet(BULLET_TYPE.SPIDER, startPos, model);
    }

    /// <summary>
    /// Every bullet in flight is put back in the pool.
    /// </summary>
    public void OnGameOver()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    MonsterBulletHandler onGetMonsterBullet(BULLET_TYPE type, Vector3 startPos, ModelBullet model)
    {
        MonsterBulletHandler bullet = (MonsterBulletHandler)onGetBullet(type);
        bullet.OnSetBullet(startPos, model, type, PLAYER_ARMS.NONE);
        return bullet;
    }

    /// <summary>
    /// The first inactive bullet of the type is reused; the pool grows only when all are flying.
    /// </summary>
    BaseBulletHandler onGetBullet(BULLET_TYPE type)
    {
        List<BaseBulletHandler> list;
        if (!ListBullet.TryGetValue(type, out list))
        {
            list = new List<BaseBulletHandler>();
            ListBullet.Add(type, list);
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].gameObject.activeSelf)
            {
                return list[i];
            }
        }

        GameObject go = Instantiate(onGetPrefab(type), Vector3.zero, Quaternion.identity, transform);
        BaseBulletHandler bullet = go.GetComponent<BaseBulletHandler>();
        // It wakes active, so Awake reads the camera bounds, and waits hidden for ShootingBullet.
        go.SetActive(false);
        list.Add(bullet);
        return bullet;
    }

    GameObject onGetPrefab(BULLET_TYPE type)
    {
        switch (type)
        {
            case BULLET_TYPE.BOW:
                return prefabBulletBow;
            case BULLET_TYPE.AWM_GUN:
                return prefabBulletAwm;
            case BULLET_TYPE.BAZOOKA_GUN:
                return prefabBulletBazooka;
            case BULLET_TYPE.STONE:
                return prefabBulletStone;
            case BULLET_TYPE.SPEAR:
                return prefabBulletSpear;
            case BULLET_TYPE.SPIDER:
                return prefabBulletSpider;
            default:
                return prefabBulletGun;
        }
    }
}
