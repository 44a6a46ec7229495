/*
 * Shows a read-only check-in progress popup with three extra-gift tiers. OnShow pushes the popup
 * onto the home UI stack, activates it, and fills each tier from the game manager's check-in data.
 * OnHide deactivates it and pops the stack. Progress labels and reached-tier markers come from the
 * stored check-in day plus one, compared against 5, 15 and 30 days.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LookCheckinPopupController : MonoBehaviour
{
    /// <summary>
    /// Each list needs at least as many slots as its matching extraGifts tier has gifts, or the
    /// indexing in setupExtraCheckinGiftData throws.
    /// </summary>
    public List<CheckinGift> listExtraCheckingGift0;
    public List<CheckinGift> listExtraCheckingGift1;
    public List<CheckinGift> listExtraCheckingGift2;
    public Text txtCheckingGift0;
    public Text txtCheckingGift1;
    public Text txtCheckingGift2;
    public GameObject imgCheckingGift0;
    public GameObject imgCheckingGift1;
    public GameObject imgCheckingGift2;
    private int currentDay;

    public void OnShow()
    {
        // This push pairs with the Pop in OnHide, so every OnShow needs a matching OnHide to keep
        // the stack balanced.
        UIHomeHandle.Instance.currentUI.Push(GameSupport.HOME_PANEL_UI.LookCheckinPopup);
        gameObject.SetActive(true);
        this.show();
    }

    private void show()
    {
        // One is added to the manager's value, so a stored 4 becomes day 5 and reaches the first
        // tier.
        currentDay = GameManager.Instance.OnGetCurrentDayCheckIn() + 1;
        this.setupExtraCheckinGiftData();
    }

    private void setupExtraCheckinGiftData()
    {
        for (int i = 0; i < GameManager.Instance.checkinGiftData.extraGifts[0].gifts.Count; i++)
            this.listExtraCheckingGift0[i].SetupExtraData(GameManager.Instance.checkinGiftData.extraGifts[0].gifts[i]);
        for (int i = 0; i < GameManager.Instance.checkinGiftData.extraGifts[1].gifts.Count; i++)
            this.listExtraCheckingGift1[i].SetupExtraData(GameManager.Instance.checkinGiftData.extraGifts[1].gifts[i]);
        for (int i = 0; i < GameManager.Instance.checkinGiftData.extraGifts[2].gifts.Count; i++)
            this.listExtraCheckingGift2[i].SetupExtraData(GameManager.Instance.checkinGiftData.extraGifts[2].gifts[i]);
        // Every marker is cleared first so a reopened popup does not keep markers from an earlier,
        // higher day.
        this.imgCheckingGift0.SetActive(false);
        this.imgCheckingGift1.SetActive(false);
        this.imgCheckingGift2.SetActive(false);
        // For example, day 14 takes the second branch and shows "5/5", "14/15" and "14/30" with
        // only the first marker on. Day 29 shows "15/15" and "29/30", and day 30 or more fills all
        // three.
        if (currentDay < 5)
        {
            this.txtCheckingGift0.text = currentDay.ToString() + "/5 天";
            this.txtCheckingGift1.text = currentDay.ToString() + "/15 天";
            this.txtCheckingGift2.text = currentDay.ToString() + "/30 天";
        }
        else if (currentDay < 15)
        {
            this.txtCheckingGift0.text = "5/5 天";
            this.txtCheckingGift1.text = currentDay.ToString() + "/15 天";
            this.txtCheckingGift2.text = currentDay.ToString() + "/30 天";
            this.imgCheckingGift0.SetActive(true);
        }
        else if (currentDay <= 29)
        {
            this.txtCheckingGift0.text = "5/5 天";
            this.txtCheckingGift1.text = "15/15 天";
            this.txtCheckingGift2.text = currentDay.ToString() + "/30 天";
            this.imgCheckingGift0.SetActive(true);
            this.imgCheckingGift1.SetActive(true);
        }
        else
        {
            this.txtCheckingGift0.text = "5/5 天";
            this.txtCheckingGift1.text = "15/15 天";
            this.txtCheckingGift2.text = "30/30 天";
            this.imgCheckingGift0.SetActive(true);
            this.imgCheckingGift1.SetActive(true);
            this.imgCheckingGift2.SetActive(true);
        }
    }

    public void OnHide()
    {
        gameObject.SetActive(false);
        UIHomeHandle.Instance.currentUI.Pop();
    }
}
