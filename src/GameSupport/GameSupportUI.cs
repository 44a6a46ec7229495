/*
 * Static helpers shared by the UI code: display names for weapons and maps, PlayerPrefs wrappers
 * that save right after every write, hex-to-colour parsing, store product prices and diamond
 * rewards keyed by product ID, a weapon unlock check, click wiring for EventTriggers, and DOTween
 * counters that animate numbers in Text labels. Every method is independent and keeps no state of
 * its own; persistence lives in PlayerPrefs, and the unlock check reads GameManager and
 * DataManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;
using System.Globalization;

namespace GameSupport {
public class GameSupportUI {

	public static string OnGetArmName(PLAYER_ARMS arm){
		switch (arm) {
		case PLAYER_ARMS.SWORD:
			return "武士刀";
		case PLAYER_ARMS.BOW:
			return "弓箭";
		case PLAYER_ARMS.PISTOL:
			return "手枪";
		case PLAYER_ARMS.DUAL_PISTOL:
			return "双式手枪";
		case PLAYER_ARMS.AK47:
			return "AK47";
		case PLAYER_ARMS.SHOTGUN:
			return "猎枪";
		case PLAYER_ARMS.GATLING_GUN:
			return "格林机关枪";
		case PLAYER_ARMS.AWM_GUN:
			return "狙击枪";
		case PLAYER_ARMS.BAZOOKA:
			return "火箭筒";
		case PLAYER_ARMS.FIRE_GUN:
			return "喷火枪";
		case PLAYER_ARMS.THUNDER_GUN:
			return "电击枪";
		case PLAYER_ARMS.NUCLEAR_GUN:
			return "辐射枪";
		default:
			return string.Empty;
		}
	}

	public static void OnDeleteAllPlayerPrefs(){
		PlayerPrefs.DeleteAll ();
	}

	public static string OnGetStringPlayerPrefs(string key){
		return PlayerPrefs.GetString (key,string.Empty);
	}

	public static void OnSetStringPlayerPrefs(string key,string value){
		PlayerPrefs.SetString (key, value);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// A missing key is written as 0 and saved before returning, so later HasKey checks on it
	/// succeed.
	/// </summary>
	public static int OnGetIntPlayerPrefs(string key){
		if(PlayerPrefs.HasKey(key))
			return PlayerPrefs.GetInt (key);
		else{
			OnSetIntPlayerPrefs (key,0);
			return 0;
		}
	}

	public static void OnSetIntPlayerPrefs(string key,int value){
		PlayerPrefs.SetInt (key, value);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// "#FF8000" becomes r=255, g=128, b=0, with a defaulting to 255; an eight-digit string also
	/// sets alpha from its last two digits. Input shorter than six digits after stripping makes
	/// Substring throw.
	/// </summary>
	public static Color OnGetColorByHexCode(string hex){
		hex = hex.Replace ("0x", ""); //in case the string is formatted 0xFFFFFF
		hex = hex.Replace ("#", ""); //in case the string is formatted #FFFFFF
		byte a = 255; 
		byte r = byte.Parse(hex.Substring(0,2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), NumberStyles.HexNumber);
		if(hex.Length == 8){
			a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
		}
		return new Color32(r, g, b, a);
	}

	public static string OnGetMapName(MAP_TYPES type){
		switch (type) {
		case MAP_TYPES.GRAY_1:
			return "失落的城市";
		case MAP_TYPES.YELLOW_2:
			return "沙漠";
		case MAP_TYPES.GREEN_3:
			return "森林";
		case MAP_TYPES.WHILE_4:
			return "冰原";
		case MAP_TYPES.RED_5:
			return "声纳";
		default:
			return "None";
		}
	}

	/// <summary>
	/// Each "left" ID has the same price as its plain counterpart. IDs not listed return "000000".
	/// </summary>
	public static string OnGetPrice(string idProduct){
		switch (idProduct) {
		case "com.solritra.stickman.diamond.hugepackleft":
			return "128.00";
		case "com.solritra.stickman.diamond.smallpackleft":
			return "12.00";
		case "com.solritra.stickman.diamond.mediumpackleft":
			return "38.00";
		case "com.solritra.stickman.diamond.largepackleft":
			return "64.00";
		case "com.solritra.stickman.diamond.xlpackleft":
			return "188.00";
		case "com.solritra.stickman.diamond.xxlpackleft":
			return "256.00";

		case "com.solritra.stickman.diamond.hugepack":
			return "128.00";
		case "com.solritra.stickman.diamond.smallpack":
			return "12.00";
		case "com.solritra.stickman.diamond.mediumpack":
			return "38.00";
		case "com.solritra.stickman.diamond.largepack":
			return "64.00";
		case "com.solritra.stickman.diamond.xlpack":
			return "188.00";
		case "com.solritra.stickman.diamond.xxlpack":
			return "256.00";

		case "com.solritra.stickman.special":
			return "28.00";
		}
		return "000000";
	}

	public static string OnGetPrice(PLAYER_ARMS arm){
		return "0";
	}

	public static string OnGetCurrencyCode(){
		return "元";
	}

	/// <summary>
	/// The first three weapons are always available. Any other weapon is unlocked only when the
	/// current map's underlying enum value is at least the weapon's required map, and that required
	/// map's levels entry at levelRequire is greater than zero.
	/// </summary>
	public static bool OnCheckWeaponLevelRequire(PLAYER_ARMS arm){
		switch (arm) {
		case PLAYER_ARMS.SWORD:
			return true;
		case PLAYER_ARMS.BOW:
			return true;
		case PLAYER_ARMS.PISTOL:
			return true;
		default:
			ModelGun model = DataManager.OnGetModelGunDefault (arm);
			MAP_TYPES current = GameManager.Instance.modelGameMap.type;
			if ((int)current >= (int)model.mapRequire) {
				var lvMap = GameManager.Instance.OnGetModelMap (model.mapRequire);
				if (lvMap.levels [model.levelRequire] > 0)
					return true;
			}
			return false;
		}
	}

	/// <summary>
	/// The "left" variants give more diamonds for the same price as their plain counterparts. For
	/// example, smallpack gives 50 and smallpackleft gives 80, and both are priced "12.00" above.
	/// Unknown IDs give 0.
	/// </summary>
	public static int OnGetDiamondReward(string idProduct){
		switch (idProduct) {
		case "com.solritra.stickman.special":
			return 30;
		case "com.solritra.stickman.diamond.smallpack":
			return 50;
		case "com.solritra.stickman.diamond.smallpackleft":
			return 80;
		case "com.solritra.stickman.diamond.mediumpack":
			return 180;
		case "com.solritra.stickman.diamond.mediumpackleft":
			return 288;
		case "com.solritra.stickman.diamond.largepack":
			return 400;
		case "com.solritra.stickman.diamond.largepackleft":
			return 640;
		case "com.solritra.stickman.diamond.xlpack":
			return 1300;
		case "com.solritra.stickman.diamond.xlpackleft":
			return 2080;
		case "com.solritra.stickman.diamond.hugepack":
			return 1000;
		case "com.solritra.stickman.diamond.hugepackleft":
			return 1500;
		case "com.solritra.stickman.diamond.xxlpack":
			return 1850;
		case "com.solritra.stickman.diamond.xxlpackleft":
			return 2960;
		default:
			return 0;
		}
	}

	public static string OnGetNamePackPurchase(string idProduct){
		switch (idProduct) {
		case "com.solritra.stickman.diamond.smallpack":
			return string.Empty;
		case "com.solritra.stickman.diamond.smallpackleft":
			return string.Empty;
		case "com.solritra.stickman.diamond.mediumpack":
			return string.Empty;
		case "com.solritra.stickman.diamond.mediumpackleft":
			return string.Empty;
		case "com.solritra.stickman.diamond.largepack":
			return string.Empty;
		case "com.solritra.stickman.diamond.largepackleft":
			return string.Empty;
		case "com.solritra.stickman.diamond.xlpack":
			return string.Empty;
		case "com.solritra.stickman.diamond.xlpackleft":
			return string.Empty;
		case "com.solritra.stickman.diamond.hugepack":
			return "小";
		case "com.solritra.stickman.diamond.hugepackleft":
			return "小";
		case "com.solritra.stickman.diamond.xxlpack":
			return "小";
		case "com.solritra.stickman.diamond.xxlpackleft":
			return "小";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// The listener plays the sound before invoking callBack, and an empty audioName skips the
	/// sound.
	/// </summary>
	public static void OnInitButton(EventTrigger trigger, UnityAction callBack, string audioName = "click_button"){
		EventTrigger.Entry entry = new EventTrigger.Entry ();
		entry.eventID = EventTriggerType.PointerClick;
		entry.callback.AddListener ((data) => {
			if (SoundManager.Instance != null && audioName != string.Empty){
				SoundManager.Instance.OnPlaySFX (audioName);
			}
			callBack();
		});
		// If the trigger already holds a PointerClick entry, the new entry is dropped, so only the
		// first registration on a trigger takes effect.
		if(trigger.triggers.Count > 0){
			foreach(var v in trigger.triggers){
				if(v.eventID == entry.eventID){
					return;
				}
			}
		}
		trigger.triggers.Add (entry);
	}
	
	/// <summary>
	/// The counting tween is started from a zero-delay call that ignores time scale. The Tween
	/// returned is that delayed call, not the counting tween, so killing it after it has fired does
	/// not stop the count.
	/// </summary>
	public static Tween OnTweenTextValue(Text txtText, float currentValue, float nextValue, float duration){
		return DOVirtual.DelayedCall (0, () => {
			DOTween.To(()=> currentValue, x => currentValue = x, nextValue, duration).OnUpdate (() => {
				// "#,##0" rounds to a whole number and groups thousands, so 1234.6 shows as
				// "1,235" in a culture that uses comma grouping.
				txtText.text = currentValue.ToString("#,##0");
			});
		}, true);
	}

	/// <summary>
	/// The looping "coin" sound starts at once and is stopped only in OnComplete, so it keeps
	/// playing if the tween is killed early.
	/// </summary>
	public static void OnTweenTextValueCallback(Text txtText, float currentValue, float nextValue, float duration){
		SoundManager.Instance.OnPlayLoopSFX ("coin");
		DOVirtual.DelayedCall (0, () => {
			DOTween.To(()=> currentValue, x => currentValue = x, nextValue, duration).OnUpdate (() => {
				txtText.text = currentValue.ToString("#,##0");
			}).OnComplete(() => {
				SoundManager.Instance.OnStopSFX ("coin");
			});
		}, true);
	}

	/// <summary>
	/// The info object is shown for the whole count and hidden when the count completes.
	/// </summary>
	public static void OnTweenBuyAmmoCallback(GameObject objInfoBuyAmmo, Text txtText, float currentValue, float nextValue, float duration){
		objInfoBuyAmmo.SetActive (true);
		DOVirtual.DelayedCall (0, () => {
			DOTween.To(()=> currentValue, x => currentValue = x, nextValue, duration).OnUpdate (() => {
				txtText.text = currentValue.ToString("#,##0");
			}).OnComplete(() => {
				objInfoBuyAmmo.SetActive (false);
			});
		}, true);
	}

	/// <summary>
	/// Color is a struct, so it is copied, its alpha is changed, and the copy is written back; the
	/// property's alpha cannot be set in place.
	/// </summary>
	public static void OnSetAlphaImage(Image img, float alpha){
		var temp = img.color;
		temp.a = alpha;
		img.color = temp;
	}

	public static void OnSetAlphaText(Text txt, float alpha){
		var temp = txt.color;
		temp.a = alpha;
		txt.color = temp;
	}
}

}
