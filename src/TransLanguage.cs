/*
 * Shows localized text on a uGUI Text and swaps both font and string whenever the global language
 * changes. It listens only while enabled and catches up on re-enable if the language changed while
 * it was off. Strings come from the manager's textDataTable by TextKey.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransLanguage : MonoBehaviour
{
	public class TranslateData
	{
		public string key = string.Empty;
		public string text = string.Empty;
	}

	[HideInInspector]
	public TransLanguageManager.LanguageType Language;

	Text textLabel;

	[HideInInspector]
	public Font[] font = new Font[5];

	public string TextKey = string.Empty;

	void Awake()
	{
		textLabel = GetComponent<Text>();
		// Language starts at the default global language, so OnEnable alone would skip the first one.
		setLanguage(Singleton<TransLanguageManager>.Instance.GlobalLanguage);
	}

	void OnEnable()
	{
		Singleton<TransLanguageManager>.Instance.OnGlobalLanguageChange += new UnityEngine.Events.UnityAction<TransLanguageManager.LanguageType>(setLanguage);

		// Applies any language switch that happened while this component was disabled and not
		// listening.
		if (Language != Singleton<TransLanguageManager>.Instance.GlobalLanguage)
		{
			setLanguage(Singleton<TransLanguageManager>.Instance.GlobalLanguage);
		}
	}

	void OnDisable()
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
	/// A key missing from the table leaves the current text unchanged, but TextKey is still stored,
	/// so it is looked up again on the next language change.
	/// </summary>
	public void setText(string textKey)
	{
		TextKey = textKey;
		if (Singleton<TransLanguageManager>.Instance.textDataTable.ContainsKey(TextKey))
		{
			string resultText = Singleton<TransLanguageManager>.Instance.textDataTable[TextKey].text;
			textLabel.text = resultText;
		}
	}
}
