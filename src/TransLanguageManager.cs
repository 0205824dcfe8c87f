/*
 * Holds the global language and a key-to-text table loaded from an XML file for that language.
 * Setting GlobalLanguage reloads the table first and then raises OnGlobalLanguageChange, so
 * listeners read the new language's strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransLanguageManager : Singleton<TransLanguageManager>
{
	public enum LanguageType
	{
		KOR,
		JPN,
		THA,
		CHN,
		ENG,
	}

	/// <summary>
	/// Each file name is picked by casting a LanguageType to this enum, so both enums must list the
	/// languages in the same order.
	/// </summary>
	public enum languageDataFile
	{
		lang_kor,
		lang_jpn,
		lang_tha,
		lang_chn,
		lang_eng,
	}

	public const int languageCount = 5;

	public event UnityEngine.Events.UnityAction<LanguageType> OnGlobalLanguageChange;

	[SerializeField]
	LanguageType _GlobalLanguage;
	public LanguageType GlobalLanguage
	{
		get { return _GlobalLanguage; }
		set
		{
			_GlobalLanguage = value;
			Init(_GlobalLanguage);

			if (OnGlobalLanguageChange != null)
			{
				OnGlobalLanguageChange(_GlobalLanguage);
			}
		}
	}

	const string commonDataPath = "language/";

	public System.Collections.Generic.Dictionary<string, TransLanguage.TranslateData> textDataTable;

	void Awake()
	{
		Init(_GlobalLanguage);
	}

	void Init(LanguageType language)
	{
		if (textDataTable == null)
		{
			textDataTable = new Dictionary<string, TransLanguage.TranslateData>();
		}
		else
		{
			textDataTable.Clear();
		}

		languageDataFile type = (languageDataFile)((int)language);

		List<TransLanguage.TranslateData> dataList = XmlParser.Read<TransLanguage.TranslateData>(commonDataPath + "" + type.ToString(), false, false, false);

		for (int i = 0; i < dataList.Count; i++)
		{
			// Dictionary.Add throws if the file holds the same key twice.
			textDataTable.Add(dataList[i].key, dataList[i]);

		}
	}
}
