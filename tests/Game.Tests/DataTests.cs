/*
 * Checks the save layer: each test boots through the start scene into a loaded GameManager, first
 * on a fresh save for the defaults, then after changing gold and items and restarting with the
 * save kept.
 */
using System.Linq;
using GameSupport;
using Xunit;

namespace Game.Tests
{
    /// <summary>The save layer: what a first start gives, and what a restart reads back.</summary>
    public class DataTests
    {
        /// <summary>
        /// Starts play, keeping or clearing the save, runs the start scene's loader and waits half
        /// a second before returning the GameManager singleton.
        /// </summary>
        static GameManager Loaded(bool keepSave = false)
        {
            Play.Start(keepSave);
            Play.Do("call StartScene.loadSceneLoading", "wait 0.5");
            return GameManager.Instance;
        }

        [Fact]
        public void FirstStartGivesTheDefaults()
        {
            GameManager gm = Loaded();
            Assert.Equal(new[] { 0, 1, -1 }, gm.OnGetPlayerArmEquiped());
            Assert.Equal(new[] { PLAYER_ARMS.BOW }, gm.MODELPLAYERARM.ListGunType);
            Assert.NotNull(gm.OnGetModelSpell(SPELL_TYPE.FLASH));
            Assert.NotNull(gm.OnGetModelSpell(SPELL_TYPE.ROCKET_DROP));
            Assert.Equal(5, gm.modelGameMap.listMap.Count);
            Assert.NotNull(gm.modelLuckyWheel);
            Assert.Equal(0, gm.OnGetCurrentDayCheckIn());
        }

        [Fact]
        public void ChangesAreReadBackAfterARestart()
        {
            GameManager gm = Loaded();
            gm.OnSaveGameGold(1234);
            gm.OnAddItem(ITEM_TYPE.BLOOD_BOX, 2);
            // Taken from the live value rather than from 1234, so the check does not depend on how
            // OnSaveGameGold combines the amount with the gold already held.
            int gold = gm.gold;

            gm = Loaded(keepSave: true);
            Assert.Equal(gold, gm.gold);
            Assert.Equal(2, gm.OnGetPlayerItemQuantity(ITEM_TYPE.BLOOD_BOX));
        }
    }
}
