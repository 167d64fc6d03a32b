using UnityEngine;

/// <summary>
/// The Android build's store ids and the start of its analytics session and ad networks. The
/// network ids are the publisher's own and are filled in for a release build.
/// </summary>
public class AdNetworkID_Android {
	
	public const string PACKAGE_NAME = "com.melmeno.sniper.shooting.zombie";
	public const string MORE_APPS_URL = "market://search?q=com.melmeno";
	
	public const string FLURRY_API_KEY = "";
	public const string CHARTBOOST_APP_ID = "";
	public const string CHARTBOOST_APP_SIGNATURE = "";
	public const string LEADBOLT_SECTION_ID = "";
	public const string ADMOB_UNIT_ID = "";
	
	/// <summary>
	/// Starts the analytics session that OnApplicationQuit ends, and the ad networks that the menu
	/// and the levels show later.
	/// </summary>
	public static void LoadAdNetworks(){
		FlurryAgent.Instance.onStartSession(FLURRY_API_KEY);
		Chartboost.CBBinding.init(CHARTBOOST_APP_ID, CHARTBOOST_APP_SIGNATURE);
		LeadBoltWrapper.init(LEADBOLT_SECTION_ID);
		AdMob.init(ADMOB_UNIT_ID);
		HZInterstitialAd.fetch();
	}
}
