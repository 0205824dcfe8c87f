using UnityEngine;

/// <summary>
/// Day7SDK 설정 데이터 Provider
/// </summary>
public class Day7SDKSettings : MonoBehaviour {
	public static Day7SDKDataSettings Instance
	{
		get { 
			#if UNITY_ANDROID
			return Day7SDKAndroidSettings.Instance;
			#elif UNITY_IPHONE
			return Day7SDKIOSSettings.Instance;
			#else
			return null;
			#endif
		}
	}
}
