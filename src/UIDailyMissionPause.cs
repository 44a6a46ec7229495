/*
 * Fills a fixed list of mission item views from GameManager's mission models and switches their
 * buttons on or off. Models are bound by index, so listMissionItem needs at least as many entries
 * as there are missions.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIDailyMissionPause : MonoBehaviour {

    public List<MissionItem> listMissionItem;

    private Vector2 startBGPosRight = new Vector2(1700, 0);
    private Vector2 endBGPosLeft = new Vector2(-1700, 0);
    private Vector2 endBGPosCenter = Vector2.zero;

    void Start() {

    }

    #region Public Function

    public void OnUpdateMission() {
        onSetData();
    }

    public void OnShow() {
        onSetData();
        onUnLockButtons();
        onUnLockButtons();
    }

    public void onHide() {
        onLockButtons();
    }

    #endregion

    #region Private Function

    private void onLockButtons() {
        for (int i = 0; i < listMissionItem.Count; i++) {
            listMissionItem[i].OnLockButton();
        }
    }

    private void onUnLockButtons() {
        for (int i = 0; i < listMissionItem.Count; i++) {
            listMissionItem[i].OnUnLockButton();
        }
    }

    private void onSetData() {
        // Each call rereads the models from GameManager, so the views show their current data.
        var missions = GameManager.Instance.OnGetListModelMission();
        for (int i = 0; i < missions.Count; i++) {
            listMissionItem[i].OnSetData(missions[i]);
        }
    }

    void onClickButtonCloseMission() {
        Debug.Log("onClickButtonCloseMission");
        onHide();
    }
    #endregion
}
