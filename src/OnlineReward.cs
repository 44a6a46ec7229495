/*
 * Drives an online-reward panel whose contents depend on GameManager's LevelOnlineReward and
 * ForceGetOnlineReward. While the panel is open and the level is below 6, a one-second timer
 * updates the countdown text and fills the reward slots once. The claim button only requests an ad
 * through SDKManager. The Messenger message "101" runs OnClickClaimCallBack, which grants the
 * shown gold, diamonds and items, writes a PlayerPrefs record, resets the panel, slides it closed
 * and restarts the count. Opening and closing slide the panel with DOTween, with the back action
 * locked until each slide finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using GameSupport;

public class OnlineReward : MonoBehaviour
{
    public RectTransform panel;
    public Image[] listImageIcon;
    public Text[] listText;
    public GameObject[] listItem;

    public Text txtTime;
    public GameObject objWarning;
    public GameObject objRemainTime;

    public GameObject BtnClaim;
    public GameObject BtnClaimOff;

    /// <summary>
    /// Items to grant, by slot; show assigns only slots 1 and 2, and slot 0 on screen always holds
    /// gold.
    /// </summary>
    ModelItem[] modelItemReward = new ModelItem[3];
    /// <summary>
    /// Zero means nothing of that kind is granted in OnClickClaimCallBack.
    /// </summary>
    ProtectedInteger goldReward;
    ProtectedInteger diamondReward;

    /// <summary>
    /// Becomes true once show has filled the slots, so the per-second auto-show runs it only once;
    /// resetData clears it after a claim.
    /// </summary>
    bool isShowingData;
    /// <summary>
    /// The panel sits 1200 units up when closed and at the origin when open, and each slide takes
    /// timeTween seconds.
    /// </summary>
    Vector2 startMissionAchievementBG = new Vector2 (0.0f, 1200.0f);
    Vector2 endMissionAchievementBG = Vector2.zero;
    float timeTween = 0.5f;
    /// <summary>
    /// Created in Awake so they exist before show or the claim callback reads or sets them.
    /// </summary>
    void Awake(){
        goldReward = new ProtectedInteger (0);
        diamondReward = new ProtectedInteger (0);
    }

    void Start(){
        // Unity's overloaded != treats a destroyed component as null, so a "101" message arriving
        // after this panel is destroyed does nothing.
        Messenger.AddListener("101", () =>
            {
                if (this != null) OnClickClaimCallBack ();
            });
    }

    void OnEnable(){
        // Pushed on every enable and popped by OnClickClose after the slide-out.
        UIHomeHandle.Instance.currentUI.Push (HOME_PANEL_UI.OnlineReward);

        // At level 6 or above the warning replaces the countdown and no timer starts; below 6,
        // tickTime runs now and then every second until OnDisable cancels it.
        if (GameManager.Instance.LevelOnlineReward >= 6) {
            objWarning.SetActive (true);
            objRemainTime.SetActive (false);
        } else {
            objWarning.SetActive (false);
            objRemainTime.SetActive (true);
			InvokeRepeating ("tickTime", 0, 1);
        }

        // Labels stay hidden until show fills the ones the current level uses.
        listText[0].gameObject.SetActive (false);
        listText[1].gameObject.SetActive (false);
        listText[2].gameObject.SetActive (false);
    }

    void OnDisable(){
		CancelInvoke ("tickTime");
    }

	/// <summary>
	/// Each frame the active claim button or its disabled twin is shown, depending on
	/// ForceGetOnlineReward.
	/// </summary>
	void Update(){
		if (GameManager.Instance.ForceGetOnlineReward) {
            BtnClaim.SetActive (true);
            BtnClaimOff.SetActive (false);
		} else {
            BtnClaim.SetActive (false);
            BtnClaimOff.SetActive (true);
        }
	}

    /// <summary>
    /// Runs after a claim, and the new empty item array keeps already granted items from being
    /// granted again on the next claim.
    /// </summary>
    private void resetData(){
		GameManager.Instance.ForceGetOnlineReward = false;
        isShowingData = false;
        modelItemReward = new ModelItem[3];

        listImageIcon [0].gameObject.SetActive (false);
        listImageIcon [1].gameObject.SetActive (false);
        listImageIcon [2].gameObject.SetActive (false);

        listText [0].gameObject.SetActive (false);
        listText [1].gameObject.SetActive (false);
        listText [2].gameObject.SetActive (false);

        listItem [0].SetActive (false);
        listItem [1].SetActive (false);
        listItem [2].SetActive (false);

        goldReward.set (0);
        diamondReward.set (0);
    }

    void handleAutoShow(){
		if (!isShowingData) {
			show();
		}
    }

    /// <summary>
    /// When ForceGetOnlineReward is true the level used is one lower; for example,
    /// LevelOnlineReward 3 with the flag set gives case 2: 500 gold and 3 SHOE_SPEED. Levels
    /// outside 0 to 5 match no case, so every slot stays hidden and both amounts stay zero.
    /// </summary>
    void show(){
        goldReward.set (0);
        diamondReward.set (0);

        listItem [0].SetActive (false);
        listItem [1].SetActive (false);
        listItem [2].SetActive (false);

		Debug.Log ("GameManager.Instance.LevelOnlineReward  " + GameManager.Instance.LevelOnlineReward);
		int levelReward = GameManager.Instance.LevelOnlineReward;
		if (GameManager.Instance.ForceGetOnlineReward) {
			levelReward -= 1;
		}
		switch (levelReward) {
		// Level 0 fills only the gold slot.
		case 0:
			listItem [0].SetActive (true);
			goldReward.set (500);

			listText [0].text = "+" + goldReward.get ().ToString ();
			listText [0].gameObject.SetActive (true);

			listImageIcon [0].sprite = ResourceHomeHandle.Instance.spriteGold;
			listImageIcon [0].gameObject.SetActive (true);
			break;

		case 1:
			listItem [0].SetActive (true);
			listText [0].gameObject.SetActive (true);
			goldReward.set (500);

			listText [0].text = "+" + goldReward.get ().ToString ();
			listImageIcon [0].sprite = ResourceHomeHandle.Instance.spriteGold;
			listImageIcon [0].gameObject.SetActive (true);

			listItem [1].SetActive (true);
			listImageIcon [1].gameObject.SetActive (true);
			// The default model's quantity is replaced by the reward amount on the next line.
			modelItemReward [1] = DataManager.OnGetModelItemDefault (ITEM_TYPE.POWER_DRINK, -1);
			modelItemReward [1].quantity.set (2);

			listImageIcon [1].sprite = ResourceHomeHandle.Instance.OnGetIconItem (modelItemReward [1].type);
			listText [1].text = "+" + modelItemReward [1].quantity.get ().ToString ();
			listText [1].gameObject.SetActive (true);
			break;

		case 2:
			listItem [0].SetActive (true);
			listItem [1].SetActive (true);
			listText [0].gameObject.SetActive (true);
			goldReward.set (500);
			
			listText [0].text = "+" + goldReward.get ().ToString ();
			listImageIcon [0].sprite = ResourceHomeHandle.Instance.spriteGold;
			listImageIcon [0].gameObject.SetActive (true);
			
			listImageIcon [1].gameObject.SetActive (true);
			modelItemReward [1] = DataManager.OnGetModelItemDefault (ITEM_TYPE.SHOE_SPEED, -1);
			modelItemReward [1].quantity.set (3);
			
			listImageIcon [1].sprite = ResourceHomeHandle.Instance.OnGetIconItem (modelItemReward [1].type);
			listText [1].text = "+" + modelItemReward [1].quantity.get ().ToString ();
			listText [1].gameObject.SetActive (true);
			break;

		case 3:
			listItem [0].SetActive (true);
			listItem [1].SetActive (true);
			listImageIcon [0].gameObject.SetActive (true);
			listText [0].gameObject.SetActive (true);
			goldReward.set (500);
			
			listText [0].text = "+" + goldReward.get ().ToString ();
			listImageIcon [0].sprite = ResourceHomeHandle.Instance.spriteGold;

			listImageIcon [1].gameObject.SetActive (true);
			modelItemReward [1] = DataManager.OnGetModelItemDefault (ITEM_TYPE.BLOOD_BOX, -1);
			modelItemReward [1].quantity.set (2);
			
			listImageIcon [1].sprite = ResourceHomeHandle.Instance.OnGetIconItem (modelItemReward [1].type);
			listText [1].text = "+" + modelItemReward [1].quantity.get ().ToString ();
			listText [1].gameObject.SetActive (true);
			break;

		case 4:
			listItem [0].SetActive (true);
			listItem [1].SetActive (true);
			goldReward.set (1000);
			
			listText [0].text = "+" + goldReward.get ().ToString ();
			listText [0].gameObject.SetActive (true);
			listImageIcon [0].sprite = ResourceHomeHandle.Instance.spriteGold;
			listImageIcon [0].gameObject.SetActive (true);
			listImageIcon [1].gameObject.SetActive (true);
			modelItemReward [1] = DataManager.OnGetModelItemDefault (ITEM_TYPE.IRON, -1);
			modelItemReward [1].quantity.set (1);
			
			listImageIcon [1].sprite = ResourceHomeHandle.Instance.OnGetIconItem (modelItemReward [1].type);
			listText [1].text = "+" + modelItemReward [1].quantity.get ().ToString ();
			listText [1].gameObject.SetActive (true);
			break;

		// The top level uses all three slots: 1000 gold, then 20 diamonds in slot 1 (so no item is
		// stored there), then one IRON in slot 2.
		case 5:
			listItem [0].SetActive (true);
			listItem [1].SetActive (true);
			listItem [2].SetActive (true);
			goldReward.set (1000);
			
			listText [0].text = "+" + goldReward.get ().ToString ();
			listText [0].gameObject.SetActive (true);
			listImageIcon [0].sprite = ResourceHomeHandle.Instance.spriteGold;
			listImageIcon [0].gameObject.SetActive (true);
			
			listImageIcon [1].gameObject.SetActive (true);
			diamondReward.set (20);
			
			listText [1].text = "+" + diamondReward.get ().ToString ();
			listText [1].gameObject.SetActive (true);
			listImageIcon [1].sprite = ResourceHomeHandle.Instance.spriteDiamond;
			
			listImageIcon [2].gameObject.SetActive (true);
			modelItemReward [2] = DataManager.OnGetModelItemDefault (ITEM_TYPE.IRON, -1);
			modelItemReward [2].quantity.set (1);
			
			listImageIcon [2].sprite = ResourceHomeHandle.Instance.OnGetIconItem (modelItemReward [2].type);
			listText [2].text = "+" + modelItemReward [2].quantity.get ().ToString ();
			listText [2].gameObject.SetActive (true);
			break;
		}
		// Set even when no case matched, so the auto-show won't retry.
		isShowingData = true;
    }

	/// <summary>
	/// The text refreshes every second, and the first tick fills the slots if ShowOnlineReward has
	/// not already done so.
	/// </summary>
	void tickTime(){
		if(gameObject.activeSelf) {
            txtTime.text = GameManager.Instance.GetRemainTimeString ();

			handleAutoShow();
		}
	}

	/// <summary>
	/// Back is locked during the slide-out. Deactivating the object afterwards triggers OnDisable,
	/// which stops the timer.
	/// </summary>
	public void OnClickClose(){
		UIHomeHandle.Instance.OnLockBack ();
        panel.DOAnchorPos (startMissionAchievementBG, timeTween).OnComplete (() => {
            this.gameObject.SetActive (false);
            UIHomeHandle.Instance.currentUI.Pop ();
            UIHomeHandle.Instance.OnUnLockBack ();
        });
    }

	/// <summary>
	/// Grants nothing itself; the grant happens only in OnClickClaimCallBack.
	/// </summary>
	public void OnClickClaim(){
        FindObjectOfType<SDKManager> ().ShowAdvertising (ShowAdvertisingCode._SHIPIN, "10", "", EventTypeCodeRewardADSCode._eventRewardCodeIndex);
    }

	/// <summary>
	/// Only nonzero amounts and non-null item slots are granted. The record is written before
	/// resetData and StartCountOnlineReward run, and StartCountOnlineReward comes last.
	/// </summary>
	public void OnClickClaimCallBack(){
		if (goldReward.get () != 0) {
            GameManager.Instance.OnSaveGameGold (goldReward.get ());
			UIHomeHandle.Instance.OnUpdateGold ();
		}

		if (diamondReward.get () != 0) {
			GameManager.Instance.OnSaveGameDiamond(diamondReward.get());
            UIHomeHandle.Instance.OnUpdateDiamond ();
		}

		if (modelItemReward [0] != null) {
			GameManager.Instance.OnRewardItem (modelItemReward[0]);
		}
		if (modelItemReward [1] != null) {
			GameManager.Instance.OnRewardItem (modelItemReward[1]);
		}
		if (modelItemReward [2] != null) {
			GameManager.Instance.OnRewardItem (modelItemReward[2]);
		}

		// Stores the local time string, a hyphen and the LevelOnlineReward value as it stands
		// before the count restarts, for example "<time>-3".
		GameSupport.GameSupportUI.OnSetStringPlayerPrefs ("DateTimeGetOnlineReward", DateTime.Now.ToString()+"-"+GameManager.Instance.LevelOnlineReward);
		resetData();
		OnClickClose ();

        GameManager.Instance.StartCountOnlineReward ();
	}

	/// <summary>
	/// Activating the object runs OnEnable, which pushes the UI entry and starts the timer, before
	/// show fills the slots and the panel slides to the origin.
	/// </summary>
	public void ShowOnlineReward(){
		UIHomeHandle.Instance.OnLockBack ();
		this.gameObject.SetActive (true);
		show ();
        panel.DOAnchorPos (endMissionAchievementBG, timeTween).OnComplete (() => {
            UIHomeHandle.Instance.OnUnLockBack ();
        });
    }
}
