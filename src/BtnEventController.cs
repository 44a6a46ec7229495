/*
 * Shows a timed event button on the map screen with a countdown to one day after the event's
 * stored time. The panel is hidden when the countdown ends or when the event is flagged as not
 * shown. A tap opens the store from the map or from either upgrade panel.
 */
using GameSupport;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BtnEventController : MonoBehaviour
{
    public Text btnEventTimer;

    private long totalTimer;

    public EventTrigger btnEvent;

    public GameObject eventConten;

    private string stTemp;

    public BtnEventController()
    {
    }

    private void Start()
    {
        // The deadline is the event's stored DateTime binary value plus one day, kept in binary
        // form for the comparison in Update.
        this.totalTimer = DateTime.FromBinary(GameManager.Instance.modelEvent.dateTime).AddDays(1).ToBinary();
        GameSupportUI.OnInitButton(this.btnEvent, (() => this.OnClickBtn()), "click_button");
        this.OnShowButtonEvent();
    }

    private void Update()
    {
        // The difference of the two binary values is rebuilt as a DateTime, and its hour, minute
        // and second fields are printed with zero padding. For example, 5 h 7 min 3 s shows as
        // "05:07:03". The panel hides once the difference is zero or less.
        long binary = this.totalTimer - DateTime.Now.ToBinary();
        if (binary > 0L)
        {
            DateTime dateTime = DateTime.FromBinary(binary);
            this.stTemp = string.Empty;
            if (dateTime.Hour < 10)
            {
                this.stTemp = string.Concat(this.stTemp, "0");
            }
            this.stTemp = string.Concat(this.stTemp, dateTime.Hour.ToString(), ":");
            if (dateTime.Minute < 10)
            {
                this.stTemp = string.Concat(this.stTemp, "0");
            }
            this.stTemp = string.Concat(this.stTemp, dateTime.Minute.ToString(), ":");
            if (dateTime.Second < 10)
            {
                this.stTemp = string.Concat(this.stTemp, "0");
            }
            this.stTemp = string.Concat(this.stTemp, dateTime.Second.ToString());
            this.btnEventTimer.text = this.stTemp;
        }
        else
        {
            this.OnHideButtonEvent();
        }
    }

    public void OnClickBtn()
    {
        UnityEngine.Debug.Log("onClickButtonEvent");
        MAP_PANEL_UI mapPanel = UIMapHandle.Instance.mapPanel;
        // Only from the map does a tap also switch mapPanel to STORE and lock the map and level
        // selection. From the upgrade panels it only opens the store, and from other panels it
        // does nothing.
        if (mapPanel == MAP_PANEL_UI.MAP)
        {
            UIStoreHandle.Instance.OnShow();
            UIMapHandle.Instance.mapPanel = MAP_PANEL_UI.STORE;
            UIMapHandle.Instance.OnLockMap();
            UIMapHandle.Instance.OnLockSelectLevel();
        }
        else if (mapPanel == MAP_PANEL_UI.UPGRADE_PLAYER)
        {
            UIStoreHandle.Instance.OnShow();
        }
        else if (mapPanel == MAP_PANEL_UI.UPGRADE_WEAPON)
        {
            UIStoreHandle.Instance.OnShow();
        }
    }

    public void OnHideButtonEvent()
    {
        this.eventConten.gameObject.SetActive(false);
    }

    public void OnShowButtonEvent()
    {
        if (GameManager.Instance.modelEvent.isShowEvent)
        {
            this.eventConten.gameObject.SetActive(true);
        }
        else
        {
            this.OnHideButtonEvent();
        }
    }
}
