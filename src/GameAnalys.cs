/*
 * Tracks one level's play statistics in a single object that survives scene loads: kills split by
 * weapon, passed levels, the distinct weapons used, and win or loss flags. OnSetData resets the
 * counters at the start of a level and reloads the stored loss count. OnGameWin and OnGameOver
 * then report the result through APIController. A win also computes a rank and adds the counters
 * into GameManager's missions. The isGameWin and isGameOver flags make each result count once per
 * level until OnSetData clears them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameSupport;

public class GameAnalys : MonoBehaviour {

	public GameSupport.MAP_TYPES mapType { get; private set; }
	public int levelID { get; private set; }
	public int rank { get; private set; }
	public int zombieDead { get; private set; }
	public int zombieDeadSword { get; private set; }
	public int zombieDeadGun { get; private set; }
	public int passLevel { get; private set; }
	public bool isDailyReward { get;  set; }
	public bool isAutoLoadNextLevel { get; private set; }

	/// <summary>
	/// Instance
	/// </summary>
	public static GameAnalys Instance { get; private set; }

	/// <summary>
	/// Game Đã hoàn thành
	/// </summary>
	private bool isGameWinCombo;

	/// <summary>
	/// Số lần Thua
	/// </summary>
	private int countGameOver;

	private bool isGameWin;
	private bool isGameOver;
	/// <summary>
	/// Thời điểm mở game
	/// </summary>
	private DateTime timeOpenGame;
	/// <summary>
	/// danh sách vũ khí đã sự dụng
	/// </summary>
	private List<PLAYER_ARMS> listWeaponUsed = new List<PLAYER_ARMS>();

	#region Handle With Unity Mono

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Awake () {
		// The first instance becomes the singleton and persists across scenes, and later copies
		// destroy themselves, so the counters are never split between two objects.
		if (Instance == null) {
			Instance = this;
			gameObject.name = "GameAnalys";
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	void Start () {
	}

	#endregion


	#region Make Analyst Method


	/// <summary>
	/// Tracking Tool Used
	/// </summary>
	/// <param name="arm">Arm.</param>
	public void OnUseWeapon(PLAYER_ARMS arm){

		// The list holds distinct weapons in first-use order, and the joined tracking string
		// depends on that.
		if (listWeaponUsed.Contains (arm))
			return;
		listWeaponUsed.Add (arm);
	}

	/// <summary>
	/// Reset lại biến DailyReward
	/// </summary>
	public void OnClaimDailyReward(){
		isDailyReward = false;
	}

	public void OnEnableAutoNextLevel(){
		isAutoLoadNextLevel = true;
	}

	public void OnDisableAutoNextLevel(){
		isAutoLoadNextLevel = false;
	}

	/// <summary>
	/// Phân tích những qua cải tổ trong game
	/// </summary>
	public void OnPassLevel(){
		passLevel = passLevel + 1;
	}

	/// <summary>
	/// Phân tích số lượng Missiom Monster
	/// </summary>
	/// <param name="playerArm">Vũ khí sử dụng khi dân.</param>
	public void OnAnalysMissionMonster(PLAYER_ARMS playerArm){
		zombieDead = zombieDead + 1;
		// Any weapon other than SWORD counts as a gun kill, so zombieDead always equals
		// zombieDeadGun plus zombieDeadSword.
		if (playerArm != PLAYER_ARMS.SWORD)
			zombieDeadGun = zombieDeadGun + 1;
		else
			zombieDeadSword = zombieDeadSword + 1 ;
	}

	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="levelID">Level I.</param>
	public void OnSetData(MAP_TYPES type,int levelID){
		mapType = type;
		this.levelID = levelID;
		passLevel = 0;
		zombieDead = 0;
		zombieDeadGun = 0;
		zombieDeadSword = 0;
		isGameWin = false;
		isGameOver = false;
		// Each level starts with a fresh weapon list.
		listWeaponUsed = new List<PLAYER_ARMS> ();
		// The loss count comes back from PlayerPrefs, so a losing streak carries over between
		// sessions.
		onCheckLastGameOver ();
	}

	/// <summary>
	/// Câp nhật lại những thông tin khi restart game
	/// </summary>
	public void OnRestartGame(){
		// This reuses the stored map and level, so it needs an earlier OnSetData call to have
		// filled them.
		OnSetData(mapType,levelID);
		GameManager.Instance.OnCreateModelLevel(mapType,levelID);
	}

	/// <summary>
	/// Cập nhật số lần thua.
	/// </summary>
	public void OnGameOver(){

		// Repeated calls within one level report only a single loss.
		if (isGameOver)
			return;

		//report to server
		APIController.Instance.PostGameResult((int)mapType,levelID,false);

		if (listWeaponUsed.Count > 0) {
			string result = string.Empty;
			// This joins the weapon values with underscores: weapons with values 2, 5 and 7 give
			// "2_5_7", and a single weapon gives "2" with no separator.
			for (int i = 0; i < listWeaponUsed.Count; i++) {
				if (i < listWeaponUsed.Count - 1) {
					result += ((int)listWeaponUsed [i]).ToString ();
					result += "_";
				} else {
					result += ((int)listWeaponUsed [i]).ToString ();
				}
			
			}
			APIController.Instance.PostWeaponUsedTracking((int)mapType,levelID,result);

		}
		countGameOver = countGameOver + 1;
		// Every second consecutive loss fires OnResetEvent and wraps the count to 0, so the stored
		// value is 0 or 1; for example, a stored 1 plus another loss gives 2, which resets and
		// saves 0.
		if (countGameOver == 2){
			GameManager.Instance.OnResetEvent ();
			countGameOver = 0;
		}
		GameSupportUI.OnSetIntPlayerPrefs ("GameOver", countGameOver);
		isGameWinCombo = false;
		isGameOver = true;
		GameManager.Instance.SetShowRatePopUp (false);
	}

	/// <summary>
	/// Khi Game Win --> nhận xét dung lượng khả năng Rank
	/// </summary>
	/// <param name="currentHP">độ máu nhận được sau khi qua màn.</param>
	public void OnGameWin(float currentHP,float maxHP){
		if (isGameWin)
			return;

		if (GameManager.Instance.modelLevel.type != LEVEL_TYPE.DEFENSE) {
			// Rank follows the remaining HP share: 30/100 gives 0.3, which is rank 1; 80/100 fails
			// the 0.8 test and gives rank 3; zero or negative HP gives rank 0.
			float percentHP = currentHP / maxHP;
			int currentRank;
			if (percentHP <= 0) {
				currentRank = 0;
			} else if (percentHP < 0.5f) {
				currentRank = 1;
			} else if (percentHP < 0.8f) {
				currentRank = 2;
			} else {
				currentRank = 3;
			}
			rank = currentRank;
		} else {
			// Defense levels rank by the number of energy containers still listed: 2 or fewer give
			// rank 1, exactly 3 gives 2, and 4 or more give 3, so rank is never 0 here.
			int countEnergyContainer = EnergyContainerManager.Instance.ListEnergyTransform.Count;
			if (countEnergyContainer <= 2) {
				rank = 1;
			} else if (countEnergyContainer <= 3) {
				rank = 2;
			} else {
				rank = 3;
			}
		}

		if (listWeaponUsed.Count > 0) {
			string result = string.Empty;
			for (int i = 0; i < listWeaponUsed.Count; i++) {
				if (i < listWeaponUsed.Count - 1) {
					result += ((int)listWeaponUsed [i]).ToString ();
					result += "_";
				} else {
					result += ((int)listWeaponUsed [i]).ToString ();
				}

			}
			APIController.Instance.PostWeaponUsedTracking((int)mapType,levelID,result);

		}
		APIController.Instance.PostGameResult((int)mapType,levelID,true);
		// GameManager gets the rank just computed before missions are updated with this level's
		// counters.
		GameManager.Instance.OnGameWin(rank);
		OnUpdateMission ();
		onCheckGameWinCombo ();

		// A win clears the losing streak both in memory and in PlayerPrefs.
		countGameOver = 0;
		GameSupportUI.OnSetIntPlayerPrefs ("GameOver",0);
		// The rate popup is enabled only from map type value 1 and level 4 upward.
		if ((int)mapType >= 1 && levelID >= 4) {
			GameManager.Instance.SetShowRatePopUp (true);
		}
		isGameWin = true;
	}

	/// <summary>
	/// Cập nhật số tiến độ Mission
	/// </summary>
	public void OnUpdateMission(){
		List<ModelMission> listMission = GameManager.Instance.OnGetListModelMission ();
		for (int i = 0; i < listMission.Count; i++) {
			switch (listMission[i].type) {
			case MISSION_TYPE.KILL_ZOMBIE:
				// Counters are added rather than assigned, so mission progress accumulates across
				// levels.
				listMission [i].currentMission = listMission [i].currentMission + zombieDead;
				break;
			case MISSION_TYPE.KILL_ZOMBIE_KATANA:
				listMission [i].currentMission = listMission [i].currentMission + zombieDeadSword;
				break;
			case MISSION_TYPE.PASS_LEVEL:
				listMission [i].currentMission = listMission [i].currentMission + passLevel;
				break;
			case MISSION_TYPE.KILL_ZOMBIE_GUN:
				listMission [i].currentMission = listMission [i].currentMission + zombieDeadGun;
				break;
			}

			// A mission moves from state -1 to 0 once progress reaches its maximum, and missions
			// in other states are left unchanged.
			if (listMission [i].currentMission >= listMission [i].maxMission && listMission[i].missionState == -1) {

				listMission [i].missionState = 0;
			}
		}

		GameManager.Instance.OnUpdateMission (listMission);
			
	}
		
	public void OnCheckLastOpenGame(){
		//Kiểm tra xem lần cuối mở game.
		isDailyReward = false;
		string dateTime = GameSupportUI.OnGetStringPlayerPrefs ("TimeOpenGame");
		// The open time is stored as a DateTime.ToBinary string, and an empty value means first
		// launch, which grants the reward and stores the current time.
		if (string.IsNullOrEmpty (dateTime)) {
			DateTime currentTime = DateTime.Now;
			GameSupportUI.OnSetStringPlayerPrefs ("TimeOpenGame", currentTime.ToBinary ().ToString ());
			timeOpenGame = currentTime;
			isDailyReward = true;
		} else {
			long temp = Convert.ToInt64(GameSupportUI.OnGetStringPlayerPrefs("TimeOpenGame"));
			timeOpenGame = DateTime.FromBinary(temp);
			TimeSpan ts = DateTime.Now - timeOpenGame;
			int currentDayCheckIn = GameManager.Instance.OnGetCurrentDayCheckIn ();
			// A new reward needs at least 86400 seconds since the stored time plus GameManager's
			// approval; then the timestamp moves to now and the check-in day advances, for example
			// from 3 to 4 after a 25-hour gap.
			if (ts.TotalSeconds >= 60*60*24 && GameManager.Instance.OnGetCanRecieveCheckInReward()) {
				isDailyReward = true;
				timeOpenGame = DateTime.Now;
				GameSupportUI.OnSetStringPlayerPrefs("TimeOpenGame",timeOpenGame.ToBinary().ToString());
				GameManager.Instance.OnSaveCurrentDayCheckIn (currentDayCheckIn + 1);
			} else {
				isDailyReward = false;
			}

		}

	}

	#endregion

	#region Private Method
	/// <summary>
	/// Only OnGameOver resets this flag, so it stays true through consecutive wins.
	/// </summary>
	private void onCheckGameWinCombo(){
		if (isGameWinCombo)
			return;
		isGameWinCombo = true;
	}

	private void onResetDailyMission(){
		GameSupportUI.OnSetIntPlayerPrefs ("DailyReward", 0);
	}

	private void onCheckLastGameOver(){
		countGameOver = GameSupportUI.OnGetIntPlayerPrefs ("GameOver");
	}



	#endregion

}
