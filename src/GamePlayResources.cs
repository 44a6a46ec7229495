using GameSupport;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Game-play scene registry of prefabs, sprites and hat skeletons, the twin of ResourceMapHandle
/// and ResourceHomeHandle. Its object is also the parent of the player while no hook holds it and
/// of the bosses.
/// </summary>
public class GamePlayResources : MonoBehaviour
{
    public static GamePlayResources Instance { get; private set; }

    [Header("Spell")]
    public GameObject RoketEffectPrefab;
    public GameObject FlashEffectPrefab;

    [Header("Effect")]
    public GameObject prefabEffectBurning;
    public GameObject prefabEffectCartouche;
    public GameObject prefabEffectExplosion;
    public GameObject prefabBulletEffectExplosion;
    public GameObject prefabEffectDead;
    public GameObject prefabEffectSaliva;
    public GameObject prefabEffectBlood;

    [Header("Item")]
    public GameObject prefabVacxinItem;
    public GameObject prefabItemGold;

    [Header("Mission")]
    public Sprite spriteButtonGray;
    public Sprite spriteButtonGreen;
    public Sprite spriteClaimDisable;
    public Sprite spriteClaimEnable;

    [Header("Monster Hat")]
    public SkeletonDataAsset skeletonDataAssetHatBlue;
    public SkeletonDataAsset skeletonDataAssetHatBlueBreak;
    public SkeletonDataAsset skeletonDataAssetHatBrow;
    public SkeletonDataAsset skeletonDataAssetHatBrowBreak;

    /// <summary>
    /// The home scene's wheel art (icons, rarity backgrounds) and amount table, so the prize shown
    /// after a boss level is drawn exactly as on the lucky wheel. It sits on an inactive object:
    /// its lookups need no Awake, and ResourceHomeHandle.Instance stays unset in this scene.
    /// </summary>
    [Header("Lucky Wheel")]
    public ResourceHomeHandle resourceLuckyWheel;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public Sprite OnGetIconItemLuckyWheel(ITEM_LUCKY_WHEEL type)
    {
        return resourceLuckyWheel.OnGetIconItemLuckyWheel(type);
    }

    public Sprite OnGetItemBGLuckyWheel(ITEM_LUCKY_WHEEL type)
    {
        return resourceLuckyWheel.OnGetItemBGLuckyWheel(type);
    }

    public int OnGetNumberOfItemLuckyWheel(ITEM_LUCKY_WHEEL type)
    {
        return resourceLuckyWheel.OnGetNumberOfItemLuckyWheel(type);
    }
}
