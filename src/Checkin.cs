/*
 * Runs the daily check-in panel. OnShow pushes the panel onto the home UI stack, activates it and
 * calls show. show reads the zero-based current day from GameManager and moves a highlight onto
 * that day's slot. While the daily-reward flag is set, it grants that day's gift, plus a bonus set
 * on the last day of each block, then clears the flag. It then fills the daily and bonus slots and
 * marks earlier days from the saved status list. Close deactivates the panel and pops the same UI
 * stack, so it pairs with OnShow.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Checkin : MonoBehaviour {
	public IAPHOTItemController iAPHOTItemController;
	public List<CheckinGift> listCheckinGift;
	public List<CheckinGift> listExtraCheckingGift;
	public GameObject objHighLight;
	public Text txtTotalDayCheckin;
	public Text txtCurrentBlock;
	public LookCheckinPopupController _lookCheckinPopupController;
	int currentBlock;
	int currentDay;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void show(){
		currentDay = GameManager.Instance.OnGetCurrentDayCheckIn ();
		objHighLight.SetActive (true);
		// currentDay indexes listCheckinGift and dailyGifts directly, so it must be below both
		// counts.
		objHighLight.transform.position = listCheckinGift [currentDay].imgIcon.transform.position;

		if (GameAnalys.Instance.isDailyReward) {
			// The month-card callback runs for days 0 to 28 only while IsBuyMonthCard is 1, and
			// day 29 sets that flag back to 0.
			if (currentDay <= 28) {
				if (iAPHOTItemController.IsBuyMonthCard == 1) {
					iAPHOTItemController.monthCardCallBack ();
				}
			}
			onClaimReward (GameManager.Instance.checkinGiftData.dailyGifts [currentDay].type, GameManager.Instance.checkinGiftData.dailyGifts [currentDay].quantity);

			// Days 4, 14 and 29 end the 5, 15 and 30 day blocks, so they grant extraGifts 0, 1 and
			// 2 on top of the daily gift.
			if (currentDay == 4) {
				for (int i = 0; i < GameManager.Instance.checkinGiftData.extraGifts [0].gifts.Count; i++) {
					onClaimReward (GameManager.Instance.checkinGiftData.extraGifts [0].gifts [i].type, GameManager.Instance.checkinGiftData.extraGifts [0].gifts [i].quantity);
				}
			} else if (currentDay == 14) {
				for (int i = 0; i < GameManager.Instance.checkinGiftData.extraGifts [1].gifts.Count; i++) {
					onClaimReward (GameManager.Instance.checkinGiftData.extraGifts [1].gifts [i].type, GameManager.Instance.checkinGiftData.extraGifts [1].gifts [i].quantity);
				}
			} else if (currentDay == 29) {
				for (int i = 0; i < GameManager.Instance.checkinGiftData.extraGifts [2].gifts.Count; i++) {
					onClaimReward (GameManager.Instance.checkinGiftData.extraGifts [2].gifts [i].type, GameManager.Instance.checkinGiftData.extraGifts [2].gifts [i].quantity);
				}
				iAPHOTItemController.IsBuyMonthCard = 0;
			}

			// Clearing the flag here means reopening the panel shows the gifts again without
			// granting them a second time.
			GameAnalys.Instance.isDailyReward = false;

			if (currentDay == 0) {
				GameManager.Instance.OnSaveCurrentDayCheckIn (0);
			}
		}


		setupCheckinGiftData ();
		// For example, day 7 falls in block 1, so the counter reads 8 and the label reads /15
		// days.
		if (currentDay < 5) {
			currentBlock = 0;
		} else if (currentDay < 15) {
			currentBlock = 1;
		} else {
			currentBlock = 2;
		}
		// This must come after currentBlock is set, since it picks the bonus list and label by
		// that value.
		setupExtraCheckinGiftData ();


		List<int> lStatus = GameManager.Instance.StatusCheckin;

		// A status of 1 shows the done marker and any value other than 0 or 1 shows the undone
		// marker. The first 0 stops the scan, leaving later slots as they were.
		for (int i = 0; i < lStatus.Count; i++) {
			if (lStatus [i] == 0)
				break;
			else if (lStatus [i] == 1) {
				listCheckinGift [i].objDone.SetActive (true);
			} else {
				listCheckinGift [i].objUnDone.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Maps a gift type code to a GameManager grant. Type 7 and any unlisted code grant nothing,
	/// and type 8 adds the weapon without using quantity.
	/// </summary>
	private void onClaimReward(int type,int quantity){
		switch (type) {
		case 1:
			GameManager.Instance.OnAddItem (GameSupport.ITEM_TYPE.IRON, quantity);
			break;
		case 2:
			GameManager.Instance.OnSaveGameGold (quantity);
			break;
		case 3:
			GameManager.Instance.OnAddItem (GameSupport.ITEM_TYPE.SHOE_SPEED, quantity);
			break;
		case 4:
			GameManager.Instance.OnAddItem (GameSupport.ITEM_TYPE.POWER_DRINK, quantity);
			break;
		case 5:
			GameManager.Instance.OnAddItem (GameSupport.ITEM_TYPE.BLOOD_BOX, quantity);
			break;
		case 6:
			GameManager.Instance.OnSaveGameDiamond (quantity);
			break;
		case 8:
			GameManager.Instance.OnAddNewArm (GameSupport.PLAYER_ARMS.GATLING_GUN);
			break;
		}
	}

	void setupCheckinGiftData(){
		for (int i = 0; i < GameManager.Instance.checkinGiftData.dailyGifts.Count; i++) {
			listCheckinGift [i].SetupNormalData (GameManager.Instance.checkinGiftData.dailyGifts [i]);
		}
	}

	void setupExtraCheckinGiftData(){
		// Only as many bonus slots are filled as the block has gifts, so listExtraCheckingGift
		// needs at least that many entries.
		for (int i = 0; i < GameManager.Instance.checkinGiftData.extraGifts[currentBlock].gifts.Count; i++) {
			listExtraCheckingGift [i].SetupExtraData (GameManager.Instance.checkinGiftData.extraGifts [currentBlock].gifts [i]);
		}
		txtTotalDayCheckin.text = (currentDay + 1).ToString ();
		switch (currentBlock) {
		case 0:
			txtCurrentBlock.text = "/5 天";
			break;
		case 1:
			txtCurrentBlock.text = "/15 天";
			break;
		case 2:
			txtCurrentBlock.text = "/30 天";
			break;
		}
	}

	/// <summary>
	/// Pops the home UI stack entry that OnShow pushed.
	/// </summary>
	public void Close(){
		this.gameObject.SetActive (false);
		UIHomeHandle.Instance.currentUI.Pop ();
	}

	public void OnShow(){
		UIHomeHandle.Instance.currentUI.Push (GameSupport.HOME_PANEL_UI.Checkin);
		this.gameObject.SetActive (true);
		show ();
	}

	public void OnBtnLookClick(){
		_lookCheckinPopupController.OnShow ();
	}
}
