/*
 * Swaps a UI2DSprite's image to match the global language, using either sprites assigned in the
 * inspector or a named asset in an asset bundle. It applies the current language on Start and
 * again on every OnGlobalLanguageChange until it is destroyed.
 */
using UnityEngine;

public class TransImageNGUI : MonoBehaviour
{
	public enum ResType
	{
		Local,
		Bundle,
	}

	[HideInInspector]
	public TransLanguageManager.LanguageType Language;

	[HideInInspector]
	public ResType ResourceType;

	UI2DSprite targetSprite;

	/// <summary>
	/// These three arrays are indexed by the LanguageType value, so their order must match that
	/// enum.
	/// </summary>
	[HideInInspector]
	public Sprite[] image = new Sprite[5];
	
	[HideInInspector]
	public string[] bundleName = new string[5];

	[HideInInspector]
	public string[] ResName = new string[5];

	void Awake()
	{
		targetSprite = GetComponent<UI2DSprite>();
	}

	// Use this for initialization
	void Start()
	{
		Singleton<TransLanguageManager>.Instance.OnGlobalLanguageChange += new UnityEngine.Events.UnityAction<TransLanguageManager.LanguageType>(setLanguage);
		setLanguage(Singleton<TransLanguageManager>.Instance.GlobalLanguage);
	}

	void OnDestroy()
	{
		if (Singleton<TransLanguageManager>.Instance != null)
		{
			Singleton<TransLanguageManager>.Instance.OnGlobalLanguageChange -= new UnityEngine.Events.UnityAction<TransLanguageManager.LanguageType>(setLanguage);
		}
	}

	public void setLanguage(TransLanguageManager.LanguageType langType)
	{
		Language = langType;
		switch (ResourceType)
		{
			case ResType.Local:
				targetSprite.sprite2D = image[(int)Language];
				break;
			case ResType.Bundle:
				// Finds the bundle named for this language, then loads from it the sprite named in
				// ResName for the same language.
				AssetBundle assetBundle = GameBundleManager.BundleLogic.getAssetBundle(bundleName[(int)Language]);
				targetSprite.sprite2D = assetBundle.LoadAsset<Sprite>(ResName[(int)Language]);
				break;
		}
	}
}
