/*
 * Shows the mission list: OnShow and OnUpdateMission both copy GameManager's mission models into
 * the MissionItem views by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMissionHandle : MonoBehaviour {

	public RectTransform rectPanelMission;
	public Image imgMissionBG;

	public List<MissionItem> listMissionItem;

	public void OnUpdateMission(){
		onSetData();
	}

	public void OnShow(){
		onSetData ();
	}

	public void onHide(){
	}

	private void onLockButtons()
	{
		for (int i=0; i<listMissionItem.Count;i++)
		{
			listMissionItem [i].OnLockButton ();
		}
	}

	private void onUnLockButtons()
	{
		for (int i=0; i<listMissionItem.Count;i++)
		{
			listMissionItem [i].OnUnLockButton ();
		}
	}

	void onSetData()
	{
		List<ModelMission> list = GameManager.Instance.OnGetListModelMission ();
		// The model list must not be longer than listMissionItem; surplus views keep their earlier
		// data.
		for (int i = 0; i < list.Count; i++) 
		{
			listMissionItem [i].OnSetData (list [i]);
		}
	}

	void onClickButtonCloseMission(){
		Debug.Log ("onClickButtonCloseMission");
		onHide ();
	}
}
