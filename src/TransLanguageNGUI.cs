/*
 * NGUI counterpart of the text localizer: it sets a UILabel's font and text from the manager's
 * table for the current language. It applies the language on Start and follows each change until
 * destroyed, even while disabled.
 */
using UnityEngine;

public class TransLanguageNGUI : MonoBehaviour
{
	public class TranslateData
	{
		public string key = string.Empty;
		public string text = string.Empty;
	}

	/// <summary>
	/// Matches the five LanguageType values, by which font is indexed.
	/// </summary>
	const int languageCount = 5;

	[HideInInspector]
	public TransLanguageManager.LanguageType Language;

	UILabel textLabel;

	[HideInInspector]
	public UIFont[] font = new UIFont[languageCount];

	public string TextKey = string.Empty;

	void Awake()
	{
		textLabel = GetComponent<UILabel>();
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
		textLabel.font = font[(int)Language];
		setText(TextKey);
	}

	/// <summary>
	/// An unknown key leaves the label's text unchanged but still becomes TextKey for later
	/// language changes.
	/// </summary>
	public void setText(string textKey)
	{
		TextKey = textKey;
		if (Singleton<TransLanguageManager>.Instance.textDataTable.ContainsKey(textKey))
		{
			string resultText = Singleton<TransLanguageManager>.Instance.textDataTable[TextKey].text;
			textLabel.text = resultText;
		}
	}
}
