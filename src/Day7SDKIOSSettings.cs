using UnityEngine;

/// <summary>
/// iOS asset, loaded from a Resources folder by name.
/// </summary>
public class Day7SDKIOSSettings : Day7SDKDataSettings {

	public const string SettingsAssetName = "Day7SDKIOSSettings";
	public const string SettingsAssetExtension = ".asset";

	private static Day7SDKIOSSettings instance;
	///<summary>
	/// Singleton Instance
	/// </summary>
	/// <value>The instance.</value>
	public static Day7SDKIOSSettings Instance {
		get { 
			if (instance == null) {
				// Resources.Load takes the name without ".asset". On a miss, the fallback instance
				// holds default field values and exists only in memory.
				instance = Resources.Load (SettingsAssetName) as Day7SDKIOSSettings;
				if (instance == null) {
					// If not found, autocreate the asset object.
					instance = CreateInstance<Day7SDKIOSSettings> ();
				}
			}
			return instance;
		}
	}
}
