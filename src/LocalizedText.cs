/*
 * Translates the text a TextMeshProUGUI shows at Start, using that text itself as the key for
 * LocalizationManager.Translate, and writes the result back with escaped quotes and &#39; turned
 * into plain quotes. TranslateUI waits for the end of the frame. It can hand title casing to a
 * second coroutine, clears bold for language indices 4 to 6, and can rebuild this layout and its
 * parent's. OnEnable translates the captured key again, so a language change shows up when the
 * object is re-enabled.
 */
using System.Collections;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    /// <summary>
    /// Holds the untranslated key captured in Start. Every retranslation uses it, never the already
    /// translated text on screen.
    /// </summary>
    string textToTranslate;
    string originalTextToTranslate;
    public bool localize = true;
    public bool isTitleCase;
    public bool updateLayoutOnChange;
    void Awake()
    {

    }
    void Start()
    {
        if (GetComponent<TextMeshProUGUI>())
        {
            textToTranslate = GetComponent<TextMeshProUGUI>().text;
            originalTextToTranslate = textToTranslate;
            StartCoroutine(TranslateUI());
        }
    }

    void RepeatStart()
    {
        // Before Start has captured the text there is nothing to translate yet.
        if (GetComponent<TextMeshProUGUI>() && textToTranslate != null)
        {
            StartCoroutine(TranslateUI());
        }
    }
    IEnumerator TranslateUI()
    {
        yield return new WaitForEndOfFrame();
        GetComponent<TextMeshProUGUI>().text = LocalizationManager.instance.Translate(textToTranslate).Replace("\\\"", "\"").Replace("&#39;", "'");
        if(isTitleCase){
            // This runs one frame later, after the translation has been assigned, so the casing
            // applies to the translated text.
            StartCoroutine(MakeTitleCase());
        }
        int LanguageIndex = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance != null ? SteamManager.s_instance.GetLanguageIndex() : 0);
        if (LanguageIndex == 4 || LanguageIndex == 5 || LanguageIndex == 6)
        {
            if ((GetComponent<TextMeshProUGUI>().fontStyle & FontStyles.Bold) == FontStyles.Bold)
            {
                GetComponent<TextMeshProUGUI>().fontStyle ^= FontStyles.Bold;
            }
        }
        if(updateLayoutOnChange){
            yield return new WaitForEndOfFrame();
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(this.transform.parent.gameObject.GetComponent<RectTransform>());
        }
    }
    IEnumerator MakeTitleCase()
    {
        yield return new WaitForEndOfFrame();
        GetComponent<TextMeshProUGUI>().text = TitleCase(GetComponent<TextMeshProUGUI>().text);
    }
    string TitleCase(string str)
    {
        // ToTitleCase leaves all-uppercase words alone, so the string is lowercased first: "HELLO
        // world" becomes "hello world" and then "Hello World". The fixed en-US culture, with user
        // overrides off, gives the same casing whatever the game language is.
        str = new CultureInfo("en-US", false).TextInfo.ToTitleCase(str.ToLower());
        return str;
    }


    public void OnEnable()
    {
        RepeatStart();
    }
}
