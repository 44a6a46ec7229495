using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>The objects of the scene, with their real components: the home screen
    /// (UIHomeHandle, the first root, so it wakes first) with its buttons, and the panels it opens, each
    /// built inactive: lucky wheel, equipment (as on the map), quests, check-in (with the bonus viewer), online reward,
    /// month card, gift packs, help pages. The store and the gold exchange are built active (their Awake
    /// hides them), the OK popup likewise. Buttons that the editor wires to a panel (opening it, closing it,
    /// a public method) are wired here as those persistent calls.</summary>
    public static class HomeScene
    {
        static readonly string[] ProductIds =
        {
            "com.solritra.stickman.diamond.smallpack", "com.solritra.stickman.diamond.mediumpack",
            "com.solritra.stickman.diamond.largepack", "com.solritra.stickman.diamond.xlpack",
            "com.solritra.stickman.diamond.hugepack", "com.solritra.stickman.diamond.xxlpack",
        };
        const string SpecialProductId = "com.solritra.stickman.special";

        public static void Build()
        {
            GameObject ui = Root("UIHome", typeof(RectTransform), typeof(UIHomeHandle));
            var home = ui.GetComponent<UIHomeHandle>();
            Root("ResourceHome", typeof(ResourceHomeHandle));
            Root("EventSystem", typeof(EventSystem));

            home.PopUpLuckyGetCoin = Popup(ui, "PopUpLuckyGetCoin");
            home.luckyWheel = LuckyWheel(ui);
            Equip(ui, home);
            home.questPanel = Quests(ui);
            var store = Store(ui);
            home.checkin = Checkin(ui, store.specialItem);
            home.onlineReward = OnlineReward(ui);
            var buyGold = Child(ui, "UIBuyGold", typeof(RectTransform), typeof(UIBuyGoldController)).GetComponent<UIBuyGoldController>();
            GameObject monthCard = MonthCard(ui);
            GameObject giftPacks = GiftPacks(ui);
            GameObject tutorial = Child(ui, "UITutorial", typeof(RectTransform), typeof(UITutorialHandle));
            tutorial.SetActive(false);
            OkPopUp(ui);

            // The home screen's own buttons (btnPlay is UIHomeHandle's): each opens its panel.
            home.btnOnlineReward = Btn(ui, "btnOnlineReward", () => home.onlineReward.ShowOnlineReward());
            home.btnWatchVideo = Btn(ui, "btnWatchVideo", home.OnClickWatchVideo);
            Btn(ui, "btnLuckyWheel", home.OnShowLuckyWheel);
            Btn(ui, "btnEquip", home.OnShowEquip);
            Btn(ui, "btnQuest", home.questPanel.OnShow);
            Btn(ui, "btnCheckin", home.checkin.OnShow);
            Btn(ui, "btnStore", store.OnShow);
            Btn(ui, "btnChangeGold", buyGold.OnShow);
            Btn(ui, "btnMonthCard", () => monthCard.SetActive(true));
            Btn(ui, "btnHelp", () => tutorial.SetActive(true));
            var moreGame = Child(ui, "btnMoreGame", typeof(RectTransform), typeof(BtnMoreGameController)).GetComponent<BtnMoreGameController>();
            moreGame.rewardPanel = giftPacks;
            moreGame.btnMoreGame = moreGame.gameObject.AddComponent<EventTrigger>();
        }

        /// <summary>A yes/no popup under a backdrop of its own, which opening and closing show and hide.</summary>
        static PopUpController Popup(GameObject parent, string name)
        {
            GameObject backdrop = Child(parent, name + "BG", typeof(RectTransform));
            var popup = Child(backdrop, name, typeof(RectTransform), typeof(PopUpController)).GetComponent<PopUpController>();
            Btn(popup.gameObject, "btnNo", popup.OnBtnNoClick);
            backdrop.SetActive(false);
            return popup;
        }

        /// <summary>The lucky wheel: three tabs (each tab's two buttons under a tab object that slides), the
        /// swap and spin buttons (the swap count and the free-spin countdown each on a badge of its own, the
        /// spin's free/normal/advanced faces in the spin button), the 12 slots, the result with its prize,
        /// and the "no video" popup.</summary>
        static LuckyWheelController LuckyWheel(GameObject ui)
        {
            GameObject go = Child(ui, "LuckyWheel", typeof(RectTransform), typeof(LuckyWheelController));
            var wheel = go.GetComponent<LuckyWheelController>();
            GameObject tabFree = Child(go, "TabFree", typeof(RectTransform));
            GameObject tabNormal = Child(go, "TabNormal", typeof(RectTransform));
            GameObject tabAdvance = Child(go, "TabAdvance", typeof(RectTransform));
            wheel.btnFreeActive = Child(tabFree, "btnFreeActive", typeof(RectTransform));
            wheel.btnFreeDeactive = Btn(tabFree, "btnFreeDeactive", wheel.OnBtnFreeDeactiveClick);
            wheel.btnNormalActive = Child(tabNormal, "btnNormalActive", typeof(RectTransform));
            wheel.btnNormalDeactive = Btn(tabNormal, "btnNormalDeactive", wheel.OnBtnNormalDeactiveClick);
            wheel.btnAdvanceActive = Child(tabAdvance, "btnAdvanceActive", typeof(RectTransform));
            wheel.btnAdvanceDeactive = Btn(tabAdvance, "btnAdvanceDeactive", wheel.OnBtnAdvanceDeactiveClick);

            GameObject swap = Child(go, "btnSwap", typeof(RectTransform), typeof(EventTrigger));
            wheel.btnSwap = swap.GetComponent<EventTrigger>();
            wheel.txtSwap = Child(Child(swap, "SwapBadge", typeof(RectTransform)), "txtSwap", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            wheel.btnSwapYes = Child(swap, "btnSwapYes", typeof(RectTransform));
            wheel.btnSwapNo = Child(swap, "btnSwapNo", typeof(RectTransform));

            GameObject spin = Child(go, "btnSpin", typeof(RectTransform), typeof(EventTrigger));
            wheel.btnSpin = spin.GetComponent<EventTrigger>();
            wheel.btnSpinFree = Child(spin, "btnSpinFree", typeof(RectTransform));
            wheel.btnSpinFreeYes = Child(wheel.btnSpinFree, "btnSpinFreeYes", typeof(RectTransform));
            wheel.btnSpinFreeNo = Child(wheel.btnSpinFree, "btnSpinFreeNo", typeof(RectTransform));
            wheel.btnSpinFreeYesVideo = Child(wheel.btnSpinFree, "btnSpinFreeYesVideo", typeof(RectTransform));
            wheel.btnSpinFreeVideoDisable = Child(wheel.btnSpinFree, "btnSpinFreeVideoDisable", typeof(RectTransform));
            wheel.txtSpin = Child(Child(spin, "SpinBadge", typeof(RectTransform)), "txtSpin", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            wheel.btnSpinNormal = Child(spin, "btnSpinNormal", typeof(RectTransform));
            wheel.btnSpinAdvance = Child(spin, "btnSpinAdvance", typeof(RectTransform));
            GameObject cont = Child(go, "btnContinue", typeof(RectTransform), typeof(EventTrigger));
            wheel.btnContinue = cont.GetComponent<EventTrigger>();
            cont.SetActive(false);

            wheel.itemLuckyWheelController = Enumerable.Range(0, 12)
                .Select(i => Child(go, "ItemLuckyWheel" + i, typeof(RectTransform), typeof(ItemLuckyWheelController)).GetComponent<ItemLuckyWheelController>())
                .ToArray();
            wheel.ResultStart = Child(go, "ResultStart", typeof(RectTransform));
            wheel.ResultPrize = Child(go, "ResultPrize", typeof(RectTransform));
            wheel.prizeItem = Child(wheel.ResultPrize, "prizeItem", typeof(RectTransform), typeof(ItemLuckyWheelController)).GetComponent<ItemLuckyWheelController>();
            wheel.PopUpNoNetworkAds = Child(go, "PopUpNoNetworkAds", typeof(RectTransform));
            GameObject noAds = wheel.PopUpNoNetworkAds;
            Btn(noAds, "btnCloseNoNetworkAds", () => noAds.SetActive(false));
            noAds.SetActive(false);

            Btn(go, "btnBackLuckyWheel", wheel.OnClickBackButton);
            Btn(go, "btnLuckyWheelIAP", wheel.OnShowIAP);
            Btn(go, "btnLuckyWheelChangeGold", wheel.OnShowChangeGold);
            go.SetActive(false);
            return wheel;
        }

        /// <summary>The equipment screen, as on the map: UIEquipPanel (opened by UIHomeHandle.OnShowEquip, the
        /// back key's Equip entry) with its three tabs and panels, the weapon upgrade popup, the weapon shop with
        /// its item tab, the stickman preview, and the back button.</summary>
        static void Equip(GameObject ui, UIHomeHandle home)
        {
            UIEquipPanel panel = MapScene.EquipPanel(ui);
            MapScene.UpgradePopup(ui);
            MapScene.Shop(ui);
            Child(ui, "PlayerPreview", typeof(PlayerUIAnimation));
            Btn(panel.gameObject, "btnBackEquip", home.BackFromEquipPanel);
            home.equipPanel = panel;
        }

        /// <summary>The quest panel with the three daily missions.</summary>
        static UIQuestPanel Quests(GameObject ui)
        {
            GameObject go = Child(ui, "QuestPanel", typeof(RectTransform), typeof(UIQuestPanel));
            var quest = go.GetComponent<UIQuestPanel>();
            quest.missionPanel = Child(go, "MissionPanel", typeof(RectTransform), typeof(UIMissionHandle)).GetComponent<UIMissionHandle>();
            Btn(go, "btnCloseQuest", quest.OnHide);
            go.SetActive(false);
            return quest;
        }

        /// <summary>The check-in calendar (30 days, 3 bonus gifts) with the month card row of the store, and
        /// the bonus viewer that its Look button opens.</summary>
        static Checkin Checkin(GameObject ui, IAPHOTItemController monthCardRow)
        {
            GameObject go = Child(ui, "Checkin", typeof(RectTransform), typeof(Checkin));
            var checkin = go.GetComponent<Checkin>();
            checkin.iAPHOTItemController = monthCardRow;
            GameObject look = Child(go, "LookCheckinPopup", typeof(RectTransform), typeof(LookCheckinPopupController));
            var lookPopup = look.GetComponent<LookCheckinPopupController>();
            checkin._lookCheckinPopupController = lookPopup;
            Btn(look, "btnCloseLook", lookPopup.OnHide);
            look.SetActive(false);
            Btn(go, "btnLook", checkin.OnBtnLookClick);
            Btn(go, "btnCloseCheckin", checkin.Close);
            go.SetActive(false);
            return checkin;
        }

        /// <summary>The online reward window: its sliding panel holds the countdown, the three reward
        /// slots and the claim button (a rewarded video first).</summary>
        static OnlineReward OnlineReward(GameObject ui)
        {
            GameObject go = Child(ui, "OnlineReward", typeof(RectTransform), typeof(OnlineReward));
            var reward = go.GetComponent<OnlineReward>();
            GameObject panel = Child(go, "panel", typeof(RectTransform));
            reward.panel = (RectTransform)panel.transform;
            reward.panel.anchoredPosition = new Vector2(0, 1200);
            reward.listItem = new GameObject[3];
            reward.listImageIcon = new Image[3];
            reward.listText = new Text[3];
            for (int i = 0; i < 3; i++)
            {
                reward.listItem[i] = Child(panel, "RewardItem" + i, typeof(RectTransform));
                reward.listImageIcon[i] = Child(reward.listItem[i], "RewardIcon" + i, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
                reward.listText[i] = Child(reward.listItem[i], "RewardText" + i, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            }
            reward.objRemainTime = Child(panel, "objRemainTime", typeof(RectTransform));
            reward.txtTime = Child(reward.objRemainTime, "txtTime", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            reward.objWarning = Child(panel, "objWarning", typeof(RectTransform));
            reward.BtnClaim = Btn(panel, "BtnClaim", reward.OnClickClaim);
            reward.BtnClaimOff = Child(panel, "BtnClaimOff", typeof(RectTransform));
            Btn(panel, "btnCloseOnlineReward", reward.OnClickClose);
            go.SetActive(false);
            return reward;
        }

        /// <summary>The diamond store (Home's and the map's), built active (its Awake hides it): one row per pack and its "left"
        /// variant, and the month card row. A row's buy button is wired to its private handler by name
        /// (GameObject.SendMessage), the only way the editor reaches it.</summary>
        internal static UIStoreHandle Store(GameObject ui)
        {
            GameObject go = Child(ui, "UIStore", typeof(RectTransform), typeof(UIStoreHandle));
            foreach (string id in ProductIds.SelectMany(p => new[] { p, p + "left" }))
            {
                GameObject row = Child(go, "IAPItem_" + id.Substring(id.LastIndexOf('.') + 1), typeof(RectTransform), typeof(IAPItemController));
                var item = row.GetComponent<IAPItemController>();
                item.idProduct = id;
                item.btnBuy = Btn(row, "btnBuy", () => row.SendMessage("onClickButtonBuy")).GetComponent<Button>();
            }
            GameObject special = Child(go, "IAPItem_special", typeof(RectTransform), typeof(IAPHOTItemController));
            var hot = special.GetComponent<IAPHOTItemController>();
            hot.idProduct = SpecialProductId;
            hot.btnBuy = Btn(special, "btnBuyMonthCard", hot.OnClickButtonBuy).GetComponent<Button>();
            var store = go.GetComponent<UIStoreHandle>();
            store.specialItem = hot;
            return store;
        }

        /// <summary>The silver and gold VIP cards, with their buy and daily claim buttons.</summary>
        static GameObject MonthCard(GameObject ui)
        {
            GameObject go = Child(ui, "MonthCard", typeof(RectTransform), typeof(MonthCardView));
            var view = go.GetComponent<MonthCardView>();
            Btn(go, "btnExitMonthCard", view.exitOnClick);
            go.SetActive(false);
            return go;
        }

        /// <summary>The three gift packs.</summary>
        static GameObject GiftPacks(GameObject ui)
        {
            GameObject go = Child(ui, "RewardPanel", typeof(RectTransform), typeof(RewardPanelManger));
            go.SetActive(false);
            return go;
        }

        /// <summary>The OK popup (Home's and the map's): its panel is its own object (Awake hides the object,
        /// OnShow shows the panel), with the Animator whose hide clip calls UIAnimator.</summary>
        internal static void OkPopUp(GameObject ui)
        {
            GameObject go = Child(ui, "UIMapPopUp", typeof(RectTransform), typeof(UIMapPopUpHandle), typeof(Animator), typeof(UIAnimator));
            var popup = go.GetComponent<UIMapPopUpHandle>();
            popup.rectPanelPopUp = (RectTransform)go.transform;
            popup.animatorPopUp = go.GetComponent<Animator>();
        }

        /// <summary>This scene's entries in the asset table.</summary>
        public static void Assets()
        {
            SceneData.ArraySizes["Checkin.listCheckinGift"] = 30;
            SceneData.ArraySizes["Checkin.listExtraCheckingGift"] = 3;
            SceneData.ArraySizes["LookCheckinPopupController.listExtraCheckingGift0"] = 3;
            SceneData.ArraySizes["LookCheckinPopupController.listExtraCheckingGift1"] = 3;
            SceneData.ArraySizes["LookCheckinPopupController.listExtraCheckingGift2"] = 3;
            SceneData.ArraySizes["UIMissionHandle.listMissionItem"] = 3;
            // The home quest rows are not the pause menu's: their claim refreshes the home quest panel.
            AssetTable.Setup<MissionItem>(m =>
            {
                if (m.GetComponentInParent<UIMissionHandle>() == null || m.dailyMissionPause == null) return;
                UnityEngine.Object.DestroyImmediate(m.dailyMissionPause.gameObject);
                m.dailyMissionPause = null;
            });
        }
    }
}
