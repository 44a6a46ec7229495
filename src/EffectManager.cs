/*
 * Pools reusable effect and reward objects under this component's transform, so gameplay code can
 * fetch one without instantiating every time. Each OnGet method scans its list for the first
 * inactive instance and returns it. Only when none is free does a create method instantiate the
 * matching prefab from GamePlayResources as a child, add it to the list and activate it. A reused
 * instance comes back still inactive while a fresh one comes back active, so callers must activate
 * what they get. Game over and game win deactivate every child, handing all instances back to the
 * pools.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// Pool lists: entries are only ever added, never removed, and an entry counts as free when its
    /// GameObject is inactive.
    /// </summary>
    List<MonsterSalivaEffect> ListEffectSaliva = new List<MonsterSalivaEffect>();
    List<MonsterBloodEffect> ListEffectBlood = new List<MonsterBloodEffect>();
    List<MonsterDeadEffect> ListEffectDead = new List<MonsterDeadEffect>();
    List<BulletEffectHandle> ListBulletEffectExposion = new List<BulletEffectHandle>();
    List<BulletCartoucheEffect> ListEffectCartouche = new List<BulletCartoucheEffect>();
    List<UIGoldItemHandle> ListGoldItemReward = new List<UIGoldItemHandle>();
    List<UIVacxinItemHandle> ListVacxinItemReward = new List<UIVacxinItemHandle>();
    List<GameObject> ListEffectExposion = new List<GameObject>();

    /// <summary>
    /// Scene references to the speed and strong items, which OnRestartGame switches back on and
    /// replays on one map type.
    /// </summary>
    public UIItemSpeedHandle itemSpeed;
    public UIItemStrongHandle itemStrong;

    /// <summary>
    /// Singleton access, set in Awake by the first instance to wake.
    /// </summary>
    public static EffectManager Instance { private set; get; }
    // Use this for initialization
    void Awake()
    {
        // A later instance leaves Instance pointing at the first one and is not destroyed, so it
        // keeps running with its own empty pools.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        // Subscribed in Start rather than Awake, so PlayerController.Instance must already be
        // assigned by then; both events lead to the same deactivation of all children.
        PlayerController.Instance.playerGameOver += onGameOver;
        PlayerController.Instance.playerGameWin += onGameWin;
    }

    void OnDestroy() {
        // Unsubscribes to match Start so the player events stop calling into this destroyed
        // manager; PlayerController.Instance must still be set while this object is destroyed.
        PlayerController.Instance.playerGameOver -= onGameOver;
        PlayerController.Instance.playerGameWin -= onGameWin;
    }

    public void OnRestartGame()
    {
        // Only the GRAY_1 map re-enables and restarts the speed and strong items; on other maps
        // they are left as they are.
        if (GameAnalys.Instance.mapType == GameSupport.MAP_TYPES.GRAY_1)
        {
            itemSpeed.gameObject.SetActive(true);
            itemStrong.gameObject.SetActive(true);

            itemSpeed.OnPlay();
            itemStrong.OnPlay();
        }
        // Active vacxin items and saliva effects are turned off so the new round starts with those
        // pools free; other pools are not touched here.
        hideAllVacxinItemReward();

        hideAllEffectSaliva();
    }

    /// <summary>
    /// Returns the first inactive item as is, still inactive and wherever it was last left; if none
    /// is free, a new active item is created and appended. The empty-list check only short-cuts to
    /// the same create call the loop would reach anyway.
    /// </summary>
    public UIVacxinItemHandle OnGetVacxinItem(Vector3 startPos)
    {
        if (ListVacxinItemReward.Count == 0) {
            return onCreateVacxinItemReward(startPos);
        }

        for (int i = 0; i < ListVacxinItemReward.Count; i++) {
            if (!ListVacxinItemReward[i].gameObject.activeSelf) {
                return ListVacxinItemReward[i];
            }
        }

        return onCreateVacxinItemReward(startPos);
    }

    /// <summary>
    /// Same lookup as OnGetVacxinItem for gold items: the first inactive entry, or else a new
    /// active one.
    /// </summary>
    public UIGoldItemHandle OnGetGoldItemReward(Vector3 startPos) {
        if (ListGoldItemReward.Count == 0) {
            return onCreateGoldItemReward(startPos);
        }

        for (int i = 0; i < ListGoldItemReward.Count; i++) {
            if (!ListGoldItemReward[i].gameObject.activeSelf) {
                return ListGoldItemReward[i];
            }
        }

        return onCreateGoldItemReward(startPos);
    }

    /// <summary>
    /// Same lookup for cartouche effects; a reused entry is returned inactive and unmoved.
    /// </summary>
    public BulletCartoucheEffect OnGetBulletCartouche(Vector3 startPos)
    {
        if (ListEffectCartouche.Count == 0)
        {
            return onCreateEffectCartouche(startPos);
        }

        for (int i = 0; i < ListEffectCartouche.Count; i++)
        {
            if (!ListEffectCartouche[i].gameObject.activeSelf)
            {
                return ListEffectCartouche[i];
            }
        }

        return onCreateEffectCartouche(startPos);
    }

    public GameObject OnGetEffectExplosion(Vector3 startPos)
    {
        if (ListEffectExposion.Count == 0) {
            return onCreateEffectExplosion(startPos);
        }

        for (int i = 0; i < ListEffectExposion.Count; i++) {
            if (!ListEffectExposion[i].gameObject.activeSelf) {
                ListEffectExposion[i].transform.position = startPos;
                return ListEffectExposion[i];
            }
        }

        return onCreateEffectExplosion(startPos);

    }

    public void OnExplosion(GameSupport.BULLET_TYPE type, Vector3 startPos, int orderInLayer)
    {
        
        // Takes a free or newly created handle, then passes it the position and sorting order
        // before starting it with the bullet type; a reused handle is handed over inactive, as it
        // sat in the pool.
        BulletEffectHandle effectExplosion = onGetBulletEffectExplosion();
        effectExplosion.OnSetData(startPos, orderInLayer);
        effectExplosion.OnPlay(type);
    }

    /// <summary>
    /// A new saliva effect is placed at startPos by the create path, but a reused one keeps its
    /// last position.
    /// </summary>
    public MonsterSalivaEffect OnGetEffectSaliva(Vector3 startPos) {

        if(ListEffectSaliva.Count == 0) {
            return onCreateEffectSaliva(startPos);
        }

        for(int i = 0; i < ListEffectSaliva.Count; i++) {
            if(!ListEffectSaliva[i].gameObject.activeSelf) {
                return ListEffectSaliva[i];
            }
        }
        return onCreateEffectSaliva(startPos);
    }

    /// <summary>
    /// Takes no position: a new instance spawns at the origin and a reused one stays where it was
    /// last left.
    /// </summary>
    public MonsterDeadEffect OnGetEffectDead() {
        if (ListEffectDead.Count == 0)
        {
            return onCreateEffectDead();
        }

        for (int i = 0; i < ListEffectDead.Count; i++)
        {
            if (!ListEffectDead[i].gameObject.activeSelf)
            {
                return ListEffectDead[i];
            }
        }
        return onCreateEffectDead();
    }

    /// <summary>
    /// Same lookup for blood effects, with no position, like OnGetEffectDead.
    /// </summary>
    public MonsterBloodEffect OnGetEffectBlood() {
        if (ListEffectBlood.Count == 0)
        {
            return onCreateEffectBlood();
        }

        for (int i = 0; i < ListEffectBlood.Count; i++)
        {
            if (!ListEffectBlood[i].gameObject.activeSelf)
            {
                return ListEffectBlood[i];
            }
        }
        return onCreateEffectBlood();
    }

    /// <summary>
    /// Deactivates every active saliva effect, which makes all of them free for OnGetEffectSaliva.
    /// </summary>
    void hideAllEffectSaliva()
    {
        if (ListEffectSaliva.Count > 0)
        {
            for (int i = 0; i < ListEffectSaliva.Count; i++)
            {
                if (ListEffectSaliva[i].gameObject.activeSelf)
                {
                    ListEffectSaliva[i].gameObject.SetActive(false);
                }
            }
        }
    }
    void hideAllEffectBlood()
    {
        if (ListEffectBlood.Count > 0)
        {
            for (int i = 0; i < ListEffectBlood.Count; i++)
            {
                if (!ListEffectBlood[i].gameObject.activeSelf)
                {
                    ListEffectBlood[i].gameObject.SetActive(false);
                }
            }
        }
    }
    void hideAllEffectDead()
    {
        if (ListEffectDead.Count > 0)
        {
            for (int i = 0; i < ListEffectDead.Count; i++)
            {
                if (!ListEffectDead[i].gameObject.activeSelf)
                {
                    ListEffectDead[i].gameObject.SetActive(false);
                }
            }
        }
    }

    void hideAllEffectExposion()
    {
        if (ListBulletEffectExposion.Count > 0)
        {
            for (int i = 0; i < ListBulletEffectExposion.Count; i++)
            {
                if (!ListBulletEffectExposion[i].gameObject.activeSelf)
                {
                    ListBulletEffectExposion[i].gameObject.SetActive(false);
                }
            }
        }
    }

    void hideAllEffectCartouche()
    {
        if (ListEffectCartouche.Count > 0)
        {
            for (int i = 0; i < ListEffectCartouche.Count; i++)
            {
                if (!ListEffectCartouche[i].gameObject.activeSelf)
                {
                    ListEffectCartouche[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Deactivates every active vacxin item so that OnGetVacxinItem can reuse them all.
    /// </summary>
    void hideAllVacxinItemReward() {
        if (ListVacxinItemReward.Count > 0) {
            for (int i = 0; i < ListVacxinItemReward.Count; i++) {
                if (ListVacxinItemReward[i].gameObject.activeSelf) {
                    ListVacxinItemReward[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Lookup for bullet explosion handles; OnExplosion is its only caller.
    /// </summary>
    BulletEffectHandle onGetBulletEffectExplosion()
    {
        if (ListBulletEffectExposion.Count == 0)
        {
            return onCreateBulletEffectExplosion();
        }

        for (int i = 0; i < ListBulletEffectExposion.Count; i++)
        {
            if (!ListBulletEffectExposion[i].gameObject.activeSelf)
            {
                return ListBulletEffectExposion[i];
            }
        }
        return onCreateBulletEffectExplosion();
    }


    #region CREATE

    /// <summary>
    /// Instantiates at the origin as a child of this manager, so onDestroyObjects reaches it later.
    /// The item joins the pool before its active state is set, and passing isActive false creates
    /// it already free.
    /// </summary>
    UIVacxinItemHandle onCreateVacxinItemReward(Vector3 startPos, bool isActive = true) {
        GameObject itemGo = Instantiate(GamePlayResources.Instance.prefabVacxinItem,Vector3.zero, Quaternion.identity, this.transform);
        itemGo.name = "vacxin_item";

        UIVacxinItemHandle item = itemGo.GetComponent<UIVacxinItemHandle>();
        ListVacxinItemReward.Add(item);
        item.gameObject.SetActive(isActive);

        return item;
    }

    /// <summary>
    /// Same creation pattern for gold items: child of this transform, appended to its pool, then
    /// set active or inactive.
    /// </summary>
    UIGoldItemHandle onCreateGoldItemReward(Vector3 startPos,bool isActive = true)
    {
        GameObject itemGo = Instantiate(GamePlayResources.Instance.prefabItemGold, Vector3.zero, Quaternion.identity, this.transform);
        itemGo.name = "gold_item";

        UIGoldItemHandle item = itemGo.GetComponent<UIGoldItemHandle>();
        ListGoldItemReward.Add(item);
        item.gameObject.SetActive(isActive);

        return item;
    }

    /// <summary>
    /// Same creation pattern for cartouche effects.
    /// </summary>
    BulletCartoucheEffect onCreateEffectCartouche(Vector3 startPos,bool isActive = true)
    {
        GameObject effectGo = Instantiate(GamePlayResources.Instance.prefabEffectCartouche, Vector3.zero, Quaternion.identity, this.transform);
        effectGo.name = "effect_cartouche";

        BulletCartoucheEffect effect = effectGo.GetComponent<BulletCartoucheEffect>();
        ListEffectCartouche.Add(effect);

        effect.gameObject.SetActive(isActive);

        return effect;
    }

    GameObject onCreateEffectExplosion(Vector3 startPos)
    {
        GameObject effectGo = Instantiate(GamePlayResources.Instance.prefabEffectExplosion, startPos, Quaternion.identity, this.transform);
        effectGo.name = "effect_explosiond";

        return effectGo;
    }

    /// <summary>
    /// Same creation pattern for bullet explosion handles, which feed onGetBulletEffectExplosion.
    /// </summary>
    BulletEffectHandle onCreateBulletEffectExplosion(bool isActive = true)
    {
        GameObject effectGo = Instantiate(GamePlayResources.Instance.prefabBulletEffectExplosion, Vector3.zero, Quaternion.identity, this.transform);
        effectGo.name = "bullet_effect_explosiond";

        BulletEffectHandle effect = effectGo.GetComponent<BulletEffectHandle>();
        ListBulletEffectExposion.Add(effect);

        effect.gameObject.SetActive(isActive);

        return effect;
    }

    /// <summary>
    /// Same creation pattern for dead effects, spawned at the origin.
    /// </summary>
    MonsterDeadEffect onCreateEffectDead(bool isActive = true) {
        GameObject effectGo = Instantiate(GamePlayResources.Instance.prefabEffectDead, Vector3.zero, Quaternion.identity, this.transform);
        effectGo.name = "effect_dead";

        MonsterDeadEffect effect = effectGo.GetComponent<MonsterDeadEffect>();
        ListEffectDead.Add(effect);

        effect.gameObject.SetActive(isActive);

        return effect;
    }

    /// <summary>
    /// Unlike most create methods, this one spawns the effect at startPos instead of the origin.
    /// </summary>
    MonsterSalivaEffect onCreateEffectSaliva(Vector3 startPos, bool isActive = true){

        GameObject effectGo = Instantiate(GamePlayResources.Instance.prefabEffectSaliva, startPos, Quaternion.identity, this.transform);
        effectGo.name = "bullet_saliva";

        MonsterSalivaEffect effect = effectGo.GetComponent<MonsterSalivaEffect>();
        ListEffectSaliva.Add(effect);
        effect.gameObject.SetActive(isActive);

        return effect;
    
    }

    /// <summary>
    /// Same creation pattern for blood effects, spawned at the origin.
    /// </summary>
    MonsterBloodEffect onCreateEffectBlood(bool isActive = true) {
        GameObject effectGo = Instantiate(GamePlayResources.Instance.prefabEffectBlood, Vector3.zero, Quaternion.identity, this.transform);
        effectGo.name = "effect_blood";

        MonsterBloodEffect effect = effectGo.GetComponent<MonsterBloodEffect>();
        ListEffectBlood.Add(effect);
        effect.gameObject.SetActive(isActive);

        return effect;
    }
    #endregion


    #region GAME_EVENT

    /// <summary>
    /// Game over and game win share the same cleanup.
    /// </summary>
    void onGameOver() {
       onDestroyObjects();
    }

    void onGameWin() {
        onDestroyObjects();
    }

    /// <summary>
    /// Deactivates every direct child of this transform, which covers each pooled instance because
    /// every create method parents its object here. The objects stay in their lists and become
    /// reusable. Enumerating a Transform yields its children, so the childCount check only skips an
    /// empty loop.
    /// </summary>
    void onDestroyObjects() {
        if (this.transform.childCount > 0) {
            foreach (Transform child in this.transform) {
                child.gameObject.SetActive(false);
            }
        }
    }

    #endregion

    void onInitObjects()
    {
        for (int i = 0; i < 10; i++)
        {
            onCreateEffectBlood(false);
            onCreateEffectCartouche(Vector3.zero,false);
            onCreateEffectDead(false);
            
            onCreateBulletEffectExplosion(false);
            onCreateEffectSaliva(Vector3.zero,false);

            onCreateGoldItemReward(Vector3.zero,false);
            onCreateVacxinItemReward(Vector3.zero,false);
        }
    }

}
