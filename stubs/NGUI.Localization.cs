// Stand-in for NGUI (Tasharen): Localization, reading the game's table Resources/Localization.txt.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The localization table: tab-separated, header "KEY English Chinese ...", one key a row
/// ("\n" in a value is a line break). Get answers in the current language, or the key itself
/// when the key (or its text) is missing. The chosen language is kept in PlayerPrefs ("Language")
/// and is the one a later start begins with.
/// </summary>
public class Localization : MonoBehaviour
{
    static Localization mInstance;
    static string[] mLanguages;
    static Dictionary<string, string[]> mDictionary;
    static int mIndex = 0;

    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject("Localization");
                DontDestroyOnLoad(go);
                mInstance = go.AddComponent<Localization>();
            }
            return mInstance;
        }
    }

    /// <summary>The current language; setting a name that the table lacks changes nothing.</summary>
    public static string language
    {
        get { Load(); return mLanguages.Length > 0 ? mLanguages[mIndex] : ""; }
        set
        {
            Load();
            int i = System.Array.IndexOf(mLanguages, value);
            if (i >= 0)
            {
                mIndex = i;
                PlayerPrefs.SetString("Language", value);
            }
        }
    }

    public string currentLanguage { get { return language; } set { language = value; } }

    public string Get(string key)
    {
        Load();
        string[] values;
        if (key != null && mDictionary.TryGetValue(key, out values) && mIndex < values.Length && values[mIndex].Length > 0)
        {
            return values[mIndex];
        }
        return key;
    }

    static void Load()
    {
        if (mDictionary != null)
        {
            return;
        }
        mDictionary = new Dictionary<string, string[]>();
        mLanguages = new string[0];
        TextAsset asset = Resources.Load("Localization") as TextAsset;
        if (asset == null)
        {
            Debug.LogError("Localization: Resources/Localization.txt not found");
            return;
        }
        string[] lines = asset.text.TrimStart('\uFEFF').Split('\n');
        string[] header = lines[0].TrimEnd('\r').Split('\t');
        mLanguages = new string[header.Length - 1];
        System.Array.Copy(header, 1, mLanguages, 0, mLanguages.Length);
        for (int i = 1; i < lines.Length; ++i)
        {
            string[] cells = lines[i].TrimEnd('\r').Split('\t');
            if (cells[0].Length == 0)
            {
                continue;
            }
            string[] values = new string[mLanguages.Length];
            for (int j = 0; j < values.Length; ++j)
            {
                values[j] = j + 1 < cells.Length ? cells[j + 1].Replace("\\n", "\n") : "";
            }
            mDictionary[cells[0]] = values;
        }
        mIndex = System.Math.Max(0, System.Array.IndexOf(mLanguages, PlayerPrefs.GetString("Language")));
    }
}

/// <summary>
/// Sets its label's text from the localization key when enabled and again whenever the language
/// changes.
/// </summary>
public class UILocalize : MonoBehaviour
{
    public string key;
    string mLanguage;

    void OnEnable()
    {
        mLanguage = null;
        Update();
    }

    void Update()
    {
        if (mLanguage != Localization.language)
        {
            mLanguage = Localization.language;
            UILabel label = GetComponent<UILabel>();
            if (label != null)
            {
                label.text = Localization.instance.Get(key);
            }
        }
    }
}
