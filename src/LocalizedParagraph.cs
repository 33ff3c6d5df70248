/*
 * Replaces the text of this object's TextMeshProUGUI with the translation of the assigned
 * ParagraphSO's description, then forces this object's layout and its parent's layout to rebuild.
 * Start and every OnEnable (through RepeatStart) launch TranslateUI. Unity calls OnEnable before
 * Start, so the first activation runs the coroutine twice. Without a TextMeshProUGUI on the same
 * object, nothing happens.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LocalizedParagraph : MonoBehaviour
{
    string defaultText;
    public ParagraphSO paragraph;
    public bool localize = true;
    void Awake()
    {

    }
    void Start()
    {
        if (GetComponent<TextMeshProUGUI>())
        {
            defaultText = GetComponent<TextMeshProUGUI>().text;
            StartCoroutine(TranslateUI());
        }
    }

    void RepeatStart()
    {
        if (GetComponent<TextMeshProUGUI>())
        {
            StartCoroutine(TranslateUI());
        }
    }
    IEnumerator TranslateUI()
    {
        yield return new WaitForEndOfFrame();
        // Escaped quotes and the &#39; entity in the translation are turned into plain quote
        // characters.
        GetComponent<TextMeshProUGUI>().text = LocalizationManager.instance.TranslateSO(paragraph.description, paragraph.descriptionLocale).Replace("\\\"", "\"").Replace("&#39;", "'");
        // The saved language index is used. When none is saved, the default comes from
        // SteamManager if it exists, otherwise 0.
        int LanguageIndex = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance != null ? SteamManager.s_instance.GetLanguageIndex() : 0);
        if (LanguageIndex == 4 || LanguageIndex == 5 || LanguageIndex == 6)
        {
            // XOR toggles the flag, so this bit test makes it only ever clear bold; without the
            // test, text that was not bold would become bold.
            if ((GetComponent<TextMeshProUGUI>().fontStyle & FontStyles.Bold) == FontStyles.Bold)
            {
                GetComponent<TextMeshProUGUI>().fontStyle ^= FontStyles.Bold;
            }
        }
        // The second wait lets TextMeshPro apply the new text before the layout is measured. The
        // child is rebuilt first so that the parent's rebuild uses the child's new size.
        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.transform.parent.gameObject.GetComponent<RectTransform>());
    }


    public void OnEnable()
    {
        RepeatStart();
    }
}
