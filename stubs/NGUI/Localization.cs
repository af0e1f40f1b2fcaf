// Stand-in for NGUI: Localization (the table of localized texts) and UILocalize (a label showing the text of its key).
using System.Collections.Generic;
using UnityEngine;

// Reads the "Localization" text asset from Resources: a CSV whose first row is "KEY,<language>,..."
// and whose other rows are "<key>,<text>,...". The chosen language is kept in PlayerPrefs "Language".
public static class Localization
{
	static string[] mLanguages;
	static Dictionary<string, string[]> mDictionary;
	static string mLanguage;
	static int mLanguageIndex = -1;

	static void Load()
	{
		if (mDictionary != null) return;
		mDictionary = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null || string.IsNullOrEmpty(asset.text)) return;
		string[] lines = asset.text.Replace("\r\n", "\n").Split('\n');
		bool header = true;
		foreach (string line in lines)
		{
			if (line.Length == 0) continue;
			List<string> cells = SplitCsv(line);
			if (cells.Count < 2) continue;
			string[] values = cells.GetRange(1, cells.Count - 1).ToArray();
			if (header)
			{
				mLanguages = values;
				header = false;
			}
			else mDictionary[cells[0]] = values;
		}
	}

	static List<string> SplitCsv(string line)
	{
		List<string> cells = new List<string>();
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; ++i)
		{
			char c = line[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
				{
					sb.Append('"');
					++i;
				}
				else if (c == '"') quoted = false;
				else sb.Append(c);
			}
			else if (c == '"') quoted = true;
			else if (c == ',')
			{
				cells.Add(sb.ToString());
				sb.Length = 0;
			}
			else sb.Append(c);
		}
		cells.Add(sb.ToString());
		return cells;
	}

	// The languages the table has (its header row).
	public static string[] knownLanguages
	{
		get
		{
			Load();
			return mLanguages;
		}
	}

	// The current language; setting it refreshes every UILocalize.
	public static string language
	{
		get
		{
			EnsureLanguage();
			return mLanguage;
		}
		set
		{
			Load();
			if (mLanguage == value) return;
			SelectLanguage(value);
			PlayerPrefs.SetString("Language", mLanguage);
			foreach (UILocalize loc in UILocalize.active.ToArray()) loc.OnLocalize();
		}
	}

	static void EnsureLanguage()
	{
		if (mLanguage != null) return;
		Load();
		SelectLanguage(PlayerPrefs.GetString("Language", mLanguages.Length > 0 ? mLanguages[0] : ""));
	}

	static void SelectLanguage(string value)
	{
		mLanguage = value ?? "";
		mLanguageIndex = System.Array.IndexOf(mLanguages, mLanguage);
	}

	public static bool Exists(string key)
	{
		Load();
		return key != null && mDictionary.ContainsKey(key);
	}

	// The text of the key in the current language, or the key itself when there is none.
	public static string Get(string key)
	{
		if (string.IsNullOrEmpty(key)) return key;
		EnsureLanguage();
		string[] values;
		if (mDictionary.TryGetValue(key, out values) && mLanguageIndex >= 0 && mLanguageIndex < values.Length && values[mLanguageIndex].Length > 0)
			return values[mLanguageIndex];
		return key;
	}
}

public class UILocalize : MonoBehaviour
{
	static internal List<UILocalize> active = new List<UILocalize>();

	public string key;

	protected virtual void OnEnable()
	{
		active.Add(this);
		OnLocalize();
	}

	protected virtual void OnDisable()
	{
		active.Remove(this);
	}

	protected virtual void Start()
	{
		OnLocalize();
	}

	// Puts the key's text on the label (or input) of this object; without an entry for the key the
	// label keeps its text.
	public void OnLocalize()
	{
		if (!Localization.Exists(key)) return;
		string text = Localization.Get(key);
		UIInput input = GetComponent<UIInput>();
		if (input != null)
		{
			input.value = text;
			return;
		}
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = text;
	}
}
