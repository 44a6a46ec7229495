/*
 * Drives the game's Home scene through the Play harness and checks gold, diamonds, items, saved
 * files and player prefs after taps, back keys and direct calls. Each test begins with ToHome,
 * which starts a fresh save with the story marked as seen so loading lands on Home, or with
 * Restart, which starts again on the same save. Open seeds Unity's random generator and marks the
 * current end of the debug log. Because of that mark, Clean and Logged only look at lines written
 * after the latest start. Fast speeds game time for the online reward's timers, and Wealth with
 * AssertGranted checks that a wheel prize changed exactly one balance.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GameSupport;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;
using Billing = ChannelSDK.Billing;

namespace Game.Tests
{
    /// <summary>The jobs of the home screen, 2.Home: Home is reached as a returning
    /// player reaches it (the story already seen, so loading goes to Home), and used through its taps, the
    /// back key and the public methods its buttons call; the tests assert what the game computed and saved.
    /// Long waits (the online reward's minutes) run the clock fast: one game second a frame.</summary>
    public class HomeTests
    {
        // ---- one test a job ----

        [Fact]
        public void HelpPagesTurnAndOkOnlyClosesThemAtHome()
        {
            ToHome();
            Do("tap btnHelp", "wait 0.1");
            // The help pager shows "page/total", so the first page reads 1/5 and one btnNext moves
            // it to 2/5.
            Assert.Equal("1/5", Text("txtTutorials"));
            Do("tap btnNext", "wait 1");
            Assert.Equal("2/5", Text("txtTutorials"));
            Do("tap btnOK", "wait 0.1");

            Assert.Null(GameObject.Find("UITutorial"));
            Assert.Equal("2.Home", Play.Scene);
            // OK at Home only closes the pages: the Tutorial pref stays unset, so it does not
            // count as a finished tutorial.
            Assert.False(PlayerPrefs.HasKey("Tutorial"));
            Clean();
        }

        [Fact]
        public void BalancesFollowEveryChangeOnTheOpenScreens()
        {
            ToHome();
            // The calls add to the balances while the wheel is open, so both the home labels and
            // the wheel's labels must refresh: 500 + 1234 = 1734 gold, shown with a group
            // separator.
            Do("tap btnLuckyWheel", "wait 0.1", "call GameManager.OnSaveGameGold 1234", "call GameManager.OnSaveGameDiamond 56");

            Assert.Equal(1734, GameManager.Instance.gold);   // 500 from the first check-in
            Assert.Equal("1,734", UIHomeHandle.Instance.lbGold.text);
            Assert.Equal("1,734", UIHomeHandle.Instance.luckyWheel.lbGold.text);
            Assert.Equal("56", UIHomeHandle.Instance.lbDiamond.text);
            Assert.Equal("56", UIHomeHandle.Instance.luckyWheel.lbDiamond.text);
            Clean();
        }

        [Fact]
        public void OnlineRewardAfterAMinuteGivesItsGoldAfterTheVideo()
        {
            ToHome();
            Do("tap btnOnlineReward", "wait 0.1");
            // The countdown starts just under a minute, so after the 0.1 s wait it reads 00:50 to
            // 00:59.
            Assert.Matches("^00:5[0-9]$", Text("txtTime"));
            Assert.Equal("+500", Text("RewardText0"));
            Assert.NotNull(GameObject.Find("BtnClaimOff"));
            // 61 game seconds take the countdown past zero, which swaps the claim button from its
            // off state to BtnClaim.
            Fast(61);
            Do("tap BtnClaim", "wait 1");

            GameManager gm = GameManager.Instance;
            // 500 from the check-in plus the first tier's 500 gives 1000, paid only after the
            // rewarded video call recorded below.
            Assert.Equal(1000, gm.gold);
            Assert.Equal("_SHIPIN", ChannelSDK.Ads.Calls.Single().Kind);
            Assert.Equal(1, gm.LevelOnlineReward);
            // The saved value is a date followed by "-" and the tier just reached, here 1.
            Assert.EndsWith("-1", PlayerPrefs.GetString("DateTimeGetOnlineReward"));
            Assert.False(gm.ForceGetOnlineReward);
            Assert.InRange(gm.remainTime, 200, 240);          // counting toward the 5-minute tier
            Assert.Null(GameObject.Find("OnlineReward"));
            Assert.Empty(UIHomeHandle.Instance.currentUI);
            Clean();
        }

        [Fact]
        public void TheFirstVisitChecksInDayOneAndGrantsItsGift()
        {
            // With the check-in left open, the day-one grant and its panel can be inspected before
            // anything closes them.
            ToHome(closeCheckin: false);
            GameManager gm = GameManager.Instance;
            Assert.Equal(500, gm.gold);                        // day 1: 500 gold
            Assert.Equal(1, gm.StatusCheckin[0]);
            Assert.Equal(0, gm.StatusCheckin[1]);
            Assert.True(PlayerPrefs.HasKey("TimeOpenGame"));
            Assert.Equal("1", Text("txtTotalDayCheckin"));
            Assert.Equal("/5 天", Text("txtCurrentBlock"));
            Assert.Equal(HOME_PANEL_UI.Checkin, UIHomeHandle.Instance.currentUI.Peek());
            // The check-in status is written to game.json as well as held in memory, so it
            // survives a restart.
            Assert.Equal(1, Saved("game.json")["statusCheckin"][0]);

            Do("tap btnCloseCheckin");
            Assert.Null(GameObject.Find("Checkin"));
            Assert.Empty(UIHomeHandle.Instance.currentUI);
            Clean();
        }

        [Fact] // the bonus viewer, and the back key over two panels
        public void TheBonusViewerShowsProgressAndTheBackKeyClosesItFirst()
        {
            ToHome(closeCheckin: false);
            Do("tap btnLook");
            // Each bonus row shows the days checked in against its goal of 5, 15 or 30 days. The
            // tick images stay hidden because no goal is met yet.
            Assert.Equal("1/5 天", Text("txtCheckingGift0"));
            Assert.Equal("1/15 天", Text("txtCheckingGift1"));
            Assert.Equal("1/30 天", Text("txtCheckingGift2"));
            Assert.Null(GameObject.Find("imgCheckingGift0"));

            // The back key closes only the top panel, so the viewer goes first and Checkin stays
            // open until the second press.
            Do("key Escape");
            Assert.Null(GameObject.Find("LookCheckinPopup"));
            Assert.NotNull(GameObject.Find("Checkin"));
            Do("key Escape");
            Assert.Null(GameObject.Find("Checkin"));
            Assert.Empty(UIHomeHandle.Instance.currentUI);
            Clean();
        }

        [Fact]
        public void ClaimingAFinishedMissionPaysItsGoldOnce()
        {
            ToHome();
            // What won levels leave: 100 gun kills finish "kill 100" and "kill 80 with a gun" (one of them is
            // always among the three missions).
            for (int i = 0; i < 100; i++) GameAnalys.Instance.OnAnalysMissionMonster(PLAYER_ARMS.BOW);
            // OnUpdateMission turns the counted kills into mission progress before the quest panel
            // reads it.
            GameAnalys.Instance.OnUpdateMission();
            Do("tap btnQuest", "wait 0.1");
            // The first row still in state 0 is an unclaimed mission whose progress reads max/max.
            MissionItem row = UnityEngine.Object.FindObjectsOfType<MissionItem>().First(m => m.modelMission.missionState == 0);
            ModelMission mission = row.modelMission;
            int gold = GameManager.Instance.gold;
            Assert.Equal(mission.maxMission + "/" + mission.maxMission, row.txtProgress.text);

            // The button is tapped as one object because every row's button shares the name
            // btnClaim. The second tap checks that an already claimed mission pays nothing more.
            TapObject(row.btnClaim.gameObject);
            TapObject(row.btnClaim.gameObject);

            // Gold rises by the reward exactly once, even though the button was tapped twice.
            Assert.Equal(gold + mission.goldReward.get(), GameManager.Instance.gold);
            Assert.Equal(1, mission.missionState);
            Assert.True(row.imgTickClaim.gameObject.activeSelf);
            Assert.Contains(Saved("game.json")["ListMission"], m => (int)m["type"] == (int)mission.type && (int)m["missionState"] == 1);
            Clean();
        }

        [Fact]
        public void AFreeSpinStopsOnItsPrizeAndGrantsIt()
        {
            ToHome();
            Do("tap btnLuckyWheel", "wait 0.1");
            LuckyWheelController wheel = UIHomeHandle.Instance.luckyWheel;
            Wealth before = Wealth.Now();
            Do("tap btnSpin");
            // Waits up to 12 seconds for the spin animation to finish and show the result panel.
            Until(() => wheel.ResultPrize.activeSelf, 12);

            ModelItemLuckyWheel prize = wheel.prizeItem.mil;
            // The single highlighted slot must hold the same prize type as the result panel.
            Assert.Equal(prize.type, wheel.itemLuckyWheelController.Single(i => i.HighLight.activeSelf).mil.type);
            AssertGranted(prize, before);
            // One free spin is used from five, and the count is saved to luckywheel.json.
            Assert.Equal(4, GameManager.Instance.modelLuckyWheel.CurrentFreeSpin);
            Assert.Equal(4, (int)Saved("luckywheel.json")["CurrentFreeSpin"]);
            Assert.NotNull(GameObject.Find("btnContinue"));

            Do("tap btnContinue", "key Escape");
            Assert.Null(GameObject.Find("LuckyWheel"));
            Clean();
        }

        [Fact] // the equip screen's upgrade cap, its tabs and its balance
        public void TheEquipScreenStopsUpgradesAtTenOpensItsTabsAndFollowsTheBalance()
        {
            ToHome();
            GameManager gm = GameManager.Instance;
            // 500 from the check-in plus 1000 gives 1500 gold. With levelDamage at 8, one upgrade
            // reaches 9.
            gm.OnSaveGameGold(1000);
            gm.OnGetPlayerGun(PLAYER_ARMS.BOW).levelDamage = 8;
            Do("tap btnEquip", "wait 0.1", "call WeaponPanel.OnClickToWeapon BOW", "tap btnUpgradeOn", "wait 1", "tap btnUpgradeDamage", "wait 1");
            Assert.Equal(9, gm.OnGetPlayerGun(PLAYER_ARMS.BOW).levelDamage);
            // At 9 the damage upgrade button is removed, and 290 gold was spent on the step from
            // 8: 1500 - 290 = 1210.
            Assert.Null(GameObject.Find("btnUpgradeDamage"));
            Assert.Equal(1500 - 290, gm.gold);

            Do("key Escape", "tap btnStickmanDeactive");
            // The stickman tab shows its HP level, and the skill tab shows the rocket spell's
            // price of 4,000.
            Assert.Equal("等级 : 1", Text("txtLevelHP"));
            Do("tap btnSkillDeactive", "tap btnSpellRocketDrop");
            Assert.Equal("4,000", Text("txtPriceUpgrade"));
            gm.OnSaveGameDiamond(10);
            // 10 diamonds are traded for 1000 gold, 1210 + 1000 = 2210. Every lbGold label still
            // on screen, in the equip panel and at Home, must show the new balance.
            Do("call UIEquipPanel.OnShowChangeGold", "tap btnBuy");
            Assert.All(UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.name == "lbGold"), t => Assert.Equal("2,210", t.text));
            Clean();
        }

        [Fact]
        public void TheExchangeTradesTenDiamondsForAThousandGold()
        {
            ToHome();
            GameManager.Instance.OnSaveGameDiamond(25);
            Do("tap btnChangeGold", "tap btnBuy");

            // The trade is 10 diamonds for 1000 gold: 25 - 10 = 15 diamonds, and 500 + 1000 = 1500
            // gold.
            Assert.Equal(1500, GameManager.Instance.gold);
            Assert.Equal(15, GameManager.Instance.diamond);
            // The exchange panel stays open after buying, so one back key empties the panel stack.
            Assert.Equal(HOME_PANEL_UI.ChangeGold, UIHomeHandle.Instance.currentUI.Peek());
            Do("key Escape");
            Assert.Null(GameObject.Find("UIBuyGold"));
            Assert.Empty(UIHomeHandle.Instance.currentUI);
            Clean();
        }

        [Fact]
        public void ADiamondPackIsAskedForAndGrantsNothingUnpaid()
        {
            ToHome();
            Do("tap btnStore", "wait 0.1");
            Assert.Equal("+50 钻石", Text("txtGold"));
            Do("tap btnBuy");

            // Exactly one billing request is expected, for the 50-diamond pack at 1200 fen, and it
            // is left unpaid.
            Payment("50钻石", 1200);
            Assert.Equal(0, GameManager.Instance.diamond);
            // Neither the balance nor the pack's purchase counter changes while the payment is
            // unpaid.
            Assert.Equal(0, PlayerPrefs.GetInt("com.solritra.stickman.diamond.smallpack"));
            Assert.True(Logged("UPay 50钻石 unpaid"));
            Clean();
        }

        [Fact]
        public void MonthAndVipCardsAreAskedForAndStayUnboughtUnpaid()
        {
            ToHome();
            // btnClose shuts the first card dialog before the month-card screen opens the silver
            // and gold VIP cards.
            Do("tap btnStore", "wait 0.1", "tap btnBuyMonthCard", "tap btnClose", "tap btnMonthCard", "wait 0.1",
               "tap silverCardBtn", "tap goldCardBtn");

            // Billing calls are compared in order as (product, price in fen), one for each of the
            // three buy taps.
            Assert.Equal(new[] { ("白银月卡", 2800), ("白银VIP", 2800), ("黄金VIP", 5800) },
                Billing.Calls.Select(p => (p.Product, p.PriceInFen)));
            Assert.All(Billing.Calls, p => Assert.False(p.Paid));
            Assert.Equal(0, GameManager.Instance.diamond);
            Assert.Equal(0, PlayerPrefs.GetInt("_isBuyMonthCard", 0));
            // Without payment the daily receive buttons never appear, and the silver card's buy
            // button remains.
            Assert.Null(GameObject.Find("receiveBtn1"));
            Assert.Null(GameObject.Find("receiveBtn2"));
            Assert.NotNull(GameObject.Find("silverCardBtn"));
            Clean();
        }

        [Fact]
        public void GiftPacksAreAskedForAndGrantNothingUnpaid()
        {
            ToHome();
            Wealth before = Wealth.Now();
            // Opens each gift pack's buy button in turn, then closes the screen.
            Do("tap btnMoreGame", "wait 0.1", "tap denmandPanelBtn", "tap PlayPanelBtn", "tap luxuryPanelBtn", "tap closeBtn");

            Assert.Equal(new[] { ("特价礼包", 600), ("畅玩礼包", 600), ("豪华礼包", 1800) },
                Billing.Calls.Select(p => (p.Product, p.PriceInFen)));
            Assert.All(Billing.Calls, p => Assert.False(p.Paid));
            // No pack changed any balance, item or gun count, since none of the billing calls was
            // paid.
            Assert.Equal(before, Wealth.Now());
            Assert.Equal(0, PlayerPrefs.GetInt("_isFirst", 0));
            Assert.Null(GameObject.Find("RewardPanel"));
            Assert.Equal("_CHAPING", ChannelSDK.Ads.Calls.Last().Kind);   // the close button's ad
            Clean();
        }

        [Fact]
        public void TheFirstPurchaseOfferStaysAfterAnUnpaidPayment()
        {
            ToHome();
            Assert.NotNull(GameObject.Find("btnFirstPurchase"));
            // The store's first buy is left unpaid, so the first-charge flag and the pref both
            // stay 0 and the offer button stays.
            Do("tap btnStore", "wait 0.1", "tap btnBuy", "tap btnClose");

            Assert.Equal(0, GameManager.Instance._gotFirstCharge);
            Assert.Equal(0, PlayerPrefs.GetInt("FirstPurchase"));
            Assert.NotNull(GameObject.Find("btnFirstPurchase"));
            Clean();
        }

        [Fact]
        public void AWatchedVideoGivesTheRolledCoins()
        {
            ToHome();
            Do("tap btnWatchVideo", "wait 0.1");

            // AddRandomCoin holds the coins rolled for the video. With the seed fixed in Open, the
            // roll repeats from run to run, within 50 to 99.
            int coins = AdsManager.Instance.AddRandomCoin.get();
            Assert.InRange(coins, 50, 99);
            // The coins are added to the 500 from the check-in, and the title repeats the same
            // number.
            Assert.Equal(500 + coins, GameManager.Instance.gold);
            Assert.Null(GameObject.Find("btnWatchVideo"));
            Assert.Equal("恭喜你获得 " + coins + " 金币", Text("txtTitle"));
            Do("tap btnNo");
            Assert.Null(GameObject.Find("PopUpLuckyGetCoinBG"));
            Clean();
        }

        [Fact]
        public void MutedMusicAndSoundStayMutedOnTheNextStart()
        {
            ToHome();
            // OFF stores 1 under the BGM and SFX prefs, and these prefs are what a new start reads
            // back.
            Do("call SoundManager.OnSetBGM OFF", "call SoundManager.OnSetSFX OFF");
            Assert.Equal(1, PlayerPrefs.GetInt("BGM"));
            Assert.Equal(1, PlayerPrefs.GetInt("SFX"));

            Restart();
            Do("tap btnLuckyWheel");
            Assert.True(SoundManager.Instance.isMuteBGM);
            Assert.True(SoundManager.Instance.isMuteSFX);
            // After the restart no clip has played, neither the home music nor the tap's click.
            Assert.Empty(AudioSource.Played);                  // no bgm_home, no click
            Clean();
        }

        // ---- online reward rules ----

        [Fact]
        public void TheLastTwoTiersGiveTheirItemsOnceAndThenTheRewardHides()
        {
            // before writes the saved tier as 4 with today's date, so loading resumes at tier 4
            // instead of the first tier.
            ToHome(before: () => GameSupportUI.OnSetStringPlayerPrefs("DateTimeGetOnlineReward", DateTime.Now.ToString() + "-4"));
            GameManager gm = GameManager.Instance;
            Fast(601);
            Do("tap btnOnlineReward", "wait 0.1", "tap BtnClaim", "wait 1");
            // 601 seconds outlast tier 4's wait. Its 1000 gold on top of the check-in's 500 gives
            // 1500.
            Assert.Equal(1500, gm.gold);                       // tier 4: 1000 gold and 1 iron
            Assert.Equal(1, gm.OnGetPlayerItemQuantity(ITEM_TYPE.IRON));

            Fast(1800);
            Do("tap btnOnlineReward", "wait 0.1");
            // The last tier lists three rewards: gold, diamonds and iron.
            Assert.Equal(new[] { "+1000", "+20", "+1" }, new[] { Text("RewardText0"), Text("RewardText1"), Text("RewardText2") });
            Do("tap BtnClaim", "wait 1");
            // 1500 + 1000 = 2500 gold, 0 + 20 diamonds, and a second iron. After this claim the
            // reward flag hides the button.
            Assert.Equal(2500, gm.gold);                       // tier 5: 1000 gold, 20 diamonds and 1 iron
            Assert.Equal(20, gm.diamond);
            Assert.Equal(2, gm.OnGetPlayerItemQuantity(ITEM_TYPE.IRON));
            Assert.True(gm.HideOnlineReward);
            Assert.Null(GameObject.Find("btnOnlineReward"));

            // The hidden state is kept on the same day, so a new start does not show the button.
            Restart();                                         // the same day: still hidden
            Assert.Null(GameObject.Find("btnOnlineReward"));
            Clean();
        }

        [Fact]
        public void TheSavedTierIsResumedWhereDatesAreWrittenWithDashes()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Dutch formatting writes dates with dashes, the same character that separates the
            // tier in the saved string. The saved tier must still be read back as 4.
            CultureInfo.CurrentCulture = new CultureInfo("nl-NL");   // 13-12-2026 17:18:46
            try
            {
                ToHome(before: () => GameSupportUI.OnSetStringPlayerPrefs("DateTimeGetOnlineReward", DateTime.Now.ToString() + "-4"));
                Assert.Equal(4, GameManager.Instance.LevelOnlineReward);
                Clean();
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void AfterATripToTheMapTheRewardIsPaidOnce()
        {
            ToHome();
            // The reward's countdown starts, then btnPlay leaves for the map and the back key
            // returns to Home.
            Do("tap btnOnlineReward", "wait 0.1", "tap btnPlay");
            Until(() => Play.Scene == "3.Map", 3);
            Do("wait 0.5", "key Escape");
            Until(() => Play.Scene == "2.Home", 3);
            // After the round trip the timer still runs to completion, and one claim gives 500 +
            // 500 = 1000 gold, not a double payment.
            Fast(61);
            Do("tap btnOnlineReward", "wait 0.1", "tap BtnClaim", "wait 1");

            Assert.Equal(1000, GameManager.Instance.gold);
        }

        // ---- check-in rules ----

        [Theory]
        [InlineData(25, true)]
        [InlineData(23, false)]
        public void TheNextDayIsGrantedOnlyAFullDayLater(int hoursLater, bool granted)
        {
            ToHome();
            // Moves the saved last check-in back in time. Restart then decides whether a new day
            // has come: 25 hours grants day two, 23 does not.
            LastCheckIn(hoursLater);
            Restart();

            GameManager gm = GameManager.Instance;
            Assert.Equal(granted ? 1 : 0, gm.StatusCheckin[1]);
            Assert.Equal(granted ? 2 : 0, gm.OnGetPlayerItemQuantity(ITEM_TYPE.SHOE_SPEED));   // day 2: 2 shoes
            // The check-in panel opens on start only when a day was granted.
            Assert.Equal(granted, GameObject.Find("Checkin") != null);
            Clean();
        }

        [Fact]
        public void DayFiveAddsTheFirstBonus()
        {
            ToHome();
            // Three more days are marked after the first visit's day, so the next check-in falls
            // on index 4, the fifth day.
            for (int day = 1; day <= 3; day++) GameManager.Instance.OnSaveCurrentDayCheckIn(day);
            int gold = GameManager.Instance.gold;
            LastCheckIn(25);
            Restart();

            GameManager gm = GameManager.Instance;
            Assert.Equal(1, gm.StatusCheckin[4]);
            // Day five gives 10 diamonds, and the first bonus adds 20 diamonds and 1000 gold: 10 +
            // 20 = 30 diamonds, gold + 1000.
            Assert.Equal(10 + 20, gm.diamond);                 // day 5: 10 diamonds; bonus: 20 diamonds, 1000 gold
            Assert.Equal(gold + 1000, gm.gold);
            Assert.Equal("5", Text("txtTotalDayCheckin"));
            Assert.Equal("/5 天", Text("txtCurrentBlock"));
            Clean();
        }

        [Fact]
        public void AMonthCardAddsThirtyDiamondsToTheDay()
        {
            ToHome();
            // Set straight into prefs so the next start reads it as a card bought earlier.
            PlayerPrefs.SetInt("_isBuyMonthCard", 1);         // a card bought earlier
            LastCheckIn(25);
            Restart();

            // Day two gives shoes but no diamonds, so all 30 diamonds come from the card.
            Assert.Equal(30, GameManager.Instance.diamond);
            Assert.Equal(2, GameManager.Instance.OnGetPlayerItemQuantity(ITEM_TYPE.SHOE_SPEED));
            Clean();
        }

        // ---- lucky wheel rules ----

        [Fact]
        public void ANormalSpinCostsAThousandGoldAndAnAdvancedOneFiftyDiamonds()
        {
            ToHome();
            GameManager gm = GameManager.Instance;
            // 500 + 1000 = 1500 gold and 60 diamonds, enough for one normal spin and one advanced
            // spin.
            gm.OnSaveGameGold(1000);
            gm.OnSaveGameDiamond(60);
            LuckyWheelController wheel = OpenWheel();
            Do("tap btnNormalDeactive", "tap btnSpin");
            // The normal spin takes 1000 gold at once: 1500 - 1000 = 500.
            Assert.Equal(500, gm.gold);
            Until(() => wheel.ResultPrize.activeSelf, 12);
            int diamond = gm.diamond;
            Do("tap btnContinue", "tap btnAdvanceDeactive", "tap btnSpin");
            // The advanced spin takes 50 diamonds. islockBtn stays set while the wheel turns.
            Assert.Equal(diamond - 50, gm.diamond);
            Assert.True(wheel.islockBtn);
            Clean();
        }

        [Theory]
        [InlineData("btnNormalDeactive", "你需要 500 金币来完成你的购买", "UIBuyGold")]
        [InlineData("btnAdvanceDeactive", "你需要 50 钻石来完成你的购买", "UIStore")]
        public void ASpinWithoutTheMoneyLeadsToWhereItIsGot(string tab, string message, string opened)
        {
            ToHome();
            OpenWheel();
            Wealth before = Wealth.Now();
            Do("tap " + tab, "tap btnSpin", "wait 0.1");
            // The player has 500 gold against the 1000 needed for a normal spin, and 0 diamonds
            // against 50 for an advanced one. The message states the shortfall, 500 or 50.
            Assert.Equal(message, Text("txtTitle"));
            Assert.Equal(HOME_PANEL_UI.POPUP_NOT_ENOUGH_MONEY, UIHomeHandle.Instance.currentUI.Peek());
            Do("tap btnOK", "wait 1");

            // OK opens the gold exchange or the store without charging anything. The not-enough
            // popup leaves the panel stack.
            Assert.Equal(before, Wealth.Now());
            Assert.Null(GameObject.Find("UIMapPopUp"));
            Assert.NotNull(GameObject.Find(opened));
            Assert.DoesNotContain(HOME_PANEL_UI.POPUP_NOT_ENOUGH_MONEY, UIHomeHandle.Instance.currentUI);
            Do("key Escape");                                  // the back key closes what opened first
            Assert.Null(GameObject.Find(opened));
            Assert.NotNull(GameObject.Find("LuckyWheel"));
            Clean();
        }

        [Fact]
        public void ASwapUsesOneOfTenAndRedrawsTheWheel()
        {
            ToHome();
            LuckyWheelController wheel = OpenWheel();
            // A swap uses one of ten free swaps, saves the count and rebuilds the wheel's slots
            // from ItemShowingFreeWheel.
            Do("tap btnSwap");
            Assert.Equal(9, GameManager.Instance.modelLuckyWheel.CurrentSwap);
            Assert.Equal(9, (int)Saved("luckywheel.json")["CurrentSwap"]);
            Assert.Equal("9 FREE Swap", Text("txtSwap"));
            Assert.Equal(GameManager.Instance.modelLuckyWheel.ItemShowingFreeWheel.Select(i => i.type),
                wheel.itemLuckyWheelController.Select(i => i.mil.type));
            Clean();
        }

        [Fact]
        public void TheNextFreeSpinWaitsTenMinutesButAVideoSpinDoesNot()
        {
            ToHome();
            LuckyWheelController wheel = OpenWheel();
            Do("tap btnSpin");
            Until(() => wheel.ResultPrize.activeSelf, 12);
            // A second free spin inside ten minutes is refused. Instead the no-network ads popup
            // shows, and the label counts down from 10:00.
            Do("tap btnContinue", "tap btnSpin");
            Assert.NotNull(GameObject.Find("PopUpNoNetworkAds"));
            Assert.Matches("^FREE in 0(9:[0-5][0-9]|10:00)$", Text("txtSpin"));
            // The refused spin uses nothing, so four free spins remain.
            Assert.Equal(4, GameManager.Instance.modelLuckyWheel.CurrentFreeSpin);

            Do("tap btnCloseNoNetworkAds");
            Wealth before = Wealth.Now();
            // The video call spins the wheel. The tab tap comes during that spin and must not
            // change the tab or the prize.
            Do("call AdsManager.ShowVideosAds 5", "tap btnNormalDeactive");   // a tab tapped mid-spin is ignored
            Until(() => wheel.ResultPrize.activeSelf, 12);
            AssertGranted(wheel.prizeItem.mil, before);
            Assert.Equal(GameManager.Instance.modelLuckyWheel.ItemShowingFreeWheel.Select(i => i.type),
                wheel.itemLuckyWheelController.Select(i => i.mil.type));
            // The wheel's slots still match the model, and the video spin leaves three free spins.
            Assert.Equal(3, GameManager.Instance.modelLuckyWheel.CurrentFreeSpin);
            Clean();
        }

        [Fact]
        public void NoFreeSpinIsGivenWhenNoneIsLeftUntilTheNextDay()
        {
            ToHome();
            ModelLuckyWheel model = GameManager.Instance.modelLuckyWheel;
            // With no free spins or swaps left, a tap on spin only offers the ad popup and leaves
            // the count at 0.
            model.CurrentFreeSpin = 0;
            model.CurrentSwap = 0;
            OpenWheel();
            Do("tap btnSpin");
            Assert.Equal(0, model.CurrentFreeSpin);
            Assert.NotNull(GameObject.Find("PopUpNoNetworkAds"));
            Assert.NotNull(GameObject.Find("btnSpinFreeVideoDisable"));
            Do("tap btnCloseNoNetworkAds", "key Escape");

            // Moving the reset stamp back 25 hours makes the next open of the wheel restore 5 free
            // spins and 10 swaps.
            model.DateTimeReset = DateTime.Now.AddHours(-25).ToBinary();   // a day later
            OpenWheel();
            Assert.Equal(5, model.CurrentFreeSpin);
            Assert.Equal(10, model.CurrentSwap);
            Assert.Equal("10 FREE Swap", Text("txtSwap"));
            Clean();
        }

        // ---- gold exchange rule ----

        [Fact]
        public void TheExchangeWithTooFewDiamondsShowsTheShortfallAndTradesNothing()
        {
            ToHome();
            GameManager.Instance.OnSaveGameDiamond(3);
            Do("tap btnChangeGold", "tap btnBuy", "wait 0.1");
            // The exchange needs 10 diamonds and the player has 3, so the message asks for 10 - 3
            // = 7.
            Assert.Equal("你需要 7  钻石来完成你的购买", Text("txtTitle"));
            Do("tap btnOK", "wait 1");

            Assert.Equal(500, GameManager.Instance.gold);
            Assert.Equal(3, GameManager.Instance.diamond);
            // Nothing was traded, and after OK only the exchange panel is left on the stack.
            Assert.Equal(new[] { HOME_PANEL_UI.ChangeGold }, UIHomeHandle.Instance.currentUI);
            Clean();
        }

        // ---- helpers ----

        int lines;
        string save;

        /// <summary>A fresh save whose player has seen the story, started: loading goes to Home, where the
        /// first visit's check-in opens (closed unless closeCheckin is false). before runs in the first
        /// scene, before anything is loaded.</summary>
        void ToHome(bool closeCheckin = true, Action before = null)
        {
            // Play.Start without keepSave begins from an empty save.
            Play.Start();
            save = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
            // Marking the story as seen sends loading to Home. before runs after this and before
            // Open, so it can overwrite prefs that loading reads.
            GameSupportUI.OnSetIntPlayerPrefs("Story", 1);
            before?.Invoke();
            Open();
            // The first visit opens the day-one check-in. Most tests close it so taps reach the
            // home buttons.
            if (closeCheckin) Do("tap btnCloseCheckin");
        }

        /// <summary>A later start on the same save.</summary>
        void Restart()
        {
            // Prefs are written before the new start, otherwise values set in this run would not
            // reach the next one.
            PlayerPrefs.Save();
            Play.Start(keepSave: true);
            Open();
        }

        void Open()
        {
            // A fixed seed makes random rolls such as missions, wheel prizes and video coins
            // repeat from run to run.
            UnityEngine.Random.InitState(1);
            // Marks the log's end here, so Clean and Logged after a Restart only see the new
            // start's lines.
            lines = Debug.Lines.Count;
            Do("call StartScene.loadSceneLoading");
            // Loading goes through its own scene, so this waits up to 3 seconds for Home before
            // checking it.
            Until(() => Play.Scene == "2.Home", 3);
            Do("wait 0.1");
            Assert.Equal("2.Home", Play.Scene);
        }

        /// <summary>The last check-in was that many hours ago.</summary>
        static void LastCheckIn(int hoursAgo)
        {
            // Saved as a DateTime.ToBinary value written as text.
            GameSupportUI.OnSetStringPlayerPrefs("TimeOpenGame", DateTime.Now.AddHours(-hoursAgo).ToBinary().ToString());
        }

        static LuckyWheelController OpenWheel()
        {
            Do("tap btnLuckyWheel", "wait 0.1");
            return UIHomeHandle.Instance.luckyWheel;
        }

        /// <summary>Runs the clock fast: one game second a frame.</summary>
        static void Fast(int seconds)
        {
            // A time scale of 40 for seconds / 40 of run time gives the asked number of game
            // seconds: Fast(61) runs 1.525 at scale 40. The finally block restores scale 1 even if
            // the run throws.
            Time.timeScale = 40;
            try { Engine.Run(seconds / 40f); }
            finally { Time.timeScale = 1; }
        }

        /// <summary>Touches one object (a row's button among rows of buttons with the same name).</summary>
        static void TapObject(GameObject go)
        {
            UnityEngine.EventSystems.Pointer.Tap(go);
            // One engine step lets the tap's handler run before the test reads the result.
            Engine.Step();
        }

        /// <summary>No exception in this run.</summary>
        void Clean()
        {
            // Looks only at log lines since the latest Open, so errors from earlier starts on the
            // same test are not counted.
            Assert.DoesNotContain(Debug.Lines.Skip(lines), l => l.StartsWith("Exception"));
        }

        bool Logged(string start)
        {
            return Debug.Lines.Skip(lines).Any(l => l.StartsWith(start));
        }

        static void Payment(string product, int priceInFen)
        {
            // Single fails unless exactly one billing request was made.
            ChannelSDK.Payment p = Billing.Calls.Single();
            Assert.Equal((product, priceInFen, false), (p.Product, p.PriceInFen, p.Paid));
        }

        /// <summary>What a prize could change: gold, diamonds, the four items, the guns owned.</summary>
        sealed class Wealth : IEquatable<Wealth>
        {
            /// <summary>
            /// Guns is the count of owned gun types, so a gun prize shows up as one more.
            /// </summary>
            public int Gold, Diamond, Shoe, Drink, Blood, Iron, Guns;

            public static Wealth Now()
            {
                GameManager gm = GameManager.Instance;
                return new Wealth
                {
                    Gold = gm.gold, Diamond = gm.diamond,
                    Shoe = gm.OnGetPlayerItemQuantity(ITEM_TYPE.SHOE_SPEED), Drink = gm.OnGetPlayerItemQuantity(ITEM_TYPE.POWER_DRINK),
                    Blood = gm.OnGetPlayerItemQuantity(ITEM_TYPE.BLOOD_BOX), Iron = gm.OnGetPlayerItemQuantity(ITEM_TYPE.IRON),
                    Guns = gm.MODELPLAYERARM.ListGunType.Count,
                };
            }

            /// <summary>
            /// All fields are ints, so the member-wise copy is fully independent of the original.
            /// </summary>
            public Wealth Copy() { return (Wealth)MemberwiseClone(); }

            public bool Equals(Wealth o)
            {
                // Compares all seven counts as one tuple, and a null argument is never equal.
                return o != null && (Gold, Diamond, Shoe, Drink, Blood, Iron, Guns) == (o.Gold, o.Diamond, o.Shoe, o.Drink, o.Blood, o.Iron, o.Guns);
            }
            public override bool Equals(object o) { return Equals(o as Wealth); }
            /// <summary>
            /// Gold alone is a valid hash, since equal instances always share Gold.
            /// </summary>
            public override int GetHashCode() { return Gold; }
            public override string ToString() { return (Gold, Diamond, Shoe, Drink, Blood, Iron, Guns).ToString(); }
        }

        /// <summary>The prize and nothing else was added: its amount to its own balance, or its gun.</summary>
        static void AssertGranted(ModelItemLuckyWheel prize, Wealth before)
        {
            Wealth now = Wealth.Now();
            // Trailing digits are trimmed from the prize's type name to get its kind: a name like
            // GOLD100 gives GOLD. A name that parses as a PLAYER_ARMS value counts as a gun.
            string name = prize.type.ToString(), kind = name.TrimEnd("0123456789".ToCharArray());
            Wealth expected = before.Copy();
            if (Enum.TryParse(name, out PLAYER_ARMS _)) expected.Guns++;
            else if (kind == "GOLD") expected.Gold += prize.quantity;
            else if (kind == "DIAMON") expected.Diamond += prize.quantity;
            else if (kind == "SHOE_SPEED") expected.Shoe += prize.quantity;
            else if (kind == "POWER_DRINK") expected.Drink += prize.quantity;
            else if (kind == "BLOOD_BOX") expected.Blood += prize.quantity;
            else if (kind == "IRON") expected.Iron += prize.quantity;
            // Guards against a prize that matched no branch. Such a prize would leave expected
            // unchanged and let an unchanged balance pass.
            Assert.True(prize.quantity > 0 || expected.Guns != before.Guns, "prize " + name);
            // Every count other than the prize's own must equal its value before the spin.
            Assert.Equal(expected, now);
        }
    }
}
