/*
 * Holds the ad SDK switches and keys for one platform as a ScriptableObject.
 * Day7SDKAndroidSettings and Day7SDKIOSSettings each load it from Resources by name, or make a new
 * instance with these defaults if none is found. Day7SDKSettings returns one of them by build
 * target, and the handlers read their keys from it.
 */
using UnityEngine;

/// <summary>
/// Day7SDK Data 설정 셋팅
/// - 오퍼월, 비디오 등의 API 사용 설정과 value 설정 가능
/// </summary>
public class Day7SDKDataSettings : ScriptableObject {

	public static string DEFINE_TNK = "Tnk";
	public static string DEFINE_ADPOPCORN = "Adpopcorn";
	public static string DEFINE_NAS = "Nas";
	public static string DEFINE_TAPJOY = "Tapjoy";
	public static string DEFINE_VIDEOAD = "VideoAd";

	public bool OfferwallTnkAPI;
	public bool OfferwallAdpopcornAPI;
	public bool OfferwallAdpopcornLiveOps;
	public bool OfferwallNasAPI;
	public bool OfferwallTapjoyAPI;
	public bool VideoAdAPI;

	public bool OfferwallsAdGroup = true;

	public bool OfferwallsAPI = true;
	public string OfferwallTnkKey = "Tnk App ID를 입력하세요.";
	public string OfferwallAdpopcornAppKey = "Igaworks App Key를 입력하세요.";
	public string OfferwallAdpopcornHashKey = "Igaworks Hash Key를 입력하세요.";
	public string OfferwallNasAppKey = "Nas App Key를 입력하세요.";
	public string OfferwallNasItemId = "Nas ItemId를 입력하세요.";
	/// <summary>
	/// TapjoyHandler creates its placement with this name and also shows content only for a
	/// placement whose name equals it, so this one value serves both steps.
	/// </summary>
	public string OfferwallTapjoyPlacementName = "offerwall_unit";

	public bool VideoAdGroup = true;
	/// <summary>
	/// Day7VideoAdManager passes this as the ad unit ID on every reward video load.
	/// </summary>
	public string VideoAdKey = "애드몹 광고 Key를 입력하세요.";

	public bool URLSchemesGroup = true;
	public string URLSchemes = "URLSchemes를 입력하세요.";
}
