using System;
using System.Linq;
using GameSupport;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>The objects of the scene, with their real components: the map camera, the
    /// map screen (UIMapHandle and UILevelHandle on one object, MapHandle in a child with the five worlds
    /// and their level colliders), the star chests, the level panel, the equip screen, the weapon shop,
    /// the weapon upgrade screen, the daily reward, the achievements, the store, the gold exchange, the
    /// OK popup and the stickman preview. Each panel's parts sit under the part that the panel shows and
    /// hides, so a tap reaches only what a player sees.</summary>
    public static class MapScene
    {
        /// <summary>One world is 22 units wide (MapHandle.OnMoveLeft); world n sits at x = (n - 1) * 22 in
        /// MapHandle, which moves it under the camera.</summary>
        public const float WorldWidth = 22f;
        public const int Worlds = 5, LevelsPerWorld = 10;

        /// <summary>The name of a level node: "Map1Level1" is the first level of the first world.</summary>
        public static string LevelName(int map, int level) { return "Map" + map + "Level" + level; }

        /// <summary>Where a level node sits in its world: a path from left to right, up and down, inside
        /// the camera's view (orthographic size 5 on 1280x720: x within ±8.8, y within ±5).</summary>
        static Vector3 LevelPosition(int index)
        {
            return new Vector3(-7f + index * 14f / (LevelsPerWorld - 1), index % 2 == 0 ? -2.5f : 1f, 0);
        }

        public static void Build()
        {
            Root("ResourceMap", typeof(ResourceMapHandle)).GetComponent<ResourceMapHandle>().prefabLevelAchievement =
                Resources.Load<GameObject>(LevelAchievementPath);
            // The item shop and the achievement rows draw with the home screen's sprites.
            Root("ResourceHome", typeof(ResourceHomeHandle));
            Root("EventSystem", typeof(EventSystem));

            GameObject cam = Root("MapCamera", typeof(Camera));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);

            GameObject ui = Root("UIMap", typeof(UIMapHandle), typeof(UILevelHandle));
            var map = ui.GetComponent<UIMapHandle>();
            map.cameraMap = cam.GetComponent<Camera>();

            World(ui);

            GameObject root = Child(ui, "objUIMapRoot");
            map.objUIMapRoot = root;
            Put(map, root, "PopupClaimStarReward");
            Put(map, map.PopupClaimStarReward, "coinRewardInfo", "diamondRewardInfo", "btnClaimStarReward");
            Put(map, map.coinRewardInfo, "txtCoinRewardInfo");
            Put(map, map.diamondRewardInfo, "txtDiamondRewardInfo");
            map.PopupClaimStarReward.SetActive(false);
            Rest(map, root);
            map.PopUpWatchVideoAds = Popup(root, "PopUpWatchVideoAds");
            map.PopUpLuckyGetCoin = Popup(root, "PopUpLuckyGetCoin");
            map.PopUpFirstPurchase = Popup(root, "PopUpFirstPurchase");
            map.PopUpQuitGame = Popup(root, "PopUpQuitGame");
            map.PopUpNotConnection = Popup(root, "PopUpNotConnection");
            Chests(ui, root);
            EventButton(root);

            LevelPanel(ui);
            EquipPanel(ui);
            UpgradePopup(ui);
            Shop(ui);
            UIUpgradeWeaponHandle weapons = UpgradeWeapon(ui);
            UIDailyRewardHandle daily = DailyReward(ui);
            UIAchievementHandle achievements = Achievements(ui);
            HomeScene.Store(ui);
            Child(ui, "UIBuyGold", typeof(UIBuyGoldController));
            HomeScene.OkPopUp(ui);
            Child(ui, "PlayerPreview", typeof(PlayerUIAnimation));

            // The map's buttons that the editor wires to the panels with no opener of their own.
            Btn(root, "btnDailyReward", daily.OnShow);
            Btn(root, "btnUpgradeWeapon", weapons.OnShow);
            Btn(root, "btnAchievement", achievements.OnShow);
        }

        /// <summary>MapHandle with the five worlds, ten level colliders each (inactive until the world is
        /// shown), the flag, the player icon and the badge parent.</summary>
        static void World(GameObject ui)
        {
            GameObject world = Child(ui, "MapHandle", typeof(MapHandle));
            var handle = world.GetComponent<MapHandle>();
            handle.listMapLevel = new System.Collections.Generic.List<Transform>();
            for (int m = 1; m <= Worlds; m++)
            {
                GameObject container = Child(world, "Map" + m);
                container.transform.localPosition = new Vector3((m - 1) * WorldWidth, 0, 0);
                handle.listMapLevel.Add(container.transform);
                var levels = new System.Collections.Generic.List<Collider2D>();
                for (int i = 0; i < LevelsPerWorld; i++)
                {
                    GameObject level = Child(container, LevelName(m, i + 1), typeof(BoxCollider2D), typeof(SpriteRenderer));
                    level.transform.localPosition = LevelPosition(i);
                    level.SetActive(false);
                    levels.Add(level.GetComponent<BoxCollider2D>());
                }
                typeof(MapHandle).GetField("listLevelMap" + m).SetValue(handle, levels);
            }
            Put(handle, world, "transformFlag");
            Put(handle, handle.transformFlag.gameObject, "FlagDefault", "FlagBossMap", "numberFlagRenderer", "starRenderer");
            Rest(handle, world);
            handle.transformFlag.gameObject.SetActive(false);
            handle.transformIconZombie.gameObject.SetActive(false);
        }

        /// <summary>The three star chests of the progress bar; each chest is touched on itself (its
        /// EventTrigger), and its closed sprite plays the pick-me Animator.</summary>
        static void Chests(GameObject ui, GameObject root)
        {
            GameObject bar = Child(root, "StarBar");
            var handle = ui.GetComponentInChildren<MapHandle>(true);
            handle.listInfoChestController = new InfoChestController[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject go = Child(bar, "Chest" + (i + 1), typeof(InfoChestController), typeof(EventTrigger));
                var chest = go.GetComponent<InfoChestController>();
                chest.trigger = go.GetComponent<EventTrigger>();
                chest.ChestOff = Child(go, "ChestOff", typeof(Animator));
                Put(chest, go, "Content");
                Put(chest, chest.Content, "coinRewardInfo", "diamondRewardInfo");
                Put(chest, chest.coinRewardInfo, "txtCoinRewardInfo");
                Put(chest, chest.diamondRewardInfo, "txtDiamondRewardInfo");
                Rest(chest, go);
                handle.listInfoChestController[i] = chest;
            }
        }

        /// <summary>The timed weapon offer: its countdown and button sit in the content it hides.</summary>
        static void EventButton(GameObject root)
        {
            GameObject go = Child(root, "BtnEvent", typeof(BtnEventController));
            var btn = go.GetComponent<BtnEventController>();
            btn.eventConten = Child(go, "eventConten");
            Put(btn, btn.eventConten, "btnEvent", "btnEventTimer");
        }

        /// <summary>A yes/no popup under a backdrop of its own, which opening and closing show and hide.</summary>
        static PopUpController Popup(GameObject parent, string name)
        {
            GameObject backdrop = Child(parent, name + "BG");
            var popup = Child(backdrop, name, typeof(PopUpController)).GetComponent<PopUpController>();
            Rest(popup, popup.gameObject);
            backdrop.SetActive(false);
            return popup;
        }

        /// <summary>The level panel: every part of UILevelHandle sits in the sliding background of the
        /// panel, which OnShow activates; each item count has a badge of its own to hide.</summary>
        static void LevelPanel(GameObject ui)
        {
            var level = ui.GetComponent<UILevelHandle>();
            GameObject panel = Child(ui, "rectPanelLevel", typeof(RectTransform));
            level.rectPanelLevel = (RectTransform)panel.transform;
            GameObject bg = Child(panel, "rectLevelBG", typeof(RectTransform));
            level.rectLevelBG = (RectTransform)bg.transform;
            for (int i = 0; i < level.txtItemQuantity.Length; i++)
                level.txtItemQuantity[i] = Child(Child(bg, "itemQuantityBadge" + i), "txtItemQuantity" + i, typeof(Text)).GetComponent<Text>();
            Rest(level, bg);
            panel.SetActive(false);
        }

        /// <summary>The equip screen (hidden until opened) with its three tabs and panels.</summary>
        internal static UIEquipPanel EquipPanel(GameObject ui)
        {
            GameObject go = Child(ui, "EquipPanel", typeof(UIEquipPanel));
            var equip = go.GetComponent<UIEquipPanel>();
            GameObject weapon = Child(go, "WeaponPanel", typeof(WeaponPanel));
            var weaponPanel = weapon.GetComponent<WeaponPanel>();
            weaponPanel.PrefabUnitItem = Resources.Load<GameObject>(UnitItemPath);
            weaponPanel.txtEquipItemSlot1 = Child(Child(weapon, "equipItemSlot1Badge"), "txtEquipItemSlot1", typeof(Text)).GetComponent<Text>();
            weaponPanel.txtEquipItemSlot2 = Child(Child(weapon, "equipItemSlot2Badge"), "txtEquipItemSlot2", typeof(Text)).GetComponent<Text>();
            // The weapon's buttons show with ArmButton, the item's with ItemButton.
            Put(weaponPanel, weapon, "ArmButton", "ItemButton");
            Put(weaponPanel, weaponPanel.ArmButton, "btnUpgradeOn", "btnUpgradeOff", "btnEquipOn", "btnEquipOff", "btnUnEquip", "UpradeText");
            Put(weaponPanel, weaponPanel.ItemButton, "btnItemEquipOn", "btnItemUnEquip", "btnItemEquipOff");
            Rest(weaponPanel, weapon);
            Rest(Child(go, "StickmanPanel", typeof(StickmanPanel)).GetComponent<StickmanPanel>(), null);
            Rest(Child(go, "SkillPanel", typeof(SkillPanel)).GetComponent<SkillPanel>(), null);
            Rest(equip, go);
            go.SetActive(false);
            return equip;
        }

        /// <summary>The damage upgrade popup (shared by the equip screen and the weapon screen): the upgrade
        /// part with its price and button, which the popup hides at the top level, in the sliding panel.</summary>
        internal static void UpgradePopup(GameObject ui)
        {
            GameObject go = Child(ui, "UIUpgradeWeaponPopup", typeof(UIUpgradeWeaponPopup));
            var popup = go.GetComponent<UIUpgradeWeaponPopup>();
            Put(popup, go, "rectPanelUpgrade");
            GameObject panel = popup.rectPanelUpgrade.gameObject;
            Put(popup, panel, "rectInfoDamage", "rectUpgradeDamage");
            Put(popup, popup.rectInfoDamage.gameObject, "imgDamageProgress", "imgDamageProgressUpgrade", "txtLevelDamage", "txtDamageValue");
            Put(popup, popup.rectUpgradeDamage.gameObject, "txtDamageAdd", "txtDamageUpgrade", "imgButtonUpgradeDamage",
                "imgTitleUpgradeDamage", "txtGoldUpgradeDamage", "btnUpgradeDamage");
            Rest(popup, panel);
            go.SetActive(false);
        }

        /// <summary>The weapon shop on the object named "UIShopItemWeapon", with the item shop as its
        /// second tab.</summary>
        internal static void Shop(GameObject ui)
        {
            GameObject go = Child(ui, "UIShopItemWeapon", typeof(UIShopItemWeaponController));
            var shop = go.GetComponent<UIShopItemWeaponController>();
            shop.PrefabUnitItem = Resources.Load<GameObject>(UnitItemPath);
            GameObject other = Child(go, "UIShopOtherPanel", typeof(UIShopOtherPanel));
            var otherPanel = other.GetComponent<UIShopOtherPanel>();
            otherPanel.PrefabUnitItem = shop.PrefabUnitItem;
            shop.shopOtherPanel = otherPanel;
            Rest(otherPanel, other);
            Put(shop, go, "btnTabWeapon", "btnTabOther", "btnClose", "panelWeapon");
            Rest(shop, shop.panelWeapon);
        }

        /// <summary>The weapon screen: the three equipped slots (with their editor-wired buy-ammo button)
        /// outside the upgrade panel, one row per weapon inside it.</summary>
        static UIUpgradeWeaponHandle UpgradeWeapon(GameObject ui)
        {
            GameObject go = Child(ui, "UpgradeWeapon", typeof(UIUpgradeWeaponHandle));
            var handle = go.GetComponent<UIUpgradeWeaponHandle>();
            for (int i = 0; i < 3; i++)
            {
                GameObject slotGo = Child(go, "WeaponEquip" + (i + 1), typeof(UIWeaponEquip), typeof(RectTransform));
                var slot = slotGo.GetComponent<UIWeaponEquip>();
                slot.rectTransform = (RectTransform)slotGo.transform;
                // The bullet bar (with its buy button) and the details board show only for a gun; the
                // bought-ammo note only while the count rises.
                Put(slot, slotGo, "rectBulletQuantityBG", "rectBoardParent", "objInfoBuyAmmo");
                Put(slot, slot.rectBulletQuantityBG.gameObject, "btnBuyAmmo", "txtCurrentQuantity", "txtTotalQuantity", "imgCurrentBulletQuantity");
                Put(slot, slot.rectBoardParent.gameObject, "txtNameWeapon", "txtDamageWeapon", "txtAmmoWeapon", "txtInfoWeapon");
                Put(slot, slot.objInfoBuyAmmo, "txtAmmoBuy", "txtGoldBuy");
                Rest(slot, slotGo);
                slot.rectBulletQuantityBG.gameObject.SetActive(false);
                slot.rectBoardParent.gameObject.SetActive(false);
                slot.objInfoBuyAmmo.SetActive(false);
                slot.btnBuyAmmo.onClick.AddListener(slot.OnClickBuyAmmo);
            }
            handle.objPanelUpgrade = Child(go, "objPanelUpgrade");
            Put(handle, handle.objPanelUpgrade, "objWeaponInfo");
            Put(handle, handle.objWeaponInfo, "txtWeaponInfoName", "txtWeaponInfoDamage", "txtWeaponInfoDescription");
            foreach (PLAYER_ARMS arm in Enum.GetValues(typeof(PLAYER_ARMS)).Cast<PLAYER_ARMS>().Where(a => a != PLAYER_ARMS.NONE))
            {
                GameObject row = Child(handle.objPanelUpgrade, "WeaponItem" + arm, typeof(Button), typeof(Image));
                Child(row, "icon", typeof(Image));
                Child(row, "name", typeof(Text));
                var item = row.AddComponent<UIWeaponItem>();
                item.playerArm = arm;
                Rest(item, row);
            }
            Rest(handle, handle.objPanelUpgrade);
            return handle;
        }

        /// <summary>The daily reward: its chests, days and buttons in the panel that OnShow opens.</summary>
        static UIDailyRewardHandle DailyReward(GameObject ui)
        {
            GameObject go = Child(ui, "DailyReward", typeof(UIDailyRewardHandle));
            var daily = go.GetComponent<UIDailyRewardHandle>();
            GameObject panel = Child(go, "rectDailyReward", typeof(RectTransform));
            daily.rectDailyReward = (RectTransform)panel.transform;
            Rest(daily, panel);
            panel.SetActive(false);
            return daily;
        }

        /// <summary>The achievement list, its rows made from a prefab in the scrolled content.</summary>
        static UIAchievementHandle Achievements(GameObject ui)
        {
            GameObject go = Child(ui, "Achievement", typeof(UIAchievementHandle));
            var list = go.GetComponent<UIAchievementHandle>();
            GameObject panel = Child(go, "rectPanelAchievement", typeof(RectTransform));
            list.rectPanelAchievement = (RectTransform)panel.transform;
            list.prefabAchievementItem = Resources.Load<GameObject>(AchievementItemPath);
            Rest(list, panel);
            panel.SetActive(false);
            return list;
        }

        // ---- prefabs ----

        const string UnitItemPath = "Map/UnitItem";
        const string LevelAchievementPath = "Map/LevelAchievement";
        const string AchievementItemPath = "Map/AchievementItem";

        /// <summary>This scene's entries in the asset table.</summary>
        public static void Assets()
        {
            // The OK popup's hide clip (UIMapPopUpHandle.OnClickButtonOK) ends with its event for UIAnimator.
            Animator.TriggerClips = trigger => trigger == "hide" ? (0.5f, new[] { "OnAnimationHideFinish" }) : ((float, string[])?)null;
            SceneData.ArraySizes["LevelAchievement.starRenderer"] = 3;
            SceneData.ArraySizes["ResourceMapHandle.numbers"] = LevelsPerWorld;
            AssetTable.Prefabs[LevelAchievementPath] = () => Root("LevelAchievement", typeof(LevelAchievement));
            // A weapon or item cell: its count sits on a badge that the cell hides for weapons.
            AssetTable.Prefabs[UnitItemPath] = () =>
            {
                GameObject go = Root("UnitItem", typeof(UnitItemController), typeof(Button), typeof(Image));
                var unit = go.GetComponent<UnitItemController>();
                unit.Number = Child(Child(go, "NumberBG"), "Number", typeof(Text)).GetComponent<Text>();
                return go;
            };
            AssetTable.Prefabs[AchievementItemPath] = () => Root("AchievementItem", typeof(AchievementItem));
        }
    }
}
