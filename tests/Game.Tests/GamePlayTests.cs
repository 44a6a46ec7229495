using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GameSupport;
using Newtonsoft.Json.Linq;
using Stubs.Tracking;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>The play jobs of 4.GamePlay: a level is chosen through the game's own calls,
    /// the scene loads, and the test plays it with the joystick, the HUD's buttons and the pause menu.</summary>
    public class GamePlayTests
    {
        // ---- a level of each type until it is won or lost ----

        [Fact]
        public void KillMonsterLevelIsWonWhenEnoughTargetsAreKilled()
        {
            StartLevel(MAP_TYPES.GRAY_1, 0, BloodBoxes);   // kill 6 TK1; ND1 and DG1 do not count
            Hunt(() => State != GAME_STATE.PLAYING, 90);

            Assert.Equal(GAME_STATE.WIN, State);
            Assert.Equal("6/6", Text("txtMission"));
            Engine.Run(3);
            Assert.True(Ui.popupHandle.gameObject.activeSelf);
            NoExceptions();
        }

        [Fact]
        public void CountTimeLevelIsDecidedWhenItsTimeRunsOut()
        {
            StartLevel(MAP_TYPES.GRAY_1, 1, BloodBoxes);   // 45 s, at least 7 kills
            float start = Time.time;
            Hunt(() => Time.time - start >= 44, 44);
            Assert.Equal(GAME_STATE.PLAYING, State);
            Assert.Equal("00:00", Text("txtMission"));
            int kills = int.Parse(Text("txtMissionKill"));

            Hunt(() => State != GAME_STATE.PLAYING, 2);
            Assert.Equal(kills >= 7 ? GAME_STATE.WIN : GAME_STATE.GAMEOVER, State);
            Assert.True(kills >= 7, "the hero kills 7 in 45 s");
            NoExceptions();
        }

        [Fact]
        public void DefenseLevelIsWonWhileTheEnergyContainersStand()
        {
            StartLevel(MAP_TYPES.GRAY_1, 3, BloodBoxes);   // 45 s, at least 5 kills, 4 containers
            var containers = EnergyContainerManager.Instance.ListEnergyTransform;
            Assert.Equal(4, containers.Count);
            Assert.All(containers, c => Assert.Equal(500f, c.GetComponent<EnergyContainerHandle>().modelEnergyContainer.hp));
            RunUntil(() => Monsters().Count > 0, 10);
            Assert.All(Monsters(), m => Assert.Contains(containers, c => c == Target(m)));

            Hunt(() => State != GAME_STATE.PLAYING, 50);
            Assert.Equal(GAME_STATE.WIN, State);
            Assert.Equal(containers.Count == 4 ? 3 : containers.Count == 3 ? 2 : 1, GameAnalys.Instance.rank);
            NoExceptions();
        }

        [Fact]
        public void DefenseLevelIsLostWhenTheLastContainerBreaks()
        {
            StartLevel(MAP_TYPES.GRAY_1, 3);
            var manager = EnergyContainerManager.Instance;
            // Monsters' blows (EnergyContainerManager.OnHit, as their attack events call it) break the containers.
            for (int i = 0; i < 3; i++)
            {
                Transform target = manager.OnGetTarget();
                manager.OnHit(target, 500);
                Assert.DoesNotContain(manager.ListEnergyTransform, t => t == target);
                Assert.Equal(100 - 25 * (i + 1), Player.modelPlayer.hp.get());   // a quarter of the hero's max hp each
            }
            Engine.Run(1);
            Assert.All(Monsters(), m => Assert.Same(manager.ListEnergyTransform[0], Target(m)));
            Assert.Equal(GAME_STATE.PLAYING, State);

            manager.OnHit(manager.ListEnergyTransform[0], 500);
            Assert.Equal(GAME_STATE.GAMEOVER, State);
            NoExceptions();
        }

        /// <summary>KILL_BOSS and the win screen: the Butcher dies, the win screen shows the stars, the gold and (for
        /// 3 stars) the boss's item prize, and the progress is saved.</summary>
        [Fact]
        public void KillBossLevelIsWonAndTheWinScreenPaysAndSaves()
        {
            StartLevel(MAP_TYPES.GRAY_1, 9, gm =>
            {
                Sturdy(gm);
                gm.OnAddItem(ITEM_TYPE.BLOOD_BOX, 3);
                gm.OnAddItem(ITEM_TYPE.CARTRIDGE_BOX, 2);
                Equip(gm, PLAYER_ARMS.BAZOOKA);
            });
            Play.Do("tap btnWeaponSlot2", "wait 1");
            int goldBefore = GameManager.Instance.gold;
            // the bazooka (500 a shot) against the Butcher's 3000; healed to full before the last shot
            Kite(() => State != GAME_STATE.PLAYING || Boss().modelMonster.hp.get() <= 500, 60);
            Heal(Player.maxPlayerHP - 1);
            Kite(() => State != GAME_STATE.PLAYING, 30);

            Assert.Equal(GAME_STATE.WIN, State);
            int rank = GameAnalys.Instance.rank;   // by the hp left: 3 from 80 %, which the heal is for
            Assert.Equal(Player.modelPlayer.hp.get() >= 0.8f * Player.maxPlayerHP ? 3 : 2, rank);
            Engine.Run(5);   // the win clip, then the counts on the win screen
            var popup = Ui.popupHandle;
            Assert.Equal(rank, popup.GameWinAnimationManager.Stars.Count(s => s.activeSelf));
            int picked = int.Parse(Text("txtGold").Replace(",", ""));
            // 150 for passing, 150 a star on a boss level; the boss's item (GOLD5: 1000) for 3 stars
            Assert.Equal((picked + 150 + 150 * rank).ToString("#,##0"), popup.txtTotalCoin.text);
            Assert.Equal(rank == 3, popup.GOPrizeItem.activeSelf);
            int prize = rank == 3 ? 1000 : 0;
            if (rank == 3) Assert.Equal(ITEM_LUCKY_WHEEL.GOLD5, popup.prizeItem.mil.type);
            Assert.Equal(goldBefore + picked + 150 + 150 * rank + prize, GameManager.Instance.gold);
            Assert.True(popup.btnGameWinNext.gameObject.activeSelf);

            Play.Start(keepSave: true);
            Play.Do("call StartScene.loadSceneLoading", "wait 1");
            Assert.Equal(rank, GameManager.Instance.OnGetModelMap(MAP_TYPES.GRAY_1).levels[9]);
            Assert.Equal(goldBefore + picked + 150 + 150 * rank + prize, GameManager.Instance.gold);
        }

        // ---- game over ----

        [Fact]
        public void TheHeroDiesAndTheGameOverPopupOffersAReplay()
        {
            StartLevel(MAP_TYPES.GRAY_1, 0);
            RunUntil(() => State == GAME_STATE.GAMEOVER, 60);
            Assert.Equal(0, Player.modelPlayer.hp.get());
            Assert.Equal("0/100", Text("txtHP"));
            RunUntil(() => Ui.uiGameOver.gameObject.activeSelf, 3);   // after the death clip
            Assert.True(Ui.uiGameOver.gameObject.activeSelf);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<MonsterHandle>());
            Assert.Equal(1, PlayerPrefs.GetInt("GameOver"));

            Play.Do("tap btnReplay");
            Assert.False(Ui.uiGameOver.gameObject.activeSelf);
            RunUntil(() => State == GAME_STATE.PLAYING, 5);
            Assert.Equal(GAME_STATE.PLAYING, State);
            Assert.Equal(100, Player.modelPlayer.hp.get());
            NoExceptions();
        }

        // ---- joystick, attack buttons, weapon switch, ammo ----

        [Fact]
        public void JoystickMovesTheHeroAndTheButtonsFireSwitchAndSpendAmmo()
        {
            StartLevel(MAP_TYPES.GRAY_1, 0, gm => { Sturdy(gm); Equip(gm, PLAYER_ARMS.BAZOOKA); });
            float x = Player.transform.position.x;
            Play.Do("drag joyStick 100 0");
            Assert.True(Player.transform.position.x > x + 0.1f);
            Assert.False(Player.isBodyLeft);
            Play.Do("drag joyStick -100 0");
            Assert.True(Player.isBodyLeft);

            Play.Do("tap btnWeaponSlot2", "wait 1");
            Assert.Equal(PLAYER_ARMS.BAZOOKA, Player.playerArms);
            Assert.Equal("8", Text("txtBulletSlot2"));
            for (int shot = 1; shot <= 8; shot++)
            {
                Play.Do("tap btnAttackRight", "wait 1");
                Assert.Equal((8 - shot).ToString(), Text("txtBulletSlot2"));
            }
            Assert.True(GameObject.Find("PlayerBulletEmpty") != null);
            Play.Do("tap btnAttackRight", "wait 1");   // nothing left: the hero stays idle
            Assert.False(Player.isAttacking);
            Assert.Equal(0, GameManager.Instance.OnGetPlayerGun(PLAYER_ARMS.BAZOOKA).numberBullet);

            Play.Do("tap btnWeaponSword", "wait 1");
            Assert.Equal(PLAYER_ARMS.SWORD, Player.playerArms);
            NoExceptions();
        }

        // ---- each weapon's damage on monsters and bosses ----

        [Fact]
        public void WeaponsDealTheirDamageToMonstersAndBosses()
        {
            StartLevel(MAP_TYPES.GRAY_1, 9, gm =>
            {
                Sturdy(gm);
                Equip(gm, PLAYER_ARMS.AK47, PLAYER_ARMS.AWM_GUN);
                Assert.True(gm.OnUpgradeSwordDamage(gm.OnPriceUpgradeSwordDamage(), gm.OnCalculateUpgradeSwordDamage()));
            });
            // The upgraded sword (level 1: 60, ten times in play, S19) on the monsters of the boss's wave.
            var sword = RecordBlows(() => UnityEngine.Object.FindObjectsOfType<MonsterHandle>());
            Hunt(() => sword.Count >= 2, 20);
            Assert.NotEmpty(sword);
            Assert.All(sword, d => Assert.Equal(600, d));

            // Rifles hurt bosses less: the AK47 (70) by 4, the AWM (400) by 5.
            Play.Do("tap btnWeaponSlot1", "wait 1");
            var ak47 = RecordBlows(() => new[] { Boss() });
            Kite(() => ak47.Count >= 2, 20);
            Assert.NotEmpty(ak47);
            Assert.All(ak47, d => Assert.Equal(70 / 4, d));
            Play.Do("tap btnWeaponSlot2", "wait 1");
            var awm = RecordBlows(() => new[] { Boss() });
            Kite(() => awm.Count >= 2, 20);
            Assert.NotEmpty(awm);
            Assert.All(awm, d => Assert.Equal(400 / 5, d));
            NoExceptions();
        }

        // ---- items ----

        [Fact]
        public void ItemsHealArmourAndRefillAmmo()
        {
            StartLevel(MAP_TYPES.GRAY_1, 0, gm =>
            {
                gm.OnAddItem(ITEM_TYPE.BLOOD_BOX, 2);
                gm.OnAddItem(ITEM_TYPE.IRON, 1);
                gm.OnAddItem(ITEM_TYPE.CARTRIDGE_BOX, 1);
                gm.OnEquipItem(ITEM_TYPE.BLOOD_BOX);
                gm.OnEquipItem(ITEM_TYPE.IRON);
            });
            RunUntil(() => Player.modelPlayer.hp.get() < 100, 40);
            Play.Do("tap btnItemSlot1");
            Assert.Equal(100, Player.modelPlayer.hp.get());
            Assert.Equal("x1", Text("txtItemSlot1"));

            Play.Do("tap btnWeaponSlot1", "wait 1", "tap btnAttackRight", "wait 1");
            Assert.Equal("29", Text("txtBulletSlot1"));
            Play.Do("tap btnCartridgeBox");
            Assert.Equal("30", Text("txtBulletSlot1"));
            Assert.Equal("x0", Text("txtCartridgeBox"));

            Play.Do("tap btnItemSlot2", "wait 2");
            Assert.Equal(PLAYER_SKIN.IRON, Player.playerSkin);
            Assert.Equal(PLAYER_ARMS.GATLING_GUN, Player.playerArms);
            Assert.EndsWith("/200", Text("txtHP"));
            Assert.False(GameObject.Find("btnItemSlot2") != null);   // the last one was used
            Assert.Equal(0, GameManager.Instance.OnGetPlayerItemQuantity(ITEM_TYPE.IRON));
            NoExceptions();
        }

        // ---- spells ----

        [Fact]
        public void SpellsFlashTheHeroAndRainRocketsOnMonsters()
        {
            StartLevel(MAP_TYPES.GRAY_1, 0);
            Vector3 from = Player.transform.position;
            Play.Do("tap btnSpellSlot1", "wait 0.5");   // FLASH level 1: 4 units the way the hero faces
            Assert.Equal(from.x + 4, Player.transform.position.x, 2);
            Assert.Equal(80, Player.currentMana, 0);

            Play.Do("tap btnSpellSlot1", "wait 0.1");   // cooling down
            Assert.Equal(from.x + 4, Player.transform.position.x, 2);

            RunUntil(() => Monsters().Count >= 2, 20);
            var monsters = Monsters();
            var hps = monsters.Select(m => (int)m.modelMonster.hp.get()).ToList();
            float mana = Player.currentMana;
            Play.Do("tap btnSpellSlot2", "wait 2");   // ROCKET_DROP level 1: 300 on every monster
            Assert.Equal(mana - 50 + 2 * Player.modelPlayer.gainManaPerSec.get(), Player.currentMana, 1);
            for (int i = 0; i < monsters.Count; i++)
                Assert.Equal(Math.Max(0, hps[i] - 300), Math.Max(0, (int)monsters[i].modelMonster.hp.get()));
            NoExceptions();
        }

        // ---- monster kinds, hats, drops ----

        [Fact]
        public void MonstersWearHatsAndDropGold()
        {
            StartLevel(MAP_TYPES.GREEN_3, 0, Sturdy);   // target TK3 (blue hat), with NK3 and NB3
            MonsterHandle hatted = null;
            RunUntil(() => (hatted = Monsters().FirstOrDefault(m => m.modelMonster.hat == MONSTER_HAT.BLUE)) != null, 30);
            Assert.IsType<MonsterHandController>(hatted);
            Assert.Equal("TK3", hatted.modelMonster.name);
            int hp = (int)hatted.modelMonster.hp.get();
            float hat = hatted.modelMonster.hpHat;
            Hunt(() => hatted.modelMonster.hpHat < hat, 20, () => hatted.transform);
            Assert.Equal(hat - 300, hatted.modelMonster.hpHat);   // the hat takes the whole blow of the sword
            Assert.Equal(hp, (int)hatted.modelMonster.hp.get());
            float left = hatted.modelMonster.hpHat;              // the next blow ends its swing at once
            Play.Do(hatted.transform.position.x < Player.transform.position.x ? "tap btnAttackLeft" : "tap btnAttackRight");
            for (int frame = 0; frame < 60 && hatted.modelMonster.hpHat == left; frame++) Engine.Step();
            Assert.False(Player.transform.Find("PlayerSword").gameObject.activeSelf);

            int gold = int.Parse(Text("txtGold"));
            Hunt(() => hatted.modelMonster.hp.get() <= 0, 20, () => hatted.transform);
            Engine.Run(0.5f);
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<UIGoldItemHandle>());
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<UIVacxinItemHandle>());   // vaccine only on NORMAL levels
            Engine.Run(1);
            Assert.True(int.Parse(Text("txtGold")) >= gold + 5);   // TK3 drops 5
            // each monster id is played by its kind's controller
            var kinds = new Dictionary<string, Type>
            {
                { "TK", typeof(MonsterHandController) }, { "NK", typeof(MonsterSpearController) },
                { "NB", typeof(MonsterSalivaController) }, { "BR", typeof(MonsterBraveController) },
            };
            Assert.All(UnityEngine.Object.FindObjectsOfType<MonsterHandle>(), m => Assert.IsType(kinds[m.modelMonster.name.Substring(0, 2)], m));
            NoExceptions();
        }

        // ---- the four bosses ----

        [Fact]
        public void TheButcherHooksTheHeroAndLetsGo()
        {
            StartLevel(MAP_TYPES.GRAY_1, 9, Sturdy);
            var butcher = (BossButcherController)Boss();
            bool hooked = false;
            for (float t = 0; t < 30 && !hooked && State == GAME_STATE.PLAYING; t += 0.1f)
            {
                Engine.Run(0.1f);
                hooked = Player.transform.parent == butcher.hookController.transform;
            }
            Assert.True(hooked);
            Assert.Equal(PLAYER_LEG_STATE.STUN, Player.playerLegState);
            RunUntil(() => Player.transform.parent != butcher.hookController.transform, 2);
            Assert.Same(GamePlayResources.Instance.transform, Player.transform.parent);
            Assert.Equal(1.8f, Math.Abs(Player.transform.position.x - butcher.transform.position.x), 1);
        }

        [Fact]
        public void MoriaCallsBats()
        {
            StartLevel(MAP_TYPES.YELLOW_2, 9);
            RunUntil(() => UnityEngine.Object.FindObjectsOfType<MonsterBatController>().Length > 0, 40);
            var bats = UnityEngine.Object.FindObjectsOfType<MonsterBatController>();
            Assert.Equal(2, bats.Length);
            Assert.All(bats, b => Assert.Equal("BT1", b.modelMonster.name));
        }

        [Fact]
        public void TheHulkFleesAtATenthOfItsHpAndTheLevelIsWon()
        {
            StartLevel(MAP_TYPES.WHILE_4, 9);   // bossCanDie false
            BossHandle hulk = Boss();
            RunUntil(() => Alive(hulk), 5);
            float max = hulk.modelMonster.hp.get();
            // Rocket rain (as the spell's rockets land) down to the last tenth.
            while (hulk.modelMonster.hp.get() > max * 0.1f + 1)
                hulk.OnHitByRocket(10);
            Assert.True(ListMonsterHandle.Instance.isWave2);
            Assert.True(hulk.isRunForYourLife || hulk.isRunning || hulk.bossState.ToString().StartsWith("QUIT"));
            RunUntil(() => State != GAME_STATE.PLAYING, 30);
            Assert.Equal(GAME_STATE.WIN, State);
            Assert.True(hulk.modelMonster.hp.get() > 0);
        }

        [Fact]
        public void KingKongWarnsThenSmashesForTwoHundredFifty()
        {
            StartLevel(MAP_TYPES.GREEN_3, 9, gm =>
            {
                gm.OnSaveGameGold(40000);   // a hero with 7 hp upgrades (275 hp) can take the smash
                for (int i = 0; i < 7; i++)
                    Assert.True(gm.OnUpgradePlayerHP(gm.OnPriceUpgradePlayerHP(), gm.OnCalculateUpgradePlayerHP()));
            });
            var kong = (BossKingKongController)Boss();   // it lands on the hero
            RunUntil(() => Alive(kong), 5);
            Walk(Vector2.right, 1.2f);
            Assert.True(RunUntil(() => kong.SkillWarning.activeSelf, 20));
            // the smash is the one blow above 50; it takes 250, or what is left
            int hp = (int)Player.modelPlayer.hp.get(), smash = 0, before = 0;
            for (int frame = 0; frame < 80 && smash == 0; frame++)
            {
                Engine.Step();
                int now = (int)Player.modelPlayer.hp.get();
                if (hp - now > 50) { smash = hp - now; before = hp; }
                hp = now;
            }
            Assert.Equal(Math.Min(250, before), smash);
            Assert.True(before > 100);
        }

        // ---- pause menu ----

        [Fact]
        public void PauseMenuFreezesPlayAndKeepsTheSettings()
        {
            StartLevel(MAP_TYPES.GRAY_1, 0);
            Ui.OnPointerDownAttackRight();
            Play.Do("tap btnPause", "wait 0.5");
            Assert.Equal(0, Time.timeScale);
            Assert.True(Ui.popupHandle.objGamePause.activeSelf);
            Assert.False(Player.isBodyLeft);   // S21: pausing a right attack keeps the hero facing right
            var positions = UnityEngine.Object.FindObjectsOfType<MonsterHandle>().Select(m => m.transform.position).ToList();
            Engine.Run(2);
            Assert.Equal(positions, UnityEngine.Object.FindObjectsOfType<MonsterHandle>().Select(m => m.transform.position).ToList());

            Play.Do("tap btnSound");
            Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
            Play.Do("tap btnMusic", "tap btnMusic");
            Assert.Equal(0, PlayerPrefs.GetInt("BGM"));
            Assert.Equal("Play bgm_ingame", AudioSource.Played.Last(l => l.StartsWith("Play ")));   // S22
            Play.Do("tap btnSelectControll", "wait 0.5");
            Assert.Equal(CONTROLLER_TYPE.TYPE1, GameManager.Instance.controllerType);
            Assert.False(Ui.joyStickArea.gameObject.activeSelf);

            Play.Do("tap btnResum");
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(GAME_STATE.PLAYING, State);
            Assert.False(Ui.popupHandle.gameObject.activeSelf);

            Play.Start(keepSave: true);
            Play.Do("call StartScene.loadSceneLoading", "wait 1");
            Assert.True(SoundManager.Instance.isMuteSFX);
            Assert.Equal(CONTROLLER_TYPE.TYPE1, GameManager.Instance.controllerType);
        }

        [Fact]
        public void ReplayRestartsTheLevelAndExitGoesBackToTheMap()
        {
            StartLevel(MAP_TYPES.GRAY_1, 0);
            RunUntil(() => Player.modelPlayer.hp.get() < 100 && Monsters().Count > 0, 40);
            Play.Do("tap btnPause", "wait 0.1", "tap btnReplay");
            Assert.Equal(1, Time.timeScale);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<MonsterHandle>());
            RunUntil(() => State == GAME_STATE.PLAYING, 5);
            Assert.Equal(100, Player.modelPlayer.hp.get());

            Play.Do("tap btnPause", "wait 0.1", "tap btnExit", "wait 1");
            Assert.Equal("3.Map", Play.Scene);
            Assert.Equal(1, Time.timeScale);
        }

        // ---- combo, multi-kill and wave banners ----

        [Fact]
        public void ComboKillsShowTheirBannerAndPayMoreAndWaveTwoShowsItsBanner()
        {
            StartLevel(MAP_TYPES.GRAY_1, 1, Sturdy);   // 45 s: wave 2 at 30 s
            float start = Time.time;
            Assert.True(RunUntil(() => Monsters().Count >= 2, 20));
            var models = UnityEngine.Object.FindObjectsOfType<MonsterHandle>().Select(m => m.modelMonster).ToList();
            int gold = int.Parse(Text("txtGold"));
            Play.Do("tap btnSpellSlot2", "wait 1");   // the rockets (300 each) kill them 0.1 s apart, inside the 0.3 s window
            var killed = models.Where(m => m.hp.get() <= 0).ToList();
            Assert.True(killed.Count >= 2);
            Assert.True(Ui.uiMultipleKill.gameObject.activeSelf);
            Assert.True(ListMonsterHandle.Instance.isCombo);
            Engine.Run(1.5f);
            // the gold falls on the death clip's "ondie", when the combo already holds: half as much again
            Assert.Equal(killed.Sum(m => Mathf.RoundToInt(GoldOf(m.name) * 1.5f)), int.Parse(Text("txtGold")) - gold);

            Hunt(() => Ui.uiWaveTwo.gameObject.activeSelf, 40);
            Assert.True(Ui.uiWaveTwo.gameObject.activeSelf);
            Assert.InRange(Time.time - start, 29.9f, 30.5f);   // two thirds of the time
            NoExceptions();
        }

        /// <summary>MonsterHandle's drop table.</summary>
        static int GoldOf(string monster)
        {
            switch (monster) { case "TK1": return 2; case "ND1": case "NK1": case "NB1": return 3; default: return 8; }
        }

        // ---- tracking posts ----

        [Fact]
        public void WinLossAndPurchaseArePostedToTheTrackingServer()
        {
            using (var server = new TrackingServer())
            {
                Environment.SetEnvironmentVariable(TrackingServer.HostVariable, server.Start().TrimEnd('/'));
                try
                {
                    StartLevel(MAP_TYPES.GRAY_1, 0, BloodBoxes);
                    Hunt(() => State != GAME_STATE.PLAYING, 90);
                    Assert.Equal(GAME_STATE.WIN, State);
                    Assert.Equal(new[] { 10, 5 }, Posted(server, 2));
                    Assert.True(Post(server, 1)["is_win"].Value<bool>());

                    Engine.Run(5);
                    Play.Do("tap btnGameWinRestart");
                    RunUntil(() => State == GAME_STATE.GAMEOVER, 90);
                    Assert.Equal(new[] { 10, 5, 5 }, Posted(server, 3));   // no weapon was used this time
                    Assert.False(Post(server, 2)["is_win"].Value<bool>());

                    GameManager gm = GameManager.Instance;
                    gm.OnSaveGameGold(10000 - gm.gold);
                    Assert.True(gm.OnUpgradePlayerStrong(gm.OnPriceUpgradeStrong(), gm.OnCalculateUpgradePlayerStrong()));
                    Assert.True(gm.OnBuyNewArm(PLAYER_ARMS.PISTOL, gm.OnPriceNewArm(PLAYER_ARMS.PISTOL)));
                    Assert.Equal(new[] { 10, 5, 5, 20 }, Posted(server, 4));
                    Assert.Equal((int)PLAYER_ARMS.PISTOL, Post(server, 3)["weapon"].Value<int>());
                    Assert.All(server.Requests, r => Assert.Equal("POST", r.Method));
                    Assert.Equal(1, Post(server, 1)["map"].Value<int>());
                }
                finally { Environment.SetEnvironmentVariable(TrackingServer.HostVariable, null); }
            }
        }

        // ---- helpers ----

        internal static PlayerController Player { get { return PlayerController.Instance; } }
        internal static GamePlayUIHandle Ui { get { return GamePlayUIHandle.Instance; } }
        internal static GAME_STATE State { get { return GameManager.Instance.gameState; } }
        internal static int linesAtStart;

        /// <summary>Boots, lets the map's choices be made (GameManager calls, as the map's panels make
        /// them), picks the level as UILevelHandle does and plays until the ready banner has gone. The
        /// random source is seeded, so a run repeats (the tests hold for other seeds too).</summary>
        internal static void StartLevel(MAP_TYPES map, int level, Action<GameManager> choose = null)
        {
            Play.Start();
            UnityEngine.Random.InitState(1);
            linesAtStart = Debug.Lines.Count;
            afterEachMove = null;
            Play.Do("call StartScene.loadSceneLoading", "wait 1");
            choose?.Invoke(GameManager.Instance);
            GameManager.Instance.OnCreateModelLevel(map, level);
            GameAnalys.Instance.OnSetData(map, level);
            GameManager.Instance.OnLoadingSceneAsync("4.GamePlay");
            RunUntil(() => Play.Scene == "4.GamePlay" && State == GAME_STATE.PLAYING, 6);
            Assert.Equal(GAME_STATE.PLAYING, State);
        }

        /// <summary>A hero who has bought all nine hp upgrades (325 hp) and carries three blood boxes.</summary>
        internal static void Sturdy(GameManager gm)
        {
            gm.OnSaveGameGold(50000);
            for (int i = 0; i < 9; i++)
                Assert.True(gm.OnUpgradePlayerHP(gm.OnPriceUpgradePlayerHP(), gm.OnCalculateUpgradePlayerHP()));
            BloodBoxes(gm);
        }

        /// <summary>Three blood boxes in the first item slot (the equip panel's calls).</summary>
        internal static void BloodBoxes(GameManager gm)
        {
            gm.OnAddItem(ITEM_TYPE.BLOOD_BOX, 3);
            Assert.True(gm.OnEquipItem(ITEM_TYPE.BLOOD_BOX));
        }

        /// <summary>Owns the guns and puts them in the slots after the bow (the equip panel's calls).</summary>
        internal static void Equip(GameManager gm, params PLAYER_ARMS[] arms)
        {
            if (arms.Length > 1) gm.OnUnEquipArm(PLAYER_ARMS.BOW);
            foreach (PLAYER_ARMS arm in arms)
            {
                gm.OnAddNewArm(arm);
                Assert.True(gm.OnEquipArm(arm));
            }
        }

        internal static void NoExceptions()
        {
            Assert.DoesNotContain(Debug.Lines.Skip(linesAtStart), l => l.StartsWith("Exception"));
        }

        internal static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            for (float t = 0; t < maxSeconds; t += 0.1f)
            {
                if (done()) return true;
                Engine.Run(0.1f);
            }
            return done();
        }

        internal static Transform Target(MonsterHandle m)
        {
            return (Transform)typeof(MonsterHandle).GetField("targetTransform", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(m);
        }

        internal static bool Alive(MonsterHandle m)
        {
            return m.modelMonster.hp.get() > 0 && m.monsterState != MONSTER_STATE.APPEAR_LEFT && m.monsterState != MONSTER_STATE.APPEAR_RIGHT
                && m.monsterState != MONSTER_STATE.DEAD && m.monsterState != MONSTER_STATE.DEAD_FIRE && m.monsterState != MONSTER_STATE.DEAD_THUNDER;
        }

        internal static bool Alive(BossHandle b)
        {
            return b != null && b.modelMonster.hp.get() > 0 && b.findTarget && b.bossState != BOSS_STATE.DEAD && b.bossState != BOSS_STATE.DEAD_FIRE
                && b.bossState != BOSS_STATE.DEAD_THUNDER;
        }

        internal static List<MonsterHandle> Monsters()
        {
            return UnityEngine.Object.FindObjectsOfType<MonsterHandle>().Where(Alive).ToList();
        }

        internal static BossHandle Boss()
        {
            return UnityEngine.Object.FindObjectOfType<BossHandle>();
        }

        /// <summary>The nearest live monster or boss.</summary>
        internal static Transform Target(bool bossFirst = false)
        {
            Vector3 p = Player.transform.position;
            BossHandle boss = Boss();
            if (bossFirst && Alive(boss)) return boss.transform;
            var all = Monsters().Select(m => m.transform).ToList();
            if (Alive(boss)) all.Add(boss.transform);
            return all.OrderBy(t => (t.position - p).magnitude).FirstOrDefault();
        }

        /// <summary>Holds the joystick toward a direction for a while (the drag reaches full tilt halfway).</summary>
        internal static void Walk(Vector2 direction, float seconds)
        {
            Pointer.Drag(Ui.joyStick.gameObject, direction.normalized * 200, Math.Max(1, (int)(seconds * 40)));
            Engine.Step();
        }

        /// <summary>Plays as a player would: walks into the row of the nearest monster or boss and strikes
        /// toward it when it is within reach.</summary>
        internal static void Hunt(Func<bool> until, float maxSeconds, Func<Transform> focus = null)
        {
            float end = Time.time + maxSeconds;
            while (Time.time < end && !until())
            {
                Transform t = State == GAME_STATE.PLAYING ? (focus ?? (() => Target()))() : null;
                if (t == null) { Engine.Run(0.2f); continue; }
                Heal(50);
                Vector3 d = t.position - Player.transform.position;
                if (Math.Abs(d.y) > 0.8f || Math.Abs(d.x) > 3.5f)
                    Walk(new Vector2(d.x - Math.Sign(d.x) * 2.5f, d.y), 0.2f);
                else
                {
                    Play.Do(d.x < 0 ? "tap btnAttackLeft" : "tap btnAttackRight");
                    Engine.Run(0.2f);
                }
                afterEachMove?.Invoke();
            }
        }

        /// <summary>Uses a blood box of the first item slot when the hero's hp is down to that many (or to 80 %
        /// of the full hp for hp 0).</summary>
        internal static void Heal(float hp)
        {
            float at = hp > 0 ? hp : Player.maxPlayerHP * 0.8f;
            if (Player.playerSkin == PLAYER_SKIN.NONE && Player.modelPlayer.hp.get() <= at && GameObject.Find("btnItemSlot1") != null)
                Play.Do("tap btnItemSlot1");
        }

        /// <summary>Fights the boss from range: keeps out of its reach and of its hook's in its row, fires
        /// toward it, heals below 80 % and reloads with a cartridge box.</summary>
        internal static void Kite(Func<bool> until, float maxSeconds, float keep = 3.5f)
        {
            float end = Time.time + maxSeconds;
            while (Time.time < end && !until())
            {
                BossHandle boss = Boss();
                if (State != GAME_STATE.PLAYING || !Alive(boss)) { Engine.Run(0.2f); continue; }
                Heal(0);
                if (Player.playerArms != PLAYER_ARMS.SWORD && Ui.OnGetNumberBullet(Player.playerArms) == 0)
                    Play.Do("tap btnCartridgeBox");
                Vector3 d = boss.transform.position - Player.transform.position;
                float away = Player.transform.position.x > 12 ? -1 : Player.transform.position.x < -12 ? 1 : -Math.Sign(d.x);
                if (Math.Abs(d.x) < keep)
                    Walk(new Vector2(away, d.y), 0.3f);
                else if (Math.Abs(d.x) > keep + 1.5f)
                    Walk(new Vector2(d.x, d.y), 0.2f);
                else if (Math.Abs(d.y) > 0.3f)
                    Walk(new Vector2(0, d.y), 0.15f);
                else
                {
                    Play.Do(d.x < 0 ? "tap btnAttackLeft" : "tap btnAttackRight");
                    Engine.Run(0.3f);
                }
                afterEachMove?.Invoke();
            }
        }

        /// <summary>Run by Hunt and Kite after each step or blow of the hero.</summary>
        internal static Action afterEachMove;

        /// <summary>From now on (until the next level starts), the hp the monsters or bosses lose in each blow
        /// they take while the hero hunts or kites (a step or blow of the hero is shorter than the time
        /// between two of its blows).</summary>
        internal static List<int> RecordBlows(Func<IEnumerable<Component>> targets)
        {
            var blows = new List<int>();
            var hp = new Dictionary<object, int>();
            afterEachMove = () =>
            {
                foreach (Component c in targets())
                {
                    if (c == null) continue;
                    // keyed by the model: a pooled monster comes back with a new one
                    object model = c is MonsterHandle m ? (object)m.modelMonster : ((BossHandle)c).modelMonster;
                    int now = (int)(c is MonsterHandle mh ? mh.modelMonster.hp.get() : ((BossHandle)c).modelMonster.hp.get());
                    if (hp.TryGetValue(model, out int before) && now < before) blows.Add(before - now);
                    hp[model] = now;
                }
            };
            afterEachMove();
            return blows;
        }

        /// <summary>The cmd of each post the tracking server has got (waiting a little for at least count).</summary>
        internal static int[] Posted(TrackingServer server, int count)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (server.Requests.Count < count && watch.ElapsedMilliseconds < 5000)
            {
                Engine.Step();
                System.Threading.Thread.Sleep(5);
            }
            return server.Requests.Select((r, i) => Post(server, i)["cmd"].Value<int>()).ToArray();
        }

        /// <summary>A post's payload: the form field "data" is the JSON, Triple-DES encrypted with the game's key
        /// (NetworkManager) as SampleClassLibrary.TripleDES does it.</summary>
        internal static JObject Post(TrackingServer server, int index)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes("<ENCRYPT_KEY>"));
            byte[] key = hash.Concat(hash.Take(8)).ToArray();
            using (var des = TripleDES.Create())
            {
                des.Key = key;
                byte[] plain = des.DecryptEcb(Convert.FromBase64String(server.Requests[index].Form["data"]), PaddingMode.PKCS7);
                return JObject.Parse(Encoding.UTF8.GetString(plain));
            }
        }
    }
}
