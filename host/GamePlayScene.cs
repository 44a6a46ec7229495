/*
 * Builds the gameplay scene from real components and registers that scene's entries in the asset
 * table. Build lays out the camera, the resources object holding the player, the managers, four
 * hidden energy containers and the HUD; scripts that look for parts by name or child index rely on
 * this layout. Assets registers prefab factories under their Resources paths, and the table builds
 * each one only when it is first loaded. It then adds per-type setups that load those same paths
 * into the managers' fields and fill in layer masks and animation strings. Setups for the same
 * type are chained by AssetTable.Setup, so each new setup runs after the ones already added.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>The objects of the scene, with their real components: the camera, the
    /// player (a child of GamePlayResources, as the hook returns it there), the monster list, the
    /// bullet, lightning, effect and energy-container managers, and the HUD with its popups. Monsters
    /// and bosses come from the asset table by their Resources paths; bullets, effects and pickups are
    /// the prefabs of the managers' inspector fields.</summary>
    public static class GamePlayScene
    {
        // Layers (GamePlayScene's physics): 8 the player, 9 monsters and bosses, 10 energy containers.
        public const int LayerPlayer = 8, LayerMonster = 9, LayerEnergy = 10;
        /// <summary>What the player's weapons hit.</summary>
        public const int MaskMonster = 1 << LayerMonster;                        // 512
        /// <summary>What the monsters' shots hit: the player and the energy containers.</summary>
        public const int MaskPlayerAndEnergy = (1 << LayerPlayer) | (1 << LayerEnergy);   // 1280
        /// <summary>What pickups and the saliva puddle touch.</summary>
        public const int MaskPlayer = 1 << LayerPlayer;                          // 256

        /// <summary>
        /// Table keys must match the Load paths exactly; Effects + "flash" gives
        /// "Prefabs/GamePlay/Effect/flash".
        /// </summary>
        const string Effects = "Prefabs/GamePlay/Effect/";
        const string Bullets = "Prefabs/GamePlay/Bullet/";

        public static void Build()
        {
            // The "MainCamera" tag is what Camera.main finds, and Commands.Tap uses it to turn
            // world positions into screen points. At z = -10 the camera sits behind the z = 0
            // plane where the scene's objects are placed.
            GameObject cam = Root("Main Camera", typeof(Camera), typeof(CameraHandle));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);

            Root("EventSystem", typeof(EventSystem));

            GameObject resources = Root("GamePlayResources", typeof(GamePlayResources));
            GameObject wheelArt = Child(resources, "resourceLuckyWheel", typeof(ResourceHomeHandle));
            wheelArt.SetActive(false);
            // The wheel art is assigned here directly because its field holds a game type, which
            // Build.Rest leaves to the scene.
            resources.GetComponent<GamePlayResources>().resourceLuckyWheel = wheelArt.GetComponent<ResourceHomeHandle>();
            Player(resources);

            Root("ListMonsterHandle", typeof(ListMonsterHandle));
            Root("BulletManager", typeof(BulletManager));
            Root("LightningBoltManager", typeof(LightningBoltManager));

            GameObject effects = Root("EffectManager", typeof(EffectManager));
            // The speed and strong pickups stand on either side at (±5, -1.5) and stay hidden
            // until the game shows them.
            GameObject speed = Child(effects, "itemSpeed", typeof(UIItemSpeedHandle), typeof(MeshRenderer));
            speed.transform.position = new Vector3(-5, -1.5f, 0);
            speed.SetActive(false);
            GameObject strong = Child(effects, "itemStrong", typeof(UIItemStrongHandle), typeof(MeshRenderer));
            strong.transform.position = new Vector3(5, -1.5f, 0);
            strong.SetActive(false);

            EnergyContainers();
            Hud();
        }

        /// <summary>The player: its controller and animations on one object, the parts PlayerController,
        /// PlayerAnimation, PlayerIronAnimation and PlayerItemAnimation find by name, and its collider.</summary>
        static void Player(GameObject parent)
        {
            // The controller, the animations, the movement and the item animation all share one
            // object, so GetComponent finds each of them from any of the others.
            GameObject player = Child(parent, "Player", typeof(PlayerController), typeof(PlayerAnimation),
                typeof(PlayerIronAnimation), typeof(MovePlayer), typeof(PlayerItemAnimation));
            player.tag = "Player";
            player.layer = LayerPlayer;
            // Each part is a skeleton with a MeshRenderer, which is what a Spine SkeletonAnimation
            // draws through.
            foreach (string part in new[] { "PlayerBodyAnimation", "PlayerLegAnimation", "PlayerIronBody", "PlayerIronLeg",
                                            "PlayerStrongAnimation", "PlayerSpeedAnimation" })
                Child(player, part, typeof(SkeletonAnimation), typeof(MeshRenderer));

            Child(player, "PlayerSword", typeof(PlayerSword)).SetActive(false);

            GameObject fireGun = Child(player, "PlayerFireGun", typeof(PlayerFireGun));
            GameObject fire = Child(fireGun, "bulletEffect", typeof(FireBulletEffect), typeof(ParticleSystem));
            var fireEffect = fire.GetComponent<FireBulletEffect>();
            // The fire effect uses its own ParticleSystem for the flame and a child system for the
            // smoke.
            fireEffect.particleFire = fire.GetComponent<ParticleSystem>();
            fireEffect.particleSmoke = Child(fire, "particleSmoke", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            fireGun.GetComponent<PlayerFireGun>().bulletEffect = fireEffect;
            // The references are wired first and the objects are deactivated afterwards; the
            // fields keep pointing at the inactive objects.
            fire.SetActive(false);
            fireGun.SetActive(false);

            GameObject thunderGun = Child(player, "PlayerThunderGun", typeof(PlayerThunderGun));
            GameObject thunder = Child(thunderGun, "bulletEffect", typeof(ThunderBulletEffect));
            thunderGun.GetComponent<PlayerThunderGun>().bulletEffect = thunder.GetComponent<ThunderBulletEffect>();
            thunder.SetActive(false);
            thunderGun.SetActive(false);

            Child(player, "PlayerUseItemAnimation", typeof(PlayerUseItemAnimation)).SetActive(false);
            Child(player, "PlayerBulletEmpty", typeof(PlayerBulletEmpty), typeof(SkeletonAnimation), typeof(MeshRenderer)).SetActive(false);

            GameObject spiderRoot = Child(player, "spiderRoot");
            spiderRoot.SetActive(false);
            var controller = player.GetComponent<PlayerController>();
            controller.spiderRoot = spiderRoot;

            // The collider is a child with the player's tag and layer, so a hit on the child reads
            // as a hit on the player. Its size of 0.8 by 1.2 matches the monsters' box.
            GameObject collider = Child(player, "Collider", typeof(BoxCollider2D));
            collider.tag = "Player";
            collider.layer = LayerPlayer;
            collider.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.2f);
            controller.Collider = collider;
        }

        /// <summary>Four containers (the manager takes its first four children) and the pads under them,
        /// hidden until a DEFENSE level sets them up.</summary>
        static void EnergyContainers()
        {
            GameObject manager = Root("EnergyContainerManager", typeof(EnergyContainerManager));
            // Each row is an (x, y) pair; container 2 stands at (-3, 1.5).
            float[,] at = { { -6, -1.5f }, { -3, 1.5f }, { 3, 1.5f }, { 6, -1.5f } };
            for (int i = 0; i < 4; i++)
            {
                GameObject c = Child(manager, "EnergyContainer" + (i + 1), typeof(EnergyContainerHandle),
                    typeof(SkeletonAnimation), typeof(MeshRenderer), typeof(BoxCollider2D));
                c.layer = LayerEnergy;
                c.GetComponent<BoxCollider2D>().size = new Vector2(1, 1.2f);
                c.transform.position = new Vector3(at[i, 0], at[i, 1], 0);
                c.SetActive(false);
            }
            // The pads are created in a second loop so that the four containers stay the manager's
            // children 0 to 3.
            for (int i = 0; i < 4; i++)
            {
                GameObject pad = Child(manager, "EnergyPad" + (i + 1), typeof(SpriteRenderer));
                // Each pad sits half a unit below its container, so the first one is at (-6, -2).
                pad.transform.position = new Vector3(at[i, 0], at[i, 1] - 0.5f, 0);
                pad.SetActive(false);
            }
        }

        /// <summary>The HUD (GamePlayUIHandle: its buttons, texts and banners are blank children named after
        /// their fields) with the joystick, the pause/win popup and the game-over popup.</summary>
        static void Hud()
        {
            GameObject hud = Root("UIGamePlay", typeof(RectTransform), typeof(GamePlayUIHandle));
            var ui = hud.GetComponent<GamePlayUIHandle>();

            GameObject joy = Child(hud, "joyStick", typeof(RectTransform), typeof(VirtualJoyStick));
            // The joystick is placed at screen point (200, 200), and its background measures 200
            // by 200.
            joy.transform.position = new Vector3(200, 200, 0);
            var stick = joy.GetComponent<VirtualJoyStick>();
            stick.bgImg = Child(joy, "bgImg", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            ((RectTransform)stick.bgImg.transform).sizeDelta = new Vector2(200, 200);
            stick.joinstickImg = Child(joy, "joinstickImg", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            ui.joyStick = stick;
            // The touch area carries an EventTrigger so that pointer events on it reach
            // TouchJoyStickAreaController.
            ui.joyStickArea = Child(hud, "joyStickArea", typeof(RectTransform), typeof(EventTrigger), typeof(TouchJoyStickAreaController)).GetComponent<TouchJoyStickAreaController>();

            ui.uiWaveTwo = Child(hud, "uiWaveTwo", typeof(RectTransform), typeof(SkeletonGraphic), typeof(UIWaveTwoHandle)).GetComponent<UIWaveTwoHandle>();
            ui.uiMultipleKill = Child(hud, "uiMultipleKill", typeof(RectTransform), typeof(SkeletonGraphic), typeof(UIMultipleKillHandle)).GetComponent<UIMultipleKillHandle>();

            ui.popupHandle = Popup(hud);
            // The game-over popup is built after the pause popup, and its equip panel is wired
            // before the popup is hidden.
            GameObject over = Child(hud, "uiGameOver", typeof(RectTransform), typeof(UIGameOverHandle));
            ui.uiGameOver = over.GetComponent<UIGameOverHandle>();
            GameObject equip = Child(over, "_equipPanel", typeof(RectTransform), typeof(UIEquipPanel));
            equip.SetActive(false);
            ui.uiGameOver._equipPanel = equip.GetComponent<UIEquipPanel>();
            over.SetActive(false);
        }

        /// <summary>The pause and win popup. Its root stays active so that its Start wires the buttons that
        /// the game-over popup clicks; its panels start hidden.</summary>
        static GamePlayUIPopupHandle Popup(GameObject hud)
        {
            GameObject root = Child(hud, "popupHandle", typeof(RectTransform), typeof(GamePlayUIPopupHandle));
            var popup = root.GetComponent<GamePlayUIPopupHandle>();
            GameObject win = Child(root, "skeletonGraphicsGameWin", typeof(RectTransform), typeof(SkeletonGraphic), typeof(GameWinAnimationManager));
            popup.skeletonGraphicsGameWin = win.GetComponent<SkeletonGraphic>();
            popup.GameWinAnimationManager = win.GetComponent<GameWinAnimationManager>();
            // The pause panel holds its buttons, so they show only while it does.
            GameObject pause = Child(root, "objGamePause", typeof(RectTransform));
            popup.objGamePause = pause;
            // Put creates one blank child per field under the pause panel, so hiding objGamePause
            // hides all of these buttons and images with it.
            Put(popup, pause, "btnExit", "btnResum", "btnReplay", "btnSound", "imgButtonSound", "imgIconSound", "btnMusic",
                "imgButtonMusic", "imgIconMusic", "btnSelectControllType1", "btnSelectControllType2", "btnSelectControll", "btnSelect",
                "imgSelectControllType1", "imgSelectControllType2", "dailyMission");
            return popup;
        }

        /// <summary>This scene's entries in the asset table: the monster and boss prefabs that
        /// ListMonsterHandle loads by path, the managers' prefabs, layer masks, animation names and the
        /// placeholder Spine data.</summary>
        public static void Assets()
        {
            // The placeholder Spine data is installed before any factory below is registered.
            SpineData.Install();

            // The flag adds the hat skeletons; the saliva monster also gets its bubble skeleton
            // wired to its controller.
            Monster<MonsterHandController>("monster_hand", true);
            Monster<MonsterStoneController>("monster_stone", true);
            Monster<MonsterSpearController>("monster_spear", true);
            Monster<MonsterSalivaController>("monster_saliva", true, "skeletonBubble");
            Monster<MonsterBraveController>("monster_brave", false);
            Monster<MonsterDogController>("monster_dog", false);
            Monster<MonsterBatController>("monster_bat", false);
            Monster<MonsterDogfishController>("monster_dogfish", false);
            Monster<MonsterSpiderController>("monster_spider", false);
            Boss<BossButcherController>("boss_butcher", go =>
            {
                GameObject hook = Child(go, "hook", typeof(HookController), typeof(BoxCollider2D), typeof(Rigidbody2D));
                var box = hook.GetComponent<BoxCollider2D>();
                // The hook flies out to the skill distance (6) on either side along the boss's row, at
                // every depth scale of the boss (0.7 to 1).
                box.size = new Vector2(2 * 6 / 0.7f, 0.8f);
                box.isTrigger = true;
                // The hook starts as a disabled kinematic trigger, so it neither collides nor
                // falls until the boss enables it.
                box.enabled = false;
                hook.GetComponent<Rigidbody2D>().isKinematic = true;
                var butcher = go.GetComponent<BossButcherController>();
                butcher.hookCollider = box;
                butcher.hookController = hook.GetComponent<HookController>();
            });
            // Moria and Hulk have no parts beyond the shared collider and skeleton.
            Boss<BossMoriaController>("boss_moria", null);
            Boss<BossKingKongController>("boss_kingkong", go =>
            {
                GameObject warning = Child(go, "SkillWarning");
                warning.SetActive(false);
                // The warning object starts inactive and is handed to the controller to show.
                go.GetComponent<BossKingKongController>().SkillWarning = warning;
            });
            Boss<BossHulkController>("boss_hulk", null);

            // The player's bullets use BulletHandle and the monsters' use MonsterBulletHandler;
            // the setups below give each of these types its own layer mask.
            Prefab(Bullets + "bullet_gun", () => Bullet<BulletHandle>("bullet_gun"));
            Prefab(Bullets + "bullet_bow", () => Bullet<BulletHandle>("bullet_bow"));
            Prefab(Bullets + "bullet_awm", () => Bullet<BulletHandle>("bullet_awm"));
            Prefab(Bullets + "bullet_bazooka", () => Bullet<BulletHandle>("bullet_bazooka"));
            Prefab(Bullets + "bullet_stone", () => Bullet<MonsterBulletHandler>("bullet_stone"));
            Prefab(Bullets + "bullet_spear", () => Bullet<MonsterBulletHandler>("bullet_spear"));
            Prefab(Bullets + "bullet_spider", () => Bullet<MonsterBulletHandler>("bullet_spider"));
            Prefab(Bullets + "lightning_bolt", () => Root("lightning_bolt", typeof(LightningBoltHandle), typeof(SpriteRenderer)));
            // MonsterHandle and BossHandle remove a rocket left on them by its clone name "Rocket(Clone)".
            Prefab(Effects + "Rocket", () => Root("Rocket", typeof(BulletRocketController), typeof(SpriteRenderer)));
            Prefab(Effects + "flash", () => Spine<AutoDespawnAfterFinishAnimationSpine>("flash"));
            Prefab(Effects + "effect_explosion", () => Spine<AutoDespawnAfterFinishAnimationSpine>("effect_explosion"));
            Prefab(Effects + "effect_burning", () => Root("effect_burning", typeof(MonsterEffectBurning)));
            Prefab(Effects + "effect_cartouche", () => Spine<BulletCartoucheEffect>("effect_cartouche"));
            Prefab(Effects + "bullet_effect_explosion", () => Spine<BulletEffectHandle>("bullet_effect_explosion"));
            Prefab(Effects + "effect_dead", () => Spine<MonsterDeadEffect>("effect_dead"));
            Prefab(Effects + "effect_blood", () => Spine<MonsterBloodEffect>("effect_blood"));
            Prefab(Effects + "effect_saliva", () =>
            {
                // The spit lands where the monster spits from: 2.5 to 4 units away (more than deltaX - 0.5,
                // deltaX = distance, 3 to 4), the markers scaled with the monster's depth (0.7 to 1).
                GameObject go = Spine<MonsterSalivaEffect>("effect_saliva");
                var effect = go.GetComponent<MonsterSalivaEffect>();
                effect.localLeft = Child(go, "localLeft").transform;
                effect.localLeft.localPosition = new Vector3(-3.75f, 0, 0);
                effect.localRight = Child(go, "localRight").transform;
                effect.localRight.localPosition = new Vector3(3.75f, 0, 0);
                return go;
            });
            Prefab(Effects + "vacxin_item", () => Spine<UIVacxinItemHandle>("vacxin_item"));
            Prefab(Effects + "gold_item", () => Spine<UIGoldItemHandle>("gold_item"));

            // These loads go through Resources, which resolves them with the asset table's Load,
            // so each prefab is built once and then reused.
            AssetTable.Setup<GamePlayResources>(r =>
            {
                r.RoketEffectPrefab = Load(Effects + "Rocket");
                r.FlashEffectPrefab = Load(Effects + "flash");
                r.prefabEffectBurning = Load(Effects + "effect_burning");
                r.prefabEffectCartouche = Load(Effects + "effect_cartouche");
                r.prefabEffectExplosion = Load(Effects + "effect_explosion");
                r.prefabBulletEffectExplosion = Load(Effects + "bullet_effect_explosion");
                r.prefabEffectDead = Load(Effects + "effect_dead");
                r.prefabEffectSaliva = Load(Effects + "effect_saliva");
                r.prefabEffectBlood = Load(Effects + "effect_blood");
                r.prefabVacxinItem = Load(Effects + "vacxin_item");
                r.prefabItemGold = Load(Effects + "gold_item");
            });
            AssetTable.Setup<BulletManager>(b =>
            {
                b.prefabBulletGun = Load(Bullets + "bullet_gun");
                b.prefabBulletBow = Load(Bullets + "bullet_bow");
                b.prefabBulletAwm = Load(Bullets + "bullet_awm");
                b.prefabBulletBazooka = Load(Bullets + "bullet_bazooka");
                b.prefabBulletStone = Load(Bullets + "bullet_stone");
                b.prefabBulletSpear = Load(Bullets + "bullet_spear");
                b.prefabBulletSpider = Load(Bullets + "bullet_spider");
            });
            AssetTable.Setup<LightningBoltManager>(l => l.prefabLightningBolt = Load(Bullets + "lightning_bolt"));
            // The popup's panels, the win screen's parts and the notice start hidden.
            AssetTable.Setup<GamePlayUIPopupHandle>(p =>
            {
                foreach (Component c in new Component[] { p.skeletonGraphicsGameWin, p.btnGameWinHome, p.btnGameWinNext,
                                                          p.btnGameWinRestart, p.btnWatchVideos, p.txtCoinReward, p.txtCoinBonus, p.txtTotalCoin })
                    c.gameObject.SetActive(false);
                p.objGamePause.SetActive(false);
                p.objNotConnection.SetActive(false);
                p.GOPrizeItem.SetActive(false);
            });
            // The monster and boss prefab fields stay empty, so that Awake loads the level's ones by path.
            AssetTable.Setup<ListMonsterHandle>(l =>
            {
                // GetFields without flags returns only public fields, so only the public
                // GameObject fields are cleared.
                foreach (var f in typeof(ListMonsterHandle).GetFields())
                {
                    if (f.FieldType != typeof(GameObject)) continue;
                    var blank = (GameObject)f.GetValue(l);
                    // A blank is destroyed only when it is the handle's own child, so an object
                    // assigned from elsewhere is kept and only the reference is cleared.
                    if (blank != null && blank.transform.parent == l.transform) UnityEngine.Object.DestroyImmediate(blank);
                    f.SetValue(l, null);
                }
            });

            // Layer masks.
            AssetTable.Setup<PlayerAnimation>(p => p.layerCast = MaskMonster);
            AssetTable.Setup<PlayerSword>(p => p.layerCast = MaskMonster);
            AssetTable.Setup<PlayerFireGun>(p => p.layerCast = MaskMonster);
            AssetTable.Setup<PlayerThunderGun>(p => p.layerCast = MaskMonster);
            AssetTable.Setup<BulletHandle>(b => b.layerCast = MaskMonster);
            // Monster shots and the brave monster use 1280, which is 256 for the player plus 1024
            // for the energy containers.
            AssetTable.Setup<MonsterBulletHandler>(b => b.layerCast = MaskPlayerAndEnergy);
            AssetTable.Setup<MonsterBraveController>(m => m.layerCast = MaskPlayerAndEnergy);
            AssetTable.Setup<MonsterSalivaEffect>(e => { e.layerCast = MaskPlayer; e.animationName = "saliva"; e.spineEventName = "onatk"; });
            AssetTable.Setup<UIVacxinItemHandle>(v => { v.layerCast = MaskPlayer; v.animationIncome = "income"; v.animationIdle = "idle"; });
            AssetTable.Setup<UIGoldItemHandle>(g =>
            {
                g.layerCast = MaskPlayer;
                g.animationNameAppear = "appear";
                g.animationNameRotate = "rotate";
                g.animationNameCollect = "collect";
            });
            AssetTable.Setup<UIItemSpeedHandle>(i => i.layerCast = MaskPlayer);
            AssetTable.Setup<UIItemStrongHandle>(i => i.layerCast = MaskPlayer);

            // Animation names of the effects and banners (inspector strings).
            AssetTable.Setup<PlayerBulletEmpty>(p => p.spineAnimation = "empty");
            AssetTable.Setup<MonsterBloodEffect>(e => e.spineAnimationName = "blood");
            AssetTable.Setup<MonsterDeadEffect>(e => e.spineAnimationName = "dead");
            AssetTable.Setup<BulletEffectHandle>(e => { e.animationNameBullet = "explosion_bullet"; e.animationNameBazoka = "explosion_bazoka"; });
            // Only an object named exactly "flash" plays "flash"; any other name, such as
            // "effect_explosion", plays "explosion_bazoka".
            AssetTable.Setup<AutoDespawnAfterFinishAnimationSpine>(a => a.AnimationName = a.name == "flash" ? "flash" : "explosion_bazoka");
            AssetTable.Setup<UIWaveTwoHandle>(w => w.hugeWave = "huge_wave");
            AssetTable.Setup<UIMultipleKillHandle>(k => { k.doubleKill = "double_kill"; k.tripleKill = "triple_kill"; k.multipleKill = "multi_kill"; });

            // Sizes are keyed as "Type.field": the kill banner images, the win stars and the pause
            // mission items get three elements each.
            SceneData.ArraySizes["UIMultipleKillHandle.imgArr"] = 3;
            SceneData.ArraySizes["GameWinAnimationManager.Stars"] = 3;
            SceneData.ArraySizes["UIDailyMissionPause.listMissionItem"] = 3;
        }

        static GameObject Load(string path)
        {
            // Resources.Load goes through the asset table once Install has set it, so these paths
            // reach the factories registered here.
            return Resources.Load<GameObject>(path);
        }

        static void Prefab(string path, Func<GameObject> make)
        {
            // Registering a path a second time replaces its factory.
            AssetTable.Prefabs[path] = make;
        }

        /// <summary>A pooled sprite bullet (BaseBulletHandler needs its SpriteRenderer and Rigidbody2D).</summary>
        static GameObject Bullet<T>(string name) where T : BaseBulletHandler
        {
            // Root builds a fresh object on each call, so the table's cache is what keeps each
            // bullet prefab a single object.
            return Root(name, typeof(T), typeof(SpriteRenderer), typeof(Rigidbody2D));
        }

        /// <summary>An effect drawn by a skeleton on its own object.</summary>
        static GameObject Spine<T>(string name) where T : Component
        {
            return Root(name, typeof(T), typeof(SkeletonAnimation), typeof(MeshRenderer));
        }

        /// <summary>A monster: the controller and its collider on the root (layer 9), the skeleton as child
        /// 0, the ground it rises from, and the hat skeletons of the families that wear one.</summary>
        static void Monster<T>(string name, bool hat, string extraSkeleton = null) where T : MonsterHandle
        {
            Prefab("Prefabs/GamePlay/Monster/" + name, () =>
            {
                // Every monster shares the player's 0.8 by 1.2 box and sits on the layer that the
                // player's weapons hit.
                GameObject go = Root(name, typeof(T), typeof(BoxCollider2D));
                go.layer = LayerMonster;
                go.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.2f);
                Child(go, "skeleton", typeof(SkeletonAnimation), typeof(MeshRenderer));
                // The ground skeleton follows the main skeleton, so "skeleton" stays child 0.
                Child(go, "zombie_ground", typeof(SkeletonAnimation), typeof(MeshRenderer));
                if (hat)
                {
                    Child(go, "zombie_hat", typeof(SkeletonAnimation), typeof(MeshRenderer));
                    Child(go, "zombie_hat_break", typeof(SkeletonAnimation), typeof(MeshRenderer));
                }
                if (extraSkeleton != null)
                {
                    GameObject bubble = Child(go, extraSkeleton, typeof(SkeletonAnimation), typeof(MeshRenderer));
                    // Only the saliva monster passes an extra skeleton, so its controller is the
                    // one found here.
                    var saliva = go.GetComponent<MonsterSalivaController>();
                    saliva.skeletonBubble = bubble.GetComponent<SkeletonAnimation>();
                    saliva.meshRendererBubble = bubble.GetComponent<MeshRenderer>();
                }
                return go;
            });
        }

        /// <summary>A boss: the controller and its collider on the root (layer 9), the skeleton as child 0.</summary>
        static void Boss<T>(string name, Action<GameObject> parts) where T : BossHandle
        {
            Prefab("Prefabs/GamePlay/Boss/" + name, () =>
            {
                GameObject go = Root(name, typeof(T), typeof(BoxCollider2D));
                go.layer = LayerMonster;
                // Bosses get a larger 1.4 by 2 box on the same monster layer.
                go.GetComponent<BoxCollider2D>().size = new Vector2(1.4f, 2f);
                Child(go, "skeleton", typeof(SkeletonAnimation), typeof(MeshRenderer));
                // The boss's own parts are added after the skeleton, so the skeleton keeps its
                // place as child 0.
                parts?.Invoke(go);
                return go;
            });
        }
    }
}
