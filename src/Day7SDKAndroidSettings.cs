using UnityEngine;

/// <summary>
/// Android asset, loaded from a Resources folder by name.
/// </summary>
public class Day7SDKAndroidSettings : Day7SDKDataSettings {

	public const string SettingsAssetName = "Day7SDKAndroidSettings";
	public const string SettingsAssetExtension = ".asset";

	private static Day7SDKAndroidSettings instance;
	///<summary>
	/// Singleton Instance
	/// </summary>
	/// <value>The instance.</value>
	public static Day7SDKAndroidSettings Instance {
		get { 
			if (instance == null) {
				// Resources.Load takes the name without ".asset". On a miss, the fallback instance
				// holds default field values and exists only in memory.
				instance = Resources.Load (SettingsAssetName) as Day7SDKAndroidSettings;
				if (instance == null) {
					// If not found, autocreate the asset object.
					instance = CreateInstance<Day7SDKAndroidSettings> ();
				}
			}
			return instance;
		}
	}
}
