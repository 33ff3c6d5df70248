/*
 * Translates UI strings from English into the player's chosen language. Awake loads one resource
 * per language into parallel string arrays, where position i in every array holds the same phrase.
 * Translate finds a string's position in the English array and reads the same position from the
 * selected language. Strings with no English match are marked with (*) and collected, so that
 * Update can print them on the U key in the same format the loader reads. TranslateSO instead
 * takes all translations packed into one string separated by &&.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LocalizationManager : MonoBehaviour
{
    /// <summary>
    /// Source strings that Translate could not find in English, each kept once in the order first
    /// seen; Update reads this to build its dump.
    /// </summary>
    public List<string> untranslatedList;

    /// <summary>
    /// Parallel to en: each array must list the same phrases in the same order, since lookups reuse
    /// the English position.
    /// </summary>
    string[] en;
    string[] tr;
    string[] de;
    string[] es;
    string[] fr;
    string[] it;
    string[] ja;
    string[] ko;
    string[] zh_simplified;
    string[] zh_traditional;
    string[] ar;
    string[] cs;
    string[] da;
    string[] nl;
    string[] fi;
    string[] el;
    string[] he;
    string[] hi;
    string[] hu;
    string[] id;
    string[] nb;
    string[] pl;
    string[] pt;
    string[] ro;
    string[] ru;
    string[] sk;
    string[] sv;
    string[] th;
    string[] ur;
    string[] bn;
    string[] et;
    string[] fil;
    string[] jv;
    string[] km;
    string[] ne;
    string[] si;
    string[] uk;
    string[] vi;
    string[] bg;

    /// <summary>
    /// Assigned in Awake, so it is null until this component has woken, and a later instance
    /// replaces an earlier one.
    /// </summary>
    public static LocalizationManager instance { get; private set; }

    private void Awake()
    {
        instance = this;
        // Resources.Load returns null for a missing asset, so the ToString call throws and the
        // arrays after it stay unset.
        en = JsonStringToArray(Resources.Load<TextAsset>("translations/en").ToString());
        tr = JsonStringToArray(Resources.Load<TextAsset>("translations/tr").ToString());
        de = JsonStringToArray(Resources.Load<TextAsset>("translations/de").ToString());
        es = JsonStringToArray(Resources.Load<TextAsset>("translations/es").ToString());
        fr = JsonStringToArray(Resources.Load<TextAsset>("translations/fr").ToString());
        it = JsonStringToArray(Resources.Load<TextAsset>("translations/it").ToString());
        ja = JsonStringToArray(Resources.Load<TextAsset>("translations/ja").ToString());
        ko = JsonStringToArray(Resources.Load<TextAsset>("translations/ko").ToString());
        zh_simplified = JsonStringToArray(Resources.Load<TextAsset>("translations/zh_simplified").ToString());
        zh_traditional = JsonStringToArray(Resources.Load<TextAsset>("translations/zh_traditional").ToString());
        ar = JsonStringToArray(Resources.Load<TextAsset>("translations/ar").ToString());
        cs = JsonStringToArray(Resources.Load<TextAsset>("translations/cs").ToString());
        da = JsonStringToArray(Resources.Load<TextAsset>("translations/da").ToString());
        nl = JsonStringToArray(Resources.Load<TextAsset>("translations/nl").ToString());
        fi = JsonStringToArray(Resources.Load<TextAsset>("translations/fi").ToString());
        el = JsonStringToArray(Resources.Load<TextAsset>("translations/el").ToString());
        he = JsonStringToArray(Resources.Load<TextAsset>("translations/he").ToString());
        hi = JsonStringToArray(Resources.Load<TextAsset>("translations/hi").ToString());
        hu = JsonStringToArray(Resources.Load<TextAsset>("translations/hu").ToString());
        id = JsonStringToArray(Resources.Load<TextAsset>("translations/id").ToString());
        nb = JsonStringToArray(Resources.Load<TextAsset>("translations/nb").ToString());
        pl = JsonStringToArray(Resources.Load<TextAsset>("translations/pl").ToString());
        pt = JsonStringToArray(Resources.Load<TextAsset>("translations/pt").ToString());
        ro = JsonStringToArray(Resources.Load<TextAsset>("translations/ro").ToString());
        ru = JsonStringToArray(Resources.Load<TextAsset>("translations/ru").ToString());
        sk = JsonStringToArray(Resources.Load<TextAsset>("translations/sk").ToString());
        sv = JsonStringToArray(Resources.Load<TextAsset>("translations/sv").ToString());
        th = JsonStringToArray(Resources.Load<TextAsset>("translations/th").ToString());
        ur = JsonStringToArray(Resources.Load<TextAsset>("translations/ur").ToString());
        bn = JsonStringToArray(Resources.Load<TextAsset>("translations/bn").ToString());
        et = JsonStringToArray(Resources.Load<TextAsset>("translations/et").ToString());
        fil = JsonStringToArray(Resources.Load<TextAsset>("translations/fil").ToString());
        jv = JsonStringToArray(Resources.Load<TextAsset>("translations/jv").ToString());
        km = JsonStringToArray(Resources.Load<TextAsset>("translations/km").ToString());
        ne = JsonStringToArray(Resources.Load<TextAsset>("translations/ne").ToString());
        si = JsonStringToArray(Resources.Load<TextAsset>("translations/si").ToString());
        uk = JsonStringToArray(Resources.Load<TextAsset>("translations/uk").ToString());
        vi = JsonStringToArray(Resources.Load<TextAsset>("translations/vi").ToString());
        bg = JsonStringToArray(Resources.Load<TextAsset>("translations/bg").ToString());
    }

    public string Translate(string stringToTranslate)
    {
        int selectedLanguage = 0;
        try
        {
            // The saved Language setting wins, and the Steam language index is only its default.
            // If either lookup throws, the catch leaves 0, which returns the text unchanged.
            selectedLanguage = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance.GetLanguageIndex());
        }
        catch (Exception e)
        {
            selectedLanguage = 0;
        }

        if (selectedLanguage == 0)
        {
            return stringToTranslate;
        }
        else
        {
            int englishIndex = FindEnglishIndex(stringToTranslate);

            if (englishIndex == -1)
            {
                // English doesn't contain original string
                if (!untranslatedList.Contains(stringToTranslate))
                {
                    untranslatedList.Add(stringToTranslate);
                }

                // A string already marked, such as Play(*) passed back in, is returned as is so
                // the marker is not doubled; Update later leaves such entries out.
                if (stringToTranslate.Contains("(*)"))
                {
                    return stringToTranslate;
                }

                return stringToTranslate + "(*)";
            }

            return TranslateLimited(stringToTranslate, englishIndex, selectedLanguage);
        }
    }

    /// <summary>
    /// Maps language numbers 1 to 10 to their arrays; any other number returns the text with (*) as
    /// if untranslated. englishIndex must be a valid position in the chosen array, so every file
    /// needs at least as many entries as en.
    /// </summary>
    string TranslateLimited(string stringToTranslate, int englishIndex, int LanguageInt)
    {
        if (LanguageInt == 1)
        {
            return de[englishIndex];
        }
        else if (LanguageInt == 2)
        {
            return es[englishIndex];
        }
        else if (LanguageInt == 3)
        {
            return fr[englishIndex];
        }
        else if (LanguageInt == 4) // Zh Simplified
        {
            // Full-width Chinese punctuation such as （ and ： is swapped for its ASCII form.
            return zh_simplified[englishIndex].Replace("：", ":").Replace("！", "!").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        }
        else if (LanguageInt == 5) // Zh Traditional
        {
            return zh_traditional[englishIndex].Replace("：", ":").Replace("！", "!").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        }
        else if (LanguageInt == 6)
        {
            return ja[englishIndex];
        }
        else if (LanguageInt == 7)
        {
            return ko[englishIndex];
        }
        else if (LanguageInt == 8)
        {
            return tr[englishIndex];
        }
        else if (LanguageInt == 9)
        {
            return pt[englishIndex];
        }
        else if (LanguageInt == 10)
        {
            return ru[englishIndex];
        }
        else
        {
            return stringToTranslate + "(*)";
        }

    }

    /// <summary>
    /// Linear scan that returns the first match, or -1 if there is none. The comparison ignores
    /// case and drops every backslash on both sides, so an entry stored with escaped quotes such as
    /// Say \"hi\" matches the raw Say "hi".
    /// </summary>
    int FindEnglishIndex(string stringToTranslate)
    {
        for(int i = 0; i < en.Length; i++)
        {
            if(string.Equals(en[i].Replace("\\", ""), stringToTranslate.Replace("\\", ""), StringComparison.OrdinalIgnoreCase))
            {
                return i;
            }
        }

        return -1;
    }

    string[] JsonStringToArray(string jsonString)
    {
        // The text after the last quote (the closing brace) is cut, so the last value ends like
        // the others. Entries are cut at every `",` and each value is whatever follows the first
        // `: "`. A value containing `",` splits into two entries and shifts every later index. An
        // entry without `: "` throws.
        string[] entries = jsonString.Substring(0, jsonString.LastIndexOf('"')).Split("\",");
        string[] result = new string[entries.Length];
        int index = 0;
        foreach(string element in entries)
        {
            // For an entry such as { "gui_0": "Play, the segment after the first : " is Play; if
            // the value itself contains : " only the text before it is kept.
            result[index] = element.Split(": \"")[1];
            index++;
        }

        return result;
    }

    /// <summary>
    /// Reads translations packed into localeText as fields split by &amp;&amp;, in the order zh
    /// Simplified, zh Traditional, then the fields for languages 8, 6, 7, 1, 2, 3, 9 and 10. An
    /// empty defaultText returns empty, and language 0 or any unlisted number returns defaultText.
    /// </summary>
    public string TranslateSO(string defaultText, string localeText)
    {
        if(defaultText == "")
        {
            return "";
        }

        int selectedLanguage = 0;
        try
        {
            // Unlike Translate, a failure here is only logged, and the saved Language setting is
            // still read with 0 as its default.
            selectedLanguage = SteamManager.s_instance.GetLanguageIndex();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

        int index = Save.instance.PlayerPrefs.GetInt("Language", selectedLanguage);
        // Example: with localeText a&&b&&c&&d&&e&&f&&g&&h&&i&&j, language 1 returns f and language
        // 9 returns i. A string with fewer fields throws IndexOutOfRangeException for any language
        // whose position it lacks.
        string[] arr = localeText.Split("&&");
        if (index == 0)
        {
            return defaultText;
        }
        else if (index == 1)
        {
            return arr[5];
        }
        else if (index == 2) //Spanish
        {
            return arr[6];
        }
        else if (index == 3) //French
        {
            return arr[7];
        }
        else if (index == 4) //zh Simplified
        {
            return arr[0].Replace("：", ":").Replace("！", "!").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        }
        else if (index == 5) // Zh Traditional
        {
            return arr[1].Replace("：", ":").Replace("！", "!").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        }
        else if (index == 8)
        {
            return arr[2];
        }
        else if (index == 7) // KO
        {
            // Korean and Japanese fields get the same full-width punctuation replacement as
            // Chinese.
            return arr[4].Replace("：", ":").Replace("！", "!").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        }
        else if (index == 6) // JA
        {
            return arr[3].Replace("：", ":").Replace("！", "!").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        }
        else if (index == 9)
        {
            return arr[8];
        }
        else if (index == 10)
        {
            return arr[9];
        }
        else
        {
            return defaultText;
        }
    }


    /// <summary>
    /// Pressing U logs the count, then every collected string as "gui_k": "text" lines between
    /// braces.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            int k = 0;
            string outputString = "{\n";
            Debug.Log(untranslatedList.Count);
            while (k < untranslatedList.Count)
            {
                if (!untranslatedList[k].Contains("(*)"))
                {
                    // Quotes are escaped only in the output, so the list keeps each string as
                    // Translate was given it.
                    string untranslated = untranslatedList[k].Replace("\"", "\\\"");
                    // k is the list position, so skipped (*) entries leave gaps in the gui_
                    // numbers. The comma after the last line does no harm to JsonStringToArray,
                    // which cuts everything after the final quote.
                    outputString += "\"gui_" + k.ToString() + "\": \"" + untranslated + "\",\n";
                }

                k++;
            }
            outputString += "}";

            Debug.Log(outputString);
        }
    }

}
