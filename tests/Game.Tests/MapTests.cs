/*
 * Drives the running game through the map screen the way a player would, issuing tap, wait, key
 * and call commands with Do, then checks what GameManager, GameAnalys and UIMapHandle hold, the
 * labels shown, the log and the saved JSON. Every test reaches the map through ToMap or Restart,
 * which share Open. Open seeds Unity's random generator, marks the log position in the lines
 * field, lets an optional callback edit the freshly loaded save, and then enters 3.Map. Logged and
 * Clean read only the log lines written after that mark. Clean then fails a test if an exception
 * was logged before the scene after the map took over.
 */
using System;
using System.IO;
using System.Linq;
using GameSupport;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The jobs of the map screen, 3.Map: the map is reached as a player does
    /// (the story's OK on a fresh save, Home's play call on a later start) and used through its taps, keys
    /// and the public methods its buttons call; the tests assert what the game computed and saved.</summary>
    public class MapTests
    {
        // ---- one test a job ----
        // map navigation, level panel and start, interstitial, auto-advance, back key

        [Fact]
        public void TappingALevelWalksThereAndOpensItsPanel()
        {
            // Unlock(gm, 0, 3) gives levels[0..2] one star each and sets idLevel to 3, the fourth
            // level, which is where the icon is drawn.
            ToMap(gm => Unlock(gm, 0, 3));   // the player icon stands on level 4
            // The icon is drawn 1.5 units above its level, so each position check adds this offset
            // to the level's own position.
            Vector3 above = new Vector3(0, 1.5f, 0);
            Assert.Equal(Level(1, 4).transform.position + above, Map.transformIconZombie.position);
            // Half a second in, the icon is still walking and the panel is closed; by two seconds
            // in total it has arrived and the panel has opened.
            Do("tap Map1Level2", "wait 0.5");
            Assert.Null(GameObject.Find("rectPanelLevel"));   // still walking
            Do("wait 1.5");

            Assert.Equal(Level(1, 2).transform.position + above, Map.transformIconZombie.position);
            // The tap on Map1Level2 picks level index 1 of the first world, so the model id is one
            // less than the number in the tapped name.
            Assert.Equal(MAP_TYPES.GRAY_1, UIMapHandle.Instance.mapSelected);
            Assert.Equal(1, GameManager.Instance.modelLevel.id);
            Assert.Equal("2", Text("txtMapName"));
            Assert.Equal("限时挑战\n45秒内消灭7个怪物", Text("txtMissionName"));
            // currentUI works as a stack of open panels, and Peek reads the top one, which is the
            // level panel here.
            Assert.Equal(MAP_PANEL_UI.LEVEL, UIMapHandle.Instance.currentUI.Peek());
            Clean();
        }

        /// <summary>
        /// Start copies the chosen map and level into GameAnalys and keeps modelLevel, so the
        /// GamePlay scene can build from them after the load logged below.
        /// </summary>
        [Fact]
        public void StartOnTheLevelPanelLoadsTheLevel()
        {
            ToMap(gm => Unlock(gm, 0, 3));
            Do("tap Map1Level3", "wait 2", "tap btnStart");
            Assert.Equal(MAP_TYPES.GRAY_1, GameAnalys.Instance.mapType);
            // Map1Level3 is index 2, since the ids start at 0.
            Assert.Equal(2, GameAnalys.Instance.levelID);
            Assert.Equal(2, GameManager.Instance.modelLevel.id);   // what 4.GamePlay builds its level from
            Assert.True(Logged("SceneLoadingHandle: loading 4.GamePlay"));
            Clean();
        }

        /// <summary>
        /// With clickLevelRandom at 100 both interstitials are logged, and with -1 neither is. Open
        /// seeds the random generator, so the draw behind each case repeats from run to run.
        /// </summary>
        [Theory]
        [InlineData(100, true)]
        [InlineData(-1, false)]
        public void LevelTapAndStartShowAnInterstitialByClickLevelRandom(int percent, bool shown)
        {
            ToMap();
            // The SDKManager value is set after the map has loaded and before the first tap, so
            // both ad checks read it.
            UnityEngine.Object.FindObjectOfType<SDKManager>().clickLevelRandom = percent;
            Do("tap Map1Level1", "wait 2", "tap btnStart");
            Assert.Equal(shown, Logged("ShowAdvertising _CHAPING event 1 placement \"点击关卡弹出\""));
            Assert.Equal(shown, Logged("ShowAdvertising _CHAPING event 1 placement \"点击关卡开始界面的开始弹出\""));
            Clean();
        }

        [Fact]
        public void AfterAWinTheMapOpensTheNextLevel()
        {
            // The callback runs before the map loads and leaves the state a finished win and its
            // Next button would leave: level 0 won with auto-advance on.
            ToMap(gm =>
            {
                Unlock(gm, 0, 1);
                GameAnalys.Instance.OnSetData(MAP_TYPES.GRAY_1, 0);   // the level just won
                GameAnalys.Instance.OnEnableAutoNextLevel();           // the win screen's Next
            });
            Do("wait 2");

            Assert.Equal(1, GameAnalys.Instance.levelID);
            Assert.Equal(1, GameManager.Instance.modelLevel.id);
            Assert.Equal("2", Text("txtMapName"));
            Assert.False(GameAnalys.Instance.isAutoLoadNextLevel);
            Clean();
        }

        [Fact]
        public void BackKeyClosesTheTopPanelThenLeavesForHome()
        {
            ToMap();
            // Opening the equip screen from the level panel leaves three entries on the stack:
            // MAP, then LEVEL, then Equip.
            Do("tap Map1Level1", "wait 2", "tap btnChangeWeapon", "wait 1");
            Assert.Equal(MAP_PANEL_UI.Equip, UIMapHandle.Instance.currentUI.Peek());

            // Each Escape pops one panel. Closing the level panel also drops modelLevel, and an
            // Escape with only MAP left loads Home instead.
            Do("key Escape", "wait 1");
            Assert.Null(GameObject.Find("EquipPanel"));
            Assert.Equal(MAP_PANEL_UI.LEVEL, UIMapHandle.Instance.currentUI.Peek());
            Do("key Escape", "wait 1");
            Assert.Null(GameObject.Find("rectPanelLevel"));
            Assert.Null(GameManager.Instance.modelLevel);
            Assert.Equal(MAP_PANEL_UI.MAP, UIMapHandle.Instance.currentUI.Peek());
            Do("key Escape");
            Assert.True(Logged("SceneLoadingHandle: loading 2.Home"));
            Clean();
        }

        // equip (equip screen, weapon screen), buy guns, damage, ammo (level panel, weapon slot), items
        // (shop, equip screen), spells, stickman

        [Fact]
        public void EquipScreenUnequipsAndEquipsAGun()
        {
            ToMap();
            // The call command runs WeaponPanel.OnClickToWeapon with BOW directly, selecting the
            // bow without tapping its icon. Slot index 1 then holds -1, which stands for an empty
            // slot, and the bow's equipState is 0.
            Do("tap Map1Level1", "wait 2", "tap btnChangeWeapon", "wait 1", "call WeaponPanel.OnClickToWeapon BOW", "tap btnUnEquip");
            Assert.Equal(-1, GameManager.Instance.OnGetPlayerArmEquiped()[1]);
            Assert.Equal(0, GameManager.Instance.OnGetPlayerGun(PLAYER_ARMS.BOW).equipState);

            Do("tap btnEquipOn");
            Assert.Equal((int)PLAYER_ARMS.BOW, GameManager.Instance.OnGetPlayerArmEquiped()[1]);
            // Unequipping again and leaving with Escape shows that the level panel redraws slot 1
            // as empty when it comes back on top.
            Do("call WeaponPanel.OnClickToWeapon BOW", "tap btnUnEquip", "key Escape", "wait 1");
            Assert.Null(GameObject.Find("Slot1On"));   // the level panel shows the empty slot
            Clean();
        }

        [Fact]
        public void WeaponScreenUnequipsAGunAndRedrawsItsSlots()
        {
            ToMap();
            Do("tap btnUpgradeWeapon", "wait 1");
            // WeaponEquip2 is slot index 1 (see Slot(1) below) and shows the bow's 30 rounds.
            Assert.Equal("30", Text("WeaponEquip2/rectBulletQuantityBG/txtCurrentQuantity"));
            Do("tap BOW", "tap objPanelUpgrade/btnUnEquip");

            Assert.Equal(-1, GameManager.Instance.OnGetPlayerArmEquiped()[1]);
            Assert.False(Slot(1).isEquip);
            // An emptied slot hides its ammo row, and Equip restores the bow in the same slot.
            Assert.Null(GameObject.Find("WeaponEquip2/rectBulletQuantityBG"));
            Do("tap objPanelUpgrade/btnEquip");
            Assert.Equal((int)PLAYER_ARMS.BOW, GameManager.Instance.OnGetPlayerArmEquiped()[1]);
            Assert.Equal(PLAYER_ARMS.BOW, Slot(1).playerArm);
            Clean();
        }

        [Fact]
        public void ShopSellsAnUnlockedGunForGold()
        {
            // Strength(gm, 1, 5000) meets the pistol's strength requirement and then sets gold to
            // 5000. The 2000 price leaves 3000, both in memory and in the saved game.json.
            ToMap(gm => Strength(gm, 1, 5000));
            OpenWeaponShop();
            int gold = GameManager.Instance.gold;
            Do("call UIShopItemWeaponController.OnClickBuyWeaponGold PISTOL");

            Assert.NotNull(GameManager.Instance.OnGetPlayerGun(PLAYER_ARMS.PISTOL));
            Assert.Equal(gold - 2000, GameManager.Instance.gold);
            Assert.Equal(gold - 2000, Saved("game.json")["gold"].Value<int>());
            Assert.NotNull(GameObject.Find("objBought"));
            Clean();
        }

        [Fact]
        public void UpgradePopupRaisesAGunsDamageForGold()
        {
            ToMap(gm => Gold(gm, 1000));
            OpenEquip("call WeaponPanel.OnClickToWeapon BOW", "tap btnUpgradeOn", "wait 1");
            // The upgrade popup's price at damage level 0 is 200 + 10 × 1 = 210. Paying it from
            // 1000 leaves 790, the level becomes 1, and the label reads lv2.
            Assert.Equal("210", Text("txtGoldUpgradeDamage"));
            Do("tap btnUpgradeDamage", "wait 1");

            ModelGun bow = GameManager.Instance.OnGetPlayerGun(PLAYER_ARMS.BOW);
            Assert.Equal(55, bow.modelBullet.damage);
            Assert.Equal(1, bow.levelDamage);
            Assert.Equal(790, GameManager.Instance.gold);
            Assert.Equal("(lv2)", Text("txtLevelDamage"));
            Assert.Equal("220", Text("txtGoldUpgradeDamage"));   // 200 + 10 × (level + 1)
            // Skip(1).First() reads the entry under the popup. The two close taps must pop only
            // the popup, so that entry ends up on top.
            MAP_PANEL_UI under = UIMapHandle.Instance.currentUI.Skip(1).First();
            Do("tap rectPanelUpgrade/btnClose", "tap rectPanelUpgrade/btnClose", "wait 1");   // a second tap while it slides out
            Assert.Equal(under, UIMapHandle.Instance.currentUI.Peek());
            Clean();
        }

        [Fact]
        public void LevelPanelTopsUpAGunsAmmo()
        {
            // The bow holds 5 of its 30 rounds, so a full top-up needs 25 rounds.
            ToMap(gm => { Gold(gm, 1000); gm.OnGetPlayerGun(PLAYER_ARMS.BOW).numberBullet = 5; });
            Do("tap Map1Level1", "wait 2");
            Assert.Equal("5/30", Text("txtAmmoSlot1"));
            Assert.Equal("25", Text("GoldBuyFullSlot1"));   // 20 gold a pack of 20: 1 a round

            // Buying 25 rounds at 1 gold each takes 1000 down to 975. A full gun hides its buy
            // button.
            Do("tap btnBuyAmmoSlot1");
            Assert.Equal(30, GameManager.Instance.OnGetPlayerGun(PLAYER_ARMS.BOW).numberBullet);
            Assert.Equal(975, GameManager.Instance.gold);
            Assert.Equal("30/30", Text("txtAmmoSlot1"));
            Assert.Null(GameObject.Find("btnBuyAmmoSlot1"));
            Clean();
        }

        [Fact]
        public void AWeaponSlotBuysOnePackWhileItFits()
        {
            ToMap(gm => { Gold(gm, 1000); gm.OnGetPlayerGun(PLAYER_ARMS.BOW).numberBullet = 5; });
            // The weapon screen's button buys exactly one pack of 20 rounds for 20 gold: 5 becomes
            // 25 and 1000 becomes 980.
            Do("tap btnUpgradeWeapon", "wait 1", "tap WeaponEquip2/rectBulletQuantityBG/btnBuyAmmo", "wait 2");
            Assert.Equal(25, GameManager.Instance.OnGetPlayerGun(PLAYER_ARMS.BOW).numberBullet);
            Assert.Equal(980, GameManager.Instance.gold);
            Assert.Equal("25", Text("WeaponEquip2/rectBulletQuantityBG/txtCurrentQuantity"));
            Assert.Null(GameObject.Find("WeaponEquip2/rectBulletQuantityBG/btnBuyAmmo"));   // 25 + 20 would pass 30
            Clean();
        }

        [Fact]
        public void ItemShopSellsAndEquipsAnItem()
        {
            ToMap(gm => Gold(gm, 1000));
            Do("tap Map1Level1", "wait 2", "tap btnChangeItem", "wait 1");
            Assert.Equal("加速鞋", Text("UIShopOtherPanel/InfoName"));
            // With none held the first shoe costs 200, and with one held the second costs 200 +
            // 100 = 300, leaving 500.
            Do("tap UIShopOtherPanel/btnBuyGold", "tap UIShopOtherPanel/btnBuyGold");
            Assert.Equal(2, GameManager.Instance.OnGetPlayerItemQuantity(ITEM_TYPE.SHOE_SPEED));
            Assert.Equal(1000 - 200 - 300, GameManager.Instance.gold);   // each one held adds half the price

            Do("tap UIShopOtherPanel/btnItemEquipOn");
            // OnGetModelItems(0) is the first item slot, and the level panel shows the two held
            // shoes on txtItemQuantity0.
            Assert.Equal(ITEM_TYPE.SHOE_SPEED, GameManager.Instance.OnGetModelItems(0).type);
            Do("key Escape", "wait 1");
            Assert.Equal("x2", Text("txtItemQuantity0"));
            Clean();
        }

        [Fact]
        public void EquipScreenPutsABoughtItemInTheSecondSlot()
        {
            // IRON is equipped first and takes slot 0, so a BLOOD_BOX equipped later lands in slot
            // 1.
            ToMap(gm => { gm.OnAddItem(ITEM_TYPE.BLOOD_BOX, 2); gm.OnAddItem(ITEM_TYPE.IRON, 1); gm.OnEquipItem(ITEM_TYPE.IRON); });
            OpenEquip("call WeaponPanel.OnClickToItem BLOOD_BOX", "tap btnItemEquipOn");
            Assert.Equal(ITEM_TYPE.BLOOD_BOX, GameManager.Instance.OnGetModelItems(1).type);
            Assert.Equal("x2", Text("txtEquipItemSlot2"));
            Assert.Equal("x2", Text("txtItemQuantity1"));   // the level panel under it follows
            // Unequipping empties slot 1 to NONE.
            Do("tap btnItemUnEquip");
            Assert.Equal(ITEM_TYPE.NONE, GameManager.Instance.OnGetModelItems(1).type);
            Clean();
        }

        [Fact]
        public void SkillTabUpgradesAndUnequipsASpell()
        {
            ToMap(gm => Gold(gm, 5000));
            // The rocket starts at spell level 1, so the shown price is 2,000 × 2 with a thousands
            // separator.
            Do("tap Map1Level1", "wait 2", "tap btnChangeSpell", "wait 1", "tap btnSpellRocketDrop");
            Assert.Equal("4,000", Text("txtPriceUpgrade"));   // its 2,000 gold × (level + 1)
            Do("tap SkillPanel/btnUpgrade");
            ModelSpell rocket = GameManager.Instance.OnGetModelSpell(SPELL_TYPE.ROCKET_DROP);
            // Paying 4000 of the 5000 raises the level to 2, leaves 1000 gold and updates the
            // level label of the rocket's equipped slot.
            Assert.Equal(2, rocket.spellLevel.get());
            Assert.Equal(1000, GameManager.Instance.gold);
            Assert.Equal("2", Text("txtSpellEquipLevel1"));

            Do("tap SkillPanel/btnUnEquip");
            // The rocket sits in spellEquip2, and unequipping it sets that slot to NONE and blanks
            // its level label.
            Assert.Equal(SPELL_TYPE.NONE, GameManager.Instance.MODELPLAYERSPELL.spellEquip2);
            Assert.Equal("", Text("txtSpellEquipLevel1"));
            Clean();
        }

        [Fact]
        public void StickmanTabUpgradesHpSpeedAndStrength()
        {
            ToMap(gm => Gold(gm, 3000));
            // btnStickmanDeactive switches to the stickman tab. The three upgrades then cost 1100,
            // 600 and 900 from 3000, which leaves 400.
            OpenEquip("tap btnStickmanDeactive", "tap btnUpgradeHP", "tap btnUpgradeSpeed", "tap btnUpgradeStrong");
            GameManager gm = GameManager.Instance;
            Assert.Equal(125f, gm.playerHP);
            // The speed is compared to 3 decimal places because it is a float.
            Assert.Equal(2.6f, gm.playerSpeed, 3);
            Assert.Equal(20f, gm.playerStrong);
            Assert.Equal(3000 - 1100 - 600 - 900, gm.gold);
            Assert.Equal("等级 : 2", Text("txtLevelHP"));
            // After one HP upgrade the next price is 2,100, shown with a thousands separator.
            Assert.Equal("2,100", Text("txtPriceHP"));
            Clean();
        }

        // achievements, daily reward, star chests, rate prompt, weapon offer

        [Fact]
        public void AnUnlockedAchievementPaysItsGoldOnce()
        {
            // Before the map loads, the sword-kill achievement is raised by 5, enough to unlock it
            // at 5/5.
            ToMap(gm => SocialManager.Instance.OnIncrementAchievement(AchievementID.KILL_USING_SWORD, 5, null));
            Do("tap btnAchievement", "wait 1");
            Assert.Equal("5/5", Text("刀锋战士/txtProgressValue"));
            // Claiming pays 2000 into an empty balance and stores 1 under the achievement's
            // PlayerPrefs key.
            Do("tap 刀锋战士/btnClaim");
            Assert.Equal(2000, GameManager.Instance.gold);
            Assert.Equal(1, PlayerPrefs.GetInt(AchievementID.KILL_USING_SWORD));
            // Neither a second claim nor a claim on another achievement adds gold, so the balance
            // stays at 2000.
            Do("tap 刀锋战士/btnClaim", "tap 枪械大师/btnClaim");   // claimed, and still locked
            Assert.Equal(2000, GameManager.Instance.gold);
            Clean();
        }

        [Fact]
        public void DailyRewardOpensAChestAndAVideoOpensASecond()
        {
            ToMap();
            // Chest 1 opens free. btnExtra, the video reward, unlocks a second chest. Each reward
            // is read from its label before the claim closes the panel.
            Do("tap btnDailyReward", "wait 2", "tap buttonBoxGraphics1", "wait 2");
            int[] first = Reward(1);
            Do("tap btnExtra", "wait 1", "tap buttonBoxGraphics0", "wait 2");
            int[] second = Reward(0);
            Do("tap btnClaim", "wait 1");

            // Rewards are split into gold and item counts. The item check adds every held type
            // except NONE, treating all items held as won here.
            Assert.True(first.Sum() > 0 && second.Sum() > 0);
            Assert.Equal(first[0] + second[0], GameManager.Instance.gold);
            Assert.Equal(first[1] + second[1], Enum.GetValues(typeof(ITEM_TYPE)).Cast<ITEM_TYPE>()
                .Where(t => t != ITEM_TYPE.NONE).Sum(t => GameManager.Instance.OnGetPlayerItemQuantity(t)));
            Assert.Null(GameObject.Find("rectDailyReward"));   // claimed once: the panel closes
            // PlayerPrefs key DailyReward set to 1 records the claim.
            Assert.Equal(1, PlayerPrefs.GetInt("DailyReward"));
            Clean();
        }

        [Fact]
        public void AReachedStarChestPaysOnceAndStaysClaimedAfterARestart()
        {
            // Stars won are 3 + 3 + 2 = 8. That reaches chest 1, which shows its Effect, and falls
            // short of chest 2.
            ToMap(gm => { Unlock(gm, 0, 3); gm.modelGameMap.listMap[0].levels[0] = 3; gm.modelGameMap.listMap[0].levels[1] = 3; gm.modelGameMap.listMap[0].levels[2] = 2; });
            Assert.Equal("8", Text("txtCurrentStar"));
            Assert.NotNull(GameObject.Find("Chest1/Effect"));
            Do("tap Chest2");   // 18 stars: not reached
            Assert.Null(GameObject.Find("PopupClaimStarReward"));

            Do("tap Chest1");
            // The chest pays 500 into an empty balance, and ChestOn marks it as claimed so a
            // second tap opens nothing.
            Assert.Equal("500", Text("PopupClaimStarReward/coinRewardInfo/txtCoinRewardInfo"));
            Do("tap btnClaimStarReward");
            Assert.Equal(500, GameManager.Instance.gold);
            Assert.NotNull(GameObject.Find("Chest1/ChestOn"));
            Do("tap Chest1");
            Assert.Null(GameObject.Find("PopupClaimStarReward"));
            Clean();

            // Restart keeps the save, so the claimed chest stays claimed and tapping it pays
            // nothing.
            Restart();
            int gold = GameManager.Instance.gold;
            Assert.NotNull(GameObject.Find("Chest1/ChestOn"));
            Do("tap Chest1");
            Assert.Null(GameObject.Find("PopupClaimStarReward"));
            Assert.Equal(gold, GameManager.Instance.gold);
            Clean();
        }

        [Fact]
        public void RatePromptCountsAShowingAndWaitsADayBeforeTheNext()
        {
            ToMap(gm => gm.SetShowRatePopUp(true));   // a win from level 5 on asks for it
            // The first showing is counted in the RateModel block of game.json.
            Assert.Equal(1, Saved("game.json")["RateModel"]["countShowTime"].Value<int>());

            // The second start asks again at once, but less than a day has passed, so no prompt is
            // shown and the count stays 1.
            Restart(gm => gm.SetShowRatePopUp(true));
            Assert.False(GameManager.Instance.GetShowRatePopUp());
            Assert.Equal(1, Saved("game.json")["RateModel"]["countShowTime"].Value<int>());
            Clean();
        }

        [Fact]
        public void EventOfferCountsDownAndOpensTheStore()
        {
            // The offer started two hours ago, so roughly 22 hours of its day are left. A few
            // seconds of the test have gone by, so the timer reads 21:59 plus seconds.
            ToMap(gm => gm.modelEvent.dateTime = DateTime.Now.AddHours(-2).ToBinary());
            Assert.Matches(@"^21:59:\d\d$", Text("btnEventTimer"));
            Do("tap btnEvent");
            Assert.NotNull(GameObject.Find("UIStore"));
            // Opening the store puts IAP on the currentUI stack and sets mapPanel to STORE. Escape
            // closes the store and sets mapPanel back to MAP.
            Assert.Equal(MAP_PANEL_UI.IAP, UIMapHandle.Instance.currentUI.Peek());
            Assert.Equal(MAP_PANEL_UI.STORE, UIMapHandle.Instance.mapPanel);
            Do("key Escape");
            Assert.Null(GameObject.Find("UIStore"));
            Assert.Equal(MAP_PANEL_UI.MAP, UIMapHandle.Instance.mapPanel);
            Clean();
        }

        // ---- the rules the jobs rest on ----

        // The map: which levels can be touched, the world arrows, auto-advance across worlds, closing a level.

        [Fact]
        public void OnlyUnlockedLevelsCanBeTouchedAndClearedOnesWearTheirStars()
        {
            // Unlock(gm, 0, 2) wins levels 0 and 1, then the stars are set to 3 and 1. Level 3 can
            // be reached, level 4 is absent, and only the two won levels wear badges.
            ToMap(gm => { Unlock(gm, 0, 2); gm.modelGameMap.listMap[0].levels[0] = 3; gm.modelGameMap.listMap[0].levels[1] = 1; });
            Assert.NotNull(GameObject.Find("Map1Level3"));
            Assert.Null(GameObject.Find("Map1Level4"));
            var badges = Map.transformAchievement.GetComponentsInChildren<LevelAchievement>();
            Assert.Equal(2, badges.Length);
            Assert.Equal(Level(1, 1).transform.position, badges[0].transform.position);
            var star = ResourceMapHandle.Instance.spriteStar;
            // Each badge has three star renderers, and only the won stars carry the star sprite. 3
            // + 1 = 4 is the shown total.
            Assert.Equal(new[] { true, true, true }, badges[0].starRenderer.Select(r => r.sprite == star));
            Assert.Equal(new[] { true, false, false }, badges[1].starRenderer.Select(r => r.sprite == star));
            Assert.Equal(Level(1, 3).transform.position, Map.transformFlag.position);   // the furthest level has the flag
            Assert.Equal("4", Text("txtCurrentStar"));
            Clean();
        }

        [Fact]
        public void WorldArrowsMoveOnlyBetweenUnlockedWorlds()
        {
            // ClearWorld wins all ten levels of the first world, and YELLOW_2 is set as the
            // current world. The map opens there, with its transform at x = -22.
            ToMap(gm => { ClearWorld(gm, 0); gm.modelGameMap.type = MAP_TYPES.YELLOW_2; });
            Assert.Equal(MAP_TYPES.YELLOW_2, GameAnalys.Instance.mapType);   // the furthest world opens
            Assert.Equal(-22f, Map.transform.position.x);
            Assert.Null(GameObject.Find("btnNext"));
            Assert.NotNull(GameObject.Find("btnNextHidden"));

            Do("tap btnPrev", "wait 1");
            Assert.Equal(MAP_TYPES.GRAY_1, GameAnalys.Instance.mapType);
            // Going back to GRAY_1 selects its level 9, the last one, and puts the map back at x =
            // 0.
            Assert.Equal(9, GameAnalys.Instance.levelID);
            Assert.Equal(0f, Map.transform.position.x);
            Assert.Null(GameObject.Find("btnPrev"));   // no world before the first

            Do("tap btnNext", "wait 1");
            Assert.Equal(MAP_TYPES.YELLOW_2, GameAnalys.Instance.mapType);
            Assert.Equal(-22f, Map.transform.position.x);
            Assert.Null(GameObject.Find("btnNext"));   // YELLOW_2 is as far as the player got
            Do("tap Map2Level1", "wait 2");
            Assert.Equal(MAP_TYPES.YELLOW_2, GameManager.Instance.modelLevel.map);
            Clean();
        }

        [Fact]
        public void AutoAdvanceFromAWorldsLastLevelGoesToTheNextWorld()
        {
            ToMap(gm =>
            {
                ClearWorld(gm, 0);
                gm.modelGameMap.type = MAP_TYPES.YELLOW_2;
                // The callback simulates winning level 9, the last of the first world, with Next
                // pressed, so the next level is the second world's level 0.
                GameAnalys.Instance.OnSetData(MAP_TYPES.GRAY_1, 9);
                GameAnalys.Instance.OnEnableAutoNextLevel();
            });
            Do("wait 2");
            Assert.Equal(MAP_TYPES.YELLOW_2, GameAnalys.Instance.mapType);
            Assert.Equal(0, GameAnalys.Instance.levelID);
            Assert.Equal(MAP_TYPES.YELLOW_2, GameManager.Instance.modelLevel.map);
            Assert.Equal(0, GameManager.Instance.modelLevel.id);
            Clean();
        }

        [Fact]
        public void TheLevelPanelsCloseButtonClearsTheChosenLevel()
        {
            ToMap();
            // The second close tap arrives while the panel slides out. The panel must close only
            // once and drop modelLevel, and the same level can then be picked again.
            Do("tap Map1Level1", "wait 2", "tap rectLevelBG/btnClose", "tap rectLevelBG/btnClose", "wait 1");   // a second tap while it slides out
            Assert.Null(GameManager.Instance.modelLevel);
            Assert.Null(GameObject.Find("rectPanelLevel"));
            Assert.Equal(MAP_PANEL_UI.MAP, UIMapHandle.Instance.currentUI.Peek());
            Do("tap Map1Level1", "wait 2");   // the level can be chosen again
            Assert.Equal(0, GameManager.Instance.modelLevel.id);
            Clean();
        }

        // Guns: the slots, the unlock rules, the prices and what a shortfall does.

        [Fact]
        public void AThirdGunWaitsForAFreeSlotAndTheSwordStays()
        {
            // The pistol fills the third slot next to the sword and bow, so AK47 finds no free
            // slot. Its equip button shows off, and OnEquipArm returns false.
            ToMap(gm => { gm.OnAddNewArm(PLAYER_ARMS.PISTOL); gm.OnAddNewArm(PLAYER_ARMS.AK47); gm.OnEquipArm(PLAYER_ARMS.PISTOL); });
            Do("tap Map1Level1", "wait 2", "tap btnChangeWeapon", "wait 1", "call WeaponPanel.OnClickToWeapon AK47");
            Assert.Null(GameObject.Find("btnEquipOn"));
            Assert.NotNull(GameObject.Find("btnEquipOff"));
            Assert.False(GameManager.Instance.OnEquipArm(PLAYER_ARMS.AK47));

            // The sword has no unequip button, and the slot order stays sword, bow, pistol.
            Do("call WeaponPanel.OnClickToWeapon SWORD");
            Assert.Null(GameObject.Find("btnUnEquip"));
            Assert.Equal(new[] { PLAYER_ARMS.SWORD, PLAYER_ARMS.BOW, PLAYER_ARMS.PISTOL }, GameManager.Instance.OnGetListArmEquiped());
            Clean();
        }

        [Fact]
        public void AGunStaysLockedUntilStrengthAndItsMapLevelAreReached()
        {
            // At strength 1 the dual pistol cannot be bought, and the popup names both
            // requirements.
            ToMap(gm => Strength(gm, 1, 10000));
            OpenWeaponShop();
            int gold = GameManager.Instance.gold;
            Do("call UIShopItemWeaponController.OnClickBuyWeaponGold DUAL_PISTOL");   // strength Lv 3 and 失落的城市 LV3
            Assert.Null(GameManager.Instance.OnGetPlayerGun(PLAYER_ARMS.DUAL_PISTOL));
            Assert.Equal("解锁需要: 力量 Lv 3\n失落的城市 LV3", Text("UIMapPopUp/txtTitle"));

            Do("key Escape");
            Strength(GameManager.Instance, 2, 10000);
            gold = GameManager.Instance.gold;
            Do("call UIShopItemWeaponController.OnClickBuyWeaponGold DUAL_PISTOL");
            Assert.Null(GameManager.Instance.OnGetPlayerGun(PLAYER_ARMS.DUAL_PISTOL));   // level 3 not cleared yet
            Assert.Equal(gold, GameManager.Instance.gold);

            Do("key Escape");
            // One star on levels[2] marks level 3 of the first world as won, so the buy goes
            // through for 4000.
            GameManager.Instance.modelGameMap.listMap[0].levels[2] = 1;
            Do("call UIShopItemWeaponController.OnClickBuyWeaponGold DUAL_PISTOL");
            Assert.NotNull(GameManager.Instance.OnGetPlayerGun(PLAYER_ARMS.DUAL_PISTOL));
            Assert.Equal(gold - 4000, GameManager.Instance.gold);
            Clean();
        }

        [Fact]
        public void AGunCostsItsDiamondPriceAndAShortfallBuysNothing()
        {
            // 900 gold is 1100 short of the pistol's 2000, and the popup names that gap. With 20
            // diamonds the 18-diamond price leaves 2.
            ToMap(gm => { Strength(gm, 1, 900); gm.OnSaveGameDiamond(20); });
            OpenWeaponShop();
            Assert.Equal("18", Text("txtDiamondBuy"));
            Do("call UIShopItemWeaponController.OnClickBuyWeaponGold PISTOL");   // 2,000 gold
            Assert.Null(GameManager.Instance.OnGetPlayerGun(PLAYER_ARMS.PISTOL));
            Assert.Equal("你需要 1,100  金币来完成你的购买", Text("UIMapPopUp/txtTitle"));

            Do("key Escape", "call UIShopItemWeaponController.OnClickBuyWeaponDiamond PISTOL");
            Assert.NotNull(GameManager.Instance.OnGetPlayerGun(PLAYER_ARMS.PISTOL));
            Assert.Equal(2, GameManager.Instance.diamond);
            Clean();
        }

        [Fact]
        public void AShortTopUpBuysWhatTheGoldPaysFor()
        {
            // 10 gold pays for only 10 of the 25 missing rounds at 1 each. The bow goes to 15, the
            // gold to 0, and the first gun entry in gun.json stores 15.
            ToMap(gm => { Gold(gm, 10); gm.OnGetPlayerGun(PLAYER_ARMS.BOW).numberBullet = 5; });
            Do("tap Map1Level1", "wait 2");
            Assert.Equal("10", Text("GoldBuyFullSlot1"));
            Do("tap btnBuyAmmoSlot1");
            Assert.Equal(15, GameManager.Instance.OnGetPlayerGun(PLAYER_ARMS.BOW).numberBullet);
            Assert.Equal(0, GameManager.Instance.gold);
            Assert.Equal(15, Saved("gun.json")["ListModelGun"][0]["numberBullet"].Value<int>());
            Clean();
        }

        // Upgrades: the caps, the sword's price, a shortfall.

        [Fact]
        public void DamageUpgradesStopAtLevelTen()
        {
            // levelDamage 9 is shown as lv10, one above the stored value as in the upgrade test.
            // With the upgrade button off, the test opens the popup through OnShow directly to see
            // the max label and that no gold is taken.
            ToMap(gm => { Gold(gm, 1000); gm.OnGetPlayerGun(PLAYER_ARMS.BOW).levelDamage = 9; });
            OpenEquip("call WeaponPanel.OnClickToWeapon BOW");
            Assert.Null(GameObject.Find("btnUpgradeOn"));
            Assert.NotNull(GameObject.Find("btnUpgradeOff"));
            UIMapHandle.Instance.uiLevelHandle.equipPanel.weaponPanel.uiPopupUpgrade.OnShow(PLAYER_ARMS.BOW);
            Do("wait 1");
            Assert.NotNull(GameObject.Find("txtMaxLevelDamage"));
            Assert.Null(GameObject.Find("btnUpgradeDamage"));
            Assert.Equal(1000, GameManager.Instance.gold);
            Clean();
        }

        [Fact]
        public void TheSwordsUpgradeCostsLessAndRaisesItsOwnDamage()
        {
            ToMap(gm => Gold(gm, 1000));
            // The expected sword damage is computed before the upgrade, so it can be compared with
            // what the upgrade stores.
            float next = GameManager.Instance.OnCalculateUpgradeSwordDamage();
            OpenEquip("call WeaponPanel.OnClickToWeapon SWORD", "tap btnUpgradeOn", "wait 1", "tap btnUpgradeDamage", "wait 1");
            Assert.Equal(next, GameManager.Instance.modelSword.damage);
            Assert.Equal(1, GameManager.Instance.modelSword.levelDamage);
            Assert.Equal(1000 - 105, GameManager.Instance.gold);   // 100 + 5 × (level + 1)
            Clean();
        }

        [Fact]
        public void SpellUpgradesStopAtLevelTen()
        {
            // A spell at level 10 shows no upgrade button, and the 100000 gold stays untouched.
            ToMap(gm => { Gold(gm, 100000); gm.OnGetModelSpell(SPELL_TYPE.FLASH).spellLevel.set(10); });
            Do("tap Map1Level1", "wait 2", "tap btnChangeSpell", "wait 1", "tap btnSpellFlash");
            Assert.Null(GameObject.Find("SkillPanel/btnUpgrade"));
            Assert.NotNull(GameObject.Find("btnUpgradeOff"));
            Assert.Equal(100000, GameManager.Instance.gold);
            Clean();
        }

        [Fact]
        public void AnUpgradeTheGoldCannotPayForChangesNothing()
        {
            ToMap(gm => Gold(gm, 1000));
            // The first HP upgrade costs 1100, so with 1000 gold the popup names a 100 gold gap
            // and nothing changes.
            OpenEquip("tap btnStickmanDeactive", "tap btnUpgradeHP");
            Assert.Equal(100f, GameManager.Instance.playerHP);
            Assert.Equal(1000, GameManager.Instance.gold);
            Assert.Equal("你需要 100  金币来完成你的购买", Text("UIMapPopUp/txtTitle"));
            Assert.Equal(MAP_PANEL_UI.POPUP_NOT_ENOUGH_MONEY, UIMapHandle.Instance.currentUI.Peek());
            // The popup's OK replaces it with the gold exchange, which becomes the top of the
            // stack.
            Do("tap UIMapPopUp/btnOK", "wait 1");
            Assert.Null(GameObject.Find("UIMapPopUp"));
            Assert.NotNull(GameObject.Find("UIBuyGold"));   // its OK leads to the gold exchange
            Assert.Equal(MAP_PANEL_UI.ChangeGold, UIMapHandle.Instance.currentUI.Peek());
            Clean();
        }

        // Offers: the weapon offer lasts a day.

        [Fact]
        public void AnEventOfferOlderThanADayIsHidden()
        {
            // One day and one second ago is past the offer's day, so its panel is not shown.
            ToMap(gm => gm.modelEvent.dateTime = DateTime.Now.AddDays(-1).AddSeconds(-1).ToBinary());
            Assert.Null(GameObject.Find("eventConten"));
            Clean();
        }

        // ---- helpers ----

        int lines;
        /// <summary>
        /// Holds the persistent data path that ToMap reads from the environment.
        /// </summary>
        string save;

        /// <summary>
        /// Looked up again on each access, so it returns the MapHandle of the map scene now loaded.
        /// </summary>
        static MapHandle Map { get { return UIMapHandle.Instance.GetComponentInChildren<MapHandle>(); } }

        /// <summary>A fresh save to the map as a new player gets there: loading, the story, its OK. before
        /// runs once the save is loaded, for what earlier play would have left in it.</summary>
        void ToMap(Action<GameManager> before = null)
        {
            // Starts the game on a fresh save. The last command in Open is the story's OK, which
            // leads to the map.
            Play.Start();
            save = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
            Open(before, "tap btnOK");
        }

        /// <summary>A later start on the same save: loading, Home, and Home's play call.</summary>
        void Restart(Action<GameManager> before = null)
        {
            // PlayerPrefs are written to disk before the game restarts on the kept save, so values
            // stored there during the first run are still there. Home's play call then enters the
            // map.
            PlayerPrefs.Save();
            Play.Start(keepSave: true);
            Open(before, "call GameManager.OnLoadingSceneAsync 3.Map");
        }

        void Open(Action<GameManager> before, string toMap)
        {
            // The fixed seed makes random draws, such as ad rolls and chest rewards, the same on
            // every run. The log count taken next is where Logged and Clean start reading.
            UnityEngine.Random.InitState(1);
            lines = Debug.Lines.Count;
            Do("call StartScene.loadSceneLoading");
            // The callback runs only after 5.Story or 2.Home has loaded and settled, so its edits
            // act on the save GameManager has already loaded and come before the map reads it.
            Until(() => Play.Scene == "5.Story" || Play.Scene == "2.Home", 3);
            Do("wait 0.1");
            before?.Invoke(GameManager.Instance);
            Do(toMap);
            Until(() => Play.Scene == "3.Map", 3);
            Do("wait 0.2");
            // Fails here if the map scene was never reached.
            Assert.Equal("3.Map", Play.Scene);
        }

        /// <summary>No exception while the map was the scene (what a scene loaded from it does is its own).</summary>
        void Clean()
        {
            // Checks every line since Open's mark up to the first scene line after "Scene 3.Map".
            // That range includes the loading and story or home scenes, and nothing after the map
            // gives way to the next scene.
            var run = Debug.Lines.Skip(lines).ToList();
            int map = run.IndexOf("Scene 3.Map");
            int next = run.FindIndex(map + 1, l => l.StartsWith("Scene "));
            Assert.Empty(run.Take(next < 0 ? run.Count : next).Where(l => l.StartsWith("Exception")));
        }

        bool Logged(string start)
        {
            // Matches by prefix, and only since the latest mark, so after a Restart the first
            // run's lines are not counted.
            return Debug.Lines.Skip(lines).Any(l => l.StartsWith(start));
        }

        static GameObject Level(int map, int level)
        {
            // Map and level are counted from 1. The map number picks a level list at index map -
            // 1, and MapScene.LevelName gives the name to look up in it.
            return Map.listMapLevel[map - 1].Find(Host.MapScene.LevelName(map, level)).gameObject;
        }

        static UIWeaponEquip Slot(int index)
        {
            // Index 0 is the first slot, so Slot(1) is the bow's slot, shown as WeaponEquip2.
            return UIUpgradeWeaponHandle.Instance.listWeaponEquip[index];
        }

        /// <summary>Levels before idLevel won with 1 star, as earlier wins leave the map.</summary>
        static void Unlock(GameManager gm, int mapIndex, int idLevel)
        {
            // The loop marks levels 0 to idLevel - 1 as won with one star. idLevel and
            // modelGameMap.level then point at the next level, so Unlock(gm, 0, 3) stops on index
            // 3.
            ModelMap map = gm.modelGameMap.listMap[mapIndex];
            for (int i = 0; i < idLevel; i++) map.levels[i] = 1;
            map.idLevel = idLevel;
            gm.modelGameMap.level = idLevel;
        }

        static void ClearWorld(GameManager gm, int mapIndex)
        {
            // Unlock(…, 9) wins indices 0 to 8, and levels[9] wins the last of the ten. The
            // current level is then set back to 0, and the tests pair this with moving the world
            // type on.
            Unlock(gm, mapIndex, 9);
            gm.modelGameMap.listMap[mapIndex].levels[9] = 1;
            gm.modelGameMap.level = 0;
        }

        static void Gold(GameManager gm, int gold)
        {
            // OnSaveGameGold is passed the difference from the current balance, so the balance
            // lands on the given amount.
            gm.OnSaveGameGold(gold - gm.gold);
        }

        /// <summary>Strength upgrades bought (the stickman tab's call), with gold left over.</summary>
        static void Strength(GameManager gm, int level, int goldLeft = -1)
        {
            // Before each buy, gold is set to exactly the upgrade's price. The buy is made through
            // the same call the stickman tab uses, repeating until the level is reached. A
            // goldLeft of -1 skips the final top-up and keeps whatever the buys left.
            while (gm.playerLevelStrong < level)
            {
                Gold(gm, gm.OnPriceUpgradeStrong());
                gm.OnUpgradePlayerStrong(gm.OnPriceUpgradeStrong(), gm.OnCalculateUpgradePlayerStrong());
            }
            if (goldLeft >= 0) Gold(gm, goldLeft);
        }

        static void OpenWeaponShop()
        {
            // The weapon shop is a tab inside the item shop, which opens from the level panel.
            Do("tap Map1Level1", "wait 2", "tap btnChangeItem", "wait 1", "tap btnTabWeapon");
        }

        static void OpenEquip(params string[] then)
        {
            // Both steps open the level panel and then the equip screen, and the given commands
            // run on top of them.
            Do("tap Map1Level1", "wait 2", "tap btnChangeWeapon", "wait 1");
            Do(then);
        }

        /// <summary>The shown reward of a daily chest: gold, or an item count.</summary>
        static int[] Reward(int box)
        {
            // The label's plus sign and thousands separator are stripped before parsing. The chest
            // icon's sprite decides whether the number is gold or an item count.
            string text = Text("rectDailyReward/txtItemQuantity" + box).Replace("+", "").Replace(",", "");
            bool gold = UIMapHandle.Instance.uiDailyReward.listImageIcon[box].sprite == UIMapHandle.Instance.uiDailyReward.spriteIconGold;
            return gold ? new[] { int.Parse(text), 0 } : new[] { 0, int.Parse(text) };
        }
    }
}
