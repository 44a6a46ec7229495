/*
 * Drives one row of the daily mission list. OnSetData stores a ModelMission and fills the texts,
 * progress bar and claim button from it. A click on the claim button passes that stored mission to
 * GameManager and asks the owning panel to refresh, so OnSetData must run before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class MissionItem : MonoBehaviour
{
	public ModelMission modelMission;

	public Text txtMissionName;

	public Image imgProgress;

	public Text txtProgress;

	public EventTrigger btnClaim;

	public Image imgButtonClaim;

	public Image imgTitleClaim;

	public Text txtGoldClaim;

	public Text txtReset;

	public Image imgTickClaim;

    public UIDailyMissionPause dailyMissionPause;

	// Use this for initialization
	void Start ()
	{
		// The handler is registered once and always acts on whatever mission the latest OnSetData
		// stored.
		GameSupport.GameSupportUI.OnInitButton (btnClaim, () => onClickButtonClaim (), "click_button");
	}

	public void OnSetData (ModelMission model)
	{
		this.modelMission = model;
		txtGoldClaim.text = modelMission.goldReward.get ().ToString ("#,##0");
		txtMissionName.text = modelMission.description;
		txtProgress.text = modelMission.currentMission + "/" + modelMission.maxMission;
		// The reset moment is 24 hours after the mission began, and only its date is shown.
		DateTime timeReset = model.timeBegin.AddHours (24.0);
		txtReset.text = "重置为\n" + timeReset.ToShortDateString ();
		txtReset.resizeTextForBestFit = true;
		txtReset.resizeTextForBestFit = true;
		imgButtonClaim.gameObject.SetActive (false);
		imgTickClaim.gameObject.SetActive (false);

		// State 1 rows move to the top of their parent and show the tick instead of the claim
		// button; every other state shows the button.
		if (model.missionState == 1) {
			this.transform.SetSiblingIndex (0);
			imgButtonClaim.gameObject.SetActive (false);
			imgTickClaim.gameObject.SetActive (true);
		} else {
			imgButtonClaim.gameObject.SetActive (true);
			imgTickClaim.gameObject.SetActive (false);
		}

		onUpdateProgress ();
		onSetButtons ();
	}

	public void OnLockButton ()
	{
		// A disabled EventTrigger receives no pointer events until OnUnLockButton enables it
		// again.
		btnClaim.enabled = false;
	}

	public void OnUnLockButton ()
	{
		btnClaim.enabled = true;
	}

	private void onClickButtonClaim ()
	{
		Debug.Log ("onClickButtonClaim");
		Debug.LogError(modelMission.missionState + "aaaaaaaaaaa");
		// Only state 0 can be claimed. The pause-screen panel is refreshed when one is assigned;
		// otherwise the home quest panel is refreshed.
		if (modelMission.missionState == 0) {
			this.transform.SetSiblingIndex (0);
			GameManager.Instance.OnClaimMission (this.modelMission);
            if (this.dailyMissionPause != null) {
                dailyMissionPause.OnUpdateMission();
            } else {
                UIHomeHandle.Instance.questPanel.missionPanel.OnUpdateMission();
            }
		}
	}

	void onUpdateProgress ()
	{
		// Both fields are floats, so this is a true ratio: 3/5 gives 0.6, and 7/5 gives 1.4, which
		// is clamped to 1.
		float value = modelMission.currentMission / modelMission.maxMission;
		if (value <= 0) {
			imgProgress.fillAmount = 0;
		} else if (value >= 1) {
			imgProgress.fillAmount = 1;
		} else {
			imgProgress.fillAmount = value;
		}
	}

	void onSetButtons ()
	{
		// Unfinished missions get the gray button and the disabled title. Finished missions still
		// in state 0 get the green button and the enabled title, and any other finished state
		// keeps its current sprites. Each branch takes its sprites from the first of the map, home
		// and gameplay resource holders whose Instance is not null.
		if (modelMission.currentMission < modelMission.maxMission) {
			if(ResourceMapHandle.Instance != null){
				imgButtonClaim.sprite = ResourceMapHandle.Instance.spriteButtonGray;
				imgTitleClaim.sprite = ResourceMapHandle.Instance.spriteClaimDisable;
			}else if(ResourceHomeHandle.Instance != null){
				imgButtonClaim.sprite = ResourceHomeHandle.Instance.spriteButtonGray;
				imgTitleClaim.sprite = ResourceHomeHandle.Instance.spriteClaimDisable;
			}else if(GamePlayResources.Instance != null){
				imgButtonClaim.sprite = GamePlayResources.Instance.spriteButtonGray;
				imgTitleClaim.sprite = GamePlayResources.Instance.spriteClaimDisable;
			}
		}else if (modelMission.missionState == 0) {
			if(ResourceMapHandle.Instance != null){ 
				imgButtonClaim.sprite = ResourceMapHandle.Instance.spriteButtonGreen;
				imgTitleClaim.sprite = ResourceMapHandle.Instance.spriteClaimEnable;
			}else if(ResourceHomeHandle.Instance != null){
				imgButtonClaim.sprite = ResourceHomeHandle.Instance.spriteButtonGreen;
				imgTitleClaim.sprite = ResourceHomeHandle.Instance.spriteClaimEnable;
			}else if(GamePlayResources.Instance != null){
				imgButtonClaim.sprite = GamePlayResources.Instance.spriteButtonGreen;
				imgTitleClaim.sprite = GamePlayResources.Instance.spriteClaimEnable;
			}
		}
	}
}
