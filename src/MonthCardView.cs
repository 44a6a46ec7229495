/*
 * Drives a panel for two daily-reward month cards, silver and gold, each shown through one of
 * three buttons: buy, receive, or already received. Buying goes through SDKManager.UPay, and
 * silverCardBtnCallFun and goldCardBtnCallFun record the purchase time and set the card state to
 * 0. The receive buttons grant diamonds and items through GameManager, set the state to 1 and
 * store the receive time. All state lives in PlayerPrefs; Start wires the buttons and then calls
 * initSilverCard and initGoldCard, which use the purchase time, the state and the last receive
 * date to decide which button is visible.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 购买卡牌
/// </summary>
public class MonthCardView : MonoBehaviour
{
    public Button silverCardBtn;
    public Button goldCardBtn;
    public Button receiveBtn1;
    public Button receiveBtn2;
    public Button receiveOverBtn1;
    public Button receiveOverBtn2;

    /// <summary>
    /// State codes used by both cards: -1 never bought, 0 bought but not yet received today, 1
    /// received today. These fields only cache what the properties last read or wrote.
    /// </summary>
    int _isReceiveGoldCard = -1;
    /// <summary>
    /// Purchase times are kept as DateTime text, with "-1" meaning no purchase recorded.
    /// </summary>
    string _frstBuySilverCardTimer = "-1";
    string _frstBuyGoldCardTimer = "-1";
    DateTime lastReceiveGoldCard;
    DateTime today;
    int _isReceiveSilverCard;
    public void exitOnClick()//退出按钮
    {
        this.gameObject.SetActive(false);
        // Closing the panel also asks SDKManager for an advertisement.
        GameObject.FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "2", "点击礼包关闭按钮弹出广告", EventTypeCodeRewardADSCode.NONE);

    }
    /// <summary>
    /// 是否领取了黄金月卡
    /// </summary>
    public int IsReceiveGoldCard
    {
        set
        {
            _isReceiveGoldCard = value;
            PlayerPrefs.SetInt("_isReceiveGoldCard", _isReceiveGoldCard);
            PlayerPrefs.Save();
        }
        get
        {
            // The getter always rereads PlayerPrefs, so a value written in an earlier session is
            // seen; -1 is returned when the key was never set.
            _isReceiveGoldCard = PlayerPrefs.GetInt("_isReceiveGoldCard", -1);
            return _isReceiveGoldCard;
        }
    }
    /// <summary>
    /// 第一次购买白银月卡的时间
    /// </summary>
    public string FrstBuySilverCardTimer
    {
        set
        {
            _frstBuySilverCardTimer = value;
            // Unlike the int setters, this one does not call PlayerPrefs.Save; the value reaches
            // disk on the next Save or when Unity saves on quit.
            PlayerPrefs.SetString("_frstBuySilverCardTimer", _frstBuySilverCardTimer);
        }
        get
        {
            _frstBuySilverCardTimer = PlayerPrefs.GetString("_frstBuySilverCardTimer", "-1");

            return _frstBuySilverCardTimer;
        }
    }
    /// <summary>
    /// 第一次购买黄金月卡
    /// </summary>
    public string FrstBuyGoldCardTimer
    {
        set
        {
            _frstBuyGoldCardTimer = value;
            PlayerPrefs.SetString("_frstBuyGoldCardTimer", _frstBuyGoldCardTimer);
        }
        get
        {
            _frstBuyGoldCardTimer = PlayerPrefs.GetString("_frstBuyGoldCardTimer", "-1");

            return _frstBuyGoldCardTimer;
        }
    }
    /// <summary>
    /// Runs once on start: wires the buy and receive buttons of both cards, then sets each card's
    /// visible button from the stored state.
    /// </summary>
    void Start()
    {
        //这种方法适用于黄金会员卡
        goldCardBtn.onClick.AddListener(goldCardBtnOnClick);
        // Receiving gold hides the buy and receive buttons, grants the daily reward, sets state 1
        // and stamps the current time so initGoldCard shows the received button again until the
        // date changes.
        receiveBtn2.onClick.AddListener(() =>
        {
            goldCardBtn.gameObject.SetActive(false);
            receiveBtn2.gameObject.SetActive(false);
            receiveOverBtn2.gameObject.SetActive(true);
            GameManager.Instance.OnSaveGameDiamond(60);
            GameManager.Instance.OnAddItem(GameSupport.ITEM_TYPE.BLOOD_BOX, 3);
            GameManager.Instance.OnAddItem(GameSupport.ITEM_TYPE.IRON, 3);
            IsReceiveGoldCard = 1;
            //存储领取的时间
            SetGoldSilverCardData(System.DateTime.Now);


        });
        silverCardBtn.onClick.AddListener(silverCardBtnOnClick);
        receiveBtn1.onClick.AddListener(() =>
        {
            silverCardBtn.gameObject.SetActive(false);
            receiveBtn1.gameObject.SetActive(false);
            receiveOverBtn1.gameObject.SetActive(true);
            GameManager.Instance.OnAddItem(GameSupport.ITEM_TYPE.BLOOD_BOX, 1);
            GameManager.Instance.OnAddItem(GameSupport.ITEM_TYPE.IRON, 1);
            GameManager.Instance.OnSaveGameDiamond(10);
            SetReceiveSilverCardData(System.DateTime.Now);
            // The setter's PlayerPrefs.Save also writes the receive time stored on the line above.
            IsReceiveSilverCard = 1;
            Debug.LogError("领取状态" + IsReceiveSilverCard);
            //今日已经领取过
            Debug.LogError("今日已经领取");


        });
        initSilverCard();
        initGoldCard();

    }

    void Update()
    {

    }
    public void goldCardBtnOnClick()
    {
        // Only starts the payment; the card is recorded as bought when goldCardBtnCallFun is
        // called.
        GameObject.FindObjectOfType<SDKManager>().UPay("黄金VIP", "每天登陆领取：钻石×60、急救包×3、钢铁盔甲×3", 5800, 1019);
    }
    /// <summary>
    /// 是否领取了白银月卡
    /// </summary>
    public int IsReceiveSilverCard
    {
        set
        {
            _isReceiveSilverCard = value;
            PlayerPrefs.SetInt("_isReceiveSilverCard", _isReceiveSilverCard);
            PlayerPrefs.Save();
        }
        get
        {
            _isReceiveSilverCard = PlayerPrefs.GetInt("_isReceiveSilverCard", -1);
            return _isReceiveSilverCard;
        }
    }
    public void goldCardBtnCallFun()
    {
        // Every purchase overwrites the start time, so the 30-day window restarts from now.
        FrstBuyGoldCardTimer = System.DateTime.Now.ToString();
        Debug.LogError(FrstBuyGoldCardTimer + "-----");
        IsReceiveGoldCard = 0;
        Debug.LogError("黄金月卡领取状态：+" + IsReceiveGoldCard);

        goldCardBtn.gameObject.SetActive(false);
        receiveBtn2.gameObject.SetActive(true);
        receiveOverBtn2.gameObject.SetActive(false);


    }
    /// <summary>
    /// 设置领取了黄金会员的时间
    /// </summary>
    public void SetGoldSilverCardData(DateTime data)
    {
        PlayerPrefs.SetString("GoldCardData", data.ToString());

    }
    /// <summary>
    /// 读取领取黄金会员的时间
    /// </summary>
    /// <returns></returns>
    public string GetGoldSilverCardData()
    {
        if (PlayerPrefs.HasKey("GoldCardData"))
        {
            return PlayerPrefs.GetString("GoldCardData");
        }
        // With no stored time this returns DateTime.MinValue as text, which is never the current
        // date, so initGoldCard takes its not-same-day branch and opens receiving.
        return DateTime.MinValue.ToString();
    }
    public bool isBuyGoldCardTimerEnd()
    {

        if (FrstBuyGoldCardTimer == "-1")
        {
            return true;
        }

        System.TimeSpan Before;
        System.DateTime DTBefore = System.DateTime.Parse(FrstBuyGoldCardTimer);
        Before = new System.TimeSpan(DTBefore.Ticks);
        System.TimeSpan Now = new System.TimeSpan(System.DateTime.Now.Ticks);
        // Duration makes the gap absolute, so a stored time in the future is measured the same way
        // as one in the past.
        System.TimeSpan DValue = Before.Subtract(Now).Duration();
        Debug.Log("resume  List  " + DValue.Days+"   "+DValue.Hours+"  "+DValue.Minutes);
        // Only whole days count and the test is strictly greater: bought 30 days 23 hours ago
        // gives Days 30 and the card is still active; 31 days gives true.
        if (DValue.Days > 30)
        {

            return true;
        }
        else
        {

            return false;
        }

    }
    /// <summary>
    /// 初始化黄金会员月卡
    /// </summary>
    public void initGoldCard()
    {
        Debug.LogError("初始化时候的状态："+ IsReceiveGoldCard+"时间是否到期:" + isBuyGoldCardTimerEnd());
        // An unbought or expired gold card shows only the buy button and stops here, leaving the
        // stored receive time untouched.
        if (IsReceiveGoldCard == -1 || isBuyGoldCardTimerEnd())
        {
            goldCardBtn.gameObject.SetActive(true);
            receiveBtn2.gameObject.SetActive(false);
            receiveOverBtn2.gameObject.SetActive(false);
            return;
        }
        else
        {
            lastReceiveGoldCard = DateTime.Parse(GetGoldSilverCardData());
            today = DateTime.Now;
            if (isOneDayBySilverCard(lastReceiveGoldCard, today))
            {
                //未领取
                if (IsReceiveGoldCard == 0)
                {
                    receiveBtn2.gameObject.SetActive(true);
                    goldCardBtn.gameObject.SetActive(false);
                    receiveOverBtn2.gameObject.SetActive(false);

                }
                else
                {
                    receiveBtn2.gameObject.SetActive(false);
                    goldCardBtn.gameObject.SetActive(false);
                    receiveOverBtn2.gameObject.SetActive(true);
                    // Rewrites state 1 so that any value other than 0 on the same day ends up
                    // stored as received.
                    IsReceiveGoldCard = 1;
                    //今日已经领取过
                    Debug.LogError("//今日已经领取过");
                }

            }
            else
            {
                // A new calendar day resets the state to 0, which reopens receiving once per day
                // while the card is active.
                IsReceiveGoldCard = 0;
                receiveBtn2.gameObject.SetActive(true);
                goldCardBtn.gameObject.SetActive(false);
                receiveOverBtn2.gameObject.SetActive(false);
                Debug.LogError("不是同一天");
            }
        }
    }

    /// <summary>
    /// 初始化白银会员月卡
    /// </summary>
    public void initSilverCard()
    {
        // Same decision as initGoldCard, using the silver keys and isBuySilverCardTimerEnd.
        if (IsReceiveSilverCard == -1 || isBuySilverCardTimerEnd())
        {
            silverCardBtn.gameObject.SetActive(true);
            receiveBtn1.gameObject.SetActive(false);
            receiveOverBtn1.gameObject.SetActive(false);
            return;
        }
        else
        {
            // The receive time is parsed with DateTime.Parse in the current culture, matching how
            // SetReceiveSilverCardData wrote it with ToString.
            lastReceiveSilverCard = DateTime.Parse(GetReceiveSilverCardData());
            Debug.LogError("上次领取的时间" + lastReceiveSilverCard);
            today = DateTime.Now;

            Debug.LogError("是否是同一天：" + isOneDayBySilverCard(lastReceiveSilverCard, today));

            //上次领取白银卡的时间为today的那一天的时候
            if (isOneDayBySilverCard(lastReceiveSilverCard, today))
            {
                Debug.LogError("领取状态:" + IsReceiveSilverCard);
                //未领取
                if (IsReceiveSilverCard == 0)
                {
                    receiveBtn1.gameObject.SetActive(true);
                    silverCardBtn.gameObject.SetActive(false);
                    receiveOverBtn1.gameObject.SetActive(false);
                    Debug.LogError("//未领取");

                }
                else
                {
                    receiveBtn1.gameObject.SetActive(false);
                    silverCardBtn.gameObject.SetActive(false);
                    receiveOverBtn1.gameObject.SetActive(true);
                    IsReceiveSilverCard = 1;
                    //今日已经领取过
                    Debug.LogError("//今日已经领取过");
                }

            }
            else
            {
                IsReceiveSilverCard = 0;
                receiveBtn1.gameObject.SetActive(true);
                silverCardBtn.gameObject.SetActive(false);
                receiveOverBtn1.gameObject.SetActive(false);
                Debug.LogError("不是同一天");
            }
        }
    }
    /// <summary>
    /// 设置领取白银会员的时间
    /// </summary>
    public void SetReceiveSilverCardData(DateTime data)
    {
        PlayerPrefs.SetString("silverCardData", data.ToString());

    }
    DateTime lastReceiveSilverCard;
    /// <summary>
    /// 读取领取白银会员的时间
    /// </summary>
    /// <returns></returns>
    public string GetReceiveSilverCardData()
    {
        if (PlayerPrefs.HasKey("silverCardData"))
        {
            return PlayerPrefs.GetString("silverCardData");
        }
        return DateTime.MinValue.ToString();
    }


    public void silverCardBtnOnClick()
    {

        GameObject.FindObjectOfType<SDKManager>().UPay("白银VIP", "每天登陆领取：钻石×10、急救包×1、钢铁盔甲×1", 2800, 1018);

    }
    /// <summary>
    /// 购买白银月卡成功之后
    /// </summary>
    public void silverCardBtnCallFun()
    {
        FrstBuySilverCardTimer = System.DateTime.Now.ToString();
        silverCardBtn.gameObject.SetActive(false);
        // State 0 opens receiving right after buying, even if a reward was already received today.
        IsReceiveSilverCard = 0;
        Debug.LogError("领取状态：+" + IsReceiveSilverCard);

        receiveBtn1.gameObject.SetActive(true);
        receiveOverBtn1.gameObject.SetActive(false);

    }
    /// <summary>
    /// 是否已经过了购买月卡30天
    /// </summary>
    /// <returns></returns>
    public bool isBuySilverCardTimerEnd()
    {

        // Same 30-day rule as isBuyGoldCardTimerEnd, based on the silver purchase time.
        if (FrstBuySilverCardTimer == "-1")
        {
            return true;
        }

        System.TimeSpan Before;
        System.DateTime DTBefore = System.DateTime.Parse(FrstBuySilverCardTimer);
        Before = new System.TimeSpan(DTBefore.Ticks);
        System.TimeSpan Now = new System.TimeSpan(System.DateTime.Now.Ticks);
        System.TimeSpan DValue = Before.Subtract(Now).Duration();
        Debug.Log("resume  List  " + DValue.Days + "   " + DValue.Hours + "  " + DValue.Minutes);
        if (DValue.Days > 30)
        {

            return true;
        }
        else
        {

            return false;
        }

    }
    public bool isOneDayBySilverCard(DateTime t1, DateTime t2)
    {
        // Compares year, month and day and ignores the time of day: 23:59 and 00:01 of the next
        // day give false, 00:01 and 23:59 of the same day give true.
        return t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day;
    }
}
