/*
 * Holds constants for a remote ad service, covering request kinds, command codes, ad type ids, a
 * base endpoint and command names.
 */
using UnityEngine;

public class GarvanexConstant
{
	public enum API
	{
		/// <summary>
		/// Later members count up from 1, ending at 7.
		/// </summary>
		get_Banner_Ads = 1,
		get_Full_Screen_Ads,
		get_Icons_Ads,
		get_Push_Ads,
		register_GCM_Token,
		get_Config,
		post_User_Info,
	};

	public enum CMD_CODE
	{
		getConfig = 5,
		registerGcmToken = 10,
		getAds = 15,
		postUserInfo = 20
	};

	public enum TYPE_OF_ADS
	{
		Banner = 1,
		Full_Screen = 2,
		Icons = 3,
		Push = 4
	}

	public const string PROTOCOL = "http://api.adservice.example/api/ads/";

	public const string GET_CONFIG = "getConfig";
	public const string GET_ADS = "getAds";
	public const string REGISTER_GCM_TOKEN = "registerGcmToken";
};
